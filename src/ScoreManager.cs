using System.Linq;

/// <summary>
/// The bounty of the current run: 1000 per level and per upgrade taken, times 1% more per kill.
/// </summary>
public static class ScoreManager
{
	public static int Level
	{
		get { return DataManager.GetInt(DataManager.SaveData.level); }
	}

	public static int KillCount
	{
		get { return DataManager.GetInt(DataManager.SaveData.killCount); }
	}

	/// <summary>
	/// Upgrades taken this run; restocks do not count.
	/// </summary>
	public static int NoUpgrades
	{
		get { return CellGrid.Instance.Upgrades.Where(u => !u.Method.Equals(Upgrades.Upgrade.Restock)).Sum(u => u.Used); }
	}

	public static int TotalScore
	{
		get { return UnityEngine.Mathf.RoundToInt((Level + NoUpgrades) * (1 + 0.01f * KillCount) * 1000); }
	}
}
