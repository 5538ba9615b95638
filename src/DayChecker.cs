/// <summary>
/// Raised when a new day may have begun, so the day display is checked again.
/// </summary>
public static class DayChecker
{
	public static bool checkDays;
}
