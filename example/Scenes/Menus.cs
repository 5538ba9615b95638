/*
 * Builds the pieces shared by every canvas that has menus. It passes the same references to
 * ButtonFunctions and, through Wire, to each TransitionEffects, so every panel drives the same
 * darkener, texts, day map and overlays. Wire and Settings read fields that only the constructor
 * sets. Settings builds the settings panel and its delete confirmation as siblings on the canvas
 * it is given.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Scenes.Factory;

namespace Example.Scenes
{
    /// <summary>
    /// The UI every menu-bearing canvas shares: the darkener, the sky images, the day map, the
    /// transition texts, ButtonFunctions with the children it rewrites, Settings and Delete All.
    /// </summary>
    class Menus
    {
        public Image Darkener, Ornaments;
        public Text DayText, ProgressText, UpgradeCountText, LandText, UnlockableText;
        public Transform TimeOfDay;
        public GameObject Days, Overlay1, Overlay2;
        public ButtonFunctions Functions;
        public Button OptionsButton;
        public Transform Cam;

        /// <summary>Builds the shared pieces on canvas; the texts start transparent and fade in with the darkener.</summary>
        public Menus(GameObject canvas, Transform cam)
        {
            Transform c = canvas.transform;
            Cam = cam;
            Darkener = Image("Darkener", c);
            Darkener.color = Color.black;
            TimeOfDay = Obj("TimeOfDay", c).transform;
            // Six sky images start with their Image disabled.
            foreach (string sky in new[] { "Day1", "Day2", "Day3", "Night1", "Night2", "Night3" })
                Image(sky, TimeOfDay, true, 0).enabled = false;
            Days = Obj("Days", c);
            // Ten day images named 1 to 10 under Days, then a PlayerMarker holding a Player image.
            for (int day = 1; day <= 10; day++) Image(day.ToString(), Days.transform, true, 0);
            Image("Player", Obj("PlayerMarker", Days.transform).transform, true, 0);
            DayText = Text("DayText", c, "", 0);
            ProgressText = Text("ProgressText", c, "", 0);
            UpgradeCountText = Text("UpgradeCountText", c, "", 0);
            LandText = Text("LandText", c, "", 0);
            UnlockableText = Text("UnlockableText", c, "", 0);
            Ornaments = Image("Ornaments", c, true, 0);
            Overlay1 = Obj("Overlay1", c, false);
            Overlay2 = Obj("Overlay2", c, false);

            // ButtonFunctions gets the fields Wire sets, apart from Overlay1, Overlay2 and Cam,
            // plus UnlockableText.
            Functions = canvas.Add<ButtonFunctions>();
            Functions.Days = Days;
            Functions.UnlockableText = UnlockableText;
            Functions._darkener = Darkener;
            Functions._levelText = DayText;
            Functions.progressText = ProgressText;
            Functions.achievementText = UpgradeCountText;
            Functions.quickText = LandText;
            Functions.ornaments = Ornaments;
            Functions.TimeOfDay = TimeOfDay;
            // This GCButton is the one on the ButtonFunctions canvas. The game scene's HUD makes
            // its own separate GCButton.
            Button("GCButton", c);
            // Starts inactive and gets no click action here; its OptionsText child is made next.
            OptionsButton = Button("OptionsButton", c, null, false);
            Text("OptionsText", OptionsButton.transform);
            Button("StoreButton", c);
            Button("PurchaseButton", c);
            // Each overlay starts inactive, is covered, and gets a MainMenuButton that calls
            // OpenMain.
            foreach (GameObject overlay in new[] { Overlay1, Overlay2 })
            {
                Host.Cover(overlay);
                Button("MainMenuButton", overlay.transform, Functions.OpenMain);
            }
        }

        /// <summary>What every TransitionEffects (and its menus) reads from the inspector.</summary>
        public T Wire<T>(T te) where T : TransitionEffects
        {
            te._darkener = Darkener;
            te._levelText = DayText;
            te.progressText = ProgressText;
            te.achievementText = UpgradeCountText;
            te.quickText = LandText;
            te.ornaments = Ornaments;
            te.TimeOfDay = TimeOfDay;
            te.Days = Days;
            te.Overlay1 = Overlay1;
            te.Overlay2 = Overlay2;
            // Cam is whatever the constructor got, so it is null on the character-select canvas.
            te.Cam = Cam;
            return te;
        }

        /// <summary>The settings panel with its toggles, and the Delete All confirmation it opens.</summary>
        public Settings Settings(Transform canvas)
        {
            GameObject panel = Obj("Settings", canvas, false);
            Host.Cover(panel);
            Settings settings = Wire(panel.Add<Settings>());
            // The confirmation is a sibling of the settings panel, starts inactive, and is not
            // passed through Wire.
            GameObject confirm = Obj("DeleteConfirmation", canvas, false);
            DeleteConfirmation deletion = confirm.Add<DeleteConfirmation>();
            Text("Text", confirm.transform);
            Text("Text (1)", confirm.transform);
            // No hides the confirmation again, and Yes calls DeleteAll.
            Text("Text", Button("No", confirm.transform, Activate(confirm, false)).transform, "No");
            Text("Text", Button("Yes", confirm.transform, deletion.DeleteAll).transform, "Yes");

            Text("MainText", panel.transform);
            settings.Title = Text("Title", panel.transform);
            settings.Credits = Text("Credits", panel.transform);
            Button cross = Button("Cross", panel.transform, () => settings.Close(false));
            settings.Cross = cross.GetComponent<Image>();
            GameObject rows = Obj("Parent", panel.transform);
            // Five toggle rows, one per setting, each built by the Toggle helper below. The
            // DeleteAll row is added after them, so rows ends with six children.
            settings.AudioToggle = Toggle(rows, "AudioSetting", DataManager.Settings.audio);
            settings.SwipeToggle = Toggle(rows, "SwipeSetting", DataManager.Settings.swipe);
            settings.ArrowToggle = Toggle(rows, "ArrowSetting", DataManager.Settings.arrow);
            settings.FPSToggle = Toggle(rows, "FrameSetting", DataManager.Settings.frame);
            settings.MoveToBottomToggle = Toggle(rows, "MoveBottomSetting", DataManager.Settings.moveBottom);
            Text("Text", Button("Button", Obj("DeleteAll", rows.transform).transform, Activate(confirm)).transform);
            Host.Set(settings, "_buttonParent", rows);
            // childCount is 6 here, counting the DeleteAll row.
            Host.Set(settings, "_inMenuPositions", Column(rows.transform.childCount, 200, 100));
            Host.Set(settings, "_outMenuPosition", new Vector2(0, -1000));
            return settings;
        }

        static Toggle Toggle(GameObject rows, string name, DataManager.Settings setting)
        {
            Button button = Button("Button", Obj(name, rows.transform).transform);
            // Only the ArrowSetting row gets label text; the others get an empty text.
            Text("Text", button.transform, name == "ArrowSetting" ? "方向键移动" : "");
            Toggle toggle = button.gameObject.Add<Toggle>();
            toggle.Setting = setting;
            // The toggle shows its state on the button's own Image, using the On and Off sprites.
            toggle.target = button.GetComponent<Image>();
            toggle.On = Sprite("ToggleOn");
            toggle.Off = Sprite("ToggleOff");
            // Switch is the button's only click action added here, besides whatever the Button
            // factory adds with no action given.
            button.onClick.AddPersistentListener(toggle.Switch);
            return toggle;
        }
    }
}
