/*
 * Runs a turn-based grid level in a Unity scene and routes all player input and turn flow through
 * a swappable state object. Start builds the cells, then either resumes saved data or sets up a
 * fresh level, registers players and units, and starts StartGame. Cell and unit events are all
 * forwarded to the current CellGridState. EndTurn waits until no unit is animating, advances
 * CurrentPlayerNumber modulo the player count, then PrepareNextPlayer starts the next turn. Level
 * end, game over and tutorial steps switch to a menu state, write progress through DataManager,
 * and change scene after a darkening transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CellGrid : MonoBehaviour {

    /// <summary>
    /// Raised from StartGame once the menu state, upgrade tile, lives and hero stats are set up,
    /// just before the saved current player starts playing.
    /// </summary>
    public event EventHandler GameStarted;
    public event EventHandler GameEnded;
    public event EventHandler TurnEnded;

    public int GridWidth;
    public int GridHeight;
    /// <summary>
    /// Tutorial skips save loading, level generation and stat persistence. Main resets PlayerPrefs
    /// counters on game over. Quick can be forced to restart on quit.
    /// </summary>
    public GameModes GameMode;
    public Text TutorialText;

    [Space(10)]
    private CellGridState _cellGridState;
    public CellGridState LastState;
    public CellGridState CellGridState
    {
        get
        {
            return _cellGridState;
        }
        // The first assignment skips OnStateExit because the field is still null. The new value
        // must not be null, because OnStateEnter is called on it at once.
        set
        {
            if (_cellGridState != null)
            {
                _cellGridState.OnStateExit();
            }

            _cellGridState = value;
            _cellGridState.OnStateEnter();
        }
    }

    private static CellGrid _instance;

    /// <summary>
    /// Lazily finds the grid by trying three scene object names in turn and caches the component.
    /// It returns null when none of the objects exist, and it looks again on the next access.
    /// </summary>
    public static CellGrid Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = GameObject.Find("CellGrid");
                if (go == null)
                {
                    go = GameObject.Find("CellGridTutorial");
                }
                if (go == null)
                {
                    go = GameObject.Find("CellGridQuick");
                }
                if (go != null)
                {
                    _instance = go.GetComponent<CellGrid>();
                }
            }

            return _instance;
        }
    }
    /// <summary>
    /// Throws a NullReferenceException when Instance finds no grid object.
    /// </summary>
    public static MyHero GetHero()
    {
        return Instance.Hero;
    }

    [SerializeField]
    public TransitionEffects _transition;

    private float _widthCell = 0.1568f;
    private float _heightCell = 0.1568f;
    public bool Booting;

    public float widthCell
    {
        get
        {
            return _widthCell;
        }
    }
    public float heightCell
    {
        get
        {
            return _heightCell;
        }
    }

    /// <summary>
    /// Set to Players.Count in Start and used as the modulus when turns advance. With no players,
    /// EndTurn's modulo throws a DivideByZeroException.
    /// </summary>
    public int NumberOfPlayers { get; set; }
    public Player CurrentPlayer
    {
        get
        {
            // A linear search by PlayerNumber. It yields null if no player carries the current
            // number.
            return Players.Find(p => p.PlayerNumber.Equals(CurrentPlayerNumber));
        }
    }
    public int CurrentPlayerNumber { get; set; }
    /// <summary>
    /// Set only by EndLevel. It makes Update reload the scene, blocks EndTurn's save-data updates,
    /// and makes losing focus store the load flag as false.
    /// </summary>
    public bool EndingLevel { get; private set; }

    public Transform PlayersParent;
    public List<Player> Players { get; private set; }
    public List<Cell> Cells { get; set; }
    public Cell Highlighted;
    public List<Unit> Units { get; private set; }
    public List<Item> Items { get; private set; }
    public ExplosiveBarrel Explosives { get; set; }
    /// <summary>
    /// The cells an obstacle stands on.
    /// </summary>
    public List<Cell> Obstacles
    {
        get
        {
            // Rebuilt on every access by scanning all Cells for an Obstacle string other than
            // "None".
            return Cells.FindAll(c => !c.Obstacle.Equals("None"));
        }
    }
    public MyHero Hero;

    public List<Upgrades> Upgrades;
    public Transform UpgradesParent;

    public Hearts Lives;

    public List<Button> AbilityButtons;
    public bool ClosingGame;
    private bool _allowQuitting;

    /// <summary>
    /// Static one-shot flag read by EndTurn. When set, it advances the turn one extra step and is
    /// then cleared.
    /// </summary>
    public static bool endingTurn;

    void Update()
    {
        // Once the level is ending and the darkening transition is no longer busy, the active
        // scene is reloaded by its build index.
        if (EndingLevel)
        {
            if (!_transition.BusyDarkening)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        }
    }

    /// <summary>
    /// On either platform branch, the highlighted cell is clicked first, then any unit standing on
    /// that cell. The state therefore sees the cell click before the unit click.
    /// </summary>
    void OnMouseUp()
    {
        if (PlatformCheck.Instance.CurrentPlatform.Equals(PlatformCheck.Platform.Touch))
        {
            Unit clickedUnit = null;
            if (Highlighted != null)
            {
                Highlighted.CallCellClicked();
                clickedUnit = Units.Find(u => u.Cell.Equals(Highlighted));
            }
            if (clickedUnit != null)
            {
                clickedUnit.CallUnitClicked();
            }
        }
        else
        {
            Unit u = null;
            if (Highlighted != null)
            {
                Highlighted.CallCellClicked();
                u = Units.Find(f => f.Cell.Equals(Highlighted));
            }
            if (u != null)
            {
                u.CallUnitClicked();
            }
        }
    }
    
    void Start()
    {
        UpgradeController.SetUpgrades();
        Booting = true;
        // A stored level of 0 is treated as no progress, so play starts at level 1.
        if (DataManager.GetInt(DataManager.SaveData.level) == 0)
        {
            DataManager.SetValue(DataManager.SaveData.level, 1);
        }
        Players = new List<Player>();
        Units = new List<Unit>();
        Items = new List<Item>();

        // The cells must exist before their events are wired. Each cell's click and highlight
        // events feed the state handlers below.
        Cells = PCGCellGenerator.Instance.GenerateGrid();
        foreach (Cell c in Cells)
        {
            c.CellClicked += OnCellClicked;
            c.CellHighlighted += OnCellHighlighted;
            c.CellDehighlighted += OnCellDehighlighted;
        }
        // An empty load value is stored as "False", so the bool.Parse calls below never see an
        // empty string.
        if (DataManager.GetString(DataManager.SaveData.load).Length.Equals(0))
        {
            DataManager.SetValue(DataManager.SaveData.load, false.ToString());
        }
        if (bool.Parse(DataManager.GetString(DataManager.SaveData.load)))
        {
            if (!GameMode.Equals(GameModes.Tutorial))
            {
                // Outside the tutorial, saved data is loaded. If LoadManager still reports Loading
                // afterwards, scene index 1 is loaded.
                LoadManager.Instance.Load();
                if (LoadManager.Instance.Loading)
                {
                    SceneManager.LoadScene(1);
                }
            }
        }
        // Every child of PlayersParent should carry a Player component. Children without one are
        // logged and skipped, and Players keeps the child order.
        for (int i = 0; i < PlayersParent.childCount; i++)
        {
            Player temp = PlayersParent.GetChild(i).GetComponent<Player>();
            if (temp != null)
            {
                Players.Add(temp);
            }
            else
            {
                Debug.LogError("Invalid object in Players Parent game object");
            }
        }
        NumberOfPlayers = Players.Count;
        // Pre-spawned units are registered for fresh games and for every tutorial. A level is
        // generated only for fresh games outside the tutorial.
        if (!bool.Parse(DataManager.GetString(DataManager.SaveData.load)) || GameMode.Equals(GameModes.Tutorial))
        {
            PCGCellGenerator.Instance.CheckPreSpawnedUnits();
        }
        if (!bool.Parse(DataManager.GetString(DataManager.SaveData.load)) && !GameMode.Equals(GameModes.Tutorial))
        {
            PCGCellGenerator.Instance.GenerateLevel();
        }
        // Units are subscribed only after the load or generation paths above have filled the list.
        foreach (Unit u in Units)
        {
            u.UnitClicked += OnUnitClicked;
        }
        // The hero is the unit named "Lumberman". If no such unit exists, Find returns null and
        // GetComponent throws.
        Hero = Units.Find(u => u.name.Equals("Lumberman")).GetComponent<MyHero>();
        if (GameMode.Equals(GameModes.Tutorial))
        {
            // Tutorial items come from the children of the "Items" object. Indexing items[i] works
            // because exactly one item is added per iteration.
            List<Item> items = new List<Item>();
            for (int i = 0; i < GameObject.Find("Items").transform.childCount; i++)
            {
                items.Add(GameObject.Find("Items").transform.GetChild(i).GetComponent<Item>());
                items[i].InitializeItem(Cells);
            }
            Items = items;
        }
        // On level 1 of a fresh non-tutorial game, the hero's starting stats are stored first. The
        // ApplyStats block below then writes them back.
        if (DataManager.GetInt(DataManager.SaveData.level) == 1 && !bool.Parse(DataManager.GetString(DataManager.SaveData.load)) && !GameMode.Equals(GameModes.Tutorial))
        {
            DataManager.Instance.UpdateStats(Units.Find(u => u.name.Equals("Lumberman")).GetComponent<MyHero>());
        }
        if (!bool.Parse(DataManager.GetString(DataManager.SaveData.load)))
        {
            // On a fresh start, every player-1 unit turns to face the hero's cell.
            Units.FindAll(u => u.PlayerNumber.Equals(1)).ForEach(u =>
            {
                u.Animator.MoveDirection.CallRotate(Hero.Cell);
            });
        }
        if (DataManager.GetInt(DataManager.SaveData.level) >= 1 && !GameMode.Equals(GameModes.Tutorial))
        {
            DataManager.Instance.ApplyStats(Units.Find(u => u.name.Equals("Lumberman")).GetComponent<MyHero>());
            LoadManager.Instance.LoadUpgrades(UpgradesParent);
        }
        LoadManager.Instance.LoadUpgradeOverview();
        // Records each unit's starting cell in CellPre before play begins.
        for (int i = 0; i < Units.Count; i++)
        {
            Unit u = Units[i];
            u.CellPre = u.Cell;
        }
        // Unity runs a coroutine up to its first yield during StartCoroutine. Nearly all of
        // StartGame therefore executes while Booting is still true.
        StartCoroutine(StartGame());
        Booting = false;
    }

    private IEnumerator WaitForSaving()
    {
        yield return new WaitUntil(SavingDone);
    }

    /// <summary>
    /// Checks every player-1 unit without an early exit. It returns true only if none is rotating.
    /// </summary>
    public bool NoEnemiesRotating()
    {
        bool rotating = false;
        foreach (var u in Units.FindAll(u => u.PlayerNumber.Equals(1)))
        {
            if (u.Animator.MoveDirection.Rotating)
            {
                rotating = true;
            }
        }
        return !rotating;
    }

    private bool SavingDone()
    {
        return SaveManager.Instance.Saving;
    }

    private IEnumerator WaitForLoading()
    {
        yield return new WaitUntil(LoadingDone);
    }

    private bool LoadingDone()
    {
        return LoadManager.Instance.Loading;
    }

    private IEnumerator WaitForTransition()
    {
        yield return new WaitUntil(TransitionDone);
    }

    private bool TransitionDone()
    {
        return !_transition.BusyDarkening;
    }

    /// <summary>
    /// These handlers cast the sender with as, so a sender of another type reaches the state as
    /// null.
    /// </summary>
    private void OnCellDehighlighted(object sender, EventArgs e)
    {
        CellGridState.OnCellDeselected(sender as Cell);
    }

    private void OnCellHighlighted(object sender, EventArgs e)
    {
        CellGridState.OnCellSelected(sender as Cell);
    }

    private void OnCellClicked(object sender, EventArgs e)
    {
        CellGridState.OnCellClicked(sender as Cell);
    }

    private void OnUnitClicked(object sender, EventArgs e)
    {
        CellGridState.OnUnitClicked(sender as Unit);
    }

    /// <summary>
    /// The hero is identified through the component on the "Lumberman" object. It stays in Units,
    /// plays its death animation toward the killer's cell, and clears the load flag so the next
    /// start generates a fresh level. Any other unit is simply removed, and killer is ignored.
    /// </summary>
    public void OnUnitDestroyed(Unit sender, Unit killer)
    {
        if (sender.Equals(GameObject.Find("Lumberman").GetComponent<MyHero>()))
        {
            HeroAnimator heroanim = (HeroAnimator)sender.Animator;
            heroanim.CallDeathAnimation(Hero.Cell, killer.Cell);

            DataManager.SetValue(DataManager.SaveData.load, false.ToString());
        }
        else
        {
            Units.Remove(sender);
        }
    }

    /// <summary>
    /// Same handling as OnUnitDestroyed, except the hero plays the second death animation variant.
    /// </summary>
    public void OnUnitDestroyed2(Unit sender, Unit killer)
    {
        if (sender.Equals(GameObject.Find("Lumberman").GetComponent<MyHero>()))
        {
            HeroAnimator heroanim = (HeroAnimator)sender.Animator;
            heroanim.CallDeathAnimation2(Hero.Cell, killer.Cell);

            DataManager.SetValue(DataManager.SaveData.load, false.ToString());
        }
        else
        {
            Units.Remove(sender);
        }
    }

    /// <summary>
    /// Shows the game-over menu and wraps the previous state in a menu state. It also sets
    /// DataManager's GameEnded flag, which stops EndTurn from updating save data.
    /// </summary>
    public void EndGame()
    {
        GameObject.Find("Canvas").transform.Find("GameOverMenu").gameObject.SetActive(true);
        if (GameMode.Equals(GameModes.Main))
        {
            PlayerPrefs.SetInt("AchievementCounter", 0);
            PlayerPrefs.SetInt("LandCounter", 0);
        }
        CellGridState = new CellGridStateMenu(this, CellGridState);
        DataManager.Instance.GameEnded = true;
    }

    public void EndGame2()
    {
        EndGame();
    }

    /// <summary>
    /// The hero's hit points are zeroed before EndGame runs. The revive widgets are hidden 0.05
    /// seconds later by the coroutine.
    /// </summary>
    public void closeMenu()
    {
        MyHero.dontJump = false;
        Hero.HitPoints = 0;
        EndGame();
        StartCoroutine(CloseMenu());
    }

    private IEnumerator CloseMenu()
    {
        yield return new WaitForSeconds(0.05f);
        GameObject.Find("Canvas").transform.Find("Continue").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("ReviveOverlay").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("ReviveOverlayFG").gameObject.SetActive(false);
        GameObject.Find("Canvas").transform.Find("FreeRevives").gameObject.SetActive(false);
    }

    public enum GameModes
    {
        Main,
        Tutorial,
        Quick
    }

    /// <summary>
    /// The starting player comes from save data, which EndLevel resets to 0. That player's units
    /// run OnTurnStart, and then the matching Player's Play is called, which throws if no player
    /// has that number.
    /// </summary>
    public IEnumerator StartGame()
    {
        CellGridState = new CellGridStateMenu(this, CellGridState);
        CellGridState.OnStateEnter();
        UpgradeController.Instance.cell = Cells.Find(c => c.IsUpgrade);
        UpgradeController.Instance.DeactivateUpgradeTile();
        Lives.InitializingLives();
        DataManager.Instance.GameEnded = false;
        DataManager.Instance.UpdateStats(Hero);
        if (GameStarted != null)
        {
            GameStarted(this, new EventArgs());
        }
        int currentPlayer = DataManager.GetInt(DataManager.SaveData.currentPlayer);
        _transition.CallLevelLighten(0f, 0.025f);
        Units.FindAll(u => u.PlayerNumber.Equals(currentPlayer)).ForEach(u => u.OnTurnStart());
        Players.Find(p => p.PlayerNumber.Equals(currentPlayer)).Play(this);
        yield return null;
    }

    public bool NotTransitioned()
    {
        return !_transition.BusyDarkening;
    }

    public bool NotTransitioning()
    {
        return !_transition.BusyDarkening && !_transition.BusyLightening;
    }
    
    public void CallEndLevel()
    {
        StartCoroutine(EndLevel());
    }

    /// <summary>
    /// Progress is written before the darkening wait: the level counter goes up, world and enemy
    /// positions are deleted, the load flag is set false and the current player is reset to 0. The
    /// next Start therefore builds a fresh level. Only Main and Quick load a scene here.
    /// </summary>
    public IEnumerator EndLevel()
    {
        if (GameMode.Equals(GameModes.Main))
        {
            PlayerPrefs.SetInt("LandCounter", PlayerPrefs.GetInt("LandCounter") + 1);
        }
        PlayerPrefs.SetInt("Rolling", 0);
        EndingLevel = true;
        CellGridState = new CellGridStateMenu(CellGrid.Instance, CellGridState);
        DataManager.Instance.UpdateStats(Units.Find(u => u.name.Equals("Lumberman")).GetComponent<MyHero>());
        DataManager.Delete(DataManager.SaveData.world);
        DataManager.Delete(DataManager.EnemyData.position);
        DataManager.SetValue(DataManager.SaveData.load, false.ToString());
        DataManager.AddValue(DataManager.SaveData.level, 1);
        DataManager.SetValue(DataManager.SaveData.currentPlayer, 0);
        yield return StartCoroutine(_transition.LevelDarken(0.025f));
        switch (GameMode)
        {
            case GameModes.Main:
                SceneChecker.Instance.LoadMain();
                AchievementManager.ConsecutiveKills_M = 0;
                break;
            case GameModes.Quick:
                AchievementManager.ConsecutiveKills_Q = 0;
                SceneChecker.Instance.LoadQuick();
                break;
        }
    }

    /// <summary>
    /// Each tutorial scene loads the next by name and bumps the TutorialManager scene counter. The
    /// last one destroys the generator and tutorial manager objects, loads the main scene and
    /// records completion. Any other scene name does nothing after the darkening.
    /// </summary>
    public IEnumerator GoToNextTutorial()
    {
        CellGridState = new CellGridStateMenu(CellGrid.Instance, CellGridState);
        yield return StartCoroutine(_transition.LevelDarken(0.025f));
        switch (SceneManager.GetActiveScene().name)
        {
            case "Tutorial":
                SceneManager.LoadScene("Tutorial1");
                TutorialManager.Instance.Scene++;
                break;
            case "Tutorial1":
                SceneManager.LoadScene("Tutorial2");
                TutorialManager.Instance.Scene++;
                break;
            case "Tutorial2":
                SceneManager.LoadScene("Tutorial3");
                TutorialManager.Instance.Scene++;
                break;
            case "Tutorial3":
                Destroy(PCGCellGenerator.Instance.gameObject);
                Destroy(TutorialManager.Instance.gameObject);
                SceneChecker.Instance.LoadMain();
                PlayerPrefs.SetInt("TutorialDone", 1);
                break;
        }
    }

    public void CallEndTurn()
    {
        StartCoroutine(EndTurn());
    }

    /// <summary>
    /// Picks the menu state while an upgrade is active, otherwise the turn-changing state. It then
    /// ends the current player's units and waits until no unit is animating.
    /// </summary>
    public IEnumerator EndTurn()
    {
        if (UpgradeController.Instance.Active)
        {
            CellGridState = new CellGridStateMenu(CellGrid.Instance, CellGridState);
        }
        else
        {
            CellGridState = new CellGridStateTurnChanging(this);
        }
        Units.FindAll(u => u.PlayerNumber.Equals(CurrentPlayerNumber)).ForEach(u =>
        {
            u.OnTurnEnd();
            AchievementManager.enemyCount = 0;
        });
        yield return new WaitUntil(NothingMoving);
        // The turn stays with player 0 while the hero has an extra turn. Otherwise, with two
        // players, 0 becomes 1 and 1 becomes 0.
        if (!Hero.AdditionTurn || !CurrentPlayerNumber.Equals(0))
        {
            CurrentPlayerNumber = (CurrentPlayerNumber + 1) % NumberOfPlayers;
        }
        if (!EndingLevel && !DataManager.Instance.GameEnded && !GameMode.Equals(GameModes.Tutorial))
        {
            DataManager.Instance.UpdateStats(CellGrid.Instance.Hero);
            // This check uses the already advanced number. If endingTurn is set, the turn advances
            // a second time, so with two players 0 goes to 1 and then back to 0.
            if (!Hero.AdditionTurn || !CurrentPlayerNumber.Equals(0))
            {
                if (endingTurn)
                {
                    CurrentPlayerNumber = (CurrentPlayerNumber + 1) % NumberOfPlayers;
                    endingTurn = false;
                }
            }
            // When play returns to player 0, every unit's Finished flag is cleared and the current
            // player is saved.
            if (CurrentPlayerNumber.Equals(0))
            {
                DataManager.SetValue(DataManager.SaveData.currentPlayer, 0);
                for (int i = 0; i < Units.Count; i++)
                {
                    Units[i].Finished = false;
                }
            }
            if (CurrentPlayerNumber.Equals(1))
            {
                DataManager.SetValue(DataManager.SaveData.currentPlayer, 1);
            }
        }
        PrepareNextPlayer();
        
        yield return null;
    }

    public bool NothingMoving()
    {
        bool moving = false;
        foreach (var u in Units)
        {
            if (!u.Animator.NotMoving())
            {
                moving = true;
            }
        }
        return !moving;
    }

    /// <summary>
    /// Iterates the copy returned by FindAll, so removing dead units from Units inside the loop
    /// leaves the enumeration intact. Player 1 then plays automatically. For any other player
    /// number the game is saved instead and Play is not called. With an empty Units list, nothing
    /// happens at all.
    /// </summary>
    public void PrepareNextPlayer()
    {
        if (Units.Count > 0)
        {
            foreach (Unit u in Units.FindAll(u => u.PlayerNumber.Equals(CurrentPlayerNumber)))
            {
                if (u.HitPoints == 0)
                {
                    if (Instance.Units.Contains(u))
                    {
                        Instance.Units.Remove(u);
                    }
                    continue;
                }
                else
                {
                    u.OnTurnStart();
                }
            }
            if (CurrentPlayerNumber.Equals(1))
            {
                Instance.Players.Find(p => p.PlayerNumber.Equals(CurrentPlayerNumber)).Play(this);
            }
            else
            {
                SaveManager.Instance.Save();
            }
        }
    }

    /// <summary>
    /// On focus loss, enemy animations are fast-forwarded. If the current side has finished and a
    /// fast-forward reported true, the turn advances, for example from 1 to 0 with two players. The
    /// load flag is set true so the next Start resumes, unless the level is ending.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            Instance.ClosingGame = true;
            bool heroTurn = false;
            bool unitsDone = true;
            var enemies = Units.FindAll(u => u.PlayerNumber.Equals(1));
            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i].Animator.FastForwardAnimations())
                {
                    heroTurn = true;
                }
                if (!enemies[i].Finished)
                {
                    unitsDone = false;
                }
            }
            if ((CurrentPlayerNumber.Equals(0) && Instance.Hero.Finished) || (unitsDone && CurrentPlayerNumber.Equals(1)))
            {
                if (heroTurn)
                {
                    CurrentPlayerNumber = (CurrentPlayerNumber + 1) % NumberOfPlayers;
                }
            }
            if (!EndingLevel)
            {
                DataManager.SetValue(DataManager.SaveData.load, true.ToString());
            }
            else
            {
                DataManager.SetValue(DataManager.SaveData.load, false.ToString());
            }
        }
        else
        {
            ClosingGame = false;
        }
    }

    /// <summary>
    /// A forced-new Quick game resets the static flags and DataManager before the quit. The game is
    /// saved in every case.
    /// </summary>
    private void OnApplicationQuit()
    {
        if (PlayerPrefs.GetInt("ForceNewQuick") == 1 && Instance.GameMode.Equals(GameModes.Quick))
        {
            MyHero.dontJump = false;
            AchievementManager.upgradeUsed = false;
            MySquare.dontHighlight = false;
            DataManager.Instance.Restart();
            PlayerPrefs.SetInt("ForceNewQuick", 0);
        }
        SaveManager.Instance.Save();
    }
}
