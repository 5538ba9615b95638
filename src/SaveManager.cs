/*
 * Writes game state into DataManager under enum keys as comma-separated records, appending one
 * entry per cell, enemy or upgrade with AddValue. Save does a full rewrite: current player, every
 * grid cell, every enemy under UnitParent, the hero, then the names of killed enemies and
 * destroyed shields. MidGameSaveWorld and DeathSaveGame instead patch the stored world text in
 * place after a unit moves or dies. Their search strings must reproduce the stored record text
 * exactly, or String.Replace finds nothing and that entry stays unchanged. Saving is true while
 * these run.
 */
#pragma warning disable 618
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
#pragma warning disable 168

public class SaveManager : MonoBehaviour
{

    /// <summary>
    /// Cached on first access to Instance.
    /// </summary>
    private static SaveManager _instance;

    /// <summary>
    /// Only the names of the children under these two transforms are saved, by SaveKilledEnemies.
    /// </summary>
    public Transform KilledEnemiesParent;
    public Transform DestroyedSheildsParent;
    /// <summary>
    /// Set at the start and cleared at the end of Save, MidGameSaveWorld and DeathSaveGame;
    /// NotSaving reports its inverse.
    /// </summary>
    public bool Saving;


    /// <summary>
    /// Looks up the object named DataManager on first access, so this component must sit on that
    /// object.
    /// </summary>
    public static SaveManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("DataManager").GetComponent<SaveManager>();
            }
            return _instance;
        }
    }


    /// <summary>
    /// Each part clears its own list keys before appending, so repeated saves do not pile up
    /// duplicate entries.
    /// </summary>
    public void Save()
    {
        Saving = true;
        DataManager.SetValue(DataManager.SaveData.currentPlayer,
            CellGrid.Instance.CurrentPlayerNumber);

        SaveWorld();
        SaveEnemies();
        SaveHero();
        SaveKilledEnemies();
        Saving = false;
    }

    public void NewSave(int currentPlayer)
    {
    }

    public void SaveUpgrades(List<Upgrades> upgrades)
    {
        // Cleared before the null check, so a null list still wipes any saved upgrades.
        DataManager.Delete(DataManager.HeroData.upgrades);


        if (upgrades == null)
        {
            Debug.LogError("No upgrades to save have been found!");
            return;
        }

        for (int i = 0; i < upgrades.Count; i++)
        {
            // Only upgrades used at least once are kept. An upgrade "U" under "P" under "G", used
            // 1 of 3 and unlocked, gives "U,P,G,1,3,True"; the transform needs a parent and a
            // grandparent.
            if (upgrades[i].Used > 0)
            {
                DataManager.AddValue(DataManager.HeroData.upgrades, upgrades[i].transform.name + "," +
                                                                    upgrades[i].transform.parent.name + "," +
                                                                    upgrades[i].transform.parent.parent.name + "," +
                                                                    upgrades[i].Used + "," + upgrades[i].Max + "," +
                                                                    upgrades[i].Unlocked);
            }
        }

        if (DataManager.Instance.ShowDebug) Debug.Log("Done saving upgrades");
    }


    /// <summary>
    /// Deletes, then rewrites, the three overview texts; SaveHero writes the same three keys during
    /// a full save.
    /// </summary>
    public static void SaveUpgradeOverview()
    {
        DataManager.Delete(DataManager.HeroData.overviewHeal);
        DataManager.Delete(DataManager.HeroData.overviewJump);
        DataManager.Delete(DataManager.HeroData.overviewRange);

        DataManager.SetValue(DataManager.HeroData.overviewJump, UpgradeOverview.Instance.JumpTextStore);
        DataManager.SetValue(DataManager.HeroData.overviewRange, UpgradeOverview.Instance.RangeTextStore);
        DataManager.SetValue(DataManager.HeroData.overviewHeal, UpgradeOverview.Instance.HealTextStore);
    }


    public static void SaveEnemies()
    {
        Transform parent = DataManager.Instance.UnitParent;


        // Clears EnemyData values 0 to 9 by casting the index. Ten enemy keys are appended below,
        // so each list starts empty on every save.
        for (int i = 0; i < 10; i++)
        {
            DataManager.Delete((DataManager.EnemyData)i);
        }

        // The keys are already cleared, so with no unit parent the save holds no enemies.
        if (parent == null)
        {
            Debug.LogError("No units to save have been found!");
            return;
        }

        List<GameObject> units = new List<GameObject>();
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            units.Add(parent.transform.GetChild(i).gameObject);
        }

        // The hero is a child of the same parent and is saved on its own by SaveHero.
        units.Remove(CellGrid.Instance.Hero.gameObject);

        if (DataManager.Instance.ShowDebug) Debug.Log(units.Count + " units found");

        // Each remaining child needs an Enemy component and a Base/Model child. Every key gets one
        // entry per enemy in the same order, so entry k of every list belongs to enemy k.
        foreach (GameObject u in units)
        {
            Enemy e = u.GetComponent<Enemy>();
            DataManager.AddValue(DataManager.EnemyData.name, u.name);
            DataManager.AddValue(DataManager.EnemyData.index, e.Index.ToString());
            // The position is taken from the unit's cell, not the unit's own transform.
            DataManager.AddValue(DataManager.EnemyData.position, e.Cell.transform.position.x + "," +
                                                                 e.Cell.transform.position.y);
            DataManager.AddValue(DataManager.EnemyData.rotation, u.transform.Find("Base").Find("Model").eulerAngles.x +
                                                                 "," +
                                                                 u.transform.Find("Base").Find("Model").eulerAngles.y +
                                                                 "," +
                                                                 u.transform.Find("Base").Find("Model").eulerAngles.z);
            DataManager.AddValue(DataManager.EnemyData.offsetCoord, e.Cell.OffsetCoord.x + "," + e.Cell.OffsetCoord.y);
            DataManager.AddValue(DataManager.EnemyData.direction, e.CameFrom.ToString());

            DataManager.AddValue(DataManager.EnemyData.health, e.HitPoints.ToString());
            // Index and flag are joined by "/", so each finished entry names its enemy.
            DataManager.AddValue(DataManager.EnemyData.finished,
                e.Index + "/" + DataManager.ToUpperFirstLetter(e.Finished.ToString()));
            DataManager.AddValue(DataManager.EnemyData.stunned, DataManager.ToUpperFirstLetter(e.Stunned.ToString()));
            DataManager.AddValue(DataManager.EnemyData.stunnedDuration, e.StunDuration.ToString());
        }
    }

    /// <summary>
    /// Hero keys hold single values, so SetValue overwrites them and no delete is needed.
    /// </summary>
    public static void SaveHero()
    {
        MyHero hero = CellGrid.Instance.Hero;

        DataManager.SetValue(DataManager.HeroData.position,
            hero.Cell.transform.position.x + "," + hero.Cell.transform.position.y);
        DataManager.SetValue(DataManager.HeroData.rotation, hero.transform.Find("Base").Find("Model").eulerAngles.x +
                                                            "," +
                                                            hero.transform.Find("Base").Find("Model").eulerAngles.y +
                                                            "," +
                                                            hero.transform.Find("Base").Find("Model").eulerAngles.z);
        DataManager.SetValue(DataManager.HeroData.offsetCoord,
            hero.Cell.OffsetCoord.x + "," + hero.Cell.OffsetCoord.y);
        DataManager.SetValue(DataManager.HeroData.direction, hero.CameFrom.ToString());
        DataManager.SetValue(DataManager.HeroData.health, hero.HitPoints);


        DataManager.SetValue(DataManager.HeroData.amountHeal, hero.heal.Amount);
        DataManager.SetValue(DataManager.HeroData.amountRange, hero.range.Amount);
        DataManager.SetValue(DataManager.HeroData.amountJump, hero.jump.Amount);
        DataManager.SetValue(DataManager.HeroData.overviewJump, UpgradeOverview.Instance.JumpTextStore);
        DataManager.SetValue(DataManager.HeroData.overviewRange, UpgradeOverview.Instance.RangeTextStore);
        DataManager.SetValue(DataManager.HeroData.overviewHeal, UpgradeOverview.Instance.HealTextStore);
        DataManager.SetValue(DataManager.HeroData.usedAdditionalAction, DataManager.ToUpperFirstLetter(hero.AdditionTurn.ToString()));
    }

    /// <summary>
    /// Only child names are stored, so entries are told apart only by name.
    /// </summary>
    public static void SaveKilledEnemies()
    {
        DataManager.Delete(DataManager.SaveData.enemiesKilled);
        DataManager.Delete(DataManager.SaveData.shieldsDestroyed);

        for (int i = 0; i < Instance.KilledEnemiesParent.childCount; i++)
        {
            DataManager.AddValue(DataManager.SaveData.enemiesKilled,
                Instance.KilledEnemiesParent.GetChild(i).name);
        }
        for (int i = 0; i < Instance.DestroyedSheildsParent.childCount; i++)
        {
            DataManager.AddValue(DataManager.SaveData.shieldsDestroyed,
                Instance.DestroyedSheildsParent.GetChild(i).name);
        }
    }

    /// <summary>
    /// Patches the stored world after a unit moves from CellPre to Cell. Record layout: x, y,
    /// decoration, item, item x, item y, obstacle, taken, exit, upgrade; the search text covers
    /// these ten leading fields, so a trailing IsExplosive field is left as it was. The cell's
    /// current flags are used to build the search text, so they must still match the stored record
    /// when this runs.
    /// </summary>
    public void MidGameSaveWorld(Unit unit)
    {
        Saving = true;
        string sW = DataManager.GetString(DataManager.SaveData.world);
        string sWnew = sW;

        // With no units, only the item pass below runs.
        if (CellGrid.Instance.Units.Count > 0)
        {
            // The item on the cell the unit left fills the item fields with its pre-push position,
            // or "0,0" when there is none.
            Item item = CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(unit.CellPre.OffsetCoord));

            string itemPos = 0 + "," + 0;
            if (item != null)
            {
                itemPos = item.prePos.x + "," + item.prePos.y;
            }
            // The destination's entry holds the position of its own item, if it has one.
            Item destinationItem = CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(unit.Cell.OffsetCoord));
            string destinationPos = destinationItem != null ? destinationItem.prePos.x + "," + destinationItem.prePos.y : 0 + "," + 0;

            // The old cell's taken flag becomes whether Cell equals CellPre: "False" after a real
            // move, "True" if the unit stayed put.
            sWnew = sW.Replace(
                unit.CellPre.OffsetCoord.x + "," + unit.CellPre.OffsetCoord.y + "," +
                unit.CellPre.Decoration + "," + unit.CellPre.Item + "," + itemPos + "," +
                unit.CellPre.Obstacle + "," +
                DataManager.ToUpperFirstLetter(unit.CellPre.IsTaken.ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.CellPre.IsExit.ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.CellPre.IsUpgrade.ToString()),
                unit.CellPre.OffsetCoord.x + "," + unit.CellPre.OffsetCoord.y + "," +
                unit.CellPre.Decoration + "," + unit.CellPre.Item + "," + itemPos + "," +
                unit.CellPre.Obstacle + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.Equals(unit.CellPre).ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.CellPre.IsExit.ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.CellPre.IsUpgrade.ToString()));

            // The destination cell's taken flag is forced to "True".
            sWnew = sWnew.Replace(
                unit.Cell.OffsetCoord.x + "," + unit.Cell.OffsetCoord.y + "," +
                unit.Cell.Decoration + "," + unit.Cell.Item + "," + destinationPos + "," +
                unit.Cell.Obstacle + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsTaken.ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsExit.ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsUpgrade.ToString()),
                unit.Cell.OffsetCoord.x + "," + unit.Cell.OffsetCoord.y + "," +
                unit.Cell.Decoration + "," + unit.Cell.Item + "," + destinationPos + "," +
                unit.Cell.Obstacle + "," +
                "True," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsExit.ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsUpgrade.ToString()));

            // PlayerNumber 0 is treated as the hero; any other number as an enemy.
            if (unit.PlayerNumber != 0)
            {
                // Enemy

                string offsetCoords = DataManager.GetString(DataManager.EnemyData.offsetCoord);

                // The entries are matched whole, between their '|' separators, so a pair like
                // "1,2" does not match inside "11,23".
                if (("|" + offsetCoords + "|").Contains("|" + unit.CellPre.OffsetCoord.x + "," + unit.CellPre.OffsetCoord.y + "|"))
                {
                    // Example: the list "1,2|11,23" with a unit going from 1,2 to 1,3 is wrapped
                    // to "|1,2|11,23|", replaced to "|1,3|11,23|", and trimmed to "1,3|11,23".
                    offsetCoords = ("|" + offsetCoords + "|").Replace("|" + unit.CellPre.OffsetCoord.x + "," + unit.CellPre.OffsetCoord.y + "|",
                        "|" + unit.Cell.OffsetCoord.x + "," + unit.Cell.OffsetCoord.y + "|").Trim('|');

                    DataManager.SetValue(DataManager.EnemyData.offsetCoord, offsetCoords);

                    Debug.Log(unit.name + " OffsetCoords: " + offsetCoords);
                }

                string positions = DataManager.GetString(DataManager.EnemyData.position);
                // World positions are matched as text, so the old cell's coordinates must format
                // as they did when SaveEnemies wrote them.
                if (("|" + positions + "|").Contains("|" + unit.CellPre.transform.position.x + "," + unit.CellPre.transform.position.y + "|"))
                {
                    positions = ("|" + positions + "|").Replace("|" + unit.CellPre.transform.position.x + "," + unit.CellPre.transform.position.y + "|",
                        "|" + unit.Cell.transform.position.x + "," + unit.Cell.transform.position.y + "|").Trim('|');
                    DataManager.SetValue(DataManager.EnemyData.position, positions);
                    Debug.Log(unit.name + " Positions: " + positions);
                }
            }
            else
            {
                // HERO

                DataManager.SetValue(DataManager.HeroData.offsetCoord,
                    unit.Cell.OffsetCoord.x + "," + unit.Cell.OffsetCoord.y);

                // The hero's keys are single values, so they are overwritten outright.
                DataManager.SetValue(DataManager.HeroData.position,
                    unit.Cell.transform.position.x + "," + unit.Cell.transform.position.y);
            }
        }

        if (CellGrid.Instance.Items.Count > 0)
        {
            for (int j = 0; j < CellGrid.Instance.Items.Count; j++)
            {
                Item item = CellGrid.Instance.Items[j];
                // The item's old position is swapped for the one it was pushed to.
                sWnew = sWnew.Replace(item.Cell.OffsetCoord.x + "," + item.Cell.OffsetCoord.y + "," +
                                      item.Cell.Decoration + "," + item.Cell.Item + "," + item.prePos.x + "," + item.prePos.y + "," +
                                      item.Cell.Obstacle + "," +
                                      DataManager.ToUpperFirstLetter(item.Cell.IsTaken.ToString()) + "," +
                                      DataManager.ToUpperFirstLetter(item.Cell.IsExit.ToString()) + "," +
                                      DataManager.ToUpperFirstLetter(item.Cell.IsUpgrade.ToString()),
                    item.Cell.OffsetCoord.x + "," + item.Cell.OffsetCoord.y + "," +
                    item.Cell.Decoration + "," + item.Cell.Item + "," + item.postPos.x + "," + item.postPos.y + "," +
                    item.Cell.Obstacle + "," +
                    DataManager.ToUpperFirstLetter(item.Cell.IsTaken.ToString()) + "," +
                    DataManager.ToUpperFirstLetter(item.Cell.IsExit.ToString()) + "," +
                    DataManager.ToUpperFirstLetter(item.Cell.IsUpgrade.ToString()));

                // Items whose cell now reads "None" are destroyed after their record is rewritten.
                if (item.Cell.Item.Equals("None"))
                {
                    Destroy(item.gameObject);
                }
            }
        }

        // An empty result is never written.
        if (!string.IsNullOrEmpty(sWnew))
        {
            DataManager.SetValue(DataManager.SaveData.world, sWnew);
        }

        Saving = false;
    }




    /// <summary>
    /// Patches the world record of the unit's current cell when it dies, then syncs the in-memory
    /// taken flags. Both passes target the same record. The first turns a stored "True" taken flag
    /// into "False"; the second turns a flag equal to Cell.IsTaken into "True". Traced through: if
    /// Cell.IsTaken is true, the second pass finds nothing after the first and the flag ends
    /// "False"; if false, the flag ends "True".
    /// </summary>
    public void DeathSaveGame(Unit unit)
    {
        Saving = true;
        string sW = DataManager.GetString(DataManager.SaveData.world);
        string sWnew = sW;

        if (CellGrid.Instance.Units.Count > 0)
        {
            // The item fields come from the item on CellPre, or "0,0" when there is none.
            Item item = CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(unit.CellPre.OffsetCoord));

            string itemPos = 0 + "," + 0;
            if (item != null)
            {
                itemPos = item.prePos.x + "," + item.prePos.y;
            }

            sWnew = sW.Replace(unit.Cell.OffsetCoord.x + "," + unit.Cell.OffsetCoord.y + "," +
                               unit.Cell.Decoration + "," + unit.Cell.Item + "," + itemPos + "," +
                               unit.Cell.Obstacle + "," + "True" + "," +
                               DataManager.ToUpperFirstLetter(unit.Cell.IsExit.ToString()) + "," +
                               DataManager.ToUpperFirstLetter(unit.Cell.IsUpgrade.ToString()),
                unit.Cell.OffsetCoord.x + "," + unit.Cell.OffsetCoord.y + "," +
                unit.Cell.Decoration + "," + unit.Cell.Item + "," + itemPos + "," +
                unit.Cell.Obstacle + "," + "False" + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsExit.ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsUpgrade.ToString()));

            sWnew = sWnew.Replace(unit.Cell.OffsetCoord.x + "," + unit.Cell.OffsetCoord.y + "," +
                                  unit.Cell.Decoration + "," + unit.Cell.Item + "," + itemPos + "," +
                                  unit.Cell.Obstacle + "," +
                                  DataManager.ToUpperFirstLetter(unit.Cell.IsTaken.ToString()) + "," +
                                  DataManager.ToUpperFirstLetter(unit.Cell.IsExit.ToString()) + "," +
                                  DataManager.ToUpperFirstLetter(unit.Cell.IsUpgrade.ToString()),
                unit.Cell.OffsetCoord.x + "," + unit.Cell.OffsetCoord.y + "," +
                unit.Cell.Decoration + "," + unit.Cell.Item + "," + itemPos + "," +
                unit.Cell.Obstacle + "," + "True" + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsExit.ToString()) + "," +
                DataManager.ToUpperFirstLetter(unit.Cell.IsUpgrade.ToString()));

            // These flags are set after patching, so the search strings above used the old values.
            unit.CellPre.IsTaken = false;
            unit.Cell.IsTaken = true;
        }


        // Same item pass as in MidGameSaveWorld: pre-push positions are swapped for post-push
        // ones, and items on "None" cells are destroyed.
        if (CellGrid.Instance.Items.Count > 0)
        {
            for (int j = 0; j < CellGrid.Instance.Items.Count; j++)
            {
                Item item = CellGrid.Instance.Items[j];
                sWnew = sWnew.Replace(item.Cell.OffsetCoord.x + "," + item.Cell.OffsetCoord.y + "," +
                                      item.Cell.Decoration + "," + item.Cell.Item + "," + item.prePos.x + "," + item.prePos.y + "," +
                                      item.Cell.Obstacle + "," +
                                      DataManager.ToUpperFirstLetter(item.Cell.IsTaken.ToString()) + "," +
                                      DataManager.ToUpperFirstLetter(item.Cell.IsExit.ToString()) + "," +
                                      DataManager.ToUpperFirstLetter(item.Cell.IsUpgrade.ToString()),
                    item.Cell.OffsetCoord.x + "," + item.Cell.OffsetCoord.y + "," +
                    item.Cell.Decoration + "," + item.Cell.Item + "," + item.postPos.x + "," + item.postPos.y + "," +
                    item.Cell.Obstacle + "," +
                    DataManager.ToUpperFirstLetter(item.Cell.IsTaken.ToString()) + "," +
                    DataManager.ToUpperFirstLetter(item.Cell.IsExit.ToString()) + "," +
                    DataManager.ToUpperFirstLetter(item.Cell.IsUpgrade.ToString()));

                if (item.Cell.Item.Equals("None"))
                {
                    Destroy(item.gameObject);
                }
            }
        }

        if (!string.IsNullOrEmpty(sWnew))
        {
            DataManager.SetValue(DataManager.SaveData.world, sWnew);
        }

        Saving = false;
    }

    /// <summary>
    /// Rebuilds the whole world list, one record per grid child.
    /// </summary>
    private void SaveWorld()
    {
        DataManager.Delete(DataManager.SaveData.world);
        if (DataManager.Instance.ShowDebug) Debug.Log("Start saving world...");
        Transform parent = CellGrid.Instance.transform;

        if (DataManager.Instance.ShowDebug) Debug.Log("Finding tiles");

        List<GameObject> tiles = new List<GameObject>();
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            // The child named GridSprite is skipped; every other child of the grid needs a Cell
            // component.
            if (!parent.transform.GetChild(i).name.Equals("GridSprite"))
            {
                tiles.Add(parent.transform.GetChild(i).gameObject);
            }
        }

        if (DataManager.Instance.ShowDebug) Debug.Log(tiles.Count + " tiles found.");

        if (DataManager.Instance.ShowDebug) Debug.Log("Storing Data");

        foreach (GameObject cell in tiles)
        {
            string itemPos = string.Empty;
            // A cell whose Item is "None", or whose item is not in Items, gets "0,0" for the item
            // fields.
            if (cell.GetComponent<Cell>().Item.Equals("None"))
            {
                itemPos = 0 + "," + 0;
            }
            else
            {
                Item item =
                    CellGrid.Instance.Items.Find(i => i.Cell.OffsetCoord.Equals(cell.GetComponent<Cell>().OffsetCoord));
                if (item != null)
                {
                    itemPos = item.transform.position.x + "," + item.transform.position.y;
                }
                else
                {
                    itemPos = 0 + "," + 0;
                }
            }

            // Ten fields, the last being IsExplosive. The patch methods match only the leading
            // part, up to IsUpgrade.
            DataManager.AddValue(DataManager.SaveData.world, cell.GetComponent<Cell>().OffsetCoord.x + "," +
                                                             cell.GetComponent<Cell>().OffsetCoord.y + "," +
                                                             cell.GetComponent<Cell>().Decoration + "," +
                                                             cell.GetComponent<Cell>().Item + "," + itemPos + "," +
                                                             cell.GetComponent<Cell>().Obstacle + "," +
                                                             DataManager.ToUpperFirstLetter(
                                                                 cell.GetComponent<Cell>().IsTaken.ToString()) + "," +
                                                             DataManager.ToUpperFirstLetter(
                                                                 cell.GetComponent<Cell>().IsExit.ToString()) + "," +
                                                             DataManager.ToUpperFirstLetter(
                                                                 cell.GetComponent<Cell>().IsUpgrade.ToString()) + "," +
                                                             DataManager.ToUpperFirstLetter(
                                                                 cell.GetComponent<Cell>().IsExplosive.ToString()));
        }

        if (DataManager.Instance.ShowDebug)
            Debug.Log(DataManager.GetString(DataManager.SaveData.world));

        if (DataManager.Instance.ShowDebug) Debug.Log("Done saving world");
    }

    public bool NotSaving()
    {
        return Saving == false;
    }
}
