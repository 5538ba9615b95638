/*
 * Registers one builder per scene name with Host and routes each build by name: _StartMenu and
 * CharacterSelecter get their own routines, and every other name goes to Game. The Prefabs given
 * to the constructor are the one shared state, read by DataObject and the scene routines.
 * DataObject puts DataManager, SaveManager and LoadManager on a single object, giving LoadManager
 * the hero, tile, item and enemy prefabs and the parents it is passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Scenes.Factory;

namespace Example.Scenes
{
    /// <summary>
    /// Builds every scene in code, the host's stand-in for the scene files. Scenes are registered
    /// in build-index order; Main0 is index 1, the scene CellGrid falls back to when a save fails.
    /// </summary>
    public partial class SceneBuilder
    {
        /// <summary>
        /// Each name's position here is its build index, so reordering or inserting names moves the
        /// indices other code relies on.
        /// </summary>
        public static readonly string[] SceneNames =
        {
            "_StartMenu", "Main0", "Main1", "Main2", "Main3", "Main4", "Main5",
            "Quick0", "Quick1", "Quick2", "Quick3", "Quick4", "Quick5",
            "Tutorial", "Tutorial1", "Tutorial2", "Tutorial3", "CharacterSelecter"
        };

        /// <summary>
        /// Matches the Main0-Main5 and Quick0-Quick5 entries of SceneNames; StartMenu adds "Main"+i
        /// and "Quick"+i for i below this, so changing only one side lists variants that are never
        /// registered.
        /// </summary>
        const int Variants = 6;
        /// <summary>
        /// Passed unchanged to SceneChecker.CycleInterval in StartMenu.
        /// </summary>
        const int CycleInterval = 2;

        readonly Prefabs P;

        public SceneBuilder(Prefabs prefabs)
        {
            P = prefabs;
        }

        public void Register()
        {
            // The foreach variable is new on each pass, so each lambda builds its own name rather
            // than the last one.
            foreach (string name in SceneNames) Host.RegisterScene(name, () => Build(name));
        }

        /// <summary>
        /// Names are compared exactly, so any name that is neither of these two, unknown ones
        /// included, goes to Game.
        /// </summary>
        public void Build(string scene)
        {
            if (scene == "_StartMenu") StartMenu();
            else if (scene == "CharacterSelecter") CharacterSelecter();
            else Game(scene);
        }

        /// <summary>DataManager with SaveManager and LoadManager, wired to the scene's parents and the prefabs.</summary>
        void DataObject(Transform units = null, Transform items = null, Text levelText = null, KillStacks killed = null, KillStacks shields = null)
        {
            GameObject go = Obj("DataManager");
            DataManager data = go.Add<DataManager>();
            data.UnitParent = units;
            data.LeaderBoardMax = 5;
            Host.Set(data, "_levelText", levelText);
            SaveManager save = go.Add<SaveManager>();
            // The null-conditional leaves both parents null when no KillStacks are passed, as in
            // StartMenu's call with no arguments.
            save.KilledEnemiesParent = killed?.transform;
            save.DestroyedSheildsParent = shields?.transform;
            LoadManager load = go.Add<LoadManager>();
            // Takes the heroes by fixed position 0-5, so P.Heroes needs at least six entries in
            // this order.
            load.Gunslinger = P.Heroes[0];
            load.GoldenGunslinger = P.Heroes[1];
            load.Detective = P.Heroes[2];
            load.Hustler = P.Heroes[3];
            load.Mobster = P.Heroes[4];
            load.Explorer = P.Heroes[5];
            load.BarrelPrefab = P.Barrel;
            load.ItemParent = items;
            Host.Set(load, "_exit", P.Exit);
            Host.Set(load, "_upgradeTile", P.UpgradeTile);
            // Each list is new, so adding to or removing from LoadManager's lists leaves P's
            // collections as they are; obstacles fill the taken tiles and decorations the
            // non-taken ones.
            Host.Set(load, "_takenTiles", new List<GameObject>(P.Obstacles));
            Host.Set(load, "_nonTakenTiles", new List<GameObject>(P.Decorations));
            Host.Set(load, "_items", new List<GameObject>(P.Items));
            Host.Set(load, "_unitPrefabs", new List<GameObject>(P.Enemies));
            Host.Set(load, "_shieldPrefab", P.Shield);
        }
    }
}
