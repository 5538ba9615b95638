/*
 * Orange enemy variant: it tags itself Orange, drops non-movable cells from a list, and picks
 * attack cells through its own cell's CheckAdjacency test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OrangeEnemy : Enemy
{
    public override void Initialize()
    {
        Type = Types.Orange;
        // Type is set first, so base.Initialize already runs with it set to Orange.
        base.Initialize();
    }

    public override List<Cell> RemoveObstaclesFrom(List<Cell> list, List<Cell> ignore)
    {
        List<Cell> remove = new List<Cell>();

        foreach (var cell in list)
        {
            if (!IsCellMovableTo(cell))
            {
                // The enemy's own cell is never treated as an obstacle.
                if (cell.OffsetCoord != Cell.OffsetCoord)
                    remove.Add(cell);
            }
        }

        foreach (var ign in ignore)
        {
            if (remove.Contains(ign))
            {
                remove.Remove(ign);
            }
        }

        // Except also collapses duplicate entries of list into one.
        return list.Except(remove).ToList();

    }

    public override List<Cell> FindAttackPath(List<Cell> cells)
    {
        List<Cell> path = cells.FindAll(c => Cell.CheckAdjacency(c, cells));
        // Remove drops only the first occurrence of the enemy's own cell.
        path.Remove(Cell);
        return path;
    }
}
