/*
 * Turn-change state: hovering a cell does nothing, and entering the state clears the marking on
 * every grid cell.
 */
using UnityEngine;

class CellGridStateTurnChanging : CellGridState
{
	public CellGridStateTurnChanging(CellGrid cellGrid) : base(cellGrid)
    {
    }

    public override void OnCellSelected(Cell cell) 
	{
		
    }

    public override void OnStateEnter() {
		base.OnStateEnter();

		foreach (Cell cell in _cellGrid.Cells)
			cell.UnMark();
	}
}
