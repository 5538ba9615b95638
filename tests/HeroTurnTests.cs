/*
 * Checks what a single hero move does: breaking a shield, killing, refusing a taken cell, picking
 * up items, taking the exit and swiping. Arrange builds a Main level whose only enemy, a shielded
 * orange soldier, stands at (3,2), two cells above the hero. A step to (3,1) therefore always
 * lands beside it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HeroTurnTests : Play
{
    /// <summary>The hero at (3,0), one shielded enemy at (3,2), (3,1) free between them.</summary>
    Enemy Arrange(bool touch = false)
    {
        // The touch flag goes to the Driver, which lets the swipe test use "swipe" commands.
        StartMain(1, touch);
        Enemy enemy = OnlyEnemy(3, 2);
        Free(3, 0);
        Put(Hero, 3, 0);
        Free(3, 1);
        Grid.CellGridState = new CellGridStateUnitSelected(Grid, Hero, false);
        return enemy;
    }

    [Fact]
    public void AMoveBreaksTheShieldOfTheEnemyItLandsNextTo()
    {
        Enemy enemy = Arrange();

        Run("click 3 1");

        Assert.Equal(CellAt(3, 1), Hero.Cell);
        // The first contact takes the shield instead of a life: hit points drop to 1, the soldier
        // is stunned and one shield lands under DestroyedShields. The hero keeps its 3 hit points
        // and gets the turn back.
        Assert.Equal(1, enemy.HitPoints);
        Assert.True(enemy.Stunned);
        Assert.Equal(1, GameObject.Find("DestroyedShields").transform.childCount);
        Assert.Equal(0, Grid.CurrentPlayerNumber);
        Assert.Equal(3, Hero.HitPoints);
    }

    [Fact]
    public void AnEnemyAtOneHitPointDiesAndCountsAsAKill()
    {
        Enemy enemy = Arrange();
        enemy.HitPoints = 1;

        Run("click 3 1");

        Assert.DoesNotContain(enemy, Grid.Units);
        // A killed enemy is reparented under KilledEnemies, the kill stack, and its cell is
        // released.
        Assert.Equal(enemy.transform.parent, GameObject.Find("KilledEnemies").transform);
        Assert.Equal(1, DataManager.GetInt(DataManager.SaveData.killCount));
        Assert.False(CellAt(3, 2).IsTaken);
    }

    [Fact]
    public void ATakenCellIsNotAMove()
    {
        Arrange();
        CellAt(3, 1).IsTaken = true;

        // Neither the taken cell nor the enemy's own cell counts as a move, so the hero stays put
        // and its turn is not finished.
        Run("click 3 1", "click 3 2");

        Assert.Equal(CellAt(3, 0), Hero.Cell);
        Assert.False(Hero.Finished);
    }

    /// <summary>An item of the level's kind put on (x, y), as the generator places it.</summary>
    static Item PlaceItem(string name, int x, int y)
    {
        // Unity names a copy with a "(Clone)" suffix, so the name is reset to let lookups by name,
        // such as Snapshot in SaveTests, match.
        Item item = Object.Instantiate(PCGCellGenerator.Instance.Items.First(i => i.name == name)).GetComponent<Item>();
        item.name = name;
        item.transform.position = Free(x, y).transform.position;
        // The item is set up against the grid's cells and added to Grid.Items, the way the
        // generator registers its own items.
        item.InitializeItem(Grid.Cells);
        Grid.Items.Add(item);
        return item;
    }

    [Fact]
    public void AnItemRaisesItsChargesUpToTheMaximum()
    {
        Enemy enemy = Arrange();
        // The soldier is moved to (0,8), far from column 3, so it plays no part in the pickups.
        Put(enemy, 0, 8);
        Item shoes = PlaceItem("Shoes", 3, 1);
        Hero.jump.Amount = 2;

        Run("click 3 1");
        // Shoes raise jump charges from 2 to 3. The item leaves the grid, and the saved world
        // entry for (3,1) has None in the two fields after its coordinates; SaveTests reads the
        // second of these as the item name.
        Assert.Equal(3, Hero.jump.Amount);
        Assert.DoesNotContain(shoes, Grid.Items);
        Assert.Contains("|3,1,None,None,", DataManager.GetString(DataManager.SaveData.world));

        Item more = PlaceItem("Shoes", 3, 2);
        // At the maximum of 3, stepping on the second pair of shoes adds nothing and leaves them
        // on the grid.
        Run("click 3 2");
        Assert.Equal(3, Hero.jump.Amount);
        Assert.Contains(more, Grid.Items);
        Assert.Equal("None", CellAt(3, 2).Item);
    }

    [Fact]
    public void TheExitEndsTheLevelAndTheDay()
    {
        Arrange();
        // LandCounter starts at 3 so the reset to 0 at the end of the day shows.
        PlayerPrefs.SetInt("LandCounter", 3);
        Cell exit = Grid.Cells.Find(c => c.IsExit);
        exit.IsExit = false;
        Free(3, 1).IsExit = true;
        // The exit cell is also marked taken, and the click still reaches it, so the exit counts
        // as a move even on a taken cell.
        CellAt(3, 1).IsTaken = true;

        Run("click 3 1");

        Assert.Equal("Main0", Scene);
        // Level 1 becomes 2 and day 1, the start day set in StartTests, becomes 2.
        Assert.Equal(2, DataManager.GetInt(DataManager.SaveData.level));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentDay"));
        Assert.Equal(0, PlayerPrefs.GetInt("LandCounter"));
    }

    [Fact]
    public void ASwipeMovesTheHeroOnATouchScreen()
    {
        Arrange(touch: true);

        Run("swipe up");

        Assert.Equal(CellAt(3, 1), Hero.Cell);
    }
}
