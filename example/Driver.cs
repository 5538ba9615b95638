using System;
using System.Globalization;
using System.Linq;
using Example.Scenes;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host: registers the scenes, starts the player loop and turns typed commands into a
    /// player's input. After each command it runs frames until the game is idle.
    /// </summary>
    public class Driver
    {
        const int FramesPerSecond = 60;
        const int StableFrames = 2 * FramesPerSecond;
        const int MaxFrames = 60 * FramesPerSecond;
        static readonly KeyCode[] Keys = { KeyCode.W, KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };

        public bool Quit { get; private set; }

        public Driver(bool touch = false, int? seed = null)
        {
            new SceneBuilder(new Prefabs()).Register();
            Host.Platform = touch ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
            if (seed.HasValue) Host.Seed(seed.Value);
            Host.Start();
            RunUntilIdle();
        }

        /// <summary>Runs one command, then frames until idle; returns what it prints (the screen for show, else empty or an error line).</summary>
        public string Execute(string line)
        {
            string[] words = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            string output = Command(words[0], words.Skip(1).ToArray());
            if (!Quit) RunUntilIdle();
            return output;
        }

        string Command(string name, string[] args)
        {
            string arg = args.Length > 0 ? args[0] : "";
            switch (name)
            {
                case "show":
                    return Show();
                case "press":
                    return Press(string.Join(" ", args));
                case "click":
                    if (args.Length < 2 || !int.TryParse(args[0], out int x) || !int.TryParse(args[1], out int y)) return "usage: click X Y";
                    return Click(x, y);
                case "key":
                    if (!Enum.TryParse(arg, out KeyCode key) || !Keys.Contains(key)) return "usage: key W|A|S|D|UpArrow|DownArrow|LeftArrow|RightArrow";
                    Host.PressKey(key);
                    return "";
                case "swipe":
                    return Swipe(arg);
                case "wait":
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "usage: wait SECONDS";
                    Wait(seconds);
                    return "";
                case "focus":
                    if (arg != "on" && arg != "off") return "usage: focus on|off";
                    Host.Broadcast("OnApplicationFocus", arg == "on");
                    return "";
                case "quit":
                    // Closing the game takes its focus first, as on the device.
                    Host.Broadcast("OnApplicationFocus", false);
                    Host.Broadcast("OnApplicationQuit");
                    Host.Quit();
                    Quit = true;
                    return "";
                default:
                    return "unknown command: " + name;
            }
        }

        public string Show() => TextScreen.Render();

        /// <summary>
        /// Runs frames until no scene load or Invoke is pending, no unit moves, no transition runs,
        /// the hero's side has the turn (or the game is over), the tutorial is not waiting, and the
        /// screen has stayed the same for two seconds; at most sixty seconds of frames.
        /// </summary>
        public void RunUntilIdle()
        {
            string last = null;
            for (int frame = 0, stable = 0; frame < MaxFrames && stable < StableFrames; frame++)
            {
                Host.Frame();
                string screen = Show();
                stable = screen == last && !Busy() ? stable + 1 : 0;
                last = screen;
            }
        }

        public void Wait(float seconds)
        {
            for (int i = 0; i < seconds * FramesPerSecond; i++) Host.Frame();
        }

        static bool Busy()
        {
            if (Host.SceneLoadPending || Host.PendingInvokes > 0) return true;
            CellGrid grid = CellGrid.Instance;
            if (grid == null || grid.Units == null) return false;
            if (!grid.NothingMoving()) return true;
            if (UnityEngine.Object.FindObjectsOfType<TransitionEffects>().Any(t =>
                    t.BusyDarkening || t.BusyLightening || t.BusyDarkeningPart || t.BusyLighteningPart || t.BusyFlyingIn))
                return true;
            if (grid.CurrentPlayerNumber != 0 && !DataManager.Instance.GameEnded) return true;
            return TutorialManager.Instance != null && TutorialManager.Instance.Wait;
        }

        /// <summary>Clicks the first shown Button called NAME, or PATH/NAME whose parents end with PATH.</summary>
        static string Press(string path)
        {
            string[] names = path.Split('/');
            Button button = TextScreen.Objects().Select(go => go.GetComponent<Button>())
                .FirstOrDefault(b => b != null && Matches(b.transform, names));
            if (button == null) return "no active button " + path;
            return Host.Press(button) ? "" : "button " + path + " is not interactable or is under a menu";
        }

        static bool Matches(Transform t, string[] names)
        {
            for (int i = names.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != names[i]) return false;
            return true;
        }

        /// <summary>The pointer moves onto the cell (leaving the old one) and the grid takes the click.</summary>
        static string Click(int x, int y)
        {
            CellGrid grid = CellGrid.Instance;
            if (grid == null || grid.Cells == null) return "no grid in this scene";
            Cell cell = TutorialManager.GetCell(x, y);
            if (cell == null) return "no cell " + x + " " + y;
            Host.PointerEnter(null);
            Host.PointerEnter(cell.gameObject);
            Host.MouseDown(grid.gameObject);
            Host.MouseUp(grid.gameObject);
            return "";
        }

        /// <summary>A finger drag along the screen diagonal SwipeManager maps to that grid direction.</summary>
        static string Swipe(string direction)
        {
            Vector2 dir;
            switch (direction)
            {
                case "up": dir = new Vector2(1, 1); break;
                case "down": dir = new Vector2(-1, -1); break;
                case "left": dir = new Vector2(-1, 1); break;
                case "right": dir = new Vector2(1, -1); break;
                default: return "usage: swipe up|down|left|right";
            }
            var start = new Vector2(540, 960);
            Vector2 end = start + dir * 150;
            Host.SetTouches(new Touch(start, TouchPhase.Began));
            Host.Frame();
            Host.SetTouches(new Touch(end, TouchPhase.Moved));
            Host.Frame();
            Host.SetTouches(new Touch(end, TouchPhase.Ended));
            Host.Frame();
            Host.SetTouches();
            return "";
        }
    }
}
