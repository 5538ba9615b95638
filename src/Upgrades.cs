/*
 * A button that applies one upgrade to one of the hero's abilities. Start sets the label texts
 * according to the parent object's name, binds HeroAbility to the hero's heal, jump or range
 * ability, caches the Button and refreshes its look. UseUpgrade dispatches on Method to change
 * that ability, refills abilities whose first advanced upgrade is applied, counts the use and
 * refreshes the button. When not applying, it also updates stats, achievement data, the upgrade
 * tile and the grid state. It saves the grid's upgrades at the end in every case.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Upgrades : MonoBehaviour {
  private Button Button;
  public bool advancedUpgrade;
  public bool Unlocked;
  public int UpgradeValue;
  /// <summary>
  /// A Max of zero means the button is limited by the ability's Amount rather than by a use count;
  /// see UpdateButton.
  /// </summary>
  public int Max;
  public int Used;

  public MyHero.Ability HeroAbility;
  public enum Upgrade {Restock, Capacity, Pickup, Ability, AdvancedUpgrade1, AdvancedUpgrade2, AdvancedUpgrade3}
  public Upgrade Method;
  public enum Abilities {Heal, Jump, Range}
  public Abilities Ability;

  public void Start () {
    if (transform.parent.name == "JumpButtons") {
      transform.FindChild ("Text").gameObject.GetComponent<Text> ().text = "增加行动值";
      transform.FindChild ("Text1").gameObject.GetComponent<Text> ().text = "可以恢复你的行动值";
      transform.FindChild ("Text2").gameObject.GetComponent<Text> ().text = "增加行动值";
      transform.FindChild ("Text3").gameObject.GetComponent<Text> ().text = "可以恢复你的行动值";
    } else if (transform.parent.name == "RangeButtons") {
      transform.FindChild ("Text").gameObject.GetComponent<Text> ().text = "填充子弹";
      transform.FindChild ("Text1").gameObject.GetComponent<Text> ().text = "可以增加你的射击次数";
      transform.FindChild ("Text2").gameObject.GetComponent<Text> ().text = "填充子弹";
      transform.FindChild ("Text3").gameObject.GetComponent<Text> ().text = "可以增加你的射击次数";
    } else if (transform.parent.name == "HealButtons") {
      transform.FindChild ("Text").gameObject.GetComponent<Text> ().text = "血瓶";
      transform.FindChild ("Text1").gameObject.GetComponent<Text> ().text = "可以恢复你的生命值";
      transform.FindChild ("Text2").gameObject.GetComponent<Text> ().text = "血瓶";
      transform.FindChild ("Text3").gameObject.GetComponent<Text> ().text = "可以恢复你的生命值";
    }

    switch (Ability) {
      case Abilities.Heal:
        HeroAbility = CellGrid.Instance.Hero.heal;
        break;
      case Abilities.Jump:
        HeroAbility = CellGrid.Instance.Hero.jump;
        break;
      case Abilities.Range:
        HeroAbility = CellGrid.Instance.Hero.range;
        break;
    }
    // Button must be cached before UpdateButton runs, because UpdateButton reads it.
    Button = gameObject.GetComponent<Button> ();
    UpdateButton ();
  }

  /// <summary>
  /// With applying set to true, the upgrade's effect is reapplied while skipping the restock, the
  /// extra heart, the per-use refill, stats, achievement counting, tile deactivation and, outside
  /// the tutorial, the state change. Used is still counted, and the upgrades are still saved.
  /// </summary>
  public void UseUpgrade (bool applying = false) {
    UpgradeController.Instance.Active = false;
    switch (Method) {
      case Upgrade.Ability:
        UpgradeAbility (CellGrid.Instance.Hero.FindAbility (HeroAbility));
        break;
      case Upgrade.Capacity:
        UpgradeCapacity (CellGrid.Instance.Hero.FindAbility (HeroAbility), applying);
        break;
      case Upgrade.Pickup:
        UpgradePickup (CellGrid.Instance.Hero.FindAbility (HeroAbility), applying);
        break;
      case Upgrade.Restock:
        if (!applying) {
          RestockAbility (CellGrid.Instance.Hero.FindAbility (HeroAbility));
        }
        break;
      case Upgrade.AdvancedUpgrade1:
        ApplyUpgrade (CellGrid.Instance.Hero.FindAbility (HeroAbility), 0);
        break;
      case Upgrade.AdvancedUpgrade2:
        ApplyUpgrade (CellGrid.Instance.Hero.FindAbility (HeroAbility), 1);
        break;
      case Upgrade.AdvancedUpgrade3:
        ApplyUpgrade (CellGrid.Instance.Hero.FindAbility (HeroAbility), 2);
        break;
    }
    // This runs for every Method, including the advanced upgrade that sets Applied[0] itself. Each
    // flagged ability gains one Amount, capped at Max. For example, 2 of 3 becomes 3, while 3 of 3
    // stays 3.
    if (CellGrid.Instance.Hero.heal.Applied[0] && !applying) {
      CellGrid.Instance.Hero.heal.Amount = CellGrid.Instance.Hero.heal.Amount >= CellGrid.Instance.Hero.heal.Max ? CellGrid.Instance.Hero.heal.Amount : CellGrid.Instance.Hero.heal.Amount + 1;
    }
    if (CellGrid.Instance.Hero.jump.Applied[0] && !applying) {
      CellGrid.Instance.Hero.jump.Amount = CellGrid.Instance.Hero.jump.Amount >= CellGrid.Instance.Hero.jump.Max ? CellGrid.Instance.Hero.jump.Amount : CellGrid.Instance.Hero.jump.Amount + 1;
    }
    if (CellGrid.Instance.Hero.range.Applied[0] && !applying) {
      CellGrid.Instance.Hero.range.Amount = CellGrid.Instance.Hero.range.Amount >= CellGrid.Instance.Hero.range.Max ? CellGrid.Instance.Hero.range.Amount : CellGrid.Instance.Hero.range.Amount + 1;
    }
    CellGrid.Instance.Hero.UpdateAbility ();
    Used++;
    // Reaching Max only logs here; the button itself is disabled by UpdateButton.
    if (Used.Equals (Max)) {
      Debug.Log (Method + ":" + Ability);
    }
    UpdateButton ();
    if (!applying) {
      UpgradeController.updateButton = false;
      UpgradeController.Instance.UsedUpgrade = true;
      AchievementManager.upgradeUsed = true;
      DataManager.Instance.UpdateStats (CellGrid.Instance.Hero);
      UpgradeController.Instance.DeactivateUpgradeTile ();
      if (CellGrid.Instance.GameMode.Equals (CellGrid.GameModes.Main)) {
        PlayerPrefs.SetInt ("AchievementCounter", PlayerPrefs.GetInt ("AchievementCounter") + 1);
      }
      // The overview text is added only on the first use, and never for Restock.
      if (Used.Equals (1) && !Method.Equals (Upgrade.Restock)) {
        UpgradeOverview.Instance.AddUpgradeText (this);
      }
    }
    if (UpgradeController.Instance.ForceAdvance) {
      UpgradeController.Instance.ForceAdvance = false;
    }
    if (advancedUpgrade) {
      UpgradeController.Instance.RemoveUpgrade (GetComponent<Button> (), Ability);
    }
    // The tutorial always resets to its unit-selected state, even when applying. Other modes
    // change state only on a real use.
    if (CellGrid.Instance.GameMode.Equals (CellGrid.GameModes.Tutorial)) {
      CellGrid.Instance.CellGridState = new CellGridStateTutorialUnitSelected (CellGrid.Instance, CellGrid.Instance.Hero);
    } else if (!applying) {
      CellGrid.Instance.CellGridState = new CellGridStateUnitSelected (CellGrid.Instance, CellGrid.Instance.Hero, false);
    }
    SaveManager.Instance.SaveUpgrades (CellGrid.Instance.Upgrades);
  }

  /// <summary>
  /// In Main mode, UseUpgrade adds one to AchievementCounter; the decrement here cancels it, so a
  /// restock leaves the counter unchanged.
  /// </summary>
  public void RestockAbility (MyHero.Ability ability) {
    if (CellGrid.Instance.GameMode.Equals (CellGrid.GameModes.Main)) {
      PlayerPrefs.SetInt ("AchievementCounter", PlayerPrefs.GetInt ("AchievementCounter") - 1);
    }
    ability.Amount = ability.Max;
  }

  /// <summary>
  /// TimesUpgraded uses index 0 for capacity, 1 for pickup and 2 for ability upgrades.
  /// </summary>
  public void UpgradeCapacity (MyHero.Ability ability, bool applying) {
    ability.Max++;
    ability.TimesUpgraded[0] = ability.TimesUpgraded[0] + 1;
  }
  /// <summary>
  /// For Heal, the hero's total hit points rise instead of ability.Pickup. The heart icon is added
  /// only on a real use.
  /// </summary>
  public void UpgradePickup (MyHero.Ability ability, bool applying) {
    switch (Ability) {
      case Abilities.Heal:
        CellGrid.Instance.Hero.TotalHitPoints++;
        if (!applying) {
          CellGrid.Instance.Lives.AddHeart ();
        }
        break;
      default:
        ability.Pickup++;
        break;
    }
    ability.TimesUpgraded[1] = ability.TimesUpgraded[1] + 1;
  }

  public void UpgradeAbility (MyHero.Ability ability) {
    ability.Upgrade++;
    ability.TimesUpgraded[2] = ability.TimesUpgraded[2] + 1;
  }

  private void ApplyUpgrade (MyHero.Ability ability, int upgrade) {
    ability.Applied[upgrade] = true;
  }

  /// <summary>
  /// Polls a static flag each frame. UseUpgrade clears that flag after refreshing its own button.
  /// </summary>
  private void Update () {
    if (UpgradeController.updateButton) {
      UpdateButton ();
    }
  }

  /// <summary>
  /// The button counts as available when Max is nonzero and Used has not reached it, or when Max is
  /// zero and the ability's Amount differs from its Max. For example, with Max 0, an Amount of 2 of
  /// 3 enables it and 3 of 3 disables it. When available, Icon, Text and Text1 are shown; otherwise
  /// Icon2, Text2 and Text3 are. Buttons with three or fewer children are left untouched, including
  /// their interactable state.
  /// </summary>
  public void UpdateButton () {
    if (!Used.Equals (Max) && !Max.Equals (0) ||
      Max.Equals (0) && !CellGrid.Instance.Hero.FindAbility (HeroAbility).Amount.Equals (CellGrid.Instance.Hero.FindAbility (HeroAbility).Max)) {
      if (transform.childCount > 3) {
        Button.interactable = true;
        GameObject icon = Button.transform.Find ("Icon").gameObject;
        icon.SetActive (true);
        GameObject text = Button.transform.Find ("Text").gameObject;
        text.SetActive (true);
        GameObject text1 = Button.transform.Find ("Text1").gameObject;
        text1.SetActive (true);

        GameObject icon2 = Button.transform.Find ("Icon2").gameObject;
        icon2.SetActive (false);
        GameObject text2 = Button.transform.Find ("Text2").gameObject;
        text2.SetActive (false);
        GameObject text3 = Button.transform.Find ("Text3").gameObject;
        text3.SetActive (false);
      }

    } else {
      if (transform.childCount > 3) {
        Button.interactable = false;
        GameObject icon = Button.transform.Find ("Icon").gameObject;
        icon.SetActive (false);
        GameObject text = Button.transform.Find ("Text").gameObject;
        text.SetActive (false);
        GameObject text1 = Button.transform.Find ("Text1").gameObject;
        text1.SetActive (false);

        GameObject icon2 = Button.transform.Find ("Icon2").gameObject;
        icon2.SetActive (true);
        GameObject text2 = Button.transform.Find ("Text2").gameObject;
        text2.SetActive (true);
        GameObject text3 = Button.transform.Find ("Text3").gameObject;
        text3.SetActive (true);
      }
    }
  }
}
