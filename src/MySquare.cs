using UnityEngine;

/// <summary>
/// The square cell of every grid. Marks are shown as the tint of its sprite.
/// </summary>
public class MySquare : Cell
{
    /// <summary>
    /// While set, hovering does not highlight the cell.
    /// </summary>
    public static bool dontHighlight;

    public Color Normal = Color.white;
    public Color Reachable;
    public Color NotReachable;
    public Color AttackPath;
    public Color AttackablePath;
    public Color Highlighted;

    public override void MarkAsAttackablePath()
    {
        SetColor(AttackablePath);
    }

    public override void MarkAsAttackPath()
    {
        SetColor(AttackPath);
    }

    public override void MarkAsHighlighted()
    {
        if (!dontHighlight)
            SetColor(Highlighted);
    }

    public override void MarkAsNotReachable()
    {
        SetColor(NotReachable);
    }

    public override void MarkAsReachable()
    {
        SetColor(Reachable);
    }

    public override void UnMark()
    {
        SetColor(Normal);
    }

    void SetColor(Color color)
    {
        GetComponent<SpriteRenderer>().color = color;
    }
}
