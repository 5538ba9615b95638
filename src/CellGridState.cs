/*
 * Base state for the grid: it holds the grid passed in at construction; by default selecting a
 * cell highlights it, deselecting unmarks it, and other events do nothing.
 */
using UnityEngine;


public abstract class CellGridState
{
	protected CellGrid _cellGrid;
	public bool _highlight{get;set;}
	
	protected CellGridState(CellGrid cellGrid) {
		_cellGrid = cellGrid;
	}

	public virtual void OnUnitClicked(Unit unit) {}
	public virtual void OnCellDeselected(Cell cell) { cell.UnMark(); }
	public virtual void OnCellSelected(Cell cell) { cell.MarkAsHighlighted(); }
	public virtual void OnCellClicked(Cell cell) {}
	public virtual void OnStateEnter() {}
	public virtual void OnStateExit() {}
}
