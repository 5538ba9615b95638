/*
 * Runs the screen fades between levels and menus: a full-screen darkener image is faded up and
 * down by coroutines while level text, day icons, a player marker and the camera are animated
 * alongside it. Awake picks two time-of-day images from the loaded scene name and, in Main mode,
 * fills the day panel through DayTransition. LevelDarken advances the day and land counters kept
 * in PlayerPrefs, then fades to black. LevelLighten fades back, may show one of two overlays and
 * pause the game, and hands control back to CellGrid by assigning its state. Each Busy flag is
 * raised while its coroutine runs, and FlyIn starts continuous particles that MenuLighten stops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;


/// <summary>
/// Class TransitionEffects
/// </summary>
public class TransitionEffects : MonoBehaviour
{

    // Level transitions
    [HideInInspector] public bool BusyLightening = false;
    /// <summary>
    /// BusyDarkening is true from the start of either LevelDarken fade until the screen is fully
    /// dark. The flags below follow the same pattern for the partial darken, MenuLighten and FlyIn,
    /// while BusyLightening above covers LevelLighten, so callers can poll them to wait for a
    /// transition to finish.
    /// </summary>
    [HideInInspector] public bool BusyDarkening = false;
    [HideInInspector] public bool BusyDarkeningPart = false;
    [HideInInspector] public bool BusyLighteningPart = false;
    [HideInInspector] public bool BusyFlyingIn = false;

    /// <summary>
    /// Full-screen image whose alpha drives every fade here. The darkening coroutines activate it
    /// before fading in, and the lightening coroutines deactivate it once it is clear.
    /// </summary>
    [SerializeField]
    public Image _darkener;

    /// <summary>
    /// Day label, shown in Main mode and faded in and out together with the darkener.
    /// </summary>
    [SerializeField]
    public Text _levelText;
    /// <summary>
    /// Filled with the value from SetPercentage, with the number enlarged through a rich-text size
    /// tag.
    /// </summary>
    public Text progressText;
    public Text achievementText;
    /// <summary>
    /// Used only in Quick mode, where it shows the level number read from DataManager.
    /// </summary>
    public Text quickText;

    /// <summary>
    /// Shown and faded to white during the non-Main darken, then faded out and disabled again by
    /// the non-Main lighten.
    /// </summary>
    public Image ornaments;

    /// <summary>
    /// Parent of the six time-of-day images that Awake looks up by child name. A missing child
    /// makes Find return null, and the GetComponent call on it then throws.
    /// </summary>
    public Transform TimeOfDay;
    /// <summary>
    /// Day panel whose children are named by day number and include PlayerMarker/Player. The fades
    /// move it in the draw order, and it is hidden entirely outside Main mode.
    /// </summary>
    public GameObject Days;
    /// <summary>
    /// LevelLighten activates at most one of these two overlays, and the game is then paused after
    /// the fade.
    /// </summary>
    public GameObject Overlay1;
    public GameObject Overlay2;

    /// <summary>
    /// Looked up once in Awake. DayStart and DayEnd below each point at one of these six images.
    /// </summary>
    Image Day1;
    Image Day2;
    Image Day3;
    Image Night1;
    Image Night2;
    Image Night3;
    Image DayStart;
    Image DayEnd;

    /// <summary>
    /// Player image inside the day panel, fetched again on every DayTransition.
    /// </summary>
    Image marker;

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
    /// Image for the current day in the day panel, chosen in DayTransition and faded with the
    /// darkener.
    /// </summary>
    Image activeDay;

    /// <summary>
    /// Must carry a CameraController. The fades pull its local position back to that controller's
    /// start or bird's-eye position.
    /// </summary>
    public Transform Cam;
    /// <summary>
    /// Number of lands that completes the current day: 4, 6, 8, or 10 from day 4 on. LevelDarken
    /// compares LandCounter against it.
    /// </summary>
    int dayLands;

    /// <summary>
    /// Both strings are rebuilt before the day texts are written. percentage comes only from the
    /// fixed table in SetPercentage.
    /// </summary>
    string upgradeText;
    string percentage;

    /// <summary>
    /// Set when an overlay is shown. LevelLighten then sets Time.timeScale to 0 after its fade
    /// completes.
    /// </summary>
    bool pauseGame;




    /// <summary>
    /// Runs before the first frame. It needs TimeOfDay, Days and CellGrid.Instance to be ready,
    /// because it reads all three.
    /// </summary>
    void Awake()
    {
        Day1 = TimeOfDay.transform.Find("Day1").GetComponent<Image>();
        Day2 = TimeOfDay.transform.Find("Day2").GetComponent<Image>();
        Day3 = TimeOfDay.transform.Find("Day3").GetComponent<Image>();
        Night1 = TimeOfDay.transform.Find("Night1").GetComponent<Image>();
        Night2 = TimeOfDay.transform.Find("Night2").GetComponent<Image>();
        Night3 = TimeOfDay.transform.Find("Night3").GetComponent<Image>();

        // The scene pairs form a chain: Day2→Day3, Day3→Night1, Night1→Night2, Night2→Night3,
        // Night3→Day1 and Day1→Day2. The end image of one level is therefore the start image of
        // the next.
        if (Application.loadedLevelName == "Main0" || Application.loadedLevelName == "Quick0" || Application.loadedLevelName == "Tutorial" || Application.loadedLevelName == "Tutorial1" || Application.loadedLevelName == "Tutorial2" || Application.loadedLevelName == "Tutorial3")
        {
            DayStart = Day2;
            DayEnd = Day3;
        }

        if (Application.loadedLevelName == "Main1" || Application.loadedLevelName == "Quick1")
        {
            DayStart = Day3;
            DayEnd = Night1;
        }

        if (Application.loadedLevelName == "Main2" || Application.loadedLevelName == "Quick2")
        {
            DayStart = Night1;
            DayEnd = Night2;
        }

        if (Application.loadedLevelName == "Main3" || Application.loadedLevelName == "Quick3")
        {
            DayStart = Night2;
            DayEnd = Night3;
        }

        if (Application.loadedLevelName == "Main4" || Application.loadedLevelName == "Quick4")
        {
            DayStart = Night3;
            DayEnd = Day1;
        }

        if (Application.loadedLevelName == "Main5" || Application.loadedLevelName == "Quick5")
        {
            DayStart = Day1;
            DayEnd = Day2;
        }
        // Both images start enabled. The non-Main darken later hides DayStart and fades DayEnd in
        // over it.
        DayStart.enabled = true;
        DayEnd.enabled = true;

        // Reads the saved CurrentDay and LandCounter, so the percentage text matches the stored
        // progress before any transition runs.
        SetPercentage();

        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
        {
            // Fills the day panel texts and images at load, so the first LevelDarken in Main mode
            // has marker and activeDay set.
            DayTransition();
        }

    }

    /// <summary>
    /// Looks up a fixed string by CurrentDay and LandCounter. The ifs are independent, so a later
    /// match overwrites an earlier one. PlayerPrefs.GetInt returns 0 for a missing key, so a fresh
    /// save reads day 0, matches nothing and leaves percentage unchanged. The listed land counts
    /// per day (0–3, 0–5, 0–7, then 0–9) stop one below dayLands, because LevelDarken resets the
    /// counter when it reaches dayLands.
    /// </summary>
    void SetPercentage()
    {


        // Day 1 covers counters 0 to 3, since dayLands is 4 on day 1.
        if (PlayerPrefs.GetInt("CurrentDay") == 1 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "94.64";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 1 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "82.12";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 1 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "76.33";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 1 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "67.97";
        }


        if (PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "56.56";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "47.70";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "40.83";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "34.24";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "29.73";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 2 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "25.80";
        }


        if (PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "21.31";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "19.09";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "16.63";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "12.45";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "9.73";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "6.21";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "4.15";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 3 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "3.91";
        }



        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "3.54";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "3.08";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "2.79";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "2.52";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "2.32";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "2.15";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "2.08";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "1.84";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "1.68";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 4 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "1.56";
        }


        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "1.31";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "1.26";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "1.21";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "1.17";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "1.14";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "1.11";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "1.08";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "1.06";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "1.04";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 5 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "1.01";
        }


        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "0.93";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "0.90";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "0.85";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "0.78";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "0.72";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "0.69";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "0.60";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "0.58";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "0.54";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 6 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "0.50";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "0.47";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "0.46";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "0.44";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "0.42";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "0.40";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "0.39";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "0.37";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "0.35";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "0.32";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 7 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "0.30";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "0.25";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "0.22";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "0.21";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "0.19";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "0.17";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "0.16";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "0.14";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "0.12";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "0.11";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 8 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "0.10";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 0)
        {
            percentage = "0.09";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 1)
        {
            percentage = "0.09";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 2)
        {
            percentage = "0.08";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 3)
        {
            percentage = "0.07";
        }

        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 4)
        {
            percentage = "0.06";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 5)
        {
            percentage = "0.06";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 6)
        {
            percentage = "0.05";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 7)
        {
            percentage = "0.05";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 8)
        {
            percentage = "0.04";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 9 && PlayerPrefs.GetInt("LandCounter") == 9)
        {
            percentage = "0.04";
        }


        // From day 10 the checks overwrite each other, and && binds tighter than ||. Day 10 with 3
        // lands gives "0.03"; day 10 with 7 lands is overwritten to "0.02"; day 11 with 2 lands
        // gives "0.02"; day 11 with 6 lands, or any day from 12 on, ends at "0.01".
        if (PlayerPrefs.GetInt("CurrentDay") == 10)
        {
            percentage = "0.03";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 10 && PlayerPrefs.GetInt("LandCounter") > 5 || PlayerPrefs.GetInt("CurrentDay") == 11)
        {
            percentage = "0.02";
        }
        if (PlayerPrefs.GetInt("CurrentDay") == 11 && PlayerPrefs.GetInt("LandCounter") > 5 || PlayerPrefs.GetInt("CurrentDay") >= 12)
        {
            percentage = "0.01";
        }

    }
    /// <summary>
    /// Level darken.
    /// </summary>
    public void CallLevelDarken(float speed)
    {
        // Starts the full darken on this component. Like any Unity coroutine, it stops if this
        // GameObject is deactivated or destroyed.
        StartCoroutine(LevelDarken(speed));
    }

    /// <summary>
    /// Refreshes the day panel from PlayerPrefs: it sets dayLands, picks the activeDay image, and
    /// writes the level, progress and achievement texts. It does nothing outside Main mode.
    /// </summary>
    void DayTransition()
    {
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
        {
            // Keeps VirtualDay between 1 and 5. A missing key, or any value of 6 or more, restarts
            // it at 1.
            if (!PlayerPrefs.HasKey("VirtualDay") || PlayerPrefs.GetInt("VirtualDay") >= 6)
            {
                PlayerPrefs.SetInt("VirtualDay", 1);
            }

            // If CurrentDay is 0 or missing, none of these match, and dayLands keeps its previous
            // value (0 on a new component).
            if (PlayerPrefs.GetInt("CurrentDay") == 1)
            {
                dayLands = 4;
            }
            if (PlayerPrefs.GetInt("CurrentDay") == 2)
            {
                dayLands = 6;
            }
            if (PlayerPrefs.GetInt("CurrentDay") == 3)
            {
                dayLands = 8;
            }
            if (PlayerPrefs.GetInt("CurrentDay") >= 4)
            {
                dayLands = 10;
            }
            // Days 1 to 10 use the child named by the day itself. From day 11 on, the five
            // children 6 to 10 are cycled: day 13 with VirtualDay 2 shows child "7".
            if (PlayerPrefs.GetInt("CurrentDay") < 11)
            {
                activeDay = Days.transform.Find(PlayerPrefs.GetInt("CurrentDay").ToString()).GetComponent<Image>();
            }
            if (PlayerPrefs.GetInt("CurrentDay") >= 11)
            {
                activeDay = Days.transform.Find((PlayerPrefs.GetInt("VirtualDay") + 5).ToString()).GetComponent<Image>();
            }

            // Shows the saved day number. It is read after LevelDarken has advanced it, so the new
            // day appears.
            _levelText.text = "第 " + PlayerPrefs.GetInt("CurrentDay").ToString() + " 天";

            SetPercentage();
            // Recomputes the percentage, since the counters may have changed since Awake.
            progressText.text = "<size=35>" + percentage + "</size>% 的玩家到达这一步";


            if (PlayerPrefs.GetInt("AchievementCounter") == 1)
            {
                upgradeText = " 升级";
            }
            if (PlayerPrefs.GetInt("AchievementCounter") != 1)
            {
                upgradeText = " 升级";
            }
            // The achievement count is enlarged with a size tag, followed by the fixed suffix.
            achievementText.text = "<size=40>" + PlayerPrefs.GetInt("AchievementCounter").ToString() + "</size>" + upgradeText + " 收集";

            marker = Days.transform.Find("PlayerMarker").Find("Player").GetComponent<Image>();

        }


    }
    /// <summary>
    /// Level darken.
    /// </summary>
    public IEnumerator LevelDarken(float speed)
    {

        // Lets AchievementManager start unlocking through its static flag whenever a Main-mode
        // darken begins.
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
        {
            // Start to give acheivments
            AchievementManager.checkUnlocks = true;

        }


       
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
        {

            // Closes a day once its land count is reached. Day 2 with LandCounter 6 becomes day 3
            // with LandCounter 0, and DayTransition then raises dayLands to 8.
            if (PlayerPrefs.GetInt("LandCounter") == dayLands)
            {
                PlayerPrefs.SetInt("CurrentDay", PlayerPrefs.GetInt("CurrentDay") + 1);
                PlayerPrefs.SetInt("LandCounter", 0);
            }



            // Signals MoveMarker through a static flag that the darken has started.
            MoveMarker.darkenMarker = true;

            // A counter of 0 from day 11 on means a day was just closed, so the cycled VirtualDay
            // moves on. From 5 it becomes 6, and DayTransition below resets it to 1.
            if (PlayerPrefs.GetInt("LandCounter") == 0 && PlayerPrefs.GetInt("CurrentDay") >= 11)
            {
                PlayerPrefs.SetInt("VirtualDay", PlayerPrefs.GetInt("VirtualDay") + 1);
            }

            // Lets DayChecker react to the counters that may have just been updated.
            DayChecker.checkDays = true;

            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
            {
                // Runs after the counters change, so activeDay, dayLands and the texts reflect the
                // new day before they fade in.
                DayTransition();
            }

            // Moves the day panel 40 places later among its siblings. Later UI siblings draw on
            // top, so the panel shows over the darkener.
            int index = Days.transform.GetSiblingIndex();
            Days.transform.SetSiblingIndex(index + 40);
            BusyDarkening = true;
            _darkener.gameObject.SetActive(true);
            MoveMarker.darkenPlayer = true;

            // i accumulates elapsed seconds for the lerp factor. rate is the camera's starting
            // distance to its reset position and is measured once.
            float i = 0.0f;
            float rate = 0.0f;

            if (Cam.GetComponent<CameraController>().CamMode.Equals(CameraController.CameraMode.BirdsEye))
            {
                rate = Vector3.Distance(Cam.localPosition, Cam.GetComponent<CameraController>().StartPosBird);
            }
            else
            {
                rate = Vector3.Distance(Cam.localPosition, Cam.GetComponent<CameraController>().StartPosTop);
            }
            // Starts the fade-out sound as its own coroutine, so it runs alongside this fade.
            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.FadeOut, 0.0f));

            // Each frame lerps with factor speed*i, which grows with time. With speed 2, after
            // 0.25 s each step covers half the remaining gap; once speed*i reaches 1, Lerp lands
            // exactly on its target. The loop stops at 0.95 alpha, and the values are snapped
            // afterwards.
            while (_darkener.color.a < 0.95f)
            {
                _darkener.color = Color.Lerp(_darkener.color, Color.black, speed * i);

                _levelText.color = Color.Lerp(_levelText.color, Color.white, speed * i);

                progressText.color = Color.Lerp(progressText.color, new Color(progressText.color.r, progressText.color.g, progressText.color.b, 1), speed * i);
                achievementText.color = Color.Lerp(achievementText.color, new Color(achievementText.color.r, achievementText.color.g, achievementText.color.b, 1), speed * i);


                // At the start of a new day the counter is 0 and the player marker stays hidden;
                // it fades in only partway through a day.
                if (PlayerPrefs.GetInt("LandCounter") != 0)
                {
                    marker.color = Color.Lerp(marker.color, Color.white, speed * i);
                }

                activeDay.color = Color.Lerp(activeDay.color, Color.white, speed * i);


                if (Cam.GetComponent<CameraController>().CamMode.Equals(CameraController.CameraMode.BirdsEye))
                {
                    // The step grows with i, so the camera accelerates. With rate 30, speed 2 and
                    // i 0.5, it moves up to 10 units in that frame.
                    Cam.localPosition = Vector3.MoveTowards(Cam.localPosition, Cam.GetComponent<CameraController>().StartPosBird, rate * (speed * i) / 3);
                }
                else
                {
                    Cam.localPosition = Vector3.MoveTowards(Cam.localPosition, Cam.GetComponent<CameraController>().StartPosTop, rate * (speed * i) / 3);
                }
                i += Time.deltaTime;

                yield return null;
            }

            // Snaps everything to full opacity and the camera to its exact target, because the
            // loop may stop short.
            _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, 1);
            _levelText.color = new Color(_levelText.color.r, _levelText.color.g, _levelText.color.b, 1);
            progressText.color = new Color(progressText.color.r, progressText.color.g, progressText.color.b, 1);
            achievementText.color = new Color(achievementText.color.r, achievementText.color.g, achievementText.color.b, 1);

            if (PlayerPrefs.GetInt("LandCounter") != 0)
            {
                marker.color = new Color(marker.color.r, marker.color.g, marker.color.b, 1);
            }

            activeDay.color = new Color(activeDay.color.r, activeDay.color.g, activeDay.color.b, 1);


            if (Cam.GetComponent<CameraController>().CamMode.Equals(CameraController.CameraMode.BirdsEye))
            {
                Cam.localPosition = Cam.GetComponent<CameraController>().StartPosBird;
            }
            else
            {
                Cam.localPosition = Cam.GetComponent<CameraController>().StartPosTop;
            }

            BusyDarkening = false;

            // In Main mode, level-end achievements are evaluated here, once the screen is dark.
            AchievementManager.Instance.OnLevelEndAchievement();

            // Ends the coroutine, so the non-Main path below runs only when the mode is not Main.
            yield return null;
            yield break;
        }
        else
        {
            // Outside Main mode the day panel is not used, so it is hidden before this darken.
            Days.SetActive(false);
        }

        BusyDarkening = true;
        _darkener.gameObject.SetActive(true);
        float k = 0.0f;
        float distance = 0.0f;


        if (Cam.GetComponent<CameraController>().CamMode.Equals(CameraController.CameraMode.BirdsEye))
        {
            distance = Vector3.Distance(Cam.localPosition, Cam.GetComponent<CameraController>().StartPosBird);
        }
        else
        {
            distance = Vector3.Distance(Cam.localPosition, Cam.GetComponent<CameraController>().StartPosTop);
        }

        StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.FadeOut, 0.0f));

        // Sets the Quick-mode label once, before the fade, from the saved level number.
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
        {
            quickText.text = "第： " + DataManager.GetInt(DataManager.SaveData.level).ToString() + " 块大陆";
        }

        while (_darkener.color.a < 0.95f)
        {
            _darkener.color = Color.Lerp(_darkener.color, Color.black, speed * k);
            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
            {
                quickText.color = Color.Lerp(quickText.color, Color.white, speed * k);
            }

            // Swaps the time-of-day images every frame, so only DayEnd fades in while DayStart
            // stays hidden, together with the ornaments.
            ornaments.enabled = true;
            ornaments.color = Color.Lerp(ornaments.color, Color.white, speed * k);
            DayStart.enabled = false;
            DayEnd.enabled = true;
            DayEnd.color = Color.Lerp(DayEnd.color, Color.white, speed * k);


            if (Cam.GetComponent<CameraController>().CamMode.Equals(CameraController.CameraMode.BirdsEye))
            {
                Cam.localPosition = Vector3.MoveTowards(Cam.localPosition, Cam.GetComponent<CameraController>().StartPosBird, distance * (speed * k) / 3);

            }
            else
            {
                Cam.localPosition = Vector3.MoveTowards(Cam.localPosition, Cam.GetComponent<CameraController>().StartPosTop, distance * (speed * k) / 3);
            }

            k += Time.deltaTime;

            yield return null;
        }

        // Snaps to full opacity after the 0.95 cutoff. DayStart is made opaque too, so the
        // non-Main lighten can fade it from alpha 1.
        _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, 1);
        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
        {
            quickText.color = new Color(quickText.color.r, quickText.color.g, quickText.color.b, 1);
        }

        ornaments.color = new Color(ornaments.color.r, ornaments.color.g, ornaments.color.b, 1);
        DayStart.color = new Color(DayStart.color.r, DayStart.color.g, DayStart.color.b, 1);
        DayEnd.color = new Color(DayEnd.color.r, DayEnd.color.g, DayEnd.color.b, 1);

        if (Cam.GetComponent<CameraController>().CamMode.Equals(CameraController.CameraMode.BirdsEye))
        {
            Cam.localPosition = Cam.GetComponent<CameraController>().StartPosBird;
        }
        else
        {

            Cam.localPosition = Cam.GetComponent<CameraController>().StartPosTop;
        }
        BusyDarkening = false;


        yield return null;
    }
    /// <summary>
    /// Level darken.
    /// </summary>
    public void CallLevelDarken(float alpha, float speed)
    {
        // Starts the partial darken that stops at the given alpha.
        StartCoroutine(LevelDarken(alpha, speed));
    }

    /// <summary>
    /// Level darken.
    /// </summary>
    public IEnumerator LevelDarken(float alpha, float speed)
    {
        // Fades toward black but stops at a chosen alpha. If the darkener is already at or above
        // alpha minus 0.05, the loop is skipped and the alpha is set directly, which can also
        // lower it. With alpha 0.6, it fades until 0.55 and then snaps to 0.6.
        BusyDarkeningPart = true;
        _darkener.gameObject.SetActive(true);
        float i = 0.0f;
        while (_darkener.color.a < alpha - 0.05f)
        {
            _darkener.color = Color.Lerp(_darkener.color, Color.black, speed * i);
            i += Time.deltaTime;
            yield return null;
        }
        _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, alpha);
        BusyDarkeningPart = false;
        yield return null;

    }
    /// <summary>
    /// Level lighten.
    /// </summary>
    public void CallLevelLighten(float alpha, float speed)
    {
        // Starts LevelLighten, not MenuLighten.
        StartCoroutine(LevelLighten(alpha, speed));
    }

    /// <summary>
    /// Menus lighten.
    /// </summary>
    public IEnumerator MenuLighten(float alpha, float speed)
    {
        // Stops the particles and clears the particle flags that FlyIn set, then fades the
        // darkener down and restores the grid state.
        OverlayParticles.StopContinuousParticles();
        ExampleCanvasController.particlesPlaying = false;
        DisableParticles.Particles = false;
        BusyLighteningPart = true;
        float j = 0.0f;
        // Fades toward clear until within 0.05 above alpha, then snaps to alpha.
        while (_darkener.color.a > alpha + 0.05f)
        {
            _darkener.color = Color.Lerp(_darkener.color, Color.clear, speed * j);
            j += Time.deltaTime;
            yield return null;
        }
        _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, alpha);
        // The darkener is deactivated whatever alpha was requested, so a nonzero target is not
        // left visible.
        _darkener.gameObject.SetActive(false);

        // This guard allows the menu to close in scenes without a CellGrid.
        if (CellGrid.Instance != null)
        {

            // && binds tighter than ||. The throwaway state is built only to compare types,
            // checking whether the last state was a unit selection while the hero is moving. An
            // active upgrade panel also selects this branch.
            if (CellGrid.Instance.Hero.State.Equals(MyHero.States.Move) && CellGrid.Instance.LastState.GetType().Equals(new CellGridStateUnitSelected(CellGrid.Instance, CellGrid.Instance.Hero, (true)).GetType()) || UpgradeController.Instance.gameObject.activeSelf)
            {
                // Starts a fresh unit-selected state for the hero instead of reusing the stored
                // one.
                CellGrid.Instance.CellGridState = new CellGridStateUnitSelected(CellGrid.Instance, CellGrid.Instance.Hero, false);
            }
            else
            {
               // Otherwise the state from before the menu is restored as it was.
               CellGrid.Instance.CellGridState = CellGrid.Instance.LastState;
            }

        }


        BusyLighteningPart = false;

        yield return null;
    }

    /// <summary>
    /// Level lighten.
    /// </summary>
    public IEnumerator LevelLighten(float alpha, float speed)
    {
        // Re-enables swiping first, so the overlay branch below can switch it off again.
        SwipeManager._allowSwipe = true;

        if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Main))
        {

            // GetInt returns 0 for missing keys, so a missing key and a 0 value are handled alike.
            // The overlay appears only after day 1, on counters 3, 5, 7 or 9.
            if (PlayerPrefs.GetInt("ForceNew") == 0 || !PlayerPrefs.HasKey("ForceNew"))
            {
                if (PlayerPrefs.GetInt("PurchasedGame") == 0 || !PlayerPrefs.HasKey("PurchasedGame"))
                {
                    if (PlayerPrefs.GetInt("CurrentDay") > 1)
                    {
                        if (PlayerPrefs.GetInt("LandCounter") == 3 || PlayerPrefs.GetInt("LandCounter") == 5 || PlayerPrefs.GetInt("LandCounter") == 7 || PlayerPrefs.GetInt("LandCounter") == 9)
                        {
                            // Random.Range with int bounds excludes the maximum, so overlayIndex
                            // is 0 or 1 and exactly one overlay is shown.
                            int overlayIndex = Random.Range(0, 2);
                            if (overlayIndex == 0)
                            {
                                Overlay1.SetActive(true);
                                SwipeManager._allowSwipe = false;
                                pauseGame = true;
                            }
                            if (overlayIndex == 1)
                            {
                                Overlay2.SetActive(true);
                                SwipeManager._allowSwipe = false;
                                pauseGame = true;
                            }
                        }
                    }
                }
            }

            AchievementManager.checkUnlocks = true;

            // Sets the freeItem flag in PlayerPrefs on every lighten, in both paths.
            PlayerPrefs.SetInt("freeItem", 1);

            BusyLightening = true;
            // The null guards skip the time-of-day images when Awake did not assign them.
            if (DayStart != null)
            {
                DayStart.enabled = false;
            }
         
            if (DayEnd != null)
            {
                DayEnd.enabled = false;
            }
            
            // Lifts the day panel above the darkener again for the fade, and later resets it to
            // index 0.
            int index = Days.transform.GetSiblingIndex();
            Days.transform.SetSiblingIndex(index + 40);

            ornaments.enabled = false;

            // Forces the day image and marker fully opaque before fading, so both always fade out
            // from visible.
            activeDay.color = new Color(activeDay.color.r, activeDay.color.g, activeDay.color.b, 1);
            marker.color = new Color(1, 1, 1, 1);

            MoveMarker.moveMarker = true;

            // Waits one second of scaled time while the screen is still dark, after signalling the
            // marker to move.
            yield return new WaitForSeconds(1);

            HeroAnimator.Revive = true;


            // Rewrites the day texts with the refreshed percentage before they fade out.
            _levelText.text = "第： " + PlayerPrefs.GetInt("CurrentDay") + " 天";

           SetPercentage();
            progressText.text = "<size=35>" + percentage + "</size>% 到达这一步";

            if (PlayerPrefs.GetInt("AchievementCounter") == 1)
            {
                upgradeText = " 升级";
            }
            if (PlayerPrefs.GetInt("AchievementCounter") != 1)
            {
                upgradeText = " 升级";
            }
            achievementText.text = "<size=40>" + PlayerPrefs.GetInt("AchievementCounter").ToString() + "</size>" + upgradeText + " 收集";


            float j = 0.0f;
            float rate = 0.0f;
            // Measures the starting distance to the bird's-eye position plus the controller's
            // offset. The target itself is recomputed every frame below.
            rate = Vector3.Distance(Cam.localPosition, CameraController.Instance.CamBirdsEyePos + CameraController.Instance.CalculateOffset());

            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.FadeIn, 0.0f));

            MoveMarker.lightenMarker = true;

            // Fades out in the same way as the darken loop, with the factor growing from 0, and
            // stops at 0.05 alpha before snapping to 0.
            while (_darkener.color.a > 0.05f)
            {

                Color target = new Color(1, 1, 1, 0);
                _darkener.color = Color.Lerp(_darkener.color, Color.clear, speed * j);

                marker.color = Color.Lerp(marker.color, new Color(1, 1, 1, 0), speed * j);


                _levelText.color = Color.Lerp(_levelText.color, target, speed * j);
                progressText.color = Color.Lerp(progressText.color, new Color(progressText.color.r, progressText.color.g, progressText.color.b, 0), speed * j);
                achievementText.color = Color.Lerp(achievementText.color, new Color(achievementText.color.r, achievementText.color.g, achievementText.color.b, 0), speed * j);

                activeDay.color = Color.Lerp(activeDay.color, target, speed * j);


                Cam.localPosition = Vector3.MoveTowards(Cam.localPosition, CameraController.Instance.CamBirdsEyePos + CameraController.Instance.CalculateOffset(), rate * (speed * j) / 3);
                j += Time.deltaTime;
                yield return null;
            }

            // Returns the day panel to the first sibling position, behind the rest of the UI.
            Days.transform.SetSiblingIndex(0);


            _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, 0);
            _levelText.color = new Color(_levelText.color.r, _levelText.color.g, _levelText.color.b, 0);
            progressText.color = new Color(progressText.color.r, progressText.color.g, progressText.color.b, 0);
            achievementText.color = new Color(achievementText.color.r, achievementText.color.g, achievementText.color.b, 0);
            activeDay.color = new Color(activeDay.color.r, activeDay.color.g, activeDay.color.b, 0);

            marker.color = new Color(1, 1, 1, 0);

            // The pause comes only after the fade. With timeScale at 0, Time.deltaTime is 0, so j
            // could not grow and the fade above would not advance.
            if (pauseGame)
            {
                Time.timeScale = 0.0f;
            }

            Cam.localPosition = CameraController.Instance.CamBirdsEyePos + CameraController.Instance.CalculateOffset();
            _darkener.gameObject.SetActive(false);

            // Hands input back to CellGrid. Tutorial mode gets its own state; otherwise player 0
            // gets the hero selected and other players a turn change. A GameObject named Lumberman
            // with MyHero must exist for both hero states.
            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
            {

                CellGrid.Instance.CellGridState = new CellGridStateTutorialUnitSelected(CellGrid.Instance, GameObject.Find("Lumberman").GetComponent<MyHero>());
            }
            else
            {
                if (CellGrid.Instance.CurrentPlayerNumber.Equals(0))
                {

                    CellGrid.Instance.CellGridState = new CellGridStateUnitSelected(CellGrid.Instance, GameObject.Find("Lumberman").GetComponent<MyHero>(), false);
                }
                else
                {
                    CellGrid.Instance.CellGridState = new CellGridStateTurnChanging(CellGrid.Instance);
                }
            }

            BusyLightening = false;

            yield return null;
        }
        else
        {
            // The non-Main path clears the Rolling flag and keeps the day panel hidden.
            PlayerPrefs.SetInt("Rolling", 0);
            BusyLightening = true;

            Days.SetActive(false);

            PlayerPrefs.SetInt("freeItem", 1);


            HeroAnimator.Revive = true;

            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
            {
                quickText.text = "第： " + DataManager.GetInt(DataManager.SaveData.level) + "块大陆";
            }

            float j = 0.0f;
            float rate = 0.0f;
            rate = Vector3.Distance(Cam.localPosition, CameraController.Instance.CamBirdsEyePos + CameraController.Instance.CalculateOffset());

            StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.FadeIn, 0.0f));


            // Fades the darkener, ornaments, DayStart and the Quick label toward transparent
            // white. DayEnd is disabled each frame, so only DayStart remains visible while it
            // fades.
            while (_darkener.color.a > 0.05f)
            {
                _darkener.color = Color.Lerp(_darkener.color, Color.clear, speed * j);

                Color target = new Color(1, 1, 1, 0);

                if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
                {
                    quickText.color = Color.Lerp(quickText.color, target, speed * j);
                }

                ornaments.color = Color.Lerp(ornaments.color, target, speed * j);
                DayStart.color = Color.Lerp(DayStart.color, target, speed * j);
                DayEnd.enabled = false;


                Cam.localPosition = Vector3.MoveTowards(Cam.localPosition, CameraController.Instance.CamBirdsEyePos + CameraController.Instance.CalculateOffset(), rate * (speed * j) / 3);
                j += Time.deltaTime;
                yield return null;
            }
            // Snaps the alphas to 0 after the 0.05 cutoff and disables the ornaments.
            _darkener.color = new Color(_darkener.color.r, _darkener.color.g, _darkener.color.b, 0);


            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Quick))
            {
                quickText.color = new Color(quickText.color.r, quickText.color.g, quickText.color.b, 0);
            }

            ornaments.color = new Color(ornaments.color.r, ornaments.color.g, ornaments.color.b, 0);
            ornaments.enabled = false;
            DayStart.color = new Color(DayStart.color.r, DayStart.color.g, DayStart.color.b, 0);
            DayEnd.color = new Color(DayEnd.color.r, DayEnd.color.g, DayEnd.color.b, 0);

            Cam.localPosition = CameraController.Instance.CamBirdsEyePos + CameraController.Instance.CalculateOffset();
            _darkener.gameObject.SetActive(false);

            // Uses the same grid state handoff as the Main path.
            if (CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
            {

                CellGrid.Instance.CellGridState = new CellGridStateTutorialUnitSelected(CellGrid.Instance, GameObject.Find("Lumberman").GetComponent<MyHero>());
            }
            else
            {
                if (CellGrid.Instance.CurrentPlayerNumber.Equals(0))
                {


                    CellGrid.Instance.CellGridState = new CellGridStateUnitSelected(CellGrid.Instance, GameObject.Find("Lumberman").GetComponent<MyHero>(), false);
                }
                else
                {
                    CellGrid.Instance.CellGridState = new CellGridStateTurnChanging(CellGrid.Instance);
                }
            }

            BusyLightening = false;

            // For non-Main modes, level-end achievements are evaluated after the lighten; the Main
            // path does this at the end of LevelDarken instead.
            AchievementManager.Instance.OnLevelEndAchievement();

            // Clears the ForceNewQuick flag once the Quick level is shown.
            PlayerPrefs.SetInt("ForceNewQuick", 0);
            yield return null;

        }
    }
    /// <summary>
    /// Fly in.
    /// </summary>
    public IEnumerator FlyIn(Vector2 currentPos, Vector2 destination, Transform targetObject, float speed = 10)
    {
        // Slides targetObject to destination with the same growing lerp factor. It also starts
        // menu sound and continuous particles, which MenuLighten stops later.
        BusyFlyingIn = true;
        StartCoroutine(AudioManager.PlaySound(AudioManager.Instance.general, AudioManager.Instance.MenuAnimation, 0.0f));
        OverlayParticles.ShowContinuousParticles();
        ExampleCanvasController.particlesPlaying = true;
        DisableParticles.Particles = true;

        float i = 0.0f;
        // The loop stops within 1 unit of destination without snapping, so the object can rest
        // just short of it. Assigning a Vector2 to localPosition sets z to 0.
        while (Vector2.Distance(targetObject.localPosition, destination) > 1)
        {
            targetObject.localPosition = Vector2.Lerp(targetObject.localPosition, destination, speed * i);
            i += Time.deltaTime;
            yield return null;
        }

        BusyFlyingIn = false;
        yield return null;
    }
}
