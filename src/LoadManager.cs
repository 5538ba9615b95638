/*
 * Rebuilds a saved game from strings read through DataManager. Most saved fields are '|'-separated
 * lists of records whose parts are separated by ','. Load drives the sequence: world cells first,
 * then killed-enemy trophies, enemies, the hero and destroyed shields. LoadWorld and LoadEnemies
 * report through the shared succesfull flag, and Load stops early when either fails. Prefabs are
 * matched to saved entries by exact GameObject name from the serialized lists, and each instance
 * is renamed to that name.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LoadManager : MonoBehaviour
{
    /// <summary>
    /// Selectable character prefabs. LoadHero appends the one chosen by PlayerPrefs
    /// "SelectedCharacter" (1 to 6, in this field order) to _unitPrefabs.
    /// </summary>
    public GameObject Gunslinger;
    public GameObject GoldenGunslinger;
    public GameObject Detective;
    public GameObject Hustler;
    public GameObject Mobster;
    public GameObject Explorer;

    /// <summary>
    /// Filled lazily by Instance on first access. Unity's null check also treats a destroyed
    /// component as null, which triggers a fresh lookup.
    /// </summary>
    private static LoadManager _instance;

    [SerializeField] private GameObject _exit;
    [SerializeField] private GameObject _upgradeTile;
    /// <summary>
    /// Obstacle prefabs, matched against field 6 of each saved cell record.
    /// </summary>
    [SerializeField] private List<GameObject> _takenTiles;
    /// <summary>
    /// Decoration prefabs, matched against field 2 of each saved cell record.
    /// </summary>
    [SerializeField] private List<GameObject> _nonTakenTiles;
    /// <summary>
    /// Item prefabs, matched against field 3 of each saved cell record.
    /// </summary>
    [SerializeField] private List<GameObject> _items;
    /// <summary>
    /// Searched by name for enemies, killed-enemy trophies and the hero. LoadHero appends to this
    /// list on every call.
    /// </summary>
    [SerializeField] private List<GameObject> _unitPrefabs;
    public GameObject BarrelPrefab;
    public Transform ItemParent;
    [SerializeField] private GameObject _shieldPrefab;

    /// <summary>
    /// LoadWorld and LoadEnemies set this to true when they succeed, and all three catch blocks set
    /// it to false. Load clears it again after a full success, so the next Load relies on LoadWorld
    /// setting it afresh.
    /// </summary>
    public bool succesfull;

    /// <summary>
    /// Set at the start of Load and cleared only after every step succeeds, so it stays true after
    /// a failed load.
    /// </summary>
    public bool Loading;

    public static LoadManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Requires a scene object named "DataManager" that carries this component. Without
                // one, Find returns null and GetComponent throws.
                _instance = GameObject.Find("DataManager").GetComponent<LoadManager>();
            }

            return _instance;
        }
    }

    private void Start()
    {
        // On the very first launch, character 1 (Gunslinger in LoadHero's mapping) becomes the
        // default. The marker key keeps later launches from overwriting the player's choice.
        if (!PlayerPrefs.HasKey("isFirstTime"))
        {
            PlayerPrefs.SetInt("SelectedCharacter", 1);
            PlayerPrefs.SetInt("isFirstTime", 1);
        }
    }

    /// <summary>
    /// The order matters. LoadWorld must run first because enemies and the hero look up their cells
    /// by OffsetCoord. LoadHero must precede InitializeItems, which finds the hero in Units by
    /// PlayerNumber 0. A failed world or enemy load has already restarted the data, so loading stops
    /// there with Loading still set and CellGrid falls back to a fresh level.
    /// </summary>
    public void Load()
    {
        Loading = true;
        LoadWorld();
        if (!succesfull) return;
        LoadKilledEnemies();
        LoadEnemies();
        if (!succesfull) return;
        LoadHero();
        // LoadKilledEnemies, LoadHero and LoadDestroyedShields have no try/catch, so a parse error
        // in them propagates out of Load.
        LoadDestroyedShields();
        // Enemies get PlayerNumber 1 in LoadEnemies, so the first unit with PlayerNumber 0 is the
        // hero that LoadHero just added.
        DataManager.Instance.InitializeItems(
            (MyHero) CellGrid.Instance.Units.Find(u => u.PlayerNumber.Equals(0)));
        CellGrid.Instance.CurrentPlayerNumber = DataManager.GetInt(DataManager.SaveData.currentPlayer);
        if (succesfull)
        {
            Loading = false;
            succesfull = false;
        }
    }

    /// <summary>
    /// Copies the saved charge counts for heal, range and jump onto the hero, then calls
    /// UpdateAbility once all three are set.
    /// </summary>
    public void LoadStock(MyHero hero)
    {
        hero.heal.Amount = DataManager.GetInt(DataManager.HeroData.amountHeal);
        hero.range.Amount = DataManager.GetInt(DataManager.HeroData.amountRange);
        hero.jump.Amount = DataManager.GetInt(DataManager.HeroData.amountJump);
        hero.UpdateAbility();
    }

    /// <summary>
    /// Record format by index: 0 name, 1 and 2 the parent path, 3 uses to replay, 4 Max, 5
    /// Unlocked. For example, "A,B,C,2,3,true" finds C/B/A, sets Max 3 and Unlocked true, then
    /// calls UseUpgrade(true) twice.
    /// </summary>
    public void LoadUpgrades(Transform upgradesParent)
    {
        try
        {
            var upgrades = DataManager.GetString(DataManager.HeroData.upgrades).Split('|');
            // An empty saved string splits into one empty element, which means no upgrades were
            // saved.
            if (upgrades.Length.Equals(1) && string.IsNullOrEmpty(upgrades[0])) return;

            for (var i = 0; i < upgrades.Length; i++)
            {
                var data = upgrades[i].Split(',');
                Transform upgradeParent;
                Upgrades up;
                // Restock records are one level shallower: data[1] is the panel and data[0] the
                // child. The later fields keep the same indexes.
                if (!data[0].Equals("Restock"))
                {
                    upgradeParent = upgradesParent.Find(data[2]);
                    up = upgradeParent.Find(data[1]).Find(data[0]).GetComponent<Upgrades>();
                }
                else
                {
                    upgradeParent = upgradesParent.Find(data[1]);
                    up = upgradeParent.Find(data[0]).GetComponent<Upgrades>();
                }

                up.Max = int.Parse(data[4]);
                up.Unlocked = bool.Parse(data[5]);
                // Start is called by hand, after Max and Unlocked are set and before uses are
                // replayed.
                up.Start();
                // The bound data[3] is parsed again on each pass, and uses are replayed one at a
                // time.
                for (var j = 0; j < int.Parse(data[3]); j++) up.UseUpgrade(true);

                up.UpdateButton();
            }
        }
        catch (Exception e)
        {
            // A missing child (a null from Find), a short record or a bad number lands here.
            // Records applied before the failure remain applied.
            Debug.LogError(e);
            DataManager.Instance.Restart();
            succesfull = false;
        }
    }

    /// <summary>
    /// Sets the same three stored texts that LoadHero also assigns.
    /// </summary>
    public void LoadUpgradeOverview()
    {
        UpgradeOverview.Instance.JumpTextStore = DataManager.GetString(DataManager.HeroData.overviewJump);
        UpgradeOverview.Instance.RangeTextStore = DataManager.GetString(DataManager.HeroData.overviewRange);
        UpgradeOverview.Instance.HealTextStore = DataManager.GetString(DataManager.HeroData.overviewHeal);
    }

    /// <summary>
    /// Ten parallel lists: element i of each describes enemy i. The names list sets the count, so
    /// any shorter list throws IndexOutOfRange into the catch.
    /// </summary>
    public void LoadEnemies()
    {
        try
        {
            var names = DataManager.GetString(DataManager.EnemyData.name).Split('|');
            var indexes = DataManager.GetString(DataManager.EnemyData.index).Split('|');
            var positions = DataManager.GetString(DataManager.EnemyData.position).Split('|');
            var rotations = DataManager.GetString(DataManager.EnemyData.rotation).Split('|');
            var offsetCoords = DataManager.GetString(DataManager.EnemyData.offsetCoord).Split('|');
            var directions = DataManager.GetString(DataManager.EnemyData.direction).Split('|');
            var healths = DataManager.GetString(DataManager.EnemyData.health).Split('|');
            var finishedOut = DataManager.GetString(DataManager.EnemyData.finished).Split('|');
            var stunned = DataManager.GetString(DataManager.EnemyData.stunned).Split('|');
            var stunnedDuration = DataManager.GetString(DataManager.EnemyData.stunnedDuration).Split('|');
            // Skips the loop when no enemies were saved. succesfull is still set to true
            // afterwards.
            if (!names.Length.Equals(1) || !string.IsNullOrEmpty(names[0]))
                for (var i = 0; i < names.Length; i++)
                {
                    var unit = Instantiate(_unitPrefabs.Find(u => u.name.Equals(names[i])));
                    // Renaming drops the "(Clone)" suffix that Instantiate adds, keeping the name
                    // equal to the prefab name the lists are searched by.
                    unit.name = names[i];
                    var enemy = unit.GetComponent<Enemy>();
                    enemy.Index = int.Parse(indexes[i]);
                    var newPos = positions[i].Split(',');
                    unit.transform.position = new Vector2(float.Parse(newPos[0]), float.Parse(newPos[1]));
                    var offsetCoord = offsetCoords[i].Split(',');
                    // The coordinates are parsed as ints and compared with Equals. If no cell
                    // matches, Find returns null and Cell is set to null.
                    enemy.Cell = CellGrid.Instance.Cells.Find(c => c.OffsetCoord.Equals(
                        new Vector2(int.Parse(offsetCoord[0]), int.Parse(offsetCoord[1]))));
                    // Enum.Parse needs the member's name or number. Any other text throws into the
                    // catch.
                    enemy.CameFrom = (Unit.Direction) Enum.Parse(typeof(Unit.Direction), directions[i]);

                    enemy.HitPoints = int.Parse(healths[i]);
                    
                    // Only the text after the first '/' is read. For example, "x/true" gives
                    // Finished true. An entry without '/' throws.
                    var finished = finishedOut[i].Split('/')[1];
                    enemy.Finished = bool.Parse(finished);
                    enemy.Stunned = bool.Parse(stunned[i]);
                    enemy.StunDuration = int.Parse(stunnedDuration[i]);
                    // Player 1 marks enemies. Load's hero lookup depends on them never being 0.
                    enemy.PlayerNumber = 1;
                    // Initialize runs before the model rotation is set and before the unit joins
                    // CellGrid.Units.
                    enemy.Initialize();
                    unit.transform.SetParent(DataManager.Instance.UnitParent);
                    var rotation = rotations[i].Split(',');
                    // Requires the prefab to have a Base/Model child path.
                    unit.transform.Find("Base").Find("Model").eulerAngles = new Vector3(float.Parse(rotation[0]),
                        float.Parse(rotation[1]), float.Parse(rotation[2]));
                    CellGrid.Instance.Units.Add(enemy);

                    enemy.ResetPlacement(null);
                }

            succesfull = true;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            // A restart is skipped when the saved hero is already dead.
            if (DataManager.GetInt(DataManager.HeroData.health)>0) {
            DataManager.Instance.Restart();
            }
            succesfull = false;
        }
    }

    /// <summary>
    /// SelectedCharacter values 1 to 6 each append one prefab. Any other value appends nothing.
    /// </summary>
    public void LoadHero()
    {
        
        if (PlayerPrefs.GetInt("SelectedCharacter") == 1)
        {
            _unitPrefabs.Add(Gunslinger);
        }
        if (PlayerPrefs.GetInt("SelectedCharacter") == 2) {
            _unitPrefabs.Add(GoldenGunslinger);
        }
        if (PlayerPrefs.GetInt("SelectedCharacter") == 3)
        {
            _unitPrefabs.Add(Detective);
        }
        if (PlayerPrefs.GetInt("SelectedCharacter") == 4)
        {
            _unitPrefabs.Add(Hustler);
        }
        if (PlayerPrefs.GetInt("SelectedCharacter") == 5)
        {
            _unitPrefabs.Add(Mobster);
        }
        if (PlayerPrefs.GetInt("SelectedCharacter") == 6)
        {
            _unitPrefabs.Add(Explorer);
        }
        // Find returns the first prefab named "Lumberman" in _unitPrefabs. The character appended
        // above is used only if it has that name and no earlier entry does.
        var unit = Instantiate(_unitPrefabs.Find(e => e.name.Equals("Lumberman")));
        unit.name = "Lumberman";

        var hero = unit.GetComponent<MyHero>();
        hero.PlayerNumber = 0;
        // This saved flag is parsed as "True"/"False" text. Bad text throws, and nothing in
        // LoadHero catches it.
        hero.AdditionTurn = bool.Parse(DataManager.GetString(DataManager.HeroData.usedAdditionalAction));
        // Initialize runs here before position, cell and hit points are restored, unlike enemies,
        // which are initialized after their fields are set.
        hero.Initialize();
        var newPos = DataManager.GetString(DataManager.HeroData.position).Split(',');
        unit.transform.position = new Vector2(float.Parse(newPos[0]), float.Parse(newPos[1]));
        var offsetCoord = DataManager.GetString(DataManager.HeroData.offsetCoord).Split(',');
        hero.Cell = CellGrid.Instance.Cells.Find(c =>
            c.OffsetCoord.Equals(new Vector2(int.Parse(offsetCoord[0]), int.Parse(offsetCoord[1]))));
        hero.CameFrom = (Unit.Direction) Enum.Parse(typeof(Unit.Direction),
            DataManager.GetString(DataManager.HeroData.direction));
        // Restores current hit points. TotalHitPoints below is 3 in either game mode.
        hero.HitPoints = DataManager.GetInt(DataManager.HeroData.health);
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
            hero.TotalHitPoints = 3;
        else
            hero.TotalHitPoints = 3;

        LoadStock(hero);

        UpgradeOverview.Instance.JumpTextStore = DataManager.GetString(DataManager.HeroData.overviewJump);
        UpgradeOverview.Instance.RangeTextStore = DataManager.GetString(DataManager.HeroData.overviewRange);
        UpgradeOverview.Instance.HealTextStore = DataManager.GetString(DataManager.HeroData.overviewHeal);
        unit.transform.SetParent(DataManager.Instance.UnitParent);
        var rotation = DataManager.GetString(DataManager.HeroData.rotation).Split(',');
        unit.transform.Find("Base").Find("Model").eulerAngles =
            new Vector3(float.Parse(rotation[0]), float.Parse(rotation[1]), float.Parse(rotation[2]));
        // Added after the enemies, so CellGrid.Units lists the enemies first and the hero last.
        CellGrid.Instance.Units.Add(hero);

        hero.ResetPlacement(hero);
    }

    /// <summary>
    /// Rebuilds the trophy stack of killed enemies as models only. KillCount counts the non-empty
    /// names.
    /// </summary>
    private void LoadKilledEnemies()
    {
        var stackParent = GameObject.Find("KilledEnemies").transform;
        var stack = stackParent.GetComponent<KillStacks>();
        var units = DataManager.GetString(DataManager.SaveData.enemiesKilled).Split('|').ToList();
        GameObject.Find("KilledEnemies").gameObject.GetComponent<KillStacks>().KillCount = units.Count(u => u.Length > 0);

        if (!units.Count.Equals(1) || !string.IsNullOrEmpty(units[0]))
            for (var index = 0; index < units.Count(); index++)
            {
                var unit = Instantiate(_unitPrefabs.Find(e => e.name.Equals(units[index])));
                unit.name = units[index];
                // Removing the Unit component leaves only the visual. Unity performs the destroy
                // at the end of the frame.
                Destroy(unit.GetComponent<Unit>());

                unit.transform.parent = stackParent;
                float x = 0;
                float y = 0;
                // Slots fill in lines of stack.Size. (index % Size - index) / Size equals minus
                // the line number. For example, with Size 4, SlotDistance 1 and index 5, a
                // horizontal stack gives x = 1 and y = -1, as KillStacks places it.
                switch (stack.Direction)
                {
                    case KillStacks.StackDirection.Horizontal:
                        x = index % stack.Size * stack.SlotDistance;
                        y = (index % stack.Size - index) / stack.Size * stack.SlotDistance;
                        break;
                    case KillStacks.StackDirection.Vertical:
                        // Vertical stacks swap the axes. With Size 4, SlotDistance 1 and index 5,
                        // x = (1 - 5) / 4 * 1 = -1 and y = -(1) * 1 = -1.
                        x = (index % stack.Size - index) / stack.Size * stack.SlotDistance;
                        y = -(index % stack.Size) * stack.SlotDistance;
                        break;
                }

                unit.transform.localPosition = new Vector3(x, y, 0);
                var shield = unit.transform.Find("Base").Find("Model").Find("Shield");
                // Each trophy model must contain Base/Model/Shield, and that shield is removed
                // from the copy.
                Destroy(shield.gameObject);
            }
    }

    /// <summary>
    /// Only the number of saved entries matters here. Each entry adds one _shieldPrefab, whatever
    /// its text.
    /// </summary>
    private void LoadDestroyedShields()
    {
        var stackParent = GameObject.Find("DestroyedShields").transform;
        var stack = stackParent.GetComponent<KillStacks>();
        var destroyedshields = DataManager.GetString(DataManager.SaveData.shieldsDestroyed).Split('|');
        GameObject.Find("DestroyedShields").gameObject.GetComponent<KillStacks>().KillCount = destroyedshields.Count(s => s.Length > 0);

        if (!destroyedshields.Length.Equals(1) || !string.IsNullOrEmpty(destroyedshields[0]))
            for (var index = 0; index < destroyedshields.Count(); index++)
            {
                var shield = Instantiate(_shieldPrefab);
                shield.transform.parent = stackParent;
                float x = 0;
                float y = 0;
                switch (stack.Direction)
                {
                    case KillStacks.StackDirection.Horizontal:
                        // Offsets use a negated SlotDistance. With Size 4, distance 1 and index 5
                        // horizontal, x = 1 * -1 = -1 and y = (1 - 5) / 4 * -1 = 1.
                        x = (index % stack.Size) * -stack.SlotDistance;
                        y = (index % stack.Size - index) / stack.Size * -stack.SlotDistance;
                        break;
                    case KillStacks.StackDirection.Vertical:
                        // With the same numbers vertically, x = -1 * -1 = 1 and y = 1 * -1 = -1.
                        x = (index % stack.Size - index) / stack.Size * -stack.SlotDistance;
                        y = (index % stack.Size) * -stack.SlotDistance;
                        break;
                }

                shield.transform.localPosition = new Vector3(x, y, 0);
            }
    }

    /// <summary>
    /// Each cell record has eleven fields: x, y, decoration, item, item x, item y, obstacle, taken,
    /// exit, upgrade, explosive. "None" marks an empty slot. Cells are matched on OffsetCoord, with
    /// coordinates parsed as floats here and as ints elsewhere.
    /// </summary>
    private void LoadWorld()
    {
        try
        {
            if (DataManager.Instance.ShowDebug) Debug.Log("Start loading world...");
            var Cells = DataManager.GetString(DataManager.SaveData.world).Split('|');
            var cellIndex = 0;
            foreach (var cell in Cells)
            {
                var data = cell.Split(',');
                var go = CellGrid.Instance.Cells
                    .Find(c => c.OffsetCoord == new Vector2(float.Parse(data[0]), float.Parse(data[1]))).gameObject;

                if (!data[2].Equals("None"))
                {
                    if (DataManager.Instance.ShowDebug)
                        Debug.Log("Place decoration: " + data[2] + " at " + go.GetComponent<Cell>().OffsetCoord);
                    // Decorations and obstacles are parented to the cell at local zero. Items
                    // instead go under ItemParent with a world position.
                    var deco = Instantiate(_nonTakenTiles.Find(d => d.name.Equals(data[2])));
                    deco.transform.SetParent(go.transform);
                    deco.transform.localPosition = Vector3.zero;
                    deco.name = _nonTakenTiles.Find(d => d.name.Equals(data[2])).name;
                    go.GetComponent<Cell>().Decoration = data[2];
                }

                if (!data[3].Equals("None"))
                {
                    if (DataManager.Instance.ShowDebug)
                        Debug.Log("Place item: " + data[3] + " at " + go.GetComponent<Cell>().OffsetCoord);
                    var item = Instantiate(_items.Find(i => i.name.Equals(data[3])));
                    item.transform.SetParent(ItemParent);
                    // Only the exact strings "0" and "0" snap the item to its cell. For example,
                    // "0.0" is parsed and places the item at world (0, 0).
                    if (data[4].Equals("0") && data[5].Equals("0"))
                        item.transform.position = go.transform.position + Vector3.zero;
                    else
                        item.transform.position = new Vector2(float.Parse(data[4]), float.Parse(data[5]));
                    item.name = _items.Find(d => d.name.Equals(data[3])).name;
                    go.GetComponent<Cell>().Item = data[3];
                    item.GetComponent<Item>().Cell = go.GetComponent<Cell>();
                    // The item is linked to its cell and registered in CellGrid.Items.
                    CellGrid.Instance.Items.Add(item.GetComponent<Item>());
                }

                if (!data[6].Equals("None"))
                {
                    if (DataManager.Instance.ShowDebug)
                        Debug.Log("Place obstacle: " + data[6] + " at " + go.GetComponent<Cell>().OffsetCoord);
                    var obstacle = Instantiate(_takenTiles.Find(o => o.name.Equals(data[6])));
                    obstacle.transform.SetParent(go.transform);
                    obstacle.transform.localPosition = Vector3.zero;
                    obstacle.name = _takenTiles.Find(d => d.name.Equals(data[6])).name;
                    go.GetComponent<Cell>().Obstacle = data[6];
                }

                // IsTaken comes from its saved flag, not from whether an obstacle was placed.
                go.GetComponent<Cell>().IsTaken = bool.Parse(data[7]);
                go.GetComponent<Cell>().IsExit = bool.Parse(data[8]);
                if (bool.Parse(data[9]))
                {
                    go.GetComponent<Cell>().IsUpgrade = true;
                    var upgrade = Instantiate(_upgradeTile);
                    upgrade.name = _upgradeTile.name;
                    upgrade.transform.SetParent(go.transform);
                    upgrade.transform.localPosition = Vector3.zero;
                }
                else
                {
                    go.GetComponent<Cell>().IsUpgrade = false;
                }

                if (bool.Parse(data[10]))
                {
                    var barrelCell = go.GetComponent<Cell>();
                    barrelCell.IsExplosive = true;
                    var barrel = Instantiate(BarrelPrefab);
                    barrel.transform.position = barrelCell.transform.position;
                    barrel.GetComponent<ExplosiveBarrel>().Cell = barrelCell;
                    // CellGrid holds a single Explosives reference, so with several barrel cells
                    // the last one in save order is kept.
                    CellGrid.Instance.Explosives = barrel.GetComponent<ExplosiveBarrel>();
                }

                // Reads the IsExit value just restored from data[8].
                if (go.GetComponent<Cell>().IsExit)
                {
                    if (DataManager.Instance.ShowDebug) Debug.Log("Place exit");
                    var exit = Instantiate(_exit);
                    exit.transform.SetParent(go.transform);
                    exit.transform.localPosition = Vector3.zero;
                    exit.name = _exit.name;
                }

                // Record i is written to Cells[i], so the saved order is expected to match the
                // list order.
                CellGrid.Instance.Cells[cellIndex] = go.GetComponent<Cell>();
                cellIndex++;
            }

            if (DataManager.Instance.ShowDebug) Debug.Log("Done loading world");
            succesfull = true;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            // Cells and objects placed before the failing record stay in the scene when the data
            // is restarted.
            DataManager.Instance.Restart();
            succesfull = false;
        }
    }
}
