/*
 * Red enemy variant that attacks along rows, columns and diagonals within AttackRange.
 * RemoveObstaclesFrom collects non-movable cells not named in ignore as blockers. It pulls an
 * eight-direction bound around the enemy's cell in to the nearest blocker in each direction, and
 * keeps only cells inside those bounds. FindAttackPath selects the straight-line cells from a
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RedEnemy : Enemy
{

    public override void Initialize()
    {
        // Type is set before base.Initialize runs, so the base setup already sees Red.
        Type = Types.Red;
        base.Initialize();
    }
    public override List<Cell> RemoveObstaclesFrom(List<Cell> list, List<Cell> ignore)
    {
        List<Cell> removeList = new List<Cell>();

        // Corners and axis limits start AttackRange away from the enemy's cell; with the cell at
        // (0,0) and range 3, upright starts at (3,3) and up at 3.
        Vector2 upleft = new Vector2(-AttackRange, AttackRange) + Cell.OffsetCoord;
        Vector2 upright = new Vector2(AttackRange, AttackRange) + Cell.OffsetCoord;
        Vector2 downleft = new Vector2(-AttackRange, -AttackRange) + Cell.OffsetCoord;
        Vector2 downright = new Vector2(AttackRange, -AttackRange) + Cell.OffsetCoord;
        float down = Cell.OffsetCoord.y - AttackRange;
        float up = Cell.OffsetCoord.y + AttackRange;
        float right = Cell.OffsetCoord.x + AttackRange;
        float left = Cell.OffsetCoord.x - AttackRange;

        foreach (var c in list)
        {
            if (!IsCellMovableTo(c))
            {
                if (c.OffsetCoord != Cell.OffsetCoord)
                    removeList.Add(c);
            }
        }
        // Ignored cells are taken out of the blockers, so they never shrink a bound.
        foreach (var ign in ignore)
        {
            if (removeList.Contains(ign))
            {
                removeList.Remove(ign);
            }
        }

        //find the points for bounded attack area
        foreach (var c in removeList)
        {
            // A blocker replaces a corner only when it lies in that quadrant and is strictly
            // nearer on both axes than the current corner, so order matters: from (3,3), a blocker
            // at (1,2) makes upright (1,2), and a later blocker at (2,1) then leaves it unchanged.
            upright = (upright.x > c.OffsetCoord.x && upright.y > c.OffsetCoord.y
                && c.OffsetCoord.x > Cell.OffsetCoord.x && c.OffsetCoord.y > Cell.OffsetCoord.y) ? c.OffsetCoord : upright;
            upleft = (upleft.x < c.OffsetCoord.x && upleft.y > c.OffsetCoord.y 
                && c.OffsetCoord.x < Cell.OffsetCoord.x && c.OffsetCoord.y > Cell.OffsetCoord.y) ? c.OffsetCoord : upleft;
            downright = (downright.x > c.OffsetCoord.x && downright.y < c.OffsetCoord.y 
                && c.OffsetCoord.x > Cell.OffsetCoord.x && c.OffsetCoord.y < Cell.OffsetCoord.y) ? c.OffsetCoord : downright;
            downleft = (downleft.x < c.OffsetCoord.x && downleft.y < c.OffsetCoord.y 
                && c.OffsetCoord.x < Cell.OffsetCoord.x && c.OffsetCoord.y < Cell.OffsetCoord.y) ? c.OffsetCoord : downleft;
            // Axis limits move in to the nearest blocker on the enemy's own column or row.
            up = (up > c.OffsetCoord.y && c.OffsetCoord.y > Cell.OffsetCoord.y 
                && c.OffsetCoord.x.Equals(Cell.OffsetCoord.x)) ? c.OffsetCoord.y : up;
            down = (down < c.OffsetCoord.y && c.OffsetCoord.y < Cell.OffsetCoord.y 
                && c.OffsetCoord.x.Equals(Cell.OffsetCoord.x)) ? c.OffsetCoord.y : down;
            right = (right > c.OffsetCoord.x && c.OffsetCoord.x > Cell.OffsetCoord.x 
                && c.OffsetCoord.y.Equals(Cell.OffsetCoord.y)) ? c.OffsetCoord.x : right;
            left = (left < c.OffsetCoord.x && c.OffsetCoord.x < Cell.OffsetCoord.x 
                && c.OffsetCoord.y.Equals(Cell.OffsetCoord.y)) ? c.OffsetCoord.x : left;
        }

        //remove those cells outside boundings
        List<Cell> pathList = list.FindAll(cell => 
            (upright.x >= cell.OffsetCoord.x && upright.y >= cell.OffsetCoord.y 
                && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y > Cell.OffsetCoord.y) 
            || (upleft.x <= cell.OffsetCoord.x && upleft.y >= cell.OffsetCoord.y 
                && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y > Cell.OffsetCoord.y)
            || (downright.x >= cell.OffsetCoord.x && downright.y <= cell.OffsetCoord.y 
                && cell.OffsetCoord.x > Cell.OffsetCoord.x && cell.OffsetCoord.y < Cell.OffsetCoord.y) 
            || (downleft.x <= cell.OffsetCoord.x && downleft.y <= cell.OffsetCoord.y 
                && cell.OffsetCoord.x < Cell.OffsetCoord.x && cell.OffsetCoord.y < Cell.OffsetCoord.y)
            || (up >= cell.OffsetCoord.y && cell.OffsetCoord.y > Cell.OffsetCoord.y 
                && cell.OffsetCoord.x.Equals(Cell.OffsetCoord.x)) 
            || (down <= cell.OffsetCoord.y && cell.OffsetCoord.y < Cell.OffsetCoord.y 
                && cell.OffsetCoord.x.Equals(Cell.OffsetCoord.x))
            || (right >= cell.OffsetCoord.x && cell.OffsetCoord.x > Cell.OffsetCoord.x 
                && cell.OffsetCoord.y.Equals(Cell.OffsetCoord.y)) 
            || (left <= cell.OffsetCoord.x && cell.OffsetCoord.x < Cell.OffsetCoord.x 
                && cell.OffsetCoord.y.Equals(Cell.OffsetCoord.y)));

        //remove adjacency
        pathList.RemoveAll(c => Cell.CheckAdjacency(c, list));

        // Bounds are inclusive, so the blocker that set each bound stays unless the adjacency pass
        // drops it. Each quadrant keeps a whole rectangle up to its corner, not just the diagonal,
        // and the enemy's own cell fails every strict test and is never returned.
        return pathList;
    }
    /// <summary>
    /// Keeps cells on the enemy's row, column or a diagonal (equal x and y distance) at most
    /// AttackRange away; the enemy's own cell passes with distance 0. With the enemy at (2,2) and
    /// range 2, (4,4) and (2,0) qualify but (4,3) does not.
    /// </summary>
    public override List<Cell> FindAttackPath(List<Cell> list)
    {

        return list.FindAll(c => (Mathf.Abs(Cell.OffsetCoord.x - c.OffsetCoord.x) == Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y)
            && Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y) <= AttackRange)
            || (Cell.OffsetCoord.x == c.OffsetCoord.x && Mathf.Abs(Cell.OffsetCoord.y - c.OffsetCoord.y) <= AttackRange)
            || (Cell.OffsetCoord.y == c.OffsetCoord.y && Mathf.Abs(Cell.OffsetCoord.x - c.OffsetCoord.x) <= AttackRange));
    }

}
