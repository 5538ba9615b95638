/*
 * Runs an upgrade overview panel. Enabling it refreshes three ability texts, puts the grid into a
 * menu state and starts OpenMenu, which darkens the level, flies the panel in and fades in its
 * exit button and title. Close runs the reverse and ends by deactivating the object, so the next
 * enable replays the opening. AddUpgradeText records each non-restock upgrade passed to it in a
 * per-ability store string. UpdateText later rebuilds the display text from those stores, filling
 * level and value placeholders from the upgrades held by CellGrid.Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeOverview : TabMenu
{
    private MyHero _hero;
    private GameObject _lastOpenedTab;

    public GameObject parent;
    public Image Exit;
    public Text Title;

    public Text HealText;
    public Text RangeText;
    public Text JumpText;

    /// <summary>
    /// Each store is a list of entries shaped "label}Method}\n", each followed by ':', with the
    /// newest entry first. Labels must not contain ':' or '}', or UpdateText splits them wrongly.
    /// </summary>
    public string HealTextStore;
    public string RangeTextStore;
    public string JumpTextStore;

    [SerializeField]
    private Vector2 _inMenuPositions;
    private Vector2 _originPositions;
    [SerializeField]
    private Vector2 _outMenuPosition;
    private bool opening = false;
    private bool closing = false;
    private bool _darken = false;
    private bool _lighten = false;

    private static UpgradeOverview _instance;
    /// <summary>
    /// Lazily caches the component on the Canvas child named "UpgradeOverview". Transform.Find also
    /// finds inactive children, so this works while the panel is disabled, but the Canvas itself
    /// must be active for GameObject.Find.
    /// </summary>
    public static UpgradeOverview Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject can = GameObject.Find("Canvas");
                GameObject go = can.transform.Find("UpgradeOverview").gameObject;
                UpgradeOverview script = go.GetComponent<UpgradeOverview>();
                _instance = script;
            }
            return _instance;
        }
    }

    /// <summary>
    /// When in start make the exit button and title transparent.
    /// </summary>
    private void Start()
    {
        Color set = new Color(1, 1, 1, 0);
        Exit.color = set;
        Title.color = set;
    }
    /// <summary>
    /// Coroutine for the menu fading in.
    /// </summary>
    public IEnumerator OpenMenu()
    {
        // The calls to CallLevelDarken, FlyIn, MenuLighten and SwitchTabs, and the busy flags, are
        // inherited members.
        CallLevelDarken(1, 0.1f);
        yield return new WaitUntil(NotBusyDarkening);

        yield return StartCoroutine(FlyIn(transform.localPosition, _inMenuPositions, parent.transform, 5f));
        Color notTransparant = new Color(1, 1, 1, 1);
        // Only Exit's alpha is tested, and Title is lerped identically alongside it. At 60 fps the
        // step is 10/60, so the remaining gap shrinks by a sixth each frame, and alpha passes 0.95
        // after about 17 frames.
        while (Exit.color.a < 0.95f)
        {
            Exit.color = Color.Lerp(Exit.color, notTransparant, 10 * Time.deltaTime);
            Title.color = Color.Lerp(Title.color, notTransparant, 10 * Time.deltaTime);
            yield return null;
        }

    }
    /// <summary>
    /// Check if the darkening is done.
    /// </summary>
    private bool NotBusyDarkening()
    {
        return !BusyDarkeningPart;
    }
    private bool NotFlyingIn()
    {
        return !BusyFlyingIn;
    }
    private bool NotBusyLightening()
    {
        return !BusyLighteningPart;
    }
    /// <summary>
    /// Coroutine for the menu fading out.
    /// </summary>
    public IEnumerator CloseMenu()
    {
        Color transparant = new Color(1, 1, 1, 0);

        yield return StartCoroutine(FlyIn(transform.localPosition, _outMenuPosition, parent.transform, 3.5f));
        // A step of 50 * deltaTime is clamped to 1 below 50 fps, so the fade snaps in one frame
        // there. At 60 fps it takes about 4 frames to drop under 0.001.
        while (Exit.color.a > 0.001f)
        {
            Exit.color = Color.Lerp(Exit.color, transparant, 50 * Time.deltaTime);
            Title.color = Color.Lerp(Title.color, transparant, 50 * Time.deltaTime);
            yield return null;
        }
        yield return StartCoroutine(MenuLighten(0f, 2f));
        yield return new WaitUntil(NotBusyLightening);

        // Deactivating stops this object's coroutines, so it has to come after the lighten has
        // finished.
        gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Turning the menu active and adding 'CellGridStateMenu' to the game.
    /// </summary>
    private void OnEnable()
    {
        UpdateText();
        // The new menu state is built with the grid's current state as an argument.
        CellGrid.Instance.CellGridState = new CellGridStateMenu(CellGrid.Instance, CellGrid.Instance.CellGridState);
        SwitchTabs(_beginTab);
        // Runs synchronously up to its first yield, starting the darken before OnEnable returns.
        StartCoroutine(OpenMenu());
    }
    
    public void AddUpgradeText(Upgrades upgrade)
    {
        // Restock upgrades are never recorded.
        if(!upgrade.Method.Equals(Upgrades.Upgrade.Restock))
        switch (upgrade.Ability)
        {
            case Upgrades.Abilities.Jump:
                // Rewrites the color code inside the upgrade's own label, so the button itself
                // changes as well as the stored copy. The lookups are repeated rather than cached.
                upgrade.transform.Find("Text").GetComponentInChildren<Text>().text = upgrade.transform.Find("Text").GetComponentInChildren<Text>().text.Replace("#FFFFFF00", "#FFCA00FF");
                // Prepends the entry, so the newest upgrade sits at the front of the store.
                JumpTextStore = upgrade.transform.Find("Text").GetComponent<Text>().text + "}" + upgrade.Method.ToString() + "}\n:" + JumpTextStore;
                break;
            case Upgrades.Abilities.Range:
                upgrade.transform.Find("Text").GetComponentInChildren<Text>().text = upgrade.transform.Find("Text").GetComponentInChildren<Text>().text.Replace("#FFFFFF00", "#FFCA00FF");
                RangeTextStore = upgrade.transform.Find("Text").GetComponent<Text>().text + "}" + upgrade.Method.ToString() + "}\n:" + RangeTextStore;
                break;
            case Upgrades.Abilities.Heal:
                upgrade.transform.Find("Text").GetComponentInChildren<Text>().text = upgrade.transform.Find("Text").GetComponentInChildren<Text>().text.Replace("#FFFFFF00", "#FFCA00FF");
                HealTextStore = upgrade.transform.Find("Text").GetComponent<Text>().text + "}" + upgrade.Method.ToString() + "}\n:" + HealTextStore;
                break;
        }
    }

    public void UpdateText()
    {
        HealText.text = string.Empty;
        // A store ending in ':' splits with an empty last piece, which the loop bound Length - 1
        // skips.
        string[] split = HealTextStore.Split(':');
        if (HealTextStore.Length > 0)
        {
            for (int j = 0; j < split.Length - 1; j++)
            {
                // Prepending while walking the newest-first store reverses the order. For a store
                // "B}M2}\n:A}M1}\n:", B is placed first and A then goes in front of it, so the
                // oldest entry ends up on top.
                HealText.text = split[j] + HealText.text;
                // The pieces are the label, the method name and the trailing newline. Only the
                // method name is used, and it is parsed back to the enum value it came from.
                string[] entryParts = split[j].Split('}');
                Upgrades.Upgrade method = (Upgrades.Upgrade)System.Enum.Parse(typeof(Upgrades.Upgrade), entryParts[1]);
                // If no upgrade in CellGrid.Instance.Upgrades matches this ability and method,
                // Find returns null and reading Used throws.
                int level = CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Heal) && u.Method.Equals(method)).Used;
                // Earlier entries already had their placeholders filled, so this replace over the
                // whole text only affects the entry just prepended.
                HealText.text = HealText.text.Replace("<level>", "" + level);
                // The shown value is the base UpgradeValue plus Used. For example, a base of 2
                // with 3 uses displays 5.
                int upgradeValue = CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Heal) && u.Method.Equals(method)).UpgradeValue + CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Heal) && u.Method.Equals(method)).Used;
                HealText.text = HealText.text.Replace("<upgrade>", "" + upgradeValue);
                // Strips the "}Method}" marker, leaving only the label and its newline.
                HealText.text = HealText.text.Replace("}" + entryParts[1] + "}", string.Empty);
                HealText.text = HealText.text.Replace(":" , string.Empty);
            }
        }
        JumpText.text = string.Empty;
        split = JumpTextStore.Split(':');
        if (JumpTextStore.Length > 0)
        {
            for (int j = 0; j < split.Length - 1; j++)
            {
                JumpText.text = split[j] + JumpText.text;
                string[] entryParts = split[j].Split('}');
                Upgrades.Upgrade method = (Upgrades.Upgrade)System.Enum.Parse(typeof(Upgrades.Upgrade), entryParts[1]);
                int level = CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Jump) && u.Method.Equals(method)).Used;
                JumpText.text = JumpText.text.Replace("<level>", "" + level);
                int upgradeValue = CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Jump) && u.Method.Equals(method)).UpgradeValue + CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Jump) && u.Method.Equals(method)).Used;
                JumpText.text = JumpText.text.Replace("<upgrade>", "" + upgradeValue);
                JumpText.text = JumpText.text.Replace("}" + entryParts[1] + "}", string.Empty);
                JumpText.text = JumpText.text.Replace(":", string.Empty);
            }
        }
        RangeText.text = string.Empty;
        split = RangeTextStore.Split(':');
        if (RangeTextStore.Length > 0)
        {
            for (int j = 0; j < split.Length - 1; j++)
            {
                RangeText.text = split[j] + RangeText.text;
                string[] entryParts = split[j].Split('}');
                Upgrades.Upgrade method = (Upgrades.Upgrade)System.Enum.Parse(typeof(Upgrades.Upgrade), entryParts[1]);
                int level = CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Range) && u.Method.Equals(method)).Used;
                RangeText.text = RangeText.text.Replace("<level>", "" + level);
                int upgradeValue = CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Range) && u.Method.Equals(method)).UpgradeValue + CellGrid.Instance.Upgrades.Find(u => u.Ability.Equals(Upgrades.Abilities.Range) && u.Method.Equals(method)).Used;
                RangeText.text = RangeText.text.Replace("<upgrade>", "" + upgradeValue);
                RangeText.text = RangeText.text.Replace("}" + entryParts[1] + "}", string.Empty);
                RangeText.text = RangeText.text.Replace(":", string.Empty);
            }
        }
    }

    /// <summary>
    /// Public entry point for closing, for callers that cannot start a coroutine on this component
    /// themselves.
    /// </summary>
    public void Close()
    {
        StartCoroutine(CloseMenu());
    }
}
