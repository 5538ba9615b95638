using UnityEngine;
using System.Collections.Generic;

public class BlueEnemy: Enemy {
	override public void Initialize() {
		Type = Types.Blue;
		base.Initialize();

	}

	/// <summary>
	/// Keeps only cells on the four diagonals that lie before the nearest blocking cell in each
	/// direction. Blocked cells listed in ignore do not stop the line.
	/// </summary>
	public override List<Cell> RemoveObstaclesFrom(List<Cell> list, List<Cell> ignore) {
		List<Cell> toRemove = new List<Cell>();
		List<Cell> list2 = list;
		// Each corner starts at full AttackRange and is pulled inward to the closest blocker found
		// in its quadrant.
		Vector2 upleft = new Vector2(-AttackRange, AttackRange) + Cell.OffsetCoord;
		Vector2 upright = new Vector2(AttackRange, AttackRange) + Cell.OffsetCoord;
		Vector2 downright = new Vector2(AttackRange, -AttackRange) + Cell.OffsetCoord;
		Vector2 downleft = new Vector2(-AttackRange, -AttackRange) + Cell.OffsetCoord;
		foreach (Cell c in list) {
			// The enemy's own cell is never a blocker, even though it is occupied.
			if (!IsCellMovableTo(c) && c.OffsetCoord != Cell.OffsetCoord) {
				toRemove.Add(c);
			}
		}
		foreach (Cell c2 in ignore) {
			if (toRemove.Contains(c2)) {
				toRemove.Remove(c2);
			}
		}
		foreach (Cell c3 in toRemove) {
			upright = ((upright.x > c3.OffsetCoord.x && upright.y > c3.OffsetCoord.y && c3.OffsetCoord.x > Cell.OffsetCoord.x && c3.OffsetCoord.y > Cell.OffsetCoord.y) ?
				c3.OffsetCoord : upright);
			upleft = ((upleft.x < c3.OffsetCoord.x && upleft.y > c3.OffsetCoord.y && c3.OffsetCoord.x < Cell.OffsetCoord.x && c3.OffsetCoord.y > Cell.OffsetCoord.y) ?
				c3.OffsetCoord : upleft);
			downright = ((downright.x > c3.OffsetCoord.x && downright.y < c3.OffsetCoord.y && c3.OffsetCoord.x > Cell.OffsetCoord.x && c3.OffsetCoord.y < Cell.OffsetCoord.y) ?
				c3.OffsetCoord : downright);
			downleft = ((downleft.x < c3.OffsetCoord.x && downleft.y < c3.OffsetCoord.y && c3.OffsetCoord.x < Cell.OffsetCoord.x && c3.OffsetCoord.y < Cell.OffsetCoord.y)?
				c3.OffsetCoord : downleft);

		}

		return list2.FindAll(delegate(Cell cell) {
			// Uses >= and <=, so the blocking cell itself stays in range, but nothing past it
			// does. Cells on the same row or column as the enemy are always dropped.
			return (upright.x >= cell.OffsetCoord.x && upright.y >= cell.OffsetCoord.y && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y > Cell.OffsetCoord.y) ||
				(upleft.x <= cell.OffsetCoord.x && upleft.y >= cell.OffsetCoord.y && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y > Cell.OffsetCoord.y) ||
					(downright.x >= cell.OffsetCoord.x && downright.y <= cell.OffsetCoord.y && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y < Cell.OffsetCoord.y) ||
					(downleft.x <= cell.OffsetCoord.x && downleft.y <= cell.OffsetCoord.y && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y < Cell.OffsetCoord.y);
				});
	}


	/// <summary>
	/// A cell is in the attack path when |dx| == |dy| &lt;= AttackRange, which means a true
	/// diagonal. The enemy's own cell is removed.
	/// </summary>
	public override List<Cell> FindAttackPath(List<Cell> cells) {
		List<Cell> list = new List<Cell>();
		foreach (Cell c in cells) {
			Vector2 pos = Cell.OffsetCoord - c.OffsetCoord;
			pos.x = Mathf.Abs(pos.x);
			pos.y = Mathf.Abs(pos.y);
			if (pos.x == pos.y && pos.x <= AttackRange) {
				list.Add(c);
			}
		}
		list.Remove(Cell);
		return list;
	}
	MyHero _unit;
}
