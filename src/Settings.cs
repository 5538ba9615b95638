/*
 * Drives a settings menu that loads saved on/off preferences into its toggles and animates itself
 * open and closed. Awake registers the first instance in the static Instance field and makes the
 * title, credits and cross transparent. Start sets the label texts and then calls UpdateSettings
 * to read each stored value. OnEnable records every button child and its resting position, then
 * runs OpenMenu: an optional darken, a fade-in, and each child flying in one at a time. CloseMenu
 * reverses this, and disabling the object lets OnDisable put every child back at its recorded
 * position.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;

public class Settings : TransitionEffects
{
    /// <summary>
    /// Current value of each preference, filled in by UpdateSettings; a setting whose toggle is
    /// unassigned keeps false.
    /// </summary>
    public bool Audio, Swipe, Arrow, FPS, MoveToBottom;

    public Toggle AudioToggle, SwipeToggle, ArrowToggle, FPSToggle, MoveToBottomToggle;

    #region Singleton

    private static Settings _instance;
    /// <summary>
    /// Awake assigns this only while it is null, so the first Settings to wake keeps it.
    /// </summary>
    public static Settings Instance;

    #endregion

    #region Variable declarations

    private bool opening, closing;
    private bool _darken, _lighten;

    private int index;

    public Text Title, Credits;
    private Text OptionsText;
    public Image Cross;

    [SerializeField]
    private GameObject _buttonParent;

    [SerializeField, Tooltip("Make sure the buttons are the first children in this list (In the order you want them from top to bottom)")]
    private List<GameObject> _children;

    /// <summary>
    /// Target local position for each child, matched to _children by index; it needs at least as
    /// many entries as _buttonParent has children.
    /// </summary>
    [SerializeField]
    public List<Vector2> _inMenuPositions;

    private List<Vector3> _originPositions;

    [SerializeField]
    private Vector2 _outMenuPosition;

    private CellGridState lastState;

    #endregion

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Start fully transparent so that OpenMenu's fade loop has something to raise.
        Color noColor = new Color(1, 1, 1, 0);
        Title.color = noColor;
        Credits.color = noColor;
        Cross.color = noColor;
    }

    void Start()
    {
        transform.FindChild("MainText").gameObject.GetComponent<Text>().text = "设置";
        transform.FindChild("Parent/AudioSetting/Button/Text").gameObject.GetComponent<Text>().text = "声音";
        if (transform.FindChild("Parent/Restore/Button/Text") != null)
        {
            transform.FindChild("Parent/Restore/Button/Text").gameObject.GetComponent<Text>().text = "还原设置";
            // When the restore entry exists, its label is set but its button is hidden.
            transform.FindChild("Parent/Restore/Button").gameObject.SetActive(false);
        }
        if (transform.FindChild("Parent/FrameSetting/Button/Text") != null)
            transform.FindChild("Parent/FrameSetting/Button/Text").gameObject.GetComponent<Text>().text = "节能模式";
        if (transform.FindChild("Parent/SwipeSetting/Button/Text") != null)
            transform.FindChild("Parent/SwipeSetting/Button/Text").gameObject.GetComponent<Text>().text = "滑动进行移动";
        if (transform.FindChild("Parent/DeleteAll/Button/Text") != null)
            transform.FindChild("Parent/DeleteAll/Button/Text").gameObject.GetComponent<Text>().text = "重置游戏";

        if (transform.FindChild("RestoreConfirmation/Back/Text") != null)
		{
		    transform.FindChild("RestoreConfirmation/Back/Text").gameObject.GetComponent<Text>().text = "返回";
		}
		
		if (transform.FindChild("RestoreConfirmation/Text") != null)
		{
		    transform.FindChild("RestoreConfirmation/Text").gameObject.GetComponent<Text>().text = "所有购买都将恢复";
		}
        UpdateSettings();
    }

    public void UpdateSettings()
    {
        if (AudioToggle != null)
        {
            // An unset key counts as on. Otherwise bool.Parse reads the stored text, which must be
            // "true" or "false" in any letter case, or it throws.
            if (string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.audio)))
            {
                Audio = true;
            }
            else
            {
                Audio = bool.Parse(DataManager.GetString(DataManager.Settings.audio));
            }
            AudioToggle.IsOn = Audio;
            AudioToggle.UpdateSprite();

            if (Audio)
            {
                // Ambient sound starts as soon as the stored audio setting is on.
                StartCoroutine(AudioManager.PlayAmbientNoices(AudioManager.Instance.background, AudioManager.Instance.AmbientSounds, true));
            }
        }

        if (SwipeToggle != null)
        {
            if (string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.swipe)))
            {
                Swipe = true;
            }
            else
            {
                Swipe = bool.Parse(DataManager.GetString(DataManager.Settings.swipe));
            }
            SwipeToggle.IsOn = Swipe;
            SwipeToggle.UpdateSprite();
        }

        if (ArrowToggle != null)
        {
            if (string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.arrow)))
            {
                Arrow = true;
            }
            else
            {
                Arrow = bool.Parse(DataManager.GetString(DataManager.Settings.arrow));
            }
            ArrowToggle.IsOn = Arrow;
            ArrowToggle.UpdateSprite();
        }

        if (FPSToggle != null)
        {
            if (string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.frame)))
			{
				FPS = true;
			}
			else
			{
				FPS = bool.Parse(DataManager.GetString(DataManager.Settings.frame));
			}
            FPSToggle.IsOn = FPS;
            FPSToggle.UpdateSprite();
        }

        if (MoveToBottomToggle != null)
        {
            if (string.IsNullOrEmpty(DataManager.GetString(DataManager.Settings.moveBottom)))
			{
				MoveToBottom = true;
			}
			else
			{
				MoveToBottom = bool.Parse(DataManager.GetString(DataManager.Settings.moveBottom));
			}
            MoveToBottomToggle.IsOn = MoveToBottom;
            MoveToBottomToggle.UpdateSprite();
        }
    }

    #region Menu Opening / Closing

    void OnEnable()
    {
        // Rebuilt from _buttonParent's current children on every enable, replacing the serialized
        // list; the saved local positions are what OnDisable restores.
        _children = new List<GameObject>();
        _originPositions = new List<Vector3>();
        for (int i = 0; i < _buttonParent.transform.childCount; i++)
        {
            _children.Add(_buttonParent.transform.GetChild(i).gameObject);
            _originPositions.Add(_children[i].transform.localPosition);
        }
        StartCoroutine(OpenMenu());
    }

    void OnDisable()
    {
        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].transform.localPosition = _originPositions[i];
        }
    }

    /// <summary>
    /// Runs CloseMenu as a coroutine on this object. A partial close leaves out the final lighten
    /// step.
    /// </summary>
    public void Close(bool closePartially)
    {
        StartCoroutine(CloseMenu(closePartially));
    }

    public IEnumerator OpenMenu()
    {
        // Only the scene with build index 0 darkens first, and the menu waits until the base
        // class's darkening flag clears.
        if (SceneManager.GetActiveScene().buildIndex.Equals(0))
        {
            CallLevelDarken(1, 1);
            yield return new WaitUntil(NotBusyDarkening);
        }

        if (SceneManager.GetActiveScene().name != "_StartMenu")
        {
            yield return new WaitForSeconds(.5f);
        }

        Color endColor = new Color(1, 1, 1, 1);
        Color creditsEndColor = new Color(1, 1, 1, .8f);

        // Each frame moves alpha a fraction 10*deltaTime of the way to 1. At 60 fps that is about
        // 0.167, so from 0 the alpha passes 0.95 after 17 frames, because (5/6)^17 ≈ 0.045.
        while (Title.color.a < .95f)
        {
            Title.color = Color.Lerp(Title.color, endColor, 10 * Time.deltaTime);
            Credits.color = Color.Lerp(Credits.color, creditsEndColor, 10 * Time.deltaTime);
            Cross.color = Color.Lerp(Cross.color, endColor, 10 * Time.deltaTime);
            yield return null;
        }
        // CloseMenu moves the parent to _outMenuPosition, so it is reset to zero before the
        // children fly in.
        _buttonParent.transform.localPosition = Vector3.zero;

        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].SetActive(true);
            // Yielding on each FlyIn makes the children arrive one after another in child order.
            yield return StartCoroutine(FlyIn(_children[i].transform.localPosition, _inMenuPositions[i], _children[i].transform));
        }

        yield return null;
    }

    public IEnumerator CloseMenu(bool closePartially)
    {
        // The whole group flies out as one before any child is hidden.
        yield return StartCoroutine(FlyIn(_buttonParent.transform.localPosition, _outMenuPosition, _buttonParent.transform));

        for (int i = 0; i < _children.Count; i++)
        {
            // Every child is hidden. A child named PausedText keeps its recorded origin, or its
            // current spot if it is the last child. Every other child is parked at (0, -750) until
            // OnDisable restores the origins.
            _children[i].transform.localPosition = i == _children.Count - 1 ? _children[i].transform.localPosition : _originPositions[i];
            _children[i].SetActive(false);
            if (_children[i].name.Equals("PausedText"))
            {
                continue;
            }
            _children[i].transform.localPosition = new Vector2(0, -750);
        }

        // Same lerp as the fade-in, but toward zero alpha; it stops once alpha drops to 0.04 or
        // below.
        while (Title.color.a > .04f)
        {
            Color noColor = new Color(1, 1, 1, 0);
            Title.color = Color.Lerp(Title.color, noColor, 10 * Time.deltaTime);
            Credits.color = Color.Lerp(Credits.color, noColor, 10 * Time.deltaTime);
            Cross.color = Color.Lerp(Cross.color, noColor, 10 * Time.deltaTime);
            yield return null;
        }

        // A partial close keeps the screen dark. In both cases the object is then disabled, which
        // runs OnDisable.
        if (!closePartially)
        {
            yield return StartCoroutine(MenuLighten(0, 2));
            yield return new WaitUntil(NotBusyLightening);
        }

        gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Predicates for WaitUntil, each inverting a busy flag kept by TransitionEffects.
    /// </summary>
    bool NotBusyDarkening()
    {
        return !BusyDarkeningPart;
    }

    bool NotFlyingIn()
    {
        return !BusyFlyingIn;
    }

    bool NotBusyLightening()
    {
        return !BusyLighteningPart;
    }
    #endregion
}
