/*
 * Checks the upgrade tile and the menu it opens. Open plays into a Main level and clicks the
 * level's upgrade tile, which opens UpgradeController. The tests then press its buttons and check
 * the hero's maximums, the tile's used state, the achievement counter and the saved upgrades.
 * OpenWithOneStandardLeft first uses up every standard upgrade but one, so the offered buttons can
 * be counted.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : Play
{
    /// <summary>Plays into a level and clicks its upgrade tile; seed 5 offers Jump's Capacity and Heal's Health.</summary>
    void Open(int seed = 5)
    {
        StartMain(seed);
        Cell tile = Grid.Cells.Find(c => c.IsUpgrade);
        Run("click " + tile.OffsetCoord.x + " " + tile.OffsetCoord.y);
    }

    [Fact]
    public void TakingCapacityOnJumpAfterAnExitRaisesItsMaximumAndUsesTheTile()
    {
        Open();
        // The Darkener image is black while the upgrade menu is open.
        Assert.Equal(Color.black, GameObject.Find("Darkener").GetComponent<Image>().color);
        Cell tile = UpgradeController.Instance.cell;
        // Exit closes the menu without a choice, and clicking the still-unused tile opens it
        // again.
        Run("press Upgrades/Exit", "click " + tile.OffsetCoord.x + " " + tile.OffsetCoord.y);

        Run("press JumpButtons/Standard/Capacity");

        // Capacity lifts the jump maximum from 3 to 4. The tile's second child shows that it is
        // used, the menu closes, and the hero has its turn back. The achievement counter reaches
        // 1, and the upgrade is saved as "Capacity,Standard,JumpButtons,1".
        Assert.Equal(4, Hero.jump.Max);
        Assert.True(UpgradeController.Instance.UsedUpgrade);
        Assert.True(UpgradeController.Instance.cell.transform.Find("UpgradeTile").GetChild(1).gameObject.activeSelf);
        Assert.False(UpgradeController.Instance.gameObject.activeSelf);
        Assert.IsType<CellGridStateUnitSelected>(Grid.CellGridState);
        Assert.Equal(1, PlayerPrefs.GetInt("AchievementCounter"));
        Assert.Contains("Capacity,Standard,JumpButtons,1", DataManager.GetString(DataManager.HeroData.upgrades));
        Assert.Contains("JumpText: 提升跳约上限", Run("press OverviewButton", "press JumpTab/Tab", "show"));
    }

    [Fact]
    public void AUsedTileDoesNotOpenAgain()
    {
        Open();
        Run("press JumpButtons/Standard/Capacity");
        Cell tile = UpgradeController.Instance.cell;

        Run("click " + tile.OffsetCoord.x + " " + tile.OffsetCoord.y);

        Assert.False(UpgradeController.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void ARestockRefillsButDoesNotCountAsAnUpgrade()
    {
        Open();
        Hero.jump.Amount = 1;

        // Restock refills jumps from 1 to the maximum of 3 but leaves the achievement counter at
        // 0.
        Run("wait 0.1", "press JumpButtons/Restock");

        Assert.Equal(3, Hero.jump.Amount);
        Assert.Equal(0, PlayerPrefs.GetInt("AchievementCounter"));
    }

    [Fact]
    public void HealthAddsAHeart()
    {
        Open();

        Run("press HealButtons/Standard/Health");

        // Health raises the total from 3 to 4 and adds a fourth heart to the lives display, while
        // current hit points stay at 3.
        Assert.Equal(4, Hero.TotalHitPoints);
        Assert.Equal(4, Grid.Lives.transform.childCount);
        Assert.Equal(3, Hero.HitPoints);
    }

    [Fact]
    public void AnAdvancedUpgradeIsForcedOnTheLevelsThatAskForIt()
    {
        // A saved level of 3 makes the opened menu include at least one button from an Advanced
        // group.
        PlayerPrefs.SetInt("MainDataManager+SaveDatalevel", 3);
        Open();

        Assert.Contains(UpgradeController.Instance.Buttons, b => b.transform.parent.name == "Advanced");
    }

    /// <summary>Every standard upgrade maxed but Jump's Capacity, taken once, and the given advanced ones unlocked.</summary>
    void OpenWithOneStandardLeft(int level, params string[] unlocked)
    {
        PlayerPrefs.SetInt("MainDataManager+SaveDatalevel", level);
        StartMain(5);
        // Every standard upgrade except the restocks is set to its maximum. Jump's Capacity is
        // then set back to 1 use, which leaves it the one standard upgrade with room.
        foreach (Upgrades u in Grid.Upgrades.Where(u => !u.advancedUpgrade && u.Method != Upgrades.Upgrade.Restock)) u.Used = u.Max;
        Grid.UpgradesParent.Find("JumpButtons/Standard/Capacity").GetComponent<Upgrades>().Used = 1;
        foreach (string path in unlocked) Grid.UpgradesParent.Find(path).GetComponent<Upgrades>().Unlocked = true;
        Cell tile = Grid.Cells.Find(c => c.IsUpgrade);
        Run("click " + tile.OffsetCoord.x + " " + tile.OffsetCoord.y);
    }

    [Fact]
    public void AForcedAdvanceWithOneStandardUpgradeLeftOffersJustTheTwoAndLeavesTheRestocksUnused()
    {
        OpenWithOneStandardLeft(3);

        // The forced advanced level offers 5 buttons, and none of the restocks is used.
        Assert.Equal(5, UpgradeController.Instance.Buttons.Count);
        Assert.All(UpgradeController.Instance.Restocks, b => Assert.Equal(0, b.GetComponent<Upgrades>().Used));
    }

    [Fact]
    public void RandomPicksStopWhenOnlyASecondAdvancedUpgradeIsLeft()
    {
        // At level 4, with both CollectOne upgrades unlocked, the menu again offers 5 buttons and
        // no restock is used.
        OpenWithOneStandardLeft(4, "HealButtons/Advanced/CollectOne", "RangeButtons/Advanced/CollectOne");

        Assert.Equal(5, UpgradeController.Instance.Buttons.Count);
        Assert.All(UpgradeController.Instance.Restocks, b => Assert.Equal(0, b.GetComponent<Upgrades>().Used));
    }
}
