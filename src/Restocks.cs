/// <summary>
/// Raised when a stored restock has been spent on an ability.
/// </summary>
public static class Restocks
{
	public static bool updateRestock;
}
