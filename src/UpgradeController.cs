/*
 * Builds and runs the between-level upgrade menu, whose buttons live under
 * CellGrid.Instance.UpgradesParent in HealButtons, RangeButtons and JumpButtons groups, each
 * holding Standard, Advanced and Restock children. Initialize gathers the advanced buttons,
 * unlocks an advanced tier when the saved level matches ForceUpgradeLevels, and fills the
 * per-ability lists and Complete. It then builds Buttons as the three restocks followed by up to
 * three random picks, or by one forced advanced pick plus two standard ones. It fills the level
 * and value placeholders in each button's text and starts OpenMenu, which flies the buttons into
 * the slots in yValues and fades in the Exit image. Close runs CloseMenu, which reverses the fade,
 * destroys picked buttons that reached their maximum, hides the rest and deactivates the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Menu controller reached through the lazily cached Instance; the LevelDarken, MenuLighten and
/// FlyIn coroutines it calls come from the base TransitionEffects.
/// </summary>
public class UpgradeController : TransitionEffects
{
	/// <summary>
	/// The attribute covers every list in the next declaration. Buttons is the list shown in the
	/// menu, with the Restocks buttons at indexes 0 to 2 and the picked upgrades after them.
	/// Complete pools every offerable Heal, Range and Jump button.
	/// </summary>
	[HideInInspector]
	public List<Button> Buttons, Restocks, Complete, Heal, Range, Jump, AdvancedHeal, AdvancedRange, AdvancedJump;

	/// <summary>
	/// Target local y for each menu slot, indexed like Buttons, so it needs at least as many
	/// entries as Buttons has: three restocks plus up to three picks.
	/// </summary>
	public List<float> yValues = new List<float>();
	/// <summary>
	/// yDistance is the downward step applied per slot index in Initialize; yOrigin is the local y
	/// that UpgradesParent flies to when the menu closes.
	/// </summary>
	public float yDistance, yOrigin;

	/// <summary>
	/// Entry i is the saved level at which Initialize calls Unlock(i), unlocking the i-th advanced
	/// button of each ability.
	/// </summary>
	public int[] ForceUpgradeLevels = new int[3];
	/// <summary>
	/// Set by Unlock; tells Initialize to fill the menu with ForceAdvanceUpgrades instead of
	/// RandomUpgrades.
	/// </summary>
	public bool ForceAdvance { get; set; }
	public Button ForcedUpgrade { get; set; }
	/// <summary>
	/// Decides which child of the cell's UpgradeTile DeactivateUpgradeTile shows.
	/// </summary>
	public bool UsedUpgrade;
	public Cell cell;
	public bool Active { get; set; }
    /// <summary>
    /// Guards the one-time list building and picking in Initialize, so reopening the menu on the
    /// same instance keeps the same Buttons.
    /// </summary>
    private bool Initialized;
	private Text UpgradeText;
	public Image Exit;
	/// <summary>
	/// Set true when OpenMenu starts, and false in Close and OnApplicationQuit.
	/// </summary>
	public static bool updateButton;
	private static UpgradeController _instance;

	/// <summary>
	/// Finds the Upgrades object under Canvas on first access and caches it. The lookup runs again
	/// whenever the cached reference is null, which includes after the component is destroyed,
	/// because Unity's == null reports destroyed objects as null.
	/// </summary>
	public static UpgradeController Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.Find("Canvas").transform.Find("Upgrades").GetComponent<UpgradeController>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Rebuilds CellGrid.Instance.Upgrades from scratch. For each child group of UpgradesParent it
	/// appends the Standard children, then the Advanced children, then the Restock, so a group with
	/// 3 standard and 3 advanced buttons adds 7 entries. In Tutorial mode the existing list is left
	/// as it is.
	/// </summary>
	public static void SetUpgrades()
	{
		if (!CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
		{
			CellGrid.Instance.Upgrades = new List<Upgrades>();

			for (int i = 0; i < CellGrid.Instance.UpgradesParent.childCount; i++)
			{
				Transform upgrade = CellGrid.Instance.UpgradesParent.GetChild(i);
				Transform standard = upgrade.Find("Standard");
				Transform advanced = upgrade.Find("Advanced");

				for (int j = 0; j < standard.childCount; j++)
				{
					CellGrid.Instance.Upgrades.Add(standard.GetChild(j).GetComponent<Upgrades>());
				}

				for (int j = 0; j < advanced.childCount; j++)
				{
					CellGrid.Instance.Upgrades.Add(advanced.GetChild(j).GetComponent<Upgrades>());
				}

				CellGrid.Instance.Upgrades.Add(upgrade.Find("Restock").GetComponent<Upgrades>());
			}
		}
	}

	/// <summary>
	/// AddAdvanced runs first because Unlock indexes the Advanced lists. Unlock runs before
	/// AddButtons so that the buttons it unlocks pass the Unlocked filter in AddHeal, AddRange and
	/// AddJump.
	/// </summary>
	public void Initialize()
	{
		AddAdvanced();
		// Switches the grid into a menu state, handing it the current state as well.
		CellGrid.Instance.CellGridState = new CellGridStateMenu(CellGrid.Instance, CellGrid.Instance.CellGridState);

        if (!Initialized)
		{
			int level = DataManager.GetInt(DataManager.SaveData.level);
			// Example: with ForceUpgradeLevels {5, 10, 15} and saved level 10, only Unlock(1)
			// runs. If two entries match, the later one decides ForcedUpgrade.
			for (int i = 0; i < ForceUpgradeLevels.Length; i++)
			{
				if (level.Equals(ForceUpgradeLevels[i]))
				{
					Unlock(i);
				}
			}

			AddButtons();
			Active = true;
			// Buttons starts as a copy of the three restocks, so the picks always land at index 3
			// and up, which CloseMenu relies on.
			Buttons = new List<Button>(Restocks);

			if (ForceAdvance)
			{
				ForceAdvanceUpgrades();
			}
			else
			{
				RandomUpgrades();
			}

			Initialized = true;
		}

		for (int i = 0; i < Buttons.Count; i++)
		{
			// Shifts each button down by yDistance times its index. For example, index 2 with
			// yDistance 100 moves the button 200 units below its current world position.
			Buttons[i].transform.position = new Vector3(Buttons[i].transform.position.x, Buttons[i].transform.position.y - (yDistance * i));
			// The level shown is Used + 1. With Used 0 the <level> tag is removed; with Used 2 it
			// becomes "3".
			int level = Buttons[i].GetComponent<Upgrades>().Used + 1;
			if (level > 1)
			{
				Buttons[i].GetComponentInChildren<Text>(true).text = Buttons[i].GetComponentInChildren<Text>(true).text.Replace("<level>", level.ToString());
			}
			else
			{
				Buttons[i].GetComponentInChildren<Text>(true).text = Buttons[i].GetComponentInChildren<Text>(true).text.Replace("<level>", string.Empty);
			}
			// The value shown is UpgradeValue + Used + 1, so UpgradeValue 4 and Used 1 give 6.
			// Replace finds nothing once a placeholder has been replaced, and the Add methods
			// rewrite the texts only during the first Initialize.
			int upgrade = Buttons[i].GetComponent<Upgrades>().UpgradeValue + Buttons[i].GetComponent<Upgrades>().Used + 1;
			Buttons[i].GetComponentInChildren<Text>(true).text = Buttons[i].GetComponentInChildren<Text>(true).text.Replace("<upgrade>", upgrade.ToString());
		}

		// The object must be active before StartCoroutine, since Unity cannot start coroutines on
		// an inactive object.
		gameObject.SetActive(true);
		StartCoroutine(OpenMenu());
	}

	/// <summary>
	/// Appends up to three distinct picks from Complete, at most one of them advanced. Clamp caps
	/// the count at Complete.Count, so a pool of 2 buttons gives at most 2 picks.
	/// </summary>
	private void RandomUpgrades()
	{
		bool advancedUpgradeSelected = false;

		for (int i = 0; i < Mathf.Clamp(Complete.Count, 0, 3); i++)
		{
			// Fewer picks are offered once no eligible button is left.
			if (!Complete.Exists(b => !Buttons.Contains(b) && !b.GetComponent<Upgrades>().Used.Equals(b.GetComponent<Upgrades>().Max) && !(advancedUpgradeSelected && b.GetComponent<Upgrades>().advancedUpgrade)))
				break;
			// The Exists check above ensures at least one eligible button remains, without which
			// the reroll loop below could never end.
			Button randomUpgrade = Complete[Random.Range(0, Complete.Count)];
			Upgrades upgrade = randomUpgrade.GetComponent<Upgrades>();

			// Rerolls until the pick is not already listed, not maxed out (Used equals Max) and
			// not a second advanced upgrade.
			while (Buttons.Contains(randomUpgrade) || upgrade.Used.Equals(upgrade.Max) || (advancedUpgradeSelected && upgrade.advancedUpgrade))
			{
				randomUpgrade = Complete[Random.Range(0, Complete.Count)];
				upgrade = randomUpgrade.GetComponent<Upgrades>();
			}

			// After one advanced pick, the checks exclude every further advanced button.
			if (upgrade.advancedUpgrade)
			{
				advancedUpgradeSelected = true;
			}

			Buttons.Add(randomUpgrade);
		}
	}

	/// <summary>
	/// Puts ForcedUpgrade first among the picks, at index 3 of Buttons, then adds up to two
	/// standard buttons.
	/// </summary>
	private void ForceAdvanceUpgrades()
	{
		Buttons.Add(ForcedUpgrade);

		for (int i = 0; i < 2; i++)
		{
			// Fewer picks are offered once no eligible standard button is left.
			if (!Complete.Exists(b => !Buttons.Contains(b) && !b.GetComponent<Upgrades>().Used.Equals(b.GetComponent<Upgrades>().Max) && !b.GetComponent<Upgrades>().advancedUpgrade))
				break;
			Button randomUpgrade = Complete[Random.Range(0, Complete.Count)];
			Upgrades upgrade = randomUpgrade.GetComponent<Upgrades>();

			// The forced pick is already in Buttons, and advanced upgrades are excluded outright,
			// so the two extra picks are always standard upgrades.
			while (Buttons.Contains(randomUpgrade) || upgrade.Used.Equals(upgrade.Max) || upgrade.Equals(ForcedUpgrade) || upgrade.advancedUpgrade)
			{
				randomUpgrade = Complete[Random.Range(0, Complete.Count)];
				upgrade = randomUpgrade.GetComponent<Upgrades>();
			}
			Buttons.Add(randomUpgrade);
		}
	}

	/// <summary>
	/// Requires advance to be a valid index in all three Advanced lists, which AddAdvanced fills.
	/// Marks the advance-th advanced button of each ability as unlocked, then picks one of the
	/// three with equal chance as the forced offer, since Random.Range(0, 3) on ints returns 0, 1
	/// or 2.
	/// </summary>
	public void Unlock(int advance)
	{
		AdvancedJump[advance].GetComponent<Upgrades>().Unlocked = true;
		AdvancedRange[advance].GetComponent<Upgrades>().Unlocked = true;
		AdvancedHeal[advance].GetComponent<Upgrades>().Unlocked = true;
		ForceAdvance = true;

		switch (Random.Range(0, 3))
		{
		case 0:
			ForcedUpgrade = AdvancedJump[advance];
			break;
		case 1:
			ForcedUpgrade = AdvancedRange[advance];
			break;
		case 2:
			ForcedUpgrade = AdvancedHeal[advance];
			break;
		}
	}

	/// <summary>
	/// Marks every advanced button of each ability as unlocked. Heal, Range, Jump and Complete are
	/// not rebuilt here, so the change shows only in lists built afterwards.
	/// </summary>
	public void UnlockAllAdvance()
	{
		List<Button> unlocked = new List<Button>();

		for (int i = 0; i < AdvancedJump.Count; i++)
		{
			AdvancedJump[i].GetComponent<Upgrades>().Unlocked = true;
		}
		unlocked.AddRange(AdvancedJump.FindAll(u => u.GetComponent<Upgrades>().Used.Equals(0)));

		for (int i = 0; i < AdvancedRange.Count; i++)
		{
			AdvancedRange[i].GetComponent<Upgrades>().Unlocked = true;
		}
		unlocked.AddRange(AdvancedRange.FindAll(u => u.GetComponent<Upgrades>().Used.Equals(0)));

		for (int i = 0; i < AdvancedHeal.Count; i++)
		{
			AdvancedHeal[i].GetComponent<Upgrades>().Unlocked = true;
		}
		unlocked.AddRange(AdvancedHeal.FindAll(u => u.GetComponent<Upgrades>().Used.Equals(0)));
	}

	/// <summary>
	/// Removes the button only from the list that matches type; any other ability value leaves
	/// every list unchanged. Complete is not touched.
	/// </summary>
	public void RemoveUpgrade(Button upgrade, Upgrades.Abilities type)
	{
		switch (type)
		{
		case Upgrades.Abilities.Heal:
			Heal.Remove(upgrade);
			break;
		case Upgrades.Abilities.Jump:
			Jump.Remove(upgrade);
			break;
		case Upgrades.Abilities.Range:
			Range.Remove(upgrade);
			break;
		}
	}

	/// <summary>
	/// Outside Tutorial mode, shows child 0 of the cell's UpgradeTile while UsedUpgrade is false
	/// and child 1 once it is true. cell must be assigned beforehand.
	/// </summary>
	public void DeactivateUpgradeTile()
	{
		if (!CellGrid.Instance.GameMode.Equals(CellGrid.GameModes.Tutorial))
		{
			cell.transform.Find("UpgradeTile").GetChild(0).gameObject.SetActive(!UsedUpgrade);
			cell.transform.Find("UpgradeTile").GetChild(1).gameObject.SetActive(UsedUpgrade);
		}
	}

	/// <summary>
	/// The Add methods fill Heal, Range and Jump first; Complete copies them only afterwards, in
	/// that order.
	/// </summary>
	private void AddButtons()
	{
		AddHeal();
		AddRange();
		AddJump();
		AddRestocks();

		Complete.AddRange(Heal);
		Complete.AddRange(Range);
		Complete.AddRange(Jump);
	}

	/// <summary>
	/// Restock buttons are looked up by name in each group and are never filtered by Used or Max.
	/// </summary>
	private void AddRestocks()
	{
		Restocks.Add(CellGrid.Instance.UpgradesParent.Find("HealButtons").Find("Restock").GetComponent<Button>());
		Restocks.Add(CellGrid.Instance.UpgradesParent.Find("RangeButtons").Find("Restock").GetComponent<Button>());
		Restocks.Add(CellGrid.Instance.UpgradesParent.Find("JumpButtons").Find("Restock").GetComponent<Button>());
	}

	/// <summary>
	/// Appends every Advanced child of each group regardless of Unlocked. Initialize calls this on
	/// every opening.
	/// </summary>
	private void AddAdvanced()
	{
		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("HealButtons").Find("Advanced").childCount; i++)
		{
			AdvancedHeal.Add(CellGrid.Instance.UpgradesParent.Find("HealButtons").Find("Advanced").GetChild(i).GetComponent<Button>());
		}

		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("RangeButtons").Find("Advanced").childCount; i++)
		{
			AdvancedRange.Add(CellGrid.Instance.UpgradesParent.Find("RangeButtons").Find("Advanced").GetChild(i).GetComponent<Button>());
		}

		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("JumpButtons").Find("Advanced").childCount; i++)
		{
			AdvancedJump.Add(CellGrid.Instance.UpgradesParent.Find("JumpButtons").Find("Advanced").GetChild(i).GetComponent<Button>());
		}
	}

	/// <summary>
	/// Sets the captions of known buttons by name, then adds standard buttons that are not maxed,
	/// and advanced ones that are also Unlocked. Buttons with any other name keep their existing
	/// text.
	/// </summary>
	private void AddHeal()
	{
		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("HealButtons").Find("Standard").childCount; i++)
		{
			Button button = CellGrid.Instance.UpgradesParent.Find("HealButtons").Find("Standard").GetChild(i).GetComponent<Button>();
			if (button.name == "Health")
			{
				// In Text the title is wrapped in a colour with zero alpha, so it takes up its
				// width without being seen. Initialize fills in <level> and <upgrade>, while Text
				// (1) draws the visible title.
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>势不可挡 </color><level></size>\n将最大生命值提升到 <upgrade> ";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>势不可挡 </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
			}
			if (button.name == "Heal")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>快速治疗  </color><level></size>\n将生命值恢复到 <upgrade>";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>快速治疗  </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "Capacity")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00> 更大的生命值</color><level></size>\n提高生命上限到 <upgrade>";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>更大的生命值 </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            // Used equal to Max means fully upgraded, so such buttons are left out of every offer.
            Upgrades up = button.GetComponent<Upgrades>();
			if (!up.Used.Equals(up.Max))
			{
				Heal.Add(button);
			}
		}

		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("HealButtons").Find("Advanced").childCount; i++)
		{
			Button button = CellGrid.Instance.UpgradesParent.Find("HealButtons").Find("Advanced").GetChild(i).GetComponent<Button>();
			if (button.name == "CollectOne")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>散弹</color></size>\n升级时收集一次射击次数";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>散弹</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "FreeRestock")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>掠夺</color></size>\n三杀后恢复射击能力";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>掠夺</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "AdditionalAction")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>先手</color></size>\n射击后的附加动作";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>先手</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            Upgrades upgrades = button.GetComponent<Upgrades>();
			if (upgrades.Unlocked && !upgrades.Used.Equals(upgrades.Max))
			{
				Heal.Add(button);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as AddHeal for the RangeButtons group, with its own captions.
	/// </summary>
	private void AddRange()
	{
		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("RangeButtons").Find("Standard").childCount; i++)
		{
			Button button = CellGrid.Instance.UpgradesParent.Find("RangeButtons").Find("Standard").GetChild(i).GetComponent<Button>();
			if (button.name == "Ability")
			{
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>神枪手 </color><level></size>\n将射击距离增加到 <upgrade> ";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>神枪手 </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "Pickup")
			{
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>多射 </color><level></size>\n将射击目标增加到 <upgrade> 个";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>多射 </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "Capacity")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>更猛的打击</color><level></size>\n提高射击威力<upgrade>";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>更猛的打击 </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            Upgrades up = button.GetComponent<Upgrades>();
			if (!up.Used.Equals(up.Max))
			{
				Range.Add(button);
			}
		}

		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("RangeButtons").Find("Advanced").childCount; i++)
		{
			Button button = CellGrid.Instance.UpgradesParent.Find("RangeButtons").Find("Advanced").GetChild(i).GetComponent<Button>();
			if (button.name == "CollectOne")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>散弹</color></size>\n升级时收集一次射击次数";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>散弹</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "FreeRestock")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>掠夺</color></size>\n三杀后恢复射击能力";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>掠夺</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "AdditionalAction")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>先手</color></size>\n射击后的附加动作";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>先手</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            Upgrades upgrades = button.GetComponent<Upgrades>();
			if (upgrades.Unlocked && !upgrades.Used.Equals(upgrades.Max))
			{
				Range.Add(button);
			}
		}
	}

	/// <summary>
	/// Follows the same pattern as AddHeal for the JumpButtons group, with its own captions.
	/// </summary>
	private void AddJump()
	{
		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("JumpButtons").Find("Standard").childCount; i++)
		{
			Button button = CellGrid.Instance.UpgradesParent.Find("JumpButtons").Find("Standard").GetChild(i).GetComponent<Button>();
			if (button.name == "Ability")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>短跑运动员 </color><level></size>\n增加冲刺距离到 <upgrade> ";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>短跑运动员 </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "Pickup")
			{
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>拾荒者 </color><level></size>\n增加行动值到 <upgrade>";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>拾荒者 </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "Capacity")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>提升跳约上限 </color><level></size>\n提升跳跃次数上限到 <upgrade>";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>提升跳约上限 </size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            Upgrades up = button.GetComponent<Upgrades>();
			if (!up.Used.Equals(up.Max))
			{
				Jump.Add(button);
			}
		}

		for (int i = 0; i < CellGrid.Instance.UpgradesParent.Find("JumpButtons").Find("Advanced").childCount; i++)
		{
			Button button = CellGrid.Instance.UpgradesParent.Find("JumpButtons").Find("Advanced").GetChild(i).GetComponent<Button>();
			if (button.name == "CollectOne")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>迟来的物品</color></size>\n在升级的时候收集一个行动值";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>迟来的物品</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "FreeRestock")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>重新充能</color></size>\n三杀后恢复行动值";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>重新充能</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            if (button.name == "AdditionalAction")
			{
				button.transform.FindChild("Text").gameObject.GetComponent<Text>().text = "<size=35><color=#FFFFFF00>不知疲倦</color></size>\n冲刺后附加行动";
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().text = "<size=35>不知疲倦</size>";
                button.transform.FindChild("Text").gameObject.GetComponent<Text>().lineSpacing = 2;
                button.transform.FindChild("Text (1)").gameObject.GetComponent<Text>().lineSpacing = 2;
            }
            Upgrades upgrades = button.GetComponent<Upgrades>();
			if (upgrades.Unlocked && !upgrades.Used.Equals(upgrades.Max))
			{
				Jump.Add(button);
			}
		}
	}

	/// <summary>
	/// Starts the Exit image fully transparent so that OpenMenu can fade it in.
	/// </summary>
	void Start()
	{
		Color eColor = new Color(1f, 1f, 1f, 0f);
		Exit.color = eColor;
	}

	/// <summary>
	/// Waits for LevelDarken to finish before showing buttons; the button fly-ins then run
	/// alongside each other and are not awaited.
	/// </summary>
	public IEnumerator OpenMenu()
	{
		Color fColor = new Color(1f, 1f, 1f, 1f);
		updateButton = true;
		yield return StartCoroutine(LevelDarken(1f, 0.2f));

		StartCoroutine(AudioManager.PlaySound(CellGrid.Instance.Hero.Audio, AudioManager.Instance.Upgrade));
		for (int i = 0; i < Buttons.Count; i++)
		{
			Buttons[i].gameObject.SetActive(true);
			StartCoroutine(FlyIn(Buttons[i].transform.localPosition, new Vector2(0, yValues[i]), Buttons[i].transform));
		}

		// Lerp approaches full alpha without ever reaching it exactly, so the loop stops at 0.95.
		// At 10 × deltaTime per frame and 60 fps, each frame closes about a sixth of the remaining
		// gap.
		while (Exit.color.a < .95f)
		{
			Exit.color = Color.Lerp(Exit.color, fColor, 10 * Time.deltaTime);
			yield return null;
		}
		yield return null;
	}

	/// <summary>
	/// After 0.3 s, UpgradesParent flies back to yOrigin while the buttons are moved out of sight
	/// to local y -500 at once; then Exit fades out and MenuLighten finishes.
	/// </summary>
	public IEnumerator CloseMenu()
	{
		yield return new WaitForSeconds(.3f);
		Color fColor = new Color(1f, 1f, 1f, 0f);
		StartCoroutine(FlyIn(CellGrid.Instance.UpgradesParent.localPosition, new Vector2(0, yOrigin), CellGrid.Instance.UpgradesParent));

        foreach (Button button in Buttons)
        {
            button.transform.localPosition = new Vector2(0, -500);
        }

		// At 50 × deltaTime and 60 fps, each frame closes about 0.83 of the gap. Lerp never
		// reaches zero, so the 0.001 threshold ends the loop.
		while (Exit.color.a > .001f)
		{
			Exit.color = Color.Lerp(Exit.color, fColor, 50 * Time.deltaTime);
			yield return null;
		}

		yield return StartCoroutine(MenuLighten(0, 2));

		// Starts at 3 to skip the restock buttons, which stay active. Picks that are maxed are
		// destroyed and the rest are hidden.
		for (int i = 3; i < Buttons.Count; i++)
		{
			if (Buttons[i].GetComponent<Upgrades>().Used.Equals(Buttons[i].GetComponent<Upgrades>().Max))
			{
				Destroy(Buttons[i].gameObject);
			}
			else
			{
				Buttons[i].gameObject.SetActive(false);
			}
		}

        DisableParticles.Particles = false;
        // Resets the parent after its fly-back so that the next opening starts at the origin.
        CellGrid.Instance.UpgradesParent.localPosition = Vector3.zero;
		// Deactivating the object last also ends this coroutine, because Unity stops coroutines on
		// an inactive object.
		gameObject.SetActive(false);
		yield return null;
	}

	/// <summary>
	/// Active is cleared at once, while the close animation is still running.
	/// </summary>
	public void Close()
	{
		updateButton = false;
		StartCoroutine(CloseMenu());
		Active = false;
	}

	/// <summary>
	/// Clears the static flag, which otherwise keeps its value beyond the life of this object.
	/// </summary>
	void OnApplicationQuit()
	{
		updateButton = false;
	}

}
