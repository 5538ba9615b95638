using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A piece on the grid, the hero or an enemy. It stands on Cell, moves and fights through its
/// UnitAnimator, and hands itself to CellGrid when its hit points run out.
/// </summary>
public abstract class Unit : MonoBehaviour
{
    public enum Direction
    {
        up,
        down,
        left,
        right
    }

    public event EventHandler UnitClicked;

    public Cell Cell { get; set; }
    /// <summary>
    /// The cell the unit stood on before its last move.
    /// </summary>
    public Cell CellPre { get; set; }
    /// <summary>
    /// The way the last move went; MoveAnimation pushes items that way.
    /// </summary>
    public Direction CameFrom { get; set; }

    public int PlayerNumber;
    public int HitPoints;
    public int AttackRange;
    public int AttackFactor;

    public bool isMoving;
    public bool isAttacking;
    public bool Finished;

    private static IPathfinding _pathfinder = new AStarPathfinding();

    public UnitAnimator Animator
    {
        get
        {
            return GetComponent<UnitAnimator>();
        }
    }

    public AudioSource Audio
    {
        get
        {
            return GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Called once the unit is placed, before its first turn. A new unit is not in the middle of
    /// any animation.
    /// </summary>
    public virtual void Initialize()
    {
        isMoving = false;
        isAttacking = false;
    }

    public void CallUnitClicked()
    {
        if (UnitClicked != null)
            UnitClicked(this, new EventArgs());
    }

    public virtual void OnTurnStart()
    {
        Finished = false;
    }

    public virtual void OnTurnEnd()
    {
        Finished = true;
    }

    public virtual void OnTurnRestart()
    {
        Finished = false;
    }

    /// <summary>
    /// Shows the child of Base/Model/States with the given name and hides the others.
    /// </summary>
    public void SetModelState(string state)
    {
        Transform states = transform.Find("Base/Model/States");
        for (int i = 0; i < states.childCount; i++)
        {
            states.GetChild(i).gameObject.SetActive(states.GetChild(i).name.Equals(state));
        }
    }

    protected bool IsCellMovableTo(Cell cell)
    {
        return !cell.IsTaken;
    }

    public bool StoppedMoving()
    {
        return !isMoving;
    }

    public virtual List<Cell> GetMoveDestination(List<Cell> cells)
    {
        return Cell.GetNeighbours(cells);
    }

    /// <summary>
    /// Cells within AttackRange steps, the unit's own cell left out.
    /// </summary>
    public virtual List<Cell> FindAttackPath(List<Cell> cells)
    {
        return cells.FindAll(c => !c.Equals(Cell) && Cell.GetDistance(c) <= AttackRange);
    }

    /// <summary>
    /// Drops the taken cells that are not in ignore.
    /// </summary>
    public virtual List<Cell> RemoveObstaclesFrom(List<Cell> list, List<Cell> ignore)
    {
        return list.FindAll(c => !c.IsTaken || ignore.Contains(c));
    }

    public virtual bool IsUnitAttackable(Unit other, List<Cell> list)
    {
        return list.Contains(other.Cell);
    }

    /// <summary>
    /// The move graph: every free cell, and the unit's own, leads to its free neighbours at the cost
    /// of entering them. Cells in unavailable are left out as if taken.
    /// </summary>
    public Dictionary<Cell, Dictionary<Cell, int>> GetGraphEdges(List<Cell> cells, List<Cell> unavailable = null)
    {
        Dictionary<Cell, Dictionary<Cell, int>> edges = new Dictionary<Cell, Dictionary<Cell, int>>();
        Predicate<Cell> free = c => IsCellMovableTo(c) && (unavailable == null || !unavailable.Contains(c));

        foreach (Cell cell in cells)
        {
            if (free(cell) || cell.Equals(Cell))
            {
                edges[cell] = new Dictionary<Cell, int>();
                foreach (Cell neighbour in cell.GetNeighbours(cells).FindAll(free))
                {
                    edges[cell][neighbour] = neighbour.MovementCost;
                }
            }
        }
        return edges;
    }

    /// <summary>
    /// Path from Cell to destination, destination first and Cell left out; empty when there is none.
    /// </summary>
    public List<Cell> FindPath(Dictionary<Cell, Dictionary<Cell, int>> edges, Cell destination)
    {
        return _pathfinder.FindPath(edges, Cell, destination);
    }

    public void CallMove(Cell destinationCell, float jumpheight)
    {
        StartCoroutine(Move(destinationCell, jumpheight));
    }

    public virtual IEnumerator Move(Cell destinationCell, float jumpheight)
    {
        Vector2 step = destinationCell.OffsetCoord - Cell.OffsetCoord;
        if (Mathf.Abs(step.x) > Mathf.Abs(step.y))
            CameFrom = step.x > 0 ? Direction.right : Direction.left;
        else
            CameFrom = step.y > 0 ? Direction.up : Direction.down;

        CellPre = Cell;
        Cell = destinationCell;

        yield return StartCoroutine(Animator.MoveAnimation(transform, destinationCell, CellPre, Animator.MovementSpeed, jumpheight, CameFrom, false, this as MyHero));
    }

    /// <summary>
    /// Snaps the unit back onto its cell, pushing aside an item it cannot take.
    /// </summary>
    public void ResetPlacement(MyHero hero)
    {
        StartCoroutine(Animator.MoveAnimation(transform, Cell, Cell, Animator.MovementSpeed, 0, CameFrom, true, hero));
    }

    public virtual void CallDealDamage(Unit other)
    {
        StartCoroutine(DealDamage(other));
    }

    public IEnumerator DealDamage(Unit other)
    {
        isAttacking = true;
        Animator.CallAttackAnimation(other.transform, false);
        yield return StartCoroutine(other.Defend(this, AttackFactor));
    }

    public virtual IEnumerator Defend(Unit other, int damage)
    {
        bool alive = HitPoints > 0;
        yield return StartCoroutine(TakeHit(damage));
        if (alive && HitPoints.Equals(0))
        {
            OnDestroyed();
            CellGrid.Instance.OnUnitDestroyed(this, other);
        }
    }

    /// <summary>
    /// Damage from a cell, the exploding barrel, which the hero set off.
    /// </summary>
    public virtual IEnumerator Defend(Cell other, int damage)
    {
        bool alive = HitPoints > 0;
        yield return StartCoroutine(TakeHit(damage));
        if (alive && HitPoints.Equals(0))
        {
            OnDestroyed();
            CellGrid.Instance.OnUnitDestroyed2(this, CellGrid.Instance.Hero);
        }
    }

    /// <summary>
    /// The hit points drop at once, then the hit plays out.
    /// </summary>
    IEnumerator TakeHit(int damage)
    {
        HitPoints = Mathf.Clamp(HitPoints - damage, 0, HitPoints);
        Animator.CallHit(1, Animator.AttackShakeSpeed, transform.position);
        yield return new WaitUntil(Animator.NotMoving);
    }

    /// <summary>
    /// A killed enemy frees its cell, flies onto the KilledEnemies stack and counts as a kill, for
    /// the score and the kill achievements.
    /// </summary>
    protected virtual void OnDestroyed()
    {
        Cell.IsTaken = false;
        GameObject.Find("KilledEnemies").GetComponent<KillStacks>().CallMoveStack(transform);
        DataManager.AddValue(DataManager.SaveData.killCount, 1);
        AchievementManager.Instance.KillEnemies();
    }
}
