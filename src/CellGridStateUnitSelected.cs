using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The hero's input state outside the tutorial. It marks what the hero's State allows and turns a
/// click into a move, a jump, a shot, the barrel's explosion or the upgrade screen.
/// </summary>
public class CellGridStateUnitSelected : CellGridState
{
	MyHero _hero;
	bool _abilityClicked;

	/// <summary>
	/// abilityClicked is set when an ability button re-enters the state; the hero then keeps the
	/// State the button gave it, otherwise the selection starts with a plain move.
	/// </summary>
	public CellGridStateUnitSelected(CellGrid cellGrid, Unit unit, bool abilityClicked) : base(cellGrid)
	{
		_hero = (MyHero)unit;
		_abilityClicked = abilityClicked;
	}

	public override void OnStateEnter()
	{
		if (!_abilityClicked)
			_hero.State = MyHero.States.Move;

		_cellGrid.Cells.ForEach(c => c.UnMark());
		switch (_hero.State)
		{
		case MyHero.States.Move:
		case MyHero.States.Jump:
			_hero.MarkMovementPath();
			break;
		case MyHero.States.RangeAttack:
			_hero.MarkAttackRangePath();
			break;
		}
	}

	public override void OnStateExit()
	{
		_cellGrid.Cells.ForEach(c => c.UnMark());
	}

	/// <summary>
	/// Only records the hovered cell, so the marks of the State stay as they are.
	/// </summary>
	public override void OnCellSelected(Cell cell)
	{
		_cellGrid.Highlighted = cell;
	}

	public override void OnCellDeselected(Cell cell)
	{
		_cellGrid.Highlighted = null;
	}

	public override void OnCellClicked(Cell cell)
	{
		if (cell == null || _hero.isMoving || _hero.Finished)
			return;

		if (cell.IsUpgrade && !UpgradeController.Instance.UsedUpgrade)
		{
			_hero.CallJumpToUpgrade();
			return;
		}

		bool barrel = _cellGrid.Explosives != null && cell.Equals(_cellGrid.Explosives.Cell) && cell.IsExplosive;
		switch (_hero.State)
		{
		case MyHero.States.Move:
			if (_hero.GetMovableDestination(_cellGrid.Cells).Contains(cell))
			{
				_hero.Finished = true;
				_hero.CallMove(cell, Random.Range(_hero.Animator.SmallJumpHeightMin, _hero.Animator.SmallJumpHeightMax));
			}
			else if (barrel)
			{
				_cellGrid.Explosives.ShowRange(!_cellGrid.Explosives.Selected);
			}
			break;
		case MyHero.States.Jump:
			if (_hero.GetMovableDestination(_cellGrid.Cells).Contains(cell))
			{
				_hero.Finished = true;
				_hero.jump.Amount--;
				_hero.CallMove(cell, _hero.Animator.BigJumpHeight);
			}
			break;
		case MyHero.States.RangeAttack:
			if (barrel && RangeTargets().Contains(cell))
			{
				_hero.Finished = true;
				_hero.range.Amount--;
				_cellGrid.Explosives.CallExplode();
			}
			break;
		}
	}

	public override void OnUnitClicked(Unit unit)
	{
		if (unit.Equals(_hero) || _hero.isMoving || _hero.Finished)
			return;

		if (_hero.State.Equals(MyHero.States.RangeAttack))
		{
			if (RangeTargets().Contains(unit.Cell))
			{
				_hero.Finished = true;
				_hero.range.Amount--;
				_hero.CallRangeAttack(unit);
			}
		}
		else if (_hero.State.Equals(MyHero.States.Move))
		{
			_cellGrid.Cells.ForEach(c => c.UnMark());
			TutorialManager.DisplayEnemyRange((Enemy)unit);
		}
	}

	/// <summary>
	/// The cells of the eight rays up to their first blocker, which stays a target; units do not block.
	/// </summary>
	List<Cell> RangeTargets()
	{
		return _hero.RemoveObstaclesFrom(_hero.FindRangeAttackPath(_cellGrid.Cells), _cellGrid.Units.ConvertAll(u => u.Cell));
	}
}
