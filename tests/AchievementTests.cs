/*
 * Checks that kills, campaign progress and the day counter feed the achievement and unlock records
 * kept in DataManager and PlayerPrefs. Each test builds a Main level through the shared Play
 * helpers. It clears the enemies, places the hero and soldiers on known cells and gives the hero
 * the turn by setting a unit-selected grid state. It then drives clicks and presses through Run
 * and reads the stored strings and counters back.
 */
using UnityEngine;
using Xunit;

public class AchievementTests : Play
{
    /// <summary>A Main level with the hero at (3,0) and a wounded orange soldier on each given cell.</summary>
    Enemy[] Arrange(params (int x, int y)[] cells)
    {
        StartMain();
        ClearEnemies();
        // The hero's cell is freed first so it carries no obstacle, item, exit or barrel when the
        // hero is put there.
        Free(3, 0);
        Put(Hero, 3, 0);
        var enemies = new Enemy[cells.Length];
        for (int i = 0; i < cells.Length; i++)
        {
            enemies[i] = Spawn("OrangeSoldier", cells[i].x, cells[i].y);
            enemies[i].HitPoints = 1;
            // At 1 hit point a soldier dies when the hero lands beside it, as HeroTurnTests
            // checks. While stunned it does not act on the enemy turn, as EnemyTurnTests checks,
            // so only the hero's landings decide what dies.
            enemies[i].Stunned = true;
        }
        // The two cells the hero steps onto are freed after spawning, so the path up column 3
        // stays open.
        Free(3, 1);
        Free(3, 2);
        // Setting the state directly hands the hero its turn without playing through a level
        // start.
        Grid.CellGridState = new CellGridStateUnitSelected(Grid, Hero, false);
        return enemies;
    }

    [Fact]
    public void ABumpThatKillsTwoStoresTripleAndOneThatKillsThreeStoresQuadra()
    {
        Arrange((2, 1), (4, 1), (2, 2), (4, 2), (3, 3), (2, 3));

        // Landing on (3,1) touches (2,1) and (4,1), so two soldiers die at once. That stores the
        // Triple achievement's text and leaves Quadra empty.
        Run("click 3 1");
        Assert.Equal("Perform a double kill", DataManager.GetString(DataManager.Achievements.Triple));
        Assert.Equal("", DataManager.GetString(DataManager.Achievements.Quadra));

        // From (3,2) the hero touches (2,2), (4,2) and (3,3): three more kills, so the count
        // reaches 2 + 3 = 5.
        Run("click 3 2");
        Assert.Equal("Perform a triple kill", DataManager.GetString(DataManager.Achievements.Quadra));
        Assert.Equal(5, DataManager.GetInt(DataManager.SaveData.killCount));

        // Five kills fill a row of the stack; the sixth starts the next row, below it.
        Run("click 3 3");
        Transform killed = GameObject.Find("KilledEnemies").transform;
        Assert.Equal(6, killed.childCount);
        Assert.Equal(-0.05f, killed.GetChild(0).localPosition.y, 3);
        // Going to the menu and back reloads the level, so this checks that the rebuilt kill stack
        // puts the sixth kill at the same height.
        Run("press PauseButton", "press MainMenuButton", "press Play");
        Assert.Equal(-0.05f, GameObject.Find("KilledEnemies").transform.GetChild(5).localPosition.y, 3);
    }

    [Fact]
    public void ReachingTheLevelWithoutKillingAColourInTheCampaignEarnsItsAchievement()
    {
        // The saved campaign level starts at 4, so taking the exit raises it to 5, the level the
        // NoYellow achievement asks for.
        PlayerPrefs.SetInt("MainDataManager+SaveDatalevel", 4);
        Arrange();
        // The first exit found is switched off and (3,1) becomes the exit, so a single step ends
        // the level.
        Grid.Cells.Find(c => c.IsExit).IsExit = false;
        Free(3, 1).IsExit = true;

        Run("click 3 1");

        Assert.Equal(5, DataManager.GetInt(DataManager.SaveData.level));
        Assert.Equal("In Campaign mode, reach level 5 without killing any yellow enemies", DataManager.GetString(DataManager.Achievements.NoYellow));
    }

    [Fact]
    public void KillsFeedTheKillCountAndBarrelAchievements()
    {
        Arrange((2, 1));
        // The kill count is seeded at 24, so the one kill here brings it to 25 and stores KillX1.
        DataManager.SetValue(DataManager.SaveData.killCount, 24);
        Run("click 3 1");
        Assert.NotEqual("", DataManager.GetString(DataManager.Achievements.KillX1));

        // Barrel kills are seeded at 4, so the blast's one kill makes 5, as asserted below.
        DataManager.SetValue(AchievementManager.Trackers.barrelKills, 4);
        Cell barrel = Grid.Explosives.Cell;
        Enemy wounded = Spawn("OrangeSoldier", 0, 0);
        wounded.HitPoints = 1;
        // The soldier goes next to the barrel in the same row, one column toward the grid's
        // inside. A barrel at x 0 puts it at x 1, and any other x puts it one column to the left,
        // so the cell always exists.
        Put(wounded, (int)barrel.OffsetCoord.x + (barrel.OffsetCoord.x > 0 ? -1 : 1), (int)barrel.OffsetCoord.y);
        Grid.Explosives.CallExplode();
        // The three-second wait lets the blast run its course before the counters are read.
        Run("wait 3");
        Assert.Equal(5, DataManager.GetInt(AchievementManager.Trackers.barrelKills));
        Assert.NotEqual("", DataManager.GetString(DataManager.Achievements.BarrelKill1));
    }

    [Fact]
    public void DayTwoUnlocksTheExplorerWhoThenLeadsTheNextLevel()
    {
        // Day 2 is stored before the program starts, and starting on that day sets
        // Character6Unlocked.
        PlayerPrefs.SetInt("CurrentDay", 2);
        StartMain();
        Assert.Equal(1, PlayerPrefs.GetInt("Character6Unlocked"));
        Run("press PauseButton", "press MainMenuButton", "press Characters");
        Assert.Equal("CharacterSelecter", Scene);

        // Selecting the Mobster stores 1. Selecting the Explorer afterwards replaces it with 6, so
        // the last choice is the one that leads.
        Run("press The Mobster/UnlockedHero/SelectButton");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCharacter"));
        Run("press The Explorer/UnlockedHero/SelectButton", "press Play");

        Assert.Equal(6, PlayerPrefs.GetInt("SelectedCharacter"));
        Assert.Contains("hero 3/3 Explorer", Run("show"));
    }
}
