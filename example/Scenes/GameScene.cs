/*
 * Builds the game scenes and the panels they carry. Game reads the mode from the scene name. It
 * then makes the camera, the input objects, three kill stacks, the two players, the level
 * generator and the CellGrid, then a HUD canvas. Last comes a menu canvas whose Menus instance
 * gives every panel the same darkener, texts and day map. Each panel helper makes its panel,
 * covers it with Host.Cover and wires it through Menus.Wire. Private fields are filled by name
 * through Host.Set. Several helpers need objects built by earlier ones, so the call order in Game
 * matters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Scenes.Factory;

namespace Example.Scenes
{
    public partial class SceneBuilder
    {
        /// <summary>
        /// Width is 7 in every mode; only the tutorial drops from 9 rows to 7.
        /// </summary>
        const int GridWidth = 7, GridHeight = 9, TutorialGridHeight = 7;
        /// <summary>
        /// Handed to SwipeManager below. The Driver's scripted swipe moves 150 pixels on each axis,
        /// about 212 along the diagonal, so it exceeds 100 on either measure.
        /// </summary>
        const float MinSwipeLength = 100;

        /// <summary>
        /// Main0-5, Quick0-5 and Tutorial-Tutorial3: mode and variant come from the name. The grid
        /// object takes the clicks; the canvas carries the HUD, the ability buttons and every menu.
        /// </summary>
        void Game(string scene)
        {
            // Only the prefixes Main and Quick are tested. Every other name, Tutorial included,
            // falls through to Tutorial mode.
            CellGrid.GameModes mode = scene.StartsWith("Main") ? CellGrid.GameModes.Main
                : scene.StartsWith("Quick") ? CellGrid.GameModes.Quick : CellGrid.GameModes.Tutorial;
            bool tutorial = mode == CellGrid.GameModes.Tutorial;

            GameObject cam = Obj("Main Camera");
            cam.tag = "MainCamera";
            cam.Add<Camera>();
            // TargetString matches the object name Prefabs gives every hero prefab, whichever
            // character is in play.
            CameraController camera = cam.Add<CameraController>();
            camera.TargetString = "Lumberman";
            camera.CamMode = CameraController.CameraMode.BirdsEye;
            camera.Cam = cam.transform;
            // Both camera modes are given the same start position and the same position.
            camera.StartPosBird = camera.StartPosTop = new Vector3(0.5f, 0.2f, -2f);
            camera.CamBirdsEyePos = camera.CamTopDownPos = new Vector3(0.5f, 0.6f, -2f);

            Obj("PlatformChecker").Add<PlatformCheck>();
            GameObject input = Obj("SwipeManager");
            input.Add<SwipeManager>().minSwipeLength = MinSwipeLength;
            input.Add<KeyboardManager>();
            KillStacks killed = Stack("KilledEnemies", 1.3f);
            KillStacks shields = Stack("DestroyedShields", 0.9f);
            Stack("ExplodedBarrels", 0.5f);
            Transform units = Obj("Units").transform;
            Transform items = Obj("Items").transform;
            GameObject players = Obj("Players");
            // HumanPlayer is found by name in the assembly that defines Player, then added as a
            // component and cast to Player. Type.GetType returns null when no type has that name.
            var human = (Player)Obj("HumanPlayer", players.transform).AddComponent(typeof(Player).Assembly.GetType("HumanPlayer"));
            human.PlayerNumber = 0;
            // Player numbers match the prefabs: heroes are made with 0 and enemies with 1.
            // Driver.Busy treats any current player other than 0 as busy until the game ends.
            Obj("AiPlayer", players.transform).Add<NaiveAiPlayer>().PlayerNumber = 1;
            Generator();

            // The object's name depends on the mode: CellGrid, CellGridTutorial or CellGridQuick.
            GameObject gridObject = Obj(mode == CellGrid.GameModes.Main ? "CellGrid" : tutorial ? "CellGridTutorial" : "CellGridQuick");
            gridObject.Add<BoxCollider>();
            CellGrid grid = gridObject.Add<CellGrid>();
            grid.GameMode = mode;
            grid.GridWidth = GridWidth;
            grid.GridHeight = tutorial ? TutorialGridHeight : GridHeight;
            grid.PlayersParent = players.transform;

            // The HUD is its own canvas, out of reach of ButtonFunctions, which hides its canvas's
            // GCButton and ItemButton.
            Transform hud = new GameObject("HUD", true).transform;
            // Each ability button gets a Text child and Cross, Icon and Restock images, all on the
            // HUD canvas.
            foreach (string ability in new[] { "Jump", "Range", "Heal" })
            {
                Button button = Button(ability + "Button", hud);
                Text("Text", button.transform);
                foreach (string part in new[] { "Cross", "Icon", "Restock" }) Image(part, button.transform);
            }
            Button("ItemButton", hud);
            Button("GCButton", hud);
            Hearts lives = Obj("Lives", hud).Add<Hearts>();
            // The field is named only by a string, so renaming it in Hearts is not caught by the
            // compiler. The same holds for every Host.Set call.
            Host.Set(lives, "_heart", P.Heart);
            lives.Align = Hearts.Alignment.horizontal;
            grid.Lives = lives;
            // These bottom-of-screen pieces are given a last argument of 0, as Menus does for its
            // fading texts.
            Text("BottomText", hud, "解锁了新角色", 0);
            Image("BottomImage", hud, true, 0);
            Image("BottomIcon", hud, true, 0);

            GameObject canvas = new GameObject("Canvas", true);
            Transform c = canvas.transform;
            // The level's own buttons come first, so every menu is drawn over them.
            Button pauseButton = Button("PauseButton", c), overviewButton = Button("OverviewButton", c);
            // The camera's transform is passed here so each wired panel gets Cam. The
            // character-select scene passes null instead.
            var menus = new Menus(canvas, cam.transform);
            // The grid's own TransitionEffects is wired like the panels. Driver.Busy finds every
            // TransitionEffects, subclasses included, and waits while any of them is darkening,
            // lightening or flying in.
            grid._transition = menus.Wire(gridObject.Add<TransitionEffects>());
            // LevelText is created on the menu canvas and passed with the unit and item parents
            // and two of the three stacks.
            DataObject(units, items, Text("LevelText", c), killed, shields);

            // UpgradePanel returns the holder of the upgrade buttons, not the panel, and that
            // holder becomes UpgradesParent.
            grid.UpgradesParent = UpgradePanel(c, menus);
            UpgradeOverview overview = Overview(c, menus);
            ButtonFunctions functions = menus.Functions;
            GameOver(c, menus, functions);
            foreach (string revive in new[] { "Continue", "ReviveOverlay", "ReviveOverlayFG", "FreeRevives" }) Obj(revive, c, false);
            // Score and Settings are built before the pause menu, because PauseMenu takes both to
            // set its SettingsMenu and ScoreMenu.
            ScoreMenu score = Score(c, menus);
            Settings settings = menus.Settings(c);
            Pause pause = PauseMenu(c, menus, functions, settings, score);
            // PauseButton and OverviewButton were created before any menu, and only now get
            // listeners that show the panels they open.
            pauseButton.onClick.AddPersistentListener(Activate(pause.gameObject));
            overviewButton.onClick.AddPersistentListener(Activate(overview.gameObject));
            // Only tutorial scenes get the extra setup, which needs the grid, the menu canvas and
            // the unit and item parents made above.
            if (tutorial) Tutorial(scene, grid, c, units, items);
        }

        /// <summary>The level generator: the prefabs it places and how the enemy count grows.</summary>
        void Generator()
        {
            // Each list is copied, so changes to the generator's lists leave the shared prefab
            // lists untouched.
            PCGCellGenerator generator = Obj("PCGCellGenerator").Add<PCGCellGenerator>();
            generator.CellPrefab = P.Cell;
            generator.Heroes = new List<GameObject>(P.Heroes);
            generator.Enemies = new List<GameObject>(P.Enemies);
            generator.Obstacles = new List<GameObject>(P.Obstacles);
            generator.Decorations = new List<GameObject>(P.Decorations);
            generator.Items = new List<GameObject>(P.Items);
            generator.Exit = P.Exit;
            generator.UpgradeTile = P.UpgradeTile;
            generator.Barrel = P.Barrel;
            // The generator starts from 2 enemies; LevelsPerEnemy and MaxEnemies are set to 2 and
            // 8.
            generator.EnemyAmount = 2;
            generator.LevelsPerEnemy = 2;
            generator.MaxEnemies = 8;
        }

        /// <summary>
        /// Places a horizontal kill stack at x -0.4 and the given height. The three stacks differ
        /// only in name and height (1.3, 0.9, 0.5), which puts them 0.4 and 0.4 apart.
        /// </summary>
        static KillStacks Stack(string name, float y)
        {
            KillStacks stack = Obj(name).At(-0.4f, y).Add<KillStacks>();
            stack.Direction = KillStacks.StackDirection.Horizontal;
            stack.Speed = 3;
            stack.SlotDistance = 0.05f;
            stack.Size = 5;
            stack.EndScale = 0.5f;
            return stack;
        }

        /// <summary>
        /// A Button with a MenuButton whose theText is the button's own Text child. GameOver makes
        /// these inactive; PauseMenu makes them active.
        /// </summary>
        static Button MenuButton(string name, Transform parent, UnityAction onClick, bool active = true)
        {
            Button button = Button(name, parent, onClick, active);
            button.gameObject.Add<MenuButton>().theText = Text("Text", button.transform);
            return button;
        }

        /// <summary>
        /// The upgrade screen starts hidden; its buttons sit off-screen in UpgradesParent beside it,
        /// active so UpgradeController.Initialize can read their texts. A button applies its upgrade
        /// and closes the screen.
        /// </summary>
        static Transform UpgradePanel(Transform c, Menus menus)
        {
            // The panel starts inactive. UpgradesParent is made as a sibling on the canvas, not as
            // a child, so hiding the panel does not hide the buttons.
            GameObject panel = Obj("Upgrades", c, false);
            Host.Cover(panel);
            UpgradeController controller = menus.Wire(panel.Add<UpgradeController>());
            Transform parent = Obj("UpgradesParent", c).transform;
            // Each group's tuples give three standard upgrades a value and a max of 3. Heal lists
            // Pickup first with value 3, while Range and Jump list Ability first with 3 and 2.
            UpgradeGroup(parent, controller, "HealButtons", Upgrades.Abilities.Heal, ("Health", Upgrades.Upgrade.Pickup, 3), ("Heal", Upgrades.Upgrade.Ability, 1), ("Capacity", Upgrades.Upgrade.Capacity, 3));
            UpgradeGroup(parent, controller, "RangeButtons", Upgrades.Abilities.Range, ("Ability", Upgrades.Upgrade.Ability, 3), ("Pickup", Upgrades.Upgrade.Pickup, 1), ("Capacity", Upgrades.Upgrade.Capacity, 3));
            UpgradeGroup(parent, controller, "JumpButtons", Upgrades.Abilities.Jump, ("Ability", Upgrades.Upgrade.Ability, 2), ("Pickup", Upgrades.Upgrade.Pickup, 1), ("Capacity", Upgrades.Upgrade.Capacity, 3));
            controller.Exit = Button("Exit", panel.transform, controller.Close).GetComponent<Image>();
            // Six slots, 100 apart from 300 down to -200; yOrigin is set at -1000, well below all
            // of them.
            controller.yValues = new List<float> { 300, 200, 100, 0, -100, -200 };
            controller.yOrigin = -1000;
            controller.ForceUpgradeLevels = new[] { 3, 6, 9 };
            return parent;
        }

        /// <summary>
        /// Standard buttons go under Standard and the three advanced ones, each with max 1, under
        /// Advanced. Restock sits directly under the group with six children.
        /// </summary>
        static void UpgradeGroup(Transform parent, UpgradeController controller, string name, Upgrades.Abilities ability, params (string Name, Upgrades.Upgrade Method, int Value)[] standard)
        {
            Transform group = Obj(name, parent).transform;
            Transform std = Obj("Standard", group).transform, adv = Obj("Advanced", group).transform;
            foreach (var s in standard) UpgradeButton(std, controller, s.Name, ability, s.Method, s.Value, 3, false, "Text", "Text (1)");
            UpgradeButton(adv, controller, "CollectOne", ability, Upgrades.Upgrade.AdvancedUpgrade1, 0, 1, true, "Text", "Text (1)");
            UpgradeButton(adv, controller, "FreeRestock", ability, Upgrades.Upgrade.AdvancedUpgrade2, 0, 1, true, "Text", "Text (1)");
            UpgradeButton(adv, controller, "AdditionalAction", ability, Upgrades.Upgrade.AdvancedUpgrade3, 0, 1, true, "Text", "Text (1)");
            UpgradeButton(group, controller, "Restock", ability, Upgrades.Upgrade.Restock, 0, 0, false, "Icon", "Text", "Text1", "Icon2", "Text2", "Text3");
        }

        static void UpgradeButton(Transform parent, UpgradeController controller, string name, Upgrades.Abilities ability, Upgrades.Upgrade method, int value, int max, bool advanced, params string[] children)
        {
            // Declared before the button so the click lambda can capture the variable. It is set
            // right after, so a later click calls UseUpgrade on the added component.
            Upgrades upgrade = null;
            Button button = Button(name, parent, () => upgrade.UseUpgrade());
            // Every upgrade button also closes the upgrade screen.
            button.onClick.AddPersistentListener(controller.Close);
            upgrade = button.gameObject.Add<Upgrades>();
            upgrade.Ability = ability;
            upgrade.Method = method;
            upgrade.UpgradeValue = value;
            upgrade.Max = max;
            upgrade.advancedUpgrade = advanced;
            // Standard upgrades start unlocked and advanced ones locked.
            upgrade.Unlocked = !advanced;
            foreach (string child in children)
                if (child.StartsWith("Icon")) Image(child, button.transform);
                else Text(child, button.transform);
        }

        static UpgradeOverview Overview(Transform c, Menus menus)
        {
            GameObject panel = Obj("UpgradeOverview", c, false);
            Host.Cover(panel);
            UpgradeOverview overview = menus.Wire(panel.Add<UpgradeOverview>());
            overview.parent = Obj("Panel", panel.transform);
            overview.Title = Text("Title", panel.transform);
            var tabs = new List<GameObject>();
            var texts = new List<Text>();
            // Tabs are built in Heal, Range, Jump order, which is what the fixed indexes 0-2 below
            // rely on. The first tab becomes the begin tab.
            foreach (string ability in new[] { "Heal", "Range", "Jump" })
            {
                GameObject tab = Obj(ability + "Tab", overview.parent.transform);
                texts.Add(Text(ability + "Text", Obj("Pane", tab.transform).transform));
                // tab is declared inside the loop body, so each Tab button's lambda keeps its own
                // tab.
                Button("Tab", tab.transform, () => overview.SwitchTabs(tab));
                tabs.Add(tab);
            }
            overview.HealText = texts[0];
            overview.RangeText = texts[1];
            overview.JumpText = texts[2];
            overview.Exit = Button("Exit", panel.transform, overview.Close).GetComponent<Image>();
            Host.Set(overview, "_tabs", tabs);
            Host.Set(overview, "_beginTab", tabs[0]);
            Host.Set(overview, "_inMenuPositions", Vector2.zero);
            Host.Set(overview, "_outMenuPosition", new Vector2(0, -1000));
            return overview;
        }

        static void GameOver(Transform c, Menus menus, ButtonFunctions functions)
        {
            GameObject panel = Obj("GameOverMenu", c, false);
            Host.Cover(panel);
            Exit exit = menus.Wire(panel.Add<Exit>());
            Text("GameOverText", panel.transform);
            Host.Set(exit, "_leaderBoard", Text("LeaderBoard", panel.transform));
            // All three buttons start inactive, and Exit receives them through _children.
            var buttons = new List<GameObject>
            {
                MenuButton("RetryButton", panel.transform, functions.Retry, false).gameObject,
                MenuButton("StartNewGame", panel.transform, functions.StartNewGame, false).gameObject,
                MenuButton("MainMenu", panel.transform, functions.OpenMain, false).gameObject
            };
            Host.Set(exit, "_children", buttons);
            // The position list is built from buttons.Count, so adding a button to the list keeps
            // the two in step.
            Host.Set(exit, "_inMenuPositions", Column(buttons.Count, 0, 150));
        }

        static ScoreMenu Score(Transform c, Menus menus)
        {
            GameObject panel = Obj("ScoreMenu", c, false);
            Host.Cover(panel);
            ScoreMenu score = menus.Wire(panel.Add<ScoreMenu>());
            score.Title = Text("Title", panel.transform);
            score.ScoreText = Text("ScoreText", Obj("Score", panel.transform).transform);
            // The cross closes the score menu through CallClose and is handed over as its Image.
            score.Cross = Button("Cross", panel.transform, score.CallClose).GetComponent<Image>();
            return score;
        }

        /// <summary>The pause menu starts active: Pause.Awake hides it, PauseButton shows it again.</summary>
        static Pause PauseMenu(Transform c, Menus menus, ButtonFunctions functions, Settings settings, ScoreMenu score)
        {
            GameObject panel = Obj("PauseMenu", c);
            Host.Cover(panel);
            Pause pause = menus.Wire(panel.Add<Pause>());
            pause.Title = Text("PausedText", panel.transform);
            Transform buttons = Obj("Buttons", panel.transform).transform;
            // Resume, Options and Score each close the pause menu with a target name. Options also
            // opens Settings through a second listener.
            MenuButton("ResumeButton", buttons, () => pause.Close("Game"));
            MenuButton("OptionsButton", buttons, () => pause.Close("Settings")).onClick.AddPersistentListener(pause.CallOpenSettings);
            MenuButton("ScoreButton", buttons, () => pause.Close("Score"));
            MenuButton("StartNewGame", buttons, functions.StartNewGame);
            MenuButton("MainMenuButton", buttons, functions.OpenMain);
            Host.Set(pause, "_buttonParent", buttons.gameObject);
            // childCount is 5 here, since all five MenuButtons are made under Buttons before this
            // call.
            Host.Set(pause, "_inMenuPositions", Column(buttons.childCount, 200, 100));
            Host.Set(pause, "_outMenuPosition", new Vector2(0, -1000));
            pause.FlyInSpeed = 10;
            // These references are why Settings and ScoreMenu are built before PauseMenu in Game.
            pause.SettingsMenu = settings.gameObject;
            pause.ScoreMenu = score.gameObject;
            return pause;
        }
    }
}
