/// <summary>
/// Raised when a purchase of the full game has just gone through.
/// </summary>
public static class PurchaseChecker
{
	public static bool alreadyPurchased;
}
