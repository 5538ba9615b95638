/*
 * Checks how a level is saved and restored: through the start menu, after a load that fails,
 * across a full restart of the program, and in the layout of the saved world string. Snapshot
 * flattens the units with their cells and hit points, the hero's three charge counts and the items
 * into one string. Two snapshots match only when the restored level does.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : Play
{
    /// <summary>Where every unit and item stands, with the hit points and the hero's charges.</summary>
    static string Snapshot() =>
        string.Join(";", Grid.Units.Select(u => u.name + u.Cell.OffsetCoord + u.HitPoints).OrderBy(s => s))
        + "|" + Hero.jump.Amount + Hero.range.Amount + Hero.heal.Amount
        + "|" + string.Join(";", Grid.Items.Select(i => i.name + i.Cell.OffsetCoord).OrderBy(s => s));

    [Fact]
    public void GoingBackToTheMenuAndPlayingAgainResumesTheLevel()
    {
        StartMain(5);
        // With seed 5 the hero steps from (1,0) to (1,1) and jumps to (1,3), spending one of its 3
        // jumps, so the reload must show "Jump 2/3".
        Run("click 1 1", "press JumpButton", "click 1 3");
        string before = Snapshot();

        Run("press PauseButton", "press MainMenuButton");
        Assert.Equal("_StartMenu", Scene);
        Run("press Play");

        Assert.Equal(before, Snapshot());
        Assert.Contains("Jump 2/3", Run("show"));
        // Both kill stacks come back empty after the reload.
        Assert.Equal(0, GameObject.Find("KilledEnemies").GetComponent<KillStacks>().KillCount);
        Assert.Equal(0, GameObject.Find("DestroyedShields").GetComponent<KillStacks>().KillCount);
    }

    [Fact]
    public void AFailedLoadFallsBackToAFreshLevel()
    {
        StartMain(5);
        Run("click 1 1", "press PauseButton", "press MainMenuButton");
        // The saved world is replaced with a string that cannot be read, so Play builds a fresh
        // Main0, sets load to "False" and puts the hero back on row 0 with full jumps.
        DataManager.SetValue(DataManager.SaveData.world, "broken");

        Run("press Play");

        Assert.Equal("Main0", Scene);
        Assert.Equal("False", DataManager.GetString(DataManager.SaveData.load));
        Assert.Equal(3, Hero.jump.Amount);
        Assert.Equal(0, Hero.Cell.OffsetCoord.y);
    }

    [Fact]
    public void ASaveOutlivesTheProgramWithTheUpgradesTaken()
    {
        StartMain(5);
        Cell tile = Grid.Cells.Find(c => c.IsUpgrade);
        Run("click " + tile.OffsetCoord.x + " " + tile.OffsetCoord.y, "press JumpButtons/Standard/Capacity", "click 1 1");
        string before = Snapshot();

        // The restart uses seed 9 instead of 5, so a matching snapshot must come from the save and
        // not from the level generator.
        Run("quit");
        Host.Reset();
        Start(9);
        Run("press Play");

        Assert.Equal(before, Snapshot());
        // The Capacity upgrade taken before quitting keeps the jump maximum at 4 after the
        // restart.
        Assert.Equal(4, Hero.jump.Max);
        Assert.True(UpgradeController.Instance.UsedUpgrade);
    }

    [Fact]
    public void EachCellIsSavedAsOneEntryOfElevenFields()
    {
        StartMain(5);
        Run("click 1 1");

        string[] world = DataManager.GetString(DataManager.SaveData.world).Split('|');

        // The world string holds one '|'-separated entry per cell, and each entry has 11
        // comma-separated fields.
        Assert.Equal(Grid.Cells.Count, world.Length);
        Assert.All(world, entry => Assert.Equal(11, entry.Split(',').Length));
        string Entry(Cell c) => world.Single(w => w.StartsWith(c.OffsetCoord.x + "," + c.OffsetCoord.y + ","));
        // The last four flags differ between the exit cell and the barrel cell. Field 6 holds the
        // obstacle and field 3 the item's name.
        Assert.EndsWith(",True,True,False,False", Entry(Grid.Cells.Find(c => c.IsExit)));
        Assert.EndsWith(",True,False,False,True", Entry(Grid.Explosives.Cell));
        Cell rock = Grid.Obstacles.First();
        Assert.Equal(rock.Obstacle, Entry(rock).Split(',')[6]);
        Item item = Grid.Items.First();
        Assert.Equal(item.name, Entry(item.Cell).Split(',')[3]);
    }
}
