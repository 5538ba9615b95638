/*
 * Blue enemy that attacks along the four diagonals up to AttackRange. FindAttackPath picks the
 * diagonal cells in range. RemoveObstaclesFrom trims a list of candidate cells so that each
 * diagonal quadrant stops at the nearest unmovable cell, unless that cell is in ignore.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlueEnemy: Enemy {
	override public void Initialize() {
		Type = Types.Blue;
		base.Initialize();

	}

	/// <summary>
	/// Each quadrant keeps a corner that starts AttackRange out on both axes. A blocker strictly
	/// inside the quadrant and inside the corner pulls the corner in to itself. Example: own cell
	/// (0,0), range 3, blocker (2,1): the upright corner goes from (3,3) to (2,1), so (1,1) stays
	/// and (2,2) is dropped. The bounds are inclusive, so the blocker itself stays. Cells in the
	/// enemy's own row or column, and its own cell, always drop.
	/// </summary>
	public override List<Cell> RemoveObstaclesFrom(List<Cell> list, List<Cell> ignore) {
		List<Cell> toRemove = new List<Cell>();
		Vector2 upleft = new Vector2(-AttackRange, AttackRange) + Cell.OffsetCoord;
		Vector2 upright = new Vector2(AttackRange, AttackRange) + Cell.OffsetCoord;
		Vector2 downright = new Vector2(AttackRange, -AttackRange) + Cell.OffsetCoord;
		Vector2 downleft = new Vector2(-AttackRange, -AttackRange) + Cell.OffsetCoord;
		foreach (Cell c in list) {
			if (!IsCellMovableTo(c) && c.OffsetCoord != Cell.OffsetCoord) {
				toRemove.Add(c);
			}
		}
		foreach (Cell ignored in ignore) {
			if (toRemove.Contains(ignored)) {
				toRemove.Remove(ignored);
			}
		}
		foreach (Cell blocker in toRemove) {
			upright = ((upright.x > blocker.OffsetCoord.x && upright.y > blocker.OffsetCoord.y && blocker.OffsetCoord.x > Cell.OffsetCoord.x && blocker.OffsetCoord.y > Cell.OffsetCoord.y) ?
				blocker.OffsetCoord : upright);
			upleft = ((upleft.x < blocker.OffsetCoord.x && upleft.y > blocker.OffsetCoord.y && blocker.OffsetCoord.x < Cell.OffsetCoord.x && blocker.OffsetCoord.y > Cell.OffsetCoord.y) ?
				blocker.OffsetCoord : upleft);
			downright = ((downright.x > blocker.OffsetCoord.x && downright.y < blocker.OffsetCoord.y && blocker.OffsetCoord.x > Cell.OffsetCoord.x && blocker.OffsetCoord.y < Cell.OffsetCoord.y) ?
				blocker.OffsetCoord : downright);
			downleft = ((downleft.x < blocker.OffsetCoord.x && downleft.y < blocker.OffsetCoord.y && blocker.OffsetCoord.x < Cell.OffsetCoord.x && blocker.OffsetCoord.y < Cell.OffsetCoord.y)?
				blocker.OffsetCoord : downleft);

		}

		return list.FindAll(delegate(Cell cell) {
			return (upright.x >= cell.OffsetCoord.x && upright.y >= cell.OffsetCoord.y && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y > Cell.OffsetCoord.y) ||
				(upleft.x <= cell.OffsetCoord.x && upleft.y >= cell.OffsetCoord.y && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y > Cell.OffsetCoord.y) ||
					(downright.x >= cell.OffsetCoord.x && downright.y <= cell.OffsetCoord.y && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y < Cell.OffsetCoord.y) ||
					(downleft.x <= cell.OffsetCoord.x && downleft.y <= cell.OffsetCoord.y && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y < Cell.OffsetCoord.y);
				});
	}


	public override List<Cell> FindAttackPath(List<Cell> cells) {
		List<Cell> list = new List<Cell>();
		foreach (Cell c in cells) {
			Vector2 pos = Cell.OffsetCoord - c.OffsetCoord;
			pos.x = Mathf.Abs(pos.x);
			pos.y = Mathf.Abs(pos.y);
			// Equal absolute offsets mean the cell is on a diagonal. Example: own cell (2,2),
			// range 2: (4,0) gives (2,2) and is kept, while (4,1) is not. The enemy's own cell
			// gives (0,0) and is removed just after the loop.
			if (pos.x == pos.y && pos.x <= AttackRange) {
				list.Add(c);
			}
		}
		list.Remove(Cell);
		return list;
	}
	MyHero _unit;
}
