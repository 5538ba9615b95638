using UnityEngine;

/// <summary>
/// Between the enemies' moves and the next turn: clicks do nothing, hovering still highlights.
/// </summary>
class CellGridStateWaitingForInput : CellGridState
{
	public CellGridStateWaitingForInput(CellGrid cellGrid) : base(cellGrid)
	{
	}
}
