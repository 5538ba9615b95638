/*
 * Keeps game state, settings, achievements and a local leaderboard in Unity PlayerPrefs, with enum
 * members as keys. Members of Settings, Achievements and AchievementManager.Trackers are stored
 * under their bare member name. Any other enum is stored under the game mode, the enum's full type
 * name and the member name, so each mode keeps its own save. In the "_StartMenu" scene the Main
 * mode prefix is used in place of CellGrid.Instance.GameMode. Awake fills in default settings.
 * UpdateStats and ApplyStats copy hero stats into storage and back, and Restart wipes the per-mode
 * save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ExtensionMethods;

using Random = UnityEngine.Random;


public class DataManager : MonoBehaviour
{
    public Transform UnitParent;
    public int ItemPickUpTuts { get; set; }
    public bool ShowDebug;
    [SerializeField] private Text _levelText;
    public bool GameEnded;
    /// <summary>
    /// Highest number of entries UpdateLeaderBoard keeps once it has added the current score.
    /// </summary>
    public int LeaderBoardMax;
    /// <summary>
    /// 1-based rank of the current score in the sorted local leaderboard, written by
    /// UpdateLeaderBoard.
    /// </summary>
    public int LeaderBoardPosition;
    public bool TutorialFromMain;
    public int Step;
    /// <summary>
    /// Restart deletes only members before COUNT, so leaderBoard, which comes after it, survives a
    /// restart.
    /// </summary>
    public enum SaveData
    {
        level,
        scene,
        killCount,
        world,
        load,
        currentPlayer,
        enemiesKilled,
        shieldsDestroyed,
        usedUpgradeInLevel,
        COUNT,

        leaderBoard,
    }
    /// <summary>
    /// Awake gives defaults only to members before COUNT, so fps gets no default.
    /// </summary>
    public enum Settings
    {
        audio,
        swipe,
        arrow,
        frame,
        moveBottom,
        COUNT,

        fps,
    };
    public enum HeroData
    {
        position,
        rotation,
        offsetCoord,
        direction,
        health,
        amountHeal,
        amountRange,
        amountJump,
        upgrades,
        overviewHeal,
        overviewRange,
        overviewJump,
        usedAdditionalAction,
        COUNT
    }
    public enum EnemyData
    {
        index,
        name,
        position,
        rotation,
        offsetCoord,
        direction,
        health,
        finished,
        stunned,
        stunnedDuration,
        COUNT
    }
    /// <summary>
    /// The order sets each member's integer value, as the trailing index comments show, so
    /// inserting a member shifts all later ones.
    /// </summary>
    public enum Achievements
    {
        StraightKills1, //  00
        StraightKills2, //  01
        StraightKills3, //  02

        NoUpgrade1,     //  03
        NoUpgrade2,     //  04
        NoUpgrade3,     //  05

        NoYellow,       //  06
        NoBlue,         //  07
        NoOrange,       //  08
        NoRed,          //  09

        Level9,         //  10
        Level13,        //  11
        Level17,        //  12

        Triple,         //  13
        Quadra,         //  14
        Penta,          //  15

        KillX1,         //  16
        KillX2,         //  17
        KillX3,         //  18

        JumpXYellow,    //  19
        JumpXBlue,      //  20
        JumpXOrange,    //  21
        JumpXRed,       //  22

        RangeXYellow,   //  23
        RangeXBlue,     //  24
        RangeXOrange,   //  25
        RangeXRed,      //  26


        BarrelKill1,        //  27
        BarrelKill2,        //  28
        BarrelKill3,        //  29

        BarrelMultiKill1,   //  30
        BarrelMultiKill2,   //  31
        BarrelMultiKill3,   //  32

        COUNT
    }

    private static DataManager _instance;

    /// <summary>
    /// Finds the scene object named "DataManager" on first access and caches its component.
    /// </summary>
    public static DataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("DataManager").GetComponent<DataManager>();
            }
            return _instance;
        }
    }
    void Awake()
    {
        // Frame rate is 30 only when the frame setting parses as true, and 60 otherwise. It is
        // read before the defaults below are written, so on a first run it is empty and gives 60.
        Application.targetFrameRate = string.IsNullOrEmpty(GetString(Settings.frame)) || !bool.Parse(GetString(Settings.frame))
             ? 60
             : 30;

        for (int i = 0; i < (int)Settings.COUNT; i++)
        {
            // Only settings with no stored value get a default: audio and swipe start as "True",
            // the rest as "False". These strings are the ones bool.Parse accepts.
            if (string.IsNullOrEmpty(GetString((Settings)i)))
                if (((Settings)i).ToString().Equals("audio") || ((Settings)i).ToString().Equals("swipe"))
                    SetValue((Settings)i, "True");
                else
                    SetValue((Settings)i, "False");
        }
    }
    void Start()
    {
        ItemPickUpTuts = 1;
    }
    public void UpdateStats(MyHero hero)
    {
        SetValue(HeroData.health, hero.HitPoints);
        SetValue(HeroData.amountJump, hero.jump.Amount);
        SetValue(HeroData.amountRange, hero.range.Amount);
        SetValue(HeroData.amountHeal, hero.heal.Amount);

        // Bools are stored as "True"/"False" text so that ApplyStats can read them back with
        // bool.Parse.
        SetValue(HeroData.usedAdditionalAction, ToUpperFirstLetter(hero.UsedAdditionalAction.ToString()));
        SetValue(SaveData.usedUpgradeInLevel, ToUpperFirstLetter(UpgradeController.Instance.UsedUpgrade.ToString()));

        _levelText.text = "Level: " + GetInt(SaveData.level);
    }
    public void ApplyStats(MyHero hero)
    {
        int health = GetInt(HeroData.health);

        hero.HitPoints = health;
        hero.jump.Amount = GetInt(HeroData.amountJump);
        hero.range.Amount = GetInt(HeroData.amountRange);
        hero.heal.Amount = GetInt(HeroData.amountHeal);

        // The used-upgrade flag is restored only when a saved game is being loaded. bool.Parse
        // requires load to already hold "True" or "False".
        if (bool.Parse(GetString(SaveData.load)))
        {
            UpgradeController.Instance.UsedUpgrade = bool.Parse(GetString(SaveData.usedUpgradeInLevel));
        }

        hero.UpdateAbility();
    }
    public void UpdateLeaderBoard()
    {
        if (CellGrid.Instance.GameMode == CellGrid.GameModes.Main)
        {
            // The callback ignores the result, so a failed report is not retried or shown.
            Social.ReportScore((long)ScoreManager.TotalScore, "LEADERBOARD_ID_MAIN", success => { });
        }
        else if (CellGrid.Instance.GameMode == CellGrid.GameModes.Quick)
        {
            Social.ReportScore((long)ScoreManager.TotalScore, "LEADERBOARD_ID_QUICK", success => { });
        }

        // The leaderboard is one string of "score,level" entries joined by '|'. It is deleted here
        // and rebuilt at the end of the method.
        List<string> leaderBoardList = GetString(SaveData.leaderBoard).Split('|').ToList();
        Delete(SaveData.leaderBoard);

        // With no saved entries, Split returns a single empty string, so the current result
        // replaces it rather than being appended.
        if (string.IsNullOrEmpty(leaderBoardList[0])) leaderBoardList[0] = ScoreManager.TotalScore + "," + ScoreManager.Level;
        else leaderBoardList.Add(ScoreManager.TotalScore + "," + ScoreManager.Level);

        int[,] leaderBoard = new int[leaderBoardList.Count, 2];
        for (int i = 0; i < leaderBoardList.Count; i++)
        {
            string[] temp = leaderBoardList[i].Split(',');
            leaderBoard[i, 0] = int.Parse(temp[0]);
            leaderBoard[i, 1] = int.Parse(temp[1]);
        }

        List<int> compare = new List<int>();
        for (int i = 0; i < leaderBoard.GetLength(0); i++)
        {
            // Each entry is packed into one sortable number, score*100+level. For example, score
            // 1234 at level 7 becomes 123407. The round trip holds only for levels 0–99.
            compare.Add(leaderBoard[i, 0] * 100 + leaderBoard[i, 1]);
        }

        compare.Sort();
        compare.Reverse();
        // After the descending sort, the rank is the first index holding the current packed value
        // plus one. Equal scores share the first matching position.
        LeaderBoardPosition = compare.FindIndex(p => p.Equals(ScoreManager.TotalScore * 100 + ScoreManager.Level)) + 1;

        for (int i = 0; i < leaderBoard.GetLength(0); i++)
        {
            // Unpacks each value: 123407*0.01 truncates to 1234 as the score, and 123407-123400
            // leaves level 7.
            float division = compare[i] * 0.01f;
            leaderBoard[i, 0] = (int)division;
            int level = compare[i] - leaderBoard[i, 0] * 100;
            leaderBoard[i, 1] = level;
        }

        leaderBoardList = new List<string>();
        for (int i = 0; i < leaderBoard.GetLength(0); i++)
        {
            leaderBoardList.Add(leaderBoard[i, 0] + "," + leaderBoard[i, 1]);
        }

        // Only the last, lowest entry is dropped. Because each call adds exactly one entry, this
        // keeps the list at LeaderBoardMax once it is full.
        if (leaderBoardList.Count > LeaderBoardMax) leaderBoardList.RemoveAt(leaderBoardList.Count - 1);

        foreach (string item in leaderBoardList)
        {
            // Rewrites the entries one by one in descending order; AddValue inserts the '|'
            // separators.
            AddValue(SaveData.leaderBoard, item);
        }
    }

    public string[] GetLeaderBoard()
    {
        // With nothing stored, this returns one empty string rather than an empty array.
        return GetString(SaveData.leaderBoard).Split('|');
    }

    public void InitializeItems(MyHero hero)
    {
        try
        {
            // Binds each grid item to the matching hero ability object by item kind. Other kinds
            // are left unchanged.
            for (int i = 0; i < CellGrid.Instance.Items.Count; i++)
            {
                switch (CellGrid.Instance.Items.ElementAt(i).Name)
                {
                    case Item.Items.Bullet:
                        CellGrid.Instance.Items.ElementAt(i).ItemType = hero.range;
                        break;
                    case Item.Items.Shoes:
                        CellGrid.Instance.Items.ElementAt(i).ItemType = hero.jump;
                        break;
                    case Item.Items.Medkit:
                        CellGrid.Instance.Items.ElementAt(i).ItemType = hero.heal;
                        break;
                }
            }
        }
        catch(Exception e)
        {
            Debug.LogError(e);
            if (CellGrid.Instance.Hero.HitPoints > 0)
                Restart();
            LoadManager.Instance.succesfull = false;
        }
    }
    public static string ToUpperFirstLetter(string value)
    {
        // Null or empty input returns an empty string. Otherwise only the first character changes,
        // so "false" becomes "False".
        if (string.IsNullOrEmpty(value))
            return string.Empty;

        char[] letters = value.ToCharArray();
        letters[0] = char.ToUpper(letters[0]);
        return new string(letters);
    }
    /// <summary>
    /// The float, string and int overloads pick the same key as GetString, GetInt, GetFloat and
    /// Delete. Values written by one are found by the others.
    /// </summary>
    public static void SetValue(Enum data, float value)
    {
        Type type = data.GetType();
        if (data.GetType().Equals((typeof(Settings))) || data.GetType().Equals((typeof(Achievements))) || data.GetType().Equals(typeof(AchievementManager.Trackers)))
            PlayerPrefs.SetFloat(data.ToString(), value);
        else if (SceneManager.GetActiveScene().name.Equals("_StartMenu"))
            PlayerPrefs.SetFloat(CellGrid.GameModes.Main + type.ToString() + data.ToString(), value);
        else
            PlayerPrefs.SetFloat(CellGrid.Instance.GameMode + type.ToString() + data.ToString(), value);
    }
    public static void SetValue(Enum data, string value)
    {
        if (data.GetType().Equals((typeof(Settings))) || data.GetType().Equals((typeof(Achievements))) || data.GetType().Equals(typeof(AchievementManager.Trackers)))
            PlayerPrefs.SetString(data.ToString(), value);
        else if (SceneManager.GetActiveScene().name.Equals("_StartMenu"))
            PlayerPrefs.SetString(CellGrid.GameModes.Main + data.GetType().ToString() + data.ToString(), value);
        else
            PlayerPrefs.SetString(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString(), value);
    }
    public static void SetValue(Enum data, int value)
    {
        if (data.GetType().Equals((typeof(Settings))) || data.GetType().Equals((typeof(Achievements))) || data.GetType().Equals(typeof(AchievementManager.Trackers)))
            PlayerPrefs.SetInt(data.ToString(), value);
        else if (SceneManager.GetActiveScene().name.Equals("_StartMenu"))
            PlayerPrefs.SetInt(CellGrid.GameModes.Main + data.GetType().ToString() + data.ToString(), value);
        else
            PlayerPrefs.SetInt(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString(), value);
    }
    /// <summary>
    /// Appends to a stored string with '|' between items, or sets it when the stored value is
    /// empty. The key always uses CellGrid.Instance.GameMode, with no start-menu branch.
    /// </summary>
    public static void AddValue(Enum data, string value)
    {
        if (PlayerPrefs.GetString(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString()).Length == 0)
            PlayerPrefs.SetString(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString(), value);
        else
            PlayerPrefs.SetString(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString(),
                PlayerPrefs.GetString(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString()) + "|" + value);
    }
    /// <summary>
    /// Adds to the stored number. A missing key reads as 0, so the first call stores the value
    /// itself.
    /// </summary>
    public static void AddValue(Enum data, int value)
    {
        PlayerPrefs.SetInt(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString(),
            PlayerPrefs.GetInt(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString()) + value);
    }
    public static void AddValue(Enum data, float value)
    {
        PlayerPrefs.SetFloat(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString(),
            PlayerPrefs.GetFloat(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString()) + value);
    }
    public static string GetString(Enum data)
    {
        if (data.GetType().Equals((typeof(Settings))) || data.GetType().Equals((typeof(Achievements))) || data.GetType().Equals(typeof(AchievementManager.Trackers)))
            return PlayerPrefs.GetString(data.ToString());
        else if (SceneManager.GetActiveScene().name.Equals("_StartMenu"))
            return PlayerPrefs.GetString(CellGrid.GameModes.Main + data.GetType().ToString() + data.ToString());
        else
            return PlayerPrefs.GetString(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString());
    }
    public static int GetInt(Enum data)
    {
        if (data.GetType().Equals((typeof(Settings))) || data.GetType().Equals((typeof(Achievements))) || data.GetType().Equals(typeof(AchievementManager.Trackers)))
            return PlayerPrefs.GetInt(data.ToString());
        else if (SceneManager.GetActiveScene().name.Equals("_StartMenu"))
            return PlayerPrefs.GetInt(CellGrid.GameModes.Main + data.GetType().ToString() + data.ToString());
        else
            return PlayerPrefs.GetInt(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString());
    }
    public static float GetFloat(Enum data)
    {
        if (data.GetType().Equals((typeof(Settings))) || data.GetType().Equals((typeof(Achievements))) || data.GetType().Equals(typeof(AchievementManager.Trackers)))
            return PlayerPrefs.GetFloat(data.ToString());
        else if (SceneManager.GetActiveScene().name.Equals("_StartMenu"))
            return PlayerPrefs.GetFloat(CellGrid.GameModes.Main + data.GetType().ToString() + data.ToString());
        else
            return PlayerPrefs.GetFloat(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString());
    }
    public static void Delete(Enum data)
    {
        if (data.GetType().Equals((typeof(Settings))) || data.GetType().Equals((typeof(Achievements))) || data.GetType().Equals(typeof(AchievementManager.Trackers)))
            PlayerPrefs.DeleteKey(data.ToString());
        else if (SceneManager.GetActiveScene().name.Equals("_StartMenu"))
            PlayerPrefs.DeleteKey(CellGrid.GameModes.Main + data.GetType().ToString() + data.ToString());
        else
            PlayerPrefs.DeleteKey(CellGrid.Instance.GameMode + data.GetType().ToString() + data.ToString());
    }
    /// <summary>
    /// Removes every PlayerPrefs key, including settings, achievements and the leaderboard, not
    /// just this mode's save.
    /// </summary>
    public void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
    /// <summary>
    /// Clears the members before COUNT of SaveData, HeroData and EnemyData for the current mode,
    /// then marks that no save is loaded. Leaderboard entries are kept.
    /// </summary>
    public void Restart()
    {
        for (int i = 0; i < (int)DataManager.SaveData.COUNT; i++)
            Delete((DataManager.SaveData)i);

        for (int i = 0; i < (int)DataManager.HeroData.COUNT; i++)
            Delete((DataManager.HeroData)i);

        for (int i = 0; i < (int)DataManager.EnemyData.COUNT; i++)
            Delete((DataManager.EnemyData)i);

        SetValue(SaveData.load, "False");

        AchievementManager.ResetTrackReachWithoutKillingColor();
    }
    public static bool InsideCell(Transform trans, Transform cell)
    {
        // Uses strict inequalities, so a point exactly on a cell edge counts as outside. For a
        // cell at x=0 with width 2, x must lie strictly between -1 and 1, and the same rule
        // applies to y and height.
        return trans.position.x < cell.position.x + (CellGrid.Instance.widthCell / 2f) && trans.position.x > cell.position.x - (CellGrid.Instance.widthCell / 2f) && trans.position.y < cell.position.y + (CellGrid.Instance.heightCell / 2f) && trans.position.y > cell.position.y - (CellGrid.Instance.heightCell / 2f);
    }
    /// <summary>
    /// Reads the level from the current mode's save, or from the Main save while in the start menu.
    /// </summary>
    public static int GetCurrentLevel()
    {
        return GetInt(SaveData.level);
    }
}
