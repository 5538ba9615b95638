using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One tile of the square grid. Its offset coordinate is its column and row; Item, Decoration and
/// Obstacle hold the prefab names placed on it, "None" when there is nothing.
/// </summary>
public abstract class Cell : MonoBehaviour, IGraphNode
{
    [SerializeField]
    private Vector2 _offsetCoord;

    public Vector2 OffsetCoord
    {
        get
        {
            return _offsetCoord;
        }
        set
        {
            _offsetCoord = value;
        }
    }

    public bool IsTaken;
    public bool IsExit;
    public bool IsUpgrade;
    public bool IsExplosive;
    public bool Pulsating;

    /// <summary>
    /// Cost of entering this cell. A unit may spend the MovementCost of the cell it stands on in one
    /// turn, so with equal costs everywhere it moves one cell per turn.
    /// </summary>
    public int MovementCost;

    public string Item = "None";
    public string Decoration = "None";
    public string Obstacle = "None";

    public event EventHandler CellClicked;
    public event EventHandler CellHighlighted;
    public event EventHandler CellDehighlighted;

    void OnMouseEnter()
    {
        if (CellHighlighted != null)
            CellHighlighted(this, new EventArgs());
    }

    void OnMouseExit()
    {
        if (CellDehighlighted != null)
            CellDehighlighted(this, new EventArgs());
    }

    public void CallCellClicked()
    {
        if (CellClicked != null)
            CellClicked(this, new EventArgs());
    }

    public void CallPulse(float height, float speed, float pause)
    {
        StartCoroutine(Pulse(height, speed, pause));
    }

    /// <summary>
    /// Bumps the scale by height for 1/speed seconds, then rests for pause seconds, for as long as
    /// Pulsating stays set.
    /// </summary>
    IEnumerator Pulse(float height, float speed, float pause)
    {
        Vector3 start = transform.localScale;
        while (Pulsating)
        {
            for (float t = 0; t <= 1f / speed && Pulsating; t += Time.deltaTime)
            {
                transform.localScale = start * (1 + Mathf.Sin(t * Mathf.PI * speed) * height);
                yield return null;
            }
            transform.localScale = start;
            yield return new WaitForSeconds(pause);
        }
        transform.localScale = start;
    }

    /// <summary>
    /// The four cells that share an edge with this one.
    /// </summary>
    public List<Cell> GetNeighbours(List<Cell> cells)
    {
        return cells.FindAll(c => GetDistance(c) == 1);
    }

    public bool CheckAdjacency(Cell other, List<Cell> cells)
    {
        return GetNeighbours(cells).Contains(other);
    }

    /// <summary>
    /// The ring of up to eight cells around this one, diagonals included.
    /// </summary>
    public List<Cell> GetSurroundingCells()
    {
        return CellGrid.Instance.Cells.FindAll(c => !c.Equals(this)
            && Mathf.Abs(c.OffsetCoord.x - OffsetCoord.x) <= 1 && Mathf.Abs(c.OffsetCoord.y - OffsetCoord.y) <= 1);
    }

    public Cell GetNearest(List<Cell> cells)
    {
        return cells.OrderBy(c => GetDistance(c)).FirstOrDefault();
    }

    /// <summary>
    /// Steps along rows and columns between the two cells.
    /// </summary>
    public int GetDistance(IGraphNode other)
    {
        Cell cell = other as Cell;
        return (int)(Mathf.Abs(OffsetCoord.x - cell.OffsetCoord.x) + Mathf.Abs(OffsetCoord.y - cell.OffsetCoord.y));
    }

    public abstract void MarkAsAttackablePath();
    public abstract void MarkAsAttackPath();
    public abstract void MarkAsHighlighted();
    public abstract void MarkAsNotReachable();
    public abstract void MarkAsReachable();
    public abstract void UnMark();
}
