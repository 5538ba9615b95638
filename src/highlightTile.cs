/// <summary>
/// While set, the tutorial's swipe-to-attack view highlights the target tile.
/// </summary>
public static class highlightTile
{
	public static bool enableHighlight;
}
