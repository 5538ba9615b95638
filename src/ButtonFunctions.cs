/*
 * Drives the start menu and in-game buttons. On Start it advances the saved day and land progress
 * in PlayerPrefs, fills the day, progress-percentage and upgrade labels, and shows the survivor
 * mode, unlock or purchase controls depending on the active scene and the "PurchasedGame" flag.
 * Button handlers reset static flags on other classes, destroy objects carried between scenes such
 * as the PCGCellGenerator instance, and load scenes. Several handlers first run a coroutine that
 * fades _darkener to black while bringing in the day or land labels. DayTransition must run before
 * LevelDarkenMain, because that coroutine reads the percentage and activeDay it sets. Update polls
 * the static checkUnlocked flag and hides several overlay children every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every public GameObject, Text, Image and Transform field must be assigned in the Inspector,
/// because Start dereferences them without null checks.
/// </summary>
public class ButtonFunctions : MonoBehaviour
{
    public GameObject StartTutorialMain;
    public GameObject SurvivorMode;
    public GameObject Unlock;
    public GameObject PurchaseButton;
    public GameObject PurchaseOverlay;
    public GameObject Banner;
    public GameObject Days;

    public Text UnlockableText;

    public Image _darkener;
    public Text _levelText;
    public Text progressText;
    public Text achievementText;
    public Text quickText;
    public Image ornaments;

    /// <summary>
    /// Parent whose children named "Day1".."Day3" and "Night1".."Night3" are looked up by name in
    /// Start. LevelDarkenQuick picks one of them as the land-start image.
    /// </summary>
    public Transform TimeOfDay;

    /// <summary>
    /// The "PlayerMarker/Player" image under Days. LevelDarkenMain fades it in only when
    /// LandCounter is above zero.
    /// </summary>
    Image marker;

    Image Day1;
    Image Day2;
    Image Day3;
    Image Night1;
    Image Night2;
    Image Night3;
    /// <summary>
    /// Set by LevelDarkenQuick from the land number; stays null until that coroutine runs.
    /// </summary>
    Image DayStart;

    Image day1;
    Image day2;
    Image day3;
    Image day4;
    Image day5;
    Image day6;
    Image day7;
    Image day8;
    Image day9;
    Image day10;
    /// <summary>
    /// The child of Days whose name is the day number, chosen in DayTransition and faded in by
    /// LevelDarkenMain.
    /// </summary>
    Image activeDay;

    /// <summary>
    /// Static so that other code can ask for the purchase state to be re-applied; Update runs
    /// Unlocked once and clears the flag.
    /// </summary>
    public static bool checkUnlocked = false;

    /// <summary>
    /// Guard that lets only one Pulsate fade run at a time; it is false while a fade is in
    /// progress.
    /// </summary>
    private bool allowLerp = true;
    /// <summary>
    /// Number of lands in the current day: 4, 6, 8, then 10 from day 4 on. When LandCounter reaches
    /// it, the day rolls over.
    /// </summary>
    int dayLands;

    string upgradeText;
    /// <summary>
    /// Display string picked by SetPercentage; it keeps its previous value, or null before the
    /// first call, when no case matches.
    /// </summary>
    string percentage;

    void Start()
    {
        // fixing clearing buttons

        if(transform.FindChild("GCButton") != null) transform.FindChild("GCButton").gameObject.SetActive(false);
        // Null-checked because not every scene that uses this component has these children.
        if(transform.FindChild("ItemButton") != null) transform.FindChild("ItemButton").gameObject.SetActive(false);
        if(transform.FindChild("CharacterSelectButton") != null) transform.FindChild("CharacterSelectButton").gameObject.SetActive(false);

        UnlockableText.text = "到达陆地9解锁";

        // Must run before Unlocked and the label code below, since it normalizes
        // CurrentDay/LandCounter and assigns activeDay and the label texts.
        DayTransition();
        Unlocked();

        // Written after the Unlocked call above, so that call still sees the previously stored
        // HighestLevel. Later calls from Update see 1 and take the SurvivorMode branch.
        PlayerPrefs.SetInt("HighestLevel", 1);
        if(SceneManager.GetActiveScene().name == "_StartMenu" && PlayerPrefs.GetInt("PurchasedGame") == 1)
        {
            SurvivorMode.SetActive(true);
            Unlock.SetActive(false);
        }
        else if(SceneManager.GetActiveScene().name == "_StartMenu")
        {
            // Fully transparent white hides the unlock hint until Pulsate fades it in.
            Color color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            UnlockableText.color = color;
            SurvivorMode.SetActive(false);
            Unlock.SetActive(true);
        }

        // Runs after the block above and overrides its unpurchased branch, so on the start menu
        // without a purchase only PurchaseButton remains of these controls.
        if(SceneManager.GetActiveScene().name == "_StartMenu" && PlayerPrefs.GetInt("PurchasedGame") != 1)
        {
            SurvivorMode.SetActive(false);
            Unlock.SetActive(false);
            PurchaseButton.SetActive(true);
            Banner.SetActive(false);
        }

        // These lookups come after DayTransition, which does not use them, and before
        // LevelDarkenQuick, which does.
        Day1 = TimeOfDay.transform.Find("Day1").GetComponent<Image>();
        Day2 = TimeOfDay.transform.Find("Day2").GetComponent<Image>();
        Day3 = TimeOfDay.transform.Find("Day3").GetComponent<Image>();
        Night1 = TimeOfDay.transform.Find("Night1").GetComponent<Image>();
        Night2 = TimeOfDay.transform.Find("Night2").GetComponent<Image>();
        Night3 = TimeOfDay.transform.Find("Night3").GetComponent<Image>();

        if(SceneManager.GetActiveScene().name == "_StartMenu")
        {
            // The darkener starts opaque and StartDarkener fades it out, giving a fade-in from
            // black on entering the menu. The day and land labels stay hidden until a darken
            // coroutine enables them.
            _darkener.gameObject.SetActive(true);
            StartCoroutine(StartDarkener());
            ornaments.enabled = false;
            _levelText.enabled = false;
            progressText.enabled = false;
            achievementText.enabled = false;
            quickText.enabled = false;
            Day1.enabled = false;
            Day2.enabled = false;
            Day3.enabled = false;
            Night1.enabled = false;
            Night2.enabled = false;
            Night3.enabled = false;
        }

        SetPercentage();
        marker = Days.transform.Find("PlayerMarker").Find("Player").GetComponent<Image>();

        transform.FindChild("GCButton").gameObject.SetActive(false);
        transform.FindChild("OptionsButton/OptionsText").gameObject.GetComponent<Text>().text = "设置";
        transform.FindChild("StoreButton").gameObject.SetActive(false);
        transform.FindChild("PurchaseButton").gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps the (CurrentDay, LandCounter) pair to a fixed percentage string. The ifs are
    /// independent, so the last matching one wins. Example: day 10 with LandCounter 7 first gets
    /// "0.03" and is then overwritten with "0.02". Day 11 with LandCounter 6 ends at "0.01". Pairs
    /// not listed, for example a LandCounter outside the listed range for that day, leave
    /// percentage unchanged.
    /// </summary>
    private void SetPercentage()
    {
        if(PlayerPrefs.GetInt("CurrentDay") == 1 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "94.64";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 1 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "82.12";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 1 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "76.33";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 1 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "67.97";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "56.56";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "47.70";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "40.83";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "34.24";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "29.73";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "25.80";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "21.31";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "19.09";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "16.63";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "12.45";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "9.73";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "6.21";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "4.15";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "3.91";
        }

        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "3.54";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "3.08";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "2.79";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "2.52";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "2.32";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "2.15";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "2.08";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "1.84";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "1.68";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "1.56";
        }

        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "1.31";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "1.26";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "1.21";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "1.17";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "1.14";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "1.11";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "1.08";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "1.06";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "1.04";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "1.01";
        }
        
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "0.93";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "0.90";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "0.85";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "0.78";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "0.72";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "0.69";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "0.60";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "0.58";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "0.54";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "0.50";
        }

        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "0.47";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "0.46";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "0.44";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "0.42";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "0.40";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "0.39";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "0.37";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "0.35";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "0.32";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "0.30";
        }

        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "0.25";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "0.22";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "0.21";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "0.19";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "0.17";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "0.16";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "0.14";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "0.12";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "0.11";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "0.10";
        }

        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "0.09";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "0.09";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "0.08";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "0.07";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "0.06";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "0.06";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "0.05";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "0.05";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "0.04";
        }
        if(PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "0.04";
        }

        // Every day-10 land gets "0.03" here unless the next check replaces it.
        if(PlayerPrefs.GetInt("CurrentDay") == 10)
        {
            percentage = "0.03";
        }

        // Day 10 lands 6 and up, and all of day 11, drop to "0.02". The next check then lowers day
        // 11 lands 6 and up to "0.01".
        if((PlayerPrefs.GetInt("CurrentDay") == 10 && PlayerPrefs.GetInt("LandCounter") > 5) || PlayerPrefs.GetInt("CurrentDay") == 11)
        {
            percentage = "0.02";
        }

        // Any day from 12 on shows "0.01" whatever the land count.
        if((PlayerPrefs.GetInt("CurrentDay") == 11 && PlayerPrefs.GetInt("LandCounter") > 5) || PlayerPrefs.GetInt("CurrentDay") >= 12)
        {
            percentage = "0.01";
        }
    }

    /// <summary>
    /// Initializes and advances the saved progress, then picks the day image and fills the three
    /// labels. A missing or zero CurrentDay becomes day 1, land 0. A missing VirtualDay, or one of
    /// 6 or more, is reset to 1; this method does not increment it.
    /// </summary>
    void DayTransition()
    {
        if(!PlayerPrefs.HasKey("CurrentDay") || (PlayerPrefs.GetInt("CurrentDay") == 0))
        {
            PlayerPrefs.SetInt("CurrentDay", 1);
            PlayerPrefs.SetInt("LandCounter", 0);
        }
        
        if(!PlayerPrefs.HasKey("VirtualDay") || (PlayerPrefs.GetInt("VirtualDay") >= 6))
        {
            PlayerPrefs.SetInt("VirtualDay", 1);
        }

        // Days below 1 cannot reach here because of the reset above, so dayLands is always set
        // before the comparison below.
        if(PlayerPrefs.GetInt("CurrentDay") == 1)
        {
            dayLands = 4;
        }

        if(PlayerPrefs.GetInt("CurrentDay") == 2)
        {
            dayLands = 6;
        }

        if(PlayerPrefs.GetInt("CurrentDay") == 3)
        {
            dayLands = 8;
        }

        if(PlayerPrefs.GetInt("CurrentDay") >= 4)
        {
            dayLands = 10;
        }

        // Rolls the day over when the land count equals the day's size. Example: CurrentDay 2 with
        // LandCounter 6 becomes CurrentDay 3 with LandCounter 0. The test is equality, so a
        // counter already past dayLands does not roll over.
        if(PlayerPrefs.GetInt("LandCounter") == dayLands)
        {
            PlayerPrefs.SetInt("CurrentDay", PlayerPrefs.GetInt("CurrentDay") + 1);
            PlayerPrefs.SetInt("LandCounter", 0);
        }

        // Days 1–10 use the child of Days named after the day number.
        if(PlayerPrefs.GetInt("CurrentDay") < 11)
        {
            activeDay = Days.transform.Find(PlayerPrefs.GetInt("CurrentDay").ToString()).GetComponent<Image>();
        }
        // From day 11 on, the image cycles through children "6".."10" via VirtualDay 1..5.
        // Example: VirtualDay 3 selects child "8".
        if(PlayerPrefs.GetInt("CurrentDay") >= 11)
        {
            activeDay = Days.transform.Find((PlayerPrefs.GetInt("VirtualDay") + 5).ToString()).GetComponent<Image>();
        }

        _levelText.text = "第 " + PlayerPrefs.GetInt("CurrentDay") + " 天";

        // Must run after any rollover above, so the percentage matches the updated day and land
        // count.
        SetPercentage();

        // The size tag is Unity rich text; it renders the number larger inside the progress label.
        progressText.text = "<size=35>" + percentage + "</size>% 的玩家到达这一步";

        if(PlayerPrefs.GetInt("AchievementCounter") == 1)
        {
            upgradeText = " 升级";
        }
        if(PlayerPrefs.GetInt("AchievementCounter") != 1)
        {
            upgradeText = " 升级";
        }
        achievementText.text = "<size=40>" + PlayerPrefs.GetInt("AchievementCounter") + "</size>" + upgradeText + " 收集";
    }

    /// <summary>
    /// Snaps the darkener to opaque black and fades it out again. Setting the colour first
    /// guarantees StartDarkener's loop runs, since that loop only continues while alpha is above
    /// 0.05.
    /// </summary>
    public void Lighten()
    {
        _darkener.color = Color.black;
        _darkener.gameObject.SetActive(true);
        StartCoroutine(StartDarkener());
    }

    /// <summary>
    /// Runs every frame: applies any pending Unlocked request, then hides the four named overlay
    /// children whenever they are active, so they cannot stay visible while this component is
    /// enabled.
    /// </summary>
    void Update()
    {
        if(checkUnlocked)
        {
            Unlocked();
            checkUnlocked = false;
        }

        if(transform.FindChild("TextBox") != null)
        {
            if(transform.FindChild("TextBox").gameObject.active == true)
            {
                transform.FindChild("TextBox").gameObject.SetActive(false);
            }
        }
        if(transform.FindChild("FreeRestocks") != null)
        {
            if(transform.FindChild("FreeRestocks").gameObject.active == true)
            {
                transform.FindChild("FreeRestocks").gameObject.SetActive(false);
            }
        }

        if(transform.FindChild("RestockOverlayFG") != null)
        {
            if(transform.FindChild("RestockOverlayFG").gameObject.active == true)
            {
                transform.FindChild("RestockOverlayFG").gameObject.SetActive(false);
            }
        }
        if(transform.FindChild("RestockOverlay") != null)
        {
            if(transform.FindChild("RestockOverlay").gameObject.active == true)
            {
                transform.FindChild("RestockOverlay").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only acts on the start menu after a purchase. It hides the purchase UI and shows
    /// SurvivorMode when HighestLevel is 1, otherwise the Unlock control with its hint made
    /// transparent. It also clears PurchaseChecker.alreadyPurchased.
    /// </summary>
    void Unlocked()
    {
        if(SceneManager.GetActiveScene().name == "_StartMenu" && PlayerPrefs.GetInt("PurchasedGame") == 1)
        {
            PurchaseButton.SetActive(false);
            Banner.SetActive(false);
            PurchaseOverlay.SetActive(false);

            if(SceneManager.GetActiveScene().name == "_StartMenu" && PlayerPrefs.GetInt("HighestLevel") == 1)
            {
                SurvivorMode.SetActive(true);
                Unlock.SetActive(false);
            }
            else if(SceneManager.GetActiveScene().name == "_StartMenu")
            {
                Color color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                UnlockableText.color = color;
                SurvivorMode.SetActive(false);
                Unlock.SetActive(true);
            }

            PurchaseChecker.alreadyPurchased = false;
        }
    }

    /// <summary>
    /// Stops the overlay particles and clears the static flags on ExampleCanvasController and
    /// DisableParticles.
    /// </summary>
    public void StopParticles()
    {
        OverlayParticles.StopContinuousParticles();
        ExampleCanvasController.particlesPlaying = false;
        DisableParticles.Particles = false;
    }

    /// <summary>
    /// Fades the darkener from black to clear. Alpha is 1 − 0.75·t with t in seconds, so it falls
    /// to 0.05 after about 1.27 s. The object is then deactivated so it stops blocking the UI.
    /// </summary>
    private IEnumerator StartDarkener()
    {
        #region variables

        float t = 0.0f;
        const float speed = 0.75f;

        #endregion

        #region Lerp darkener

        // Tests the alpha before the first assignment, so a darkener that is already almost
        // transparent is deactivated at once.
        while(_darkener.color.a > 0.05f)
        {
            // darkener lerp
            _darkener.color = Color.Lerp(Color.black, Color.clear, speed * t);
            t += Time.deltaTime;
            yield return null;
        }

        _darkener.gameObject.SetActive(false);

        #endregion
    }

    /// <summary>
    /// Starts the main mode. A saved "Rolling" of 1 resumes straight into the first main scene
    /// variant. Otherwise the tutorial prompt is shown on the first play, or the main-mode darken
    /// transition runs.
    /// </summary>
    public void StartGame()
    {
        bool useRolling = false;

        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "100");

        // Raising the sibling index draws Days after the siblings it passes, placing it above them
        // in the canvas.
        int siblingIndex = Days.transform.GetSiblingIndex();
        Days.transform.SetSiblingIndex(siblingIndex + 40);

        if(PlayerPrefs.GetInt("Rolling") == 1)
        {
            // useRolling records that this branch ran. It has to, because "Rolling" is set to 0
            // just below, which would otherwise also satisfy the next if and run the normal start
            // as well.
            useRolling = true;
            MyHero.dontJump = false;
            PlayerPrefs.SetInt("Rolling", 0);
            AchievementManager.upgradeUsed = false;
            MySquare.dontHighlight = false;
            DataManager.Instance.Restart();
            SceneManager.LoadScene(SceneChecker.Instance.M_Variants[0]);
            // LoadScene only switches scenes at the end of the frame, so this reset still runs
            // after the call above.
            AchievementManager.ConsecutiveKills_M = 0;
        }

        if(PlayerPrefs.GetInt("Rolling") == 0 && useRolling == false)
        {
            MyHero.dontJump = false;

            PlayerPrefs.SetInt("Rolling", 0);

            MySquare.dontHighlight = false;

            if(PCGCellGenerator.Instance != null)
            {
                Destroy(PCGCellGenerator.Instance.gameObject);
            }

            // A missing key reads as 0, so the prompt appears on the first play. TutorialDone is
            // set to 1 immediately, so the prompt is shown only once whatever the player answers.
            if(PlayerPrefs.GetInt("TutorialDone") == 0 || !PlayerPrefs.HasKey("TutorialDone"))
            {
                StartTutorialMain.SetActive(true);
                StartTutorialMain.transform.FindChild("MainText").GetComponent<Text>().text = "这是你第一次玩荒野起源\n是否进入新手教程？";
                StartTutorialMain.transform.FindChild("Yes/Text").GetComponent<Text>().text = "是的";
                StartTutorialMain.transform.FindChild("No/Text").GetComponent<Text>().text = "不用";
                SurvivorMode.SetActive(false);
                PlayerPrefs.SetInt("TutorialDone", 1);
            }
            else
            {
                if(SceneManager.GetActiveScene().name == "_StartMenu")
                {
                    Color color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    UnlockableText.color = color;
                    StartCoroutine(LevelDarkenMain(0.5f));
                }
            }
        }
    }

    /// <summary>
    /// Starts the quick mode: clears the same static flags as StartGame, drops any existing
    /// PCGCellGenerator, and runs the quick-mode darken transition, which loads the scene.
    /// </summary>
    public void OpenQuickMode()
    {
        MyHero.dontJump = false;
        MySquare.dontHighlight = false;

        if(PCGCellGenerator.Instance != null)
        {
            Destroy(PCGCellGenerator.Instance.gameObject);
        }

        StartCoroutine(LevelDarkenQuick(0.5f));
    }

    public void PulsateText()
    {
        StartCoroutine(Pulsate());
    }

    /// <summary>
    /// Fades UnlockableText in from transparent, holds it for 5 s, then fades it out. A call made
    /// while allowLerp is false returns at once, so repeated taps do not stack fades. Lerping with
    /// a factor of 10·deltaTime moves the colour about a sixth of the remaining distance per frame
    /// at 60 fps.
    /// </summary>
    private IEnumerator Pulsate()
    {
        if(allowLerp)
        {
            allowLerp = false;

            Color currentColor = new Color(1, 1, 1, 0);

            UnlockableText.color = currentColor;
            
            while(UnlockableText.color.a < 0.95f)
            {
                UnlockableText.color = Color.Lerp(UnlockableText.color, Color.white, 10f * Time.deltaTime);
                yield return null;
            }

            yield return new WaitForSeconds(5);
            while(UnlockableText.color.a > 0.05f)
            {
                UnlockableText.color = Color.Lerp(UnlockableText.color, currentColor, 10f * Time.deltaTime);
                yield return null;
            }

            allowLerp = true;
            currentColor = new Color();
        }
    }

    /// <summary>
    /// Sets several static flags on other classes, shows the day, progress and upgrade labels over
    /// a darkening screen, then loads a main scene variant. It reads percentage and activeDay, so
    /// DayTransition must already have run in Start.
    /// </summary>
    public IEnumerator LevelDarkenMain(float speed)
    {
        AchievementManager.checkUnlocks = true;
        DayChecker.checkDays = true;
        MoveMarker.mainDarken = true;
        MoveMarker.darkenMarker = true;
        MoveMarker.darkenPlayer = true;
        EnableCollider.disableCol = true;
        EnemyCollider.disableCol = true;

        _darkener.gameObject.SetActive(true);
        _levelText.enabled = true;
        progressText.enabled = true;
        achievementText.enabled = true;
        activeDay.enabled = true;

        // A stored level of 0 is raised to 1 before the main scene loads.
        if(DataManager.GetInt(DataManager.SaveData.level) == 0)
        {
            DataManager.SetValue(DataManager.SaveData.level, 1);
        }

        _levelText.text = "第 " + PlayerPrefs.GetInt("CurrentDay") + "天";
        progressText.text = "<size=35>" + percentage + "</size>% 的玩家到达这一步";
    
        if(PlayerPrefs.GetInt("AchievementCounter") == 1)
        {
            upgradeText = " 升级";
        }
        if(PlayerPrefs.GetInt("AchievementCounter") != 1)
        {
            upgradeText = " 升级";
        }
        achievementText.text = "<size=40>" + PlayerPrefs.GetInt("AchievementCounter") + "</size>" + upgradeText + " 收集";

        // t starts at 0, so the first frame changes nothing. With speed 0.5 the Lerp factor
        // reaches 1 after 2 s. Because each step starts from the current colour, the fade actually
        // converges sooner than that.
        float t = 0.0f;

        StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.FadeOut, 0.0f));

        while(_darkener.color.a < 0.95f)
        {
            _darkener.color = Color.Lerp(_darkener.color, Color.black, speed * t);
            _levelText.color = Color.Lerp(_levelText.color, Color.white, speed * t);
            if(PlayerPrefs.GetInt("LandCounter") > 0)
            {
                marker.color = Color.Lerp(marker.color, Color.white, speed * t);
            }
            progressText.color = Color.Lerp(progressText.color, new Color(progressText.color.r, progressText.color.g, progressText.color.b, 1f), speed * t);
            achievementText.color = Color.Lerp(achievementText.color, new Color(achievementText.color.r, achievementText.color.g, achievementText.color.b, 1f), speed * t);
            activeDay.color = Color.Lerp(activeDay.color, Color.white, speed * t);
            t += Time.deltaTime;
            yield return null;
        }

        // The loop stops at alpha 0.95, so every faded element is snapped to full opacity before
        // the scene load.
        _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, 1f);
        _levelText.color = new Color(_levelText.color.r, _levelText.color.g, _levelText.color.b, 1f);
        if(PlayerPrefs.GetInt("LandCounter") > 0)
        {
            marker.color = new Color(marker.color.r, marker.color.g, marker.color.b, 1f);
        }
        progressText.color = new Color(progressText.color.r, progressText.color.g, progressText.color.b, 1f);
        achievementText.color = new Color(achievementText.color.r, achievementText.color.g, achievementText.color.b, 1f);
        activeDay.color = new Color(activeDay.color.r, activeDay.color.g, activeDay.color.b, 1f);

        // With more than one variant, SceneChecker.LoadMain makes the choice; with exactly one, it
        // is loaded directly. An empty list throws when indexed.
        if(SceneChecker.Instance.M_Variants.Count > 1)
        {
            SceneChecker.Instance.LoadMain();
        }
        else
        {
            SceneManager.LoadScene(SceneChecker.Instance.M_Variants[0]);
        }

        yield return null;
    }

    /// <summary>
    /// Quick-mode counterpart of LevelDarkenMain. It hides Days, shows the land number with one of
    /// the six day/night images, fades to black, then loads a quick scene variant.
    /// </summary>
    public IEnumerator LevelDarkenQuick(float speed)
    {
        Days.SetActive(false);

        // The key joins the Quick mode name, the full type name of DataManager.SaveData and the
        // level field name. The ternary below treats a missing or zero value as level 1.
        int currentLevel = PlayerPrefs.GetInt(CellGrid.GameModes.Quick.ToString() + typeof(DataManager.SaveData).ToString() + DataManager.SaveData.level.ToString());
        currentLevel = currentLevel == 0 ? 1 : currentLevel;
        // For an int, currentLevel % 1 is always 0, so landNumber always equals currentLevel.
        float landNumber = (currentLevel % (1) == 0) ? (currentLevel) : (currentLevel - currentLevel % 1);
        // Cycles through six images with period 6. Example: levels 1 and 7 give index 0 (Day2),
        // and level 6 gives index 5 (Day1).
        int dayIndex = ((int)(landNumber - 1)) % 6;

        if(dayIndex == 0) DayStart = Day2;
        if(dayIndex == 1) DayStart = Day3;
        if(dayIndex == 2) DayStart = Night1;
        if(dayIndex == 3) DayStart = Night2;
        if(dayIndex == 4) DayStart = Night3;
        if(dayIndex == 5) DayStart = Day1;

        _darkener.gameObject.SetActive(true);
        ornaments.enabled = true;
        quickText.enabled = true;
        DayStart.enabled = true;

        quickText.text = "第 " + landNumber + "块大陆";

        float t = 0.0f;

        StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.FadeOut, 0.0f));

        // Same fade as LevelDarkenMain: it stops at alpha 0.95, and the colours are then forced to
        // full opacity.
        while(_darkener.color.a < 0.95f)
        {
            _darkener.color = Color.Lerp(_darkener.color, Color.black, speed * t);
            quickText.color = Color.Lerp(quickText.color, Color.white, speed * t);
            ornaments.color = Color.Lerp(ornaments.color, Color.white, speed * t);
            DayStart.color = Color.Lerp(DayStart.color, Color.white, speed * t);
            t += Time.deltaTime;
            yield return null;
        }

        _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, 1f);
        quickText.color = new Color(quickText.color.r, quickText.color.g, quickText.color.b, 1f);
        ornaments.color = new Color(ornaments.color.r, ornaments.color.g, ornaments.color.b, 1f);
        DayStart.color = new Color(DayStart.color.r, DayStart.color.g, DayStart.color.b, 1f);

        // Chooses the quick variant the same way LevelDarkenMain chooses the main one.
        if(SceneChecker.Instance.Q_Variants.Count > 1)
        {
            SceneChecker.Instance.LoadQuick();
        }
        else
        {
            SceneManager.LoadScene(SceneChecker.Instance.Q_Variants[0]);
        }

        yield return null;
    }

    public void ExitGame()
    {
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_exit", null);
    }

    /// <summary>
    /// Leaves a running game for scene 0. It saves only outside a rolling game, and marks the save
    /// as loadable when the hero still has hit points. It destroys the SceneChecker,
    /// PCGCellGenerator and, in tutorial mode, TutorialManager objects first, so they are not
    /// present when scene 0 loads.
    /// </summary>
    public void OpenMain()
    {
        MyHero.dontJump = false;
        MySquare.dontHighlight = false;

        Destroy(Singleton<SceneChecker>.Instance.gameObject);

        if(PlayerPrefs.GetInt("Rolling") == 0)
        {
            SaveManager.Instance.Save();
        }

        if(CellGrid.Instance.Hero != null && CellGrid.Instance.Hero.HitPoints > 0)
        {
            DataManager.SetValue(DataManager.SaveData.load, "True");
        }

        Destroy(PCGCellGenerator.Instance.gameObject);
        if(CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
        {
            Destroy(TutorialManager.Instance.gameObject);
        }

        SceneManager.LoadScene(0);
    }

    public void OpenTutorial()
    {
        SceneManager.LoadScene("Tutorial");
    }

    public void StartSelecter()
    {
        StartCoroutine(LevelDarkenSelecter(0.5f));
    }

    /// <summary>
    /// Fades the darkener to black with the same Lerp and 0.95 threshold as the other transitions,
    /// snaps it opaque, then loads the character selection scene.
    /// </summary>
    public IEnumerator LevelDarkenSelecter(float speed)
    {
        _darkener.gameObject.SetActive(true);

        float t = 0.0f;

        while(_darkener.color.a < 0.95f)
        {
            _darkener.color = Color.Lerp(_darkener.color, Color.black, speed * t);
            t += Time.deltaTime;
            yield return null;
        }

        _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, 1f);

        OpenSelecter();

        yield return null;
    }

    public void OpenSelecter()
    {
        SceneManager.LoadScene("CharacterSelecter");
    }

    /// <summary>
    /// Restarts the current mode. Every mode clears the static flags and restarts DataManager. Main
    /// also zeroes the achievement, land and rolling counters before reloading the first main
    /// variant. Quick reloads the first quick variant. Tutorial gets no scene load here.
    /// </summary>
    public void Retry()
    {
        MyHero.dontJump = false;
        AchievementManager.upgradeUsed = false;
        MySquare.dontHighlight = false;

        if(PCGCellGenerator.Instance.gameObject != null)
        {
            Destroy(PCGCellGenerator.Instance.gameObject);
        }

        DataManager.Instance.Restart();

        switch(CellGrid.Instance.GameMode)
        {
            case CellGrid.GameModes.Tutorial:
                break;
            case CellGrid.GameModes.Main:
                PlayerPrefs.SetInt("AchievementCounter", 0);
                PlayerPrefs.SetInt("LandCounter", 0);
                PlayerPrefs.SetInt("Rolling", 0);
                SceneManager.LoadScene(SceneChecker.Instance.M_Variants[0]);
                AchievementManager.ConsecutiveKills_M = 0;
                break;
            case CellGrid.GameModes.Quick:
                SceneManager.LoadScene(SceneChecker.Instance.Q_Variants[0]);
                AchievementManager.ConsecutiveKills_Q = 0;
                break;
        }
    }

    /// <summary>
    /// Like Retry, but the tutorial is not handled.
    /// </summary>
    public void StartNewGame()
    {
        MyHero.dontJump = false;
        AchievementManager.upgradeUsed = false;
        MySquare.dontHighlight = false;

        if(PCGCellGenerator.Instance.gameObject != null)
        {
            Destroy(PCGCellGenerator.Instance.gameObject);
        }

        DataManager.Instance.Restart();

        // The Main and Quick checks are separate ifs, but a game mode matches at most one of them.
        if(CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
        {
            PlayerPrefs.SetInt("AchievementCounter", 0);
            PlayerPrefs.SetInt("LandCounter", 0);
            PlayerPrefs.SetInt("Rolling", 0);
            SceneManager.LoadScene(SceneChecker.Instance.M_Variants[0]);
            AchievementManager.ConsecutiveKills_M = 0;
        }

        if(CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
        {
            Destroy(PCGCellGenerator.Instance.gameObject);
            SceneManager.LoadScene(SceneChecker.Instance.Q_Variants[0]);
            AchievementManager.ConsecutiveKills_Q = 0;

        }
    }

    public void ForceStartMain()
    {
        SceneManager.LoadScene("Main0");
    }

    public void ForceStartQuick()
    {
        SceneManager.LoadScene("Quick0");
    }

    /// <summary>
    /// Removes the stored leaderboard entry through DataManager.Delete.
    /// </summary>
    public void ResetLeaderBoard()
    {
        DataManager.Delete(DataManager.SaveData.leaderBoard);
    }
}
