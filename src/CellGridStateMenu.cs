/*
 * Menu state that stores the previous state on the grid, ignores hover selection, and unmarks
 * every grid cell on entry when the cell list exists.
 */
using UnityEngine;

class CellGridStateMenu : CellGridState
{
    public CellGridStateMenu(CellGrid cellGrid, CellGridState laststate) : base(cellGrid) 
    {
        cellGrid.LastState = laststate;
    }

    public override void OnCellDeselected(Cell cell)
    {
        
    }

    public override void OnCellSelected(Cell cell)
    {
       
    }

	public override void OnStateEnter()
    {
		if(CellGrid.Instance.Cells !=null)
		{
			foreach (Cell cell in CellGrid.Instance.Cells)
			{
				cell.UnMark();
			}
		}
    }
}
