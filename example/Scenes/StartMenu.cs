/*
 * Builds the start menu: a filled AudioManager, the achievement thresholds, the scene-spanning
 * managers, a SceneChecker listing every Main and Quick variant, and a DataManager with no
 * parents. The canvas comes next, and its buttons are bound to the ButtonFunctions that Menus
 * creates, so Menus must exist before any button is made. The tutorial prompt and the Opening
 * image are built last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Example.Scenes.Factory;

namespace Example.Scenes
{
    public partial class SceneBuilder
    {
        /// <summary>
        /// _StartMenu: the objects that keep themselves across scenes (audio, achievements, Game
        /// Center, SceneChecker), the remover of a level generator left from a game, DataManager,
        /// and the menu canvas with its buttons.
        /// </summary>
        void StartMenu()
        {
            AudioManager audio = Obj("AudioManager").Add<AudioManager>();
            // Every public AudioClip field gets the clip named after it, so renaming a field
            // changes the clip it asks for; the List fields are skipped here because their type is
            // not AudioClip.
            foreach (var f in typeof(AudioManager).GetFields())
                if (f.FieldType == typeof(AudioClip)) f.SetValue(audio, Clip(f.Name));
            // The list fields are set by hand, each with the single clip this Clip call returns.
            audio.AmbientSounds = new List<AudioClip> { Clip("Ambient", 10) };
            audio.WindSounds = new List<AudioClip> { Clip("Wind", 10) };
            // The three AudioSources sit on their own child objects under the manager.
            audio.background = Obj("Background", audio.transform).Add<AudioSource>();
            audio.general = Obj("General", audio.transform).Add<AudioSource>();
            audio.wind = Obj("Wind", audio.transform).Add<AudioSource>();

            Achievements(Obj("AchievementManager").Add<AchievementManager>());
            Obj("GameCenter").Add<GameCenter>();
            Obj("PCGDestroyer").Add<PCGDestroyer>();
            SceneChecker checker = Obj("SceneChecker").Add<SceneChecker>();
            checker.CycleInterval = CycleInterval;
            // With Variants at 6 this adds Main0-Main5 and Quick0-Quick5, the same names
            // SceneNames registers.
            for (int i = 0; i < Variants; i++)
            {
                checker.M_Variants.Add("Main" + i);
                checker.Q_Variants.Add("Quick" + i);
            }
            // No arguments, so UnitParent, ItemParent, the level text and both kill-stack parents
            // stay null in the menu.
            DataObject();

            GameObject canvas = new GameObject("Canvas", true);
            var menus = new Menus(canvas, null);
            ButtonFunctions functions = menus.Functions;
            Button("Play", canvas.transform, functions.StartGame);
            // Only SurvivorMode and Unlock are kept on ButtonFunctions, as GameObjects, so that
            // its methods can reach them later.
            functions.SurvivorMode = Button("SurvivorMode", canvas.transform, functions.OpenQuickMode).gameObject;
            functions.Unlock = Button("Unlock", canvas.transform, functions.PulsateText).gameObject;
            Button("Characters", canvas.transform, functions.StartSelecter);
            Button("Exit", canvas.transform, functions.ExitGame);
            Settings settings = menus.Settings(canvas.transform);
            menus.OptionsButton.gameObject.SetActive(true);
            // The options button is shown, and a click activates the Settings panel built on the
            // line above.
            menus.OptionsButton.onClick.AddPersistentListener(Activate(settings.gameObject));
            // A child named PurchaseButton must already be under the canvas at this point; Find
            // returns null otherwise, and .gameObject then throws.
            functions.PurchaseButton = canvas.transform.Find("PurchaseButton").gameObject;
            functions.PurchaseOverlay = Obj("PurchaseOverlay", canvas.transform, false);
            functions.Banner = Obj("Banner", canvas.transform);

            GameObject prompt = Obj("StartTutorialMain", canvas.transform, false);
            functions.StartTutorialMain = prompt;
            Text("MainText", prompt.transform);
            // Each answer's caption is a child named Text, so TextScreen labels it through its
            // parent, e.g. "Yes/Text: Yes".
            Text("Text", Button("Yes", prompt.transform, functions.OpenTutorial).transform, "Yes");
            Text("Text", Button("No", prompt.transform, functions.ForceStartMain).transform, "No");

            Image opening = Image("Opening", canvas.transform);
            // The Opening component gets the very Image it is added to.
            opening.gameObject.Add<Opening>().sprite = opening;
        }

        /// <summary>Thresholds of the achievements, in ascending order where the tooltips ask for it.</summary>
        static void Achievements(AchievementManager a)
        {
            // Each tiered achievement rises across its three tiers, e.g. 3, 5, 8 consecutive
            // kills.
            a.ConsecutiveKills_1 = 3; a.ConsecutiveKills_2 = 5; a.ConsecutiveKills_3 = 8;
            a.ReachWithoutUpgrade_1 = 3; a.ReachWithoutUpgrade_2 = 5; a.ReachWithoutUpgrade_3 = 8;
            a.ReachWithoutKillingBlue = a.ReachWithoutKillingYellow = a.ReachWithoutKillingOrange = a.ReachWithoutKillingRed = 5;
            a.LevelReach_1 = 9; a.LevelReach_2 = 13; a.LevelReach_3 = 17;
            a.KillAmount_1 = 25; a.KillAmount_2 = 50; a.KillAmount_3 = 100;
            a.JumpKillBlue = a.JumpKillYellow = a.JumpKillOrange = a.JumpKillRed = 10;
            a.RangeKillBlue = a.RangeKillYellow = a.RangeKillOrange = a.RangeKillRed = 10;
            a.ExploseKill1 = 5; a.ExploseKill2 = 10; a.ExploseKill3 = 20;
            a.ExploseMultiKill1 = 2; a.ExploseMultiKill2 = 3; a.ExploseMultiKill3 = 4;
        }
    }
}
