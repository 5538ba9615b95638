/*
 * Runs the pause screen. Enabling it switches the cell grid to a menu state that wraps the
 * previous state, then OpenMenu activates and checks the children of _buttonParent, records their
 * positions, darkens the level and flies each child in one after another. Close maps a screen name
 * to NextScreen, and CloseMenu flies the buttons out, opens the settings or score screen if asked,
 * hides and resets the children, fades the title, and lightens the level only when returning to
 * the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pause : TransitionEffects
{
    int index;

    [SerializeField]
    GameObject _buttonParent;
    [SerializeField]
    [Tooltip("Make sure the buttons are the first children in this list (In the order you want them from top to bottom)")]
    List<GameObject> _children;

    [SerializeField]
    List<Vector2> _inMenuPositions;

    List<Vector3> _originPositions;

    [SerializeField]
    Vector2 _outMenuPosition;

    private CellGridState lastState;

    // Information about the other screens
    public GameObject SettingsMenu;
    public GameObject ScoreMenu;

    private Text PausedText;
    private bool _booting = true;

    void Awake()
    {
        _children = new List<GameObject>();
        _originPositions = new List<Vector3>();
        this.gameObject.SetActive(false);
        PausedText = transform.Find("PausedText").GetComponent<Text>();
    }

    private void OnEnable()
    {
        CellGrid.Instance.CellGridState = new CellGridStateMenu(CellGrid.Instance, CellGrid.Instance.CellGridState);
        
        // Rebuilt on every enable because OpenMenu appends to these lists; leftover entries from
        // an earlier opening would stay at the front and shift the indexes that line up with
        // _inMenuPositions.
        _children = new List<GameObject>();
        _originPositions = new List<Vector3>();

        StartCoroutine(OpenMenu());

        transform.FindChild("PausedText").GetComponent<Text>().text = "暂停";
    }

    public void Close(string screen)
    {
        NextScreen nextScreen = NextScreen.Game;
        // Any name other than the three listed keeps the initial value Game.
        if (screen.Equals("Game"))
        {
            nextScreen = NextScreen.Game;
        }
        else if (screen.Equals("Settings"))
        {
            nextScreen = NextScreen.Settings;
        }
        else if (screen.Equals("Score"))
        {
            nextScreen = NextScreen.Score;
        }
        StartCoroutine(CloseMenu(nextScreen));
    }

	public float FlyInSpeed;

    // Title
    public Text Title;
    private bool start;

    private IEnumerator OpenSettings()
    {
        gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "101");
        yield return new WaitUntil(NotFlyingIn);
        SettingsMenu.SetActive(true);
    }

    public void CallOpenSettings()
    {
        StartCoroutine(OpenSettings());
    }

    public IEnumerator OpenMenu()
    {
        for (int i = 0; i < _buttonParent.transform.childCount; i++)
        {
                
            _buttonParent.transform.GetChild(i).gameObject.SetActive(true);
                
            if (_buttonParent.transform.GetChild(i).GetComponent<PlatformSpecificComponent>() != null)
            {
                // Each Check coroutine runs to its end before the next child is activated, so the
                // checks happen one at a time in child order.
                yield return
                        StartCoroutine(_buttonParent.transform.GetChild(i).GetComponent<PlatformSpecificComponent>().Check());
            }
        }

        // Puts the parent back at its local origin, since CloseMenu leaves it at _outMenuPosition.
        _buttonParent.transform.localPosition = Vector2.zero;

        for (int i = 0; i < _buttonParent.transform.childCount; i++)
        {
            _children.Add(_buttonParent.transform.GetChild(i).gameObject);
            _originPositions.Add(_children[i].transform.localPosition);
        }

            yield return StartCoroutine(LevelDarken(1, 0.1f));

        for (int i = 0; i < _children.Count; i++)
        {
            _children[i].SetActive(true);
            
            // PausedText is already Activated
            if (_children[i].name.Equals("PausedText")) continue;
            // Child i flies to _inMenuPositions[i], so that list needs an entry for every child
            // index, including the skipped PausedText.
            yield return StartCoroutine(FlyIn(_children[i].transform.localPosition, _inMenuPositions[i],
                _children[i].transform, FlyInSpeed));
        }
        yield return null;
    }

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

    public enum NextScreen
    {
        Game,
        Settings,
        Score
    }
    public IEnumerator CloseMenu(NextScreen screen)
    {
        yield return new WaitForSeconds(0.1f);

        yield return StartCoroutine(FlyIn(_buttonParent.transform.localPosition, _outMenuPosition, _buttonParent.transform, FlyInSpeed));

        if (screen.Equals(NextScreen.Settings))
        {
            SettingsMenu.SetActive(true);
        }
        if (screen.Equals(NextScreen.Score))
        {
            ScoreMenu.SetActive(true);
        }

        for (int i = 0; i < _children.Count; i++)
        {
            // Every child except the last gets its recorded origin position back; the last keeps
            // its current position.
            _children[i].transform.localPosition = i == _children.Count - 1 ? _children[i].transform.localPosition : _originPositions[i];
            _children[i].SetActive(false);
            
            if (!_children[i].name.Equals("PausedText"))
            {
                // Children other than PausedText are then moved to (0, -500), replacing that
                // restored position.
                _children[i].transform.localPosition = new Vector2(0,-500);
            }
        }

        // Each frame moves the alpha toward zero by a factor of 10 * deltaTime; at 60 fps that is
        // about 0.167, so an alpha of 1 drops to 0.833, 0.694 and so on, passing 0.05 after about
        // 17 frames.
        while (Title.color.a > 0.05f)
        {
            Color targetColor = new Color(1, 1, 1, 0);
            Title.color = Color.Lerp(Title.color, targetColor, 10 * Time.deltaTime);
		    
            yield return null;
        }


        // Lightening runs only for Game, so the level stays dark under the settings or score
        // screen.
        if (screen.Equals(NextScreen.Game))
        {
            yield return StartCoroutine(MenuLighten(0, 2));

        }


        gameObject.SetActive(false);
        // Resets the title to opaque white for the next opening.
        Title.color = new Color(1, 1, 1, 1);
        yield return null;
    }
}
