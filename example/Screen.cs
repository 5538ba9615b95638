/*
 * Renders the current screen as lines of text. It writes the scene name, then the grid if CellGrid
 * is ready, then a map line when an object named Days exists. The button, toggle and text lines
 * all come from one walk of the hierarchy in Objects(). The grid draws each cell as a
 * five-character slot of content plus mark, rows from the top down, then the legend and a line for
 * the hero.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The screen as text: the scene, the grid from the top row down, the hero, the pressable
    /// buttons and every visible UI text. Nothing in it depends on the frame, so equal screens mean
    /// nothing visible changed.
    /// </summary>
    public static class TextScreen
    {
        /// <summary>
        /// Has to match the codes Content returns and the characters Mark returns.
        /// </summary>
        public const string Legend = "legend: H=hero Y/B/O/R=soldier, then hit points, S=stunned | med/sho/bul=Medkit/Shoes/Bullet "
            + "###=obstacle EX=exit TNT=barrel UP/up=upgrade tile unused/used | marks: *=reachable x=not reachable "
            + "-=attack path !=attackable ^=highlighted";

        public static string Render()
        {
            var sb = new StringBuilder();
            sb.AppendLine("== " + SceneManager.GetActiveScene().name + " ==");
            CellGrid grid = CellGrid.Instance;
            // All three are checked, so a grid whose cells or units are not set up yet prints no
            // grid section.
            if (grid != null && grid.Cells != null && grid.Units != null) Grid(sb, grid);
            GameObject days = GameObject.Find("Days");
            if (days != null) sb.AppendLine("map: day " + PlayerPrefs.GetInt("CurrentDay") + ", land " + PlayerPrefs.GetInt("LandCounter"));
            // A button counts only if it is enabled, interactable and not covered according to
            // Host.Covered.
            var buttons = Objects().Select(go => go.GetComponent<Button>()).Where(b => b != null && b.enabled && b.interactable && !Host.Covered(b.gameObject)).ToList();
            // A name shared by several buttons is shown with its parent, e.g. two "Yes" buttons
            // under different prompts become "StartTutorialMain/Yes"; Distinct then drops lines
            // that are still identical.
            sb.AppendLine("buttons: " + string.Join(", ", buttons.Select(b => buttons.Count(o => o.name == b.name) > 1 && b.transform.parent != null
                ? b.transform.parent.name + "/" + b.name : Label(b.transform)).Distinct()));
            // Toggles are listed without the enabled check, and each one needs a parent for its
            // label.
            foreach (Toggle toggle in Objects().Select(go => go.GetComponent<Toggle>()).Where(t => t != null))
                sb.AppendLine(toggle.transform.parent.name + ": " + (toggle.IsOn ? "on" : "off"));
            // Text with alpha below 0.05 counts as faded out and is skipped.
            foreach (Text text in Objects().Select(go => go.GetComponent<Text>()).Where(t => t != null && t.enabled && t.color.a >= 0.05f))
            {
                string clean = Clean(text.text);
                if (clean.Length > 0) sb.AppendLine(Label(text.transform) + ": " + clean);
            }
            // TrimEnd drops the newline that the last AppendLine leaves.
            return sb.ToString().TrimEnd();
        }

        static void Grid(StringBuilder sb, CellGrid grid)
        {
            var header = new StringBuilder("   ");
            // Three spaces line up with the row prefix, which is the row number padded to 2 plus a
            // space, and every column is 5 wide.
            for (int x = 0; x < grid.GridWidth; x++) header.Append(x.ToString().PadRight(5));
            sb.AppendLine(header.ToString().TrimEnd());
            // y counts down so the top row prints first and row 0 is at the bottom.
            for (int y = grid.GridHeight - 1; y >= 0; y--)
            {
                var row = new StringBuilder(y.ToString().PadLeft(2) + " ");
                for (int x = 0; x < grid.GridWidth; x++)
                {
                    // A position with no cell prints as an empty slot.
                    Cell cell = grid.Cells.Find(c => c != null && c.OffsetCoord == new Vector2(x, y));
                    // Content plus Mark, e.g. a stunned blue soldier with 2 hit points on a
                    // reachable cell gives "B2S*", padded to 5.
                    row.Append((cell == null ? "" : Content(grid, cell) + Mark(cell)).PadRight(5));
                }
                sb.AppendLine(row.ToString().TrimEnd());
            }
            sb.AppendLine(Legend);
            MyHero hero = grid.Hero;
            // Without a hero or its jump ability the hero line is left out.
            if (hero == null || hero.jump == null) return;
            // For each of jump, range and heal it adds the ability's Name and the trimmed text of
            // its button's Text.
            sb.AppendLine("hero " + hero.HitPoints + "/" + hero.TotalHitPoints + " " + hero.GetComponent<SpriteRenderer>().sprite?.name
                + string.Concat(new[] { hero.jump, hero.range, hero.heal }.Select(a => " | " + a.Name + " " + a.Button.GetComponentInChildren<Text>()?.text.Trim())));
        }

        static string Content(CellGrid grid, Cell cell)
        {
            // Order sets priority: a unit hides a barrel, an exit, an obstacle, an upgrade tile or
            // an item on the same cell, and a cell with none of them shows ".".
            Unit unit = grid.Units.Find(u => u != null && u.Cell == cell);
            if (unit is MyHero) return "H" + unit.HitPoints;
            // The first letter of the Type name, then the hit points, with S while stunned, e.g.
            // "O1" or "B2S".
            if (unit is Enemy enemy) return enemy.Type.ToString().Substring(0, 1) + enemy.HitPoints + (enemy.Stunned ? "S" : "");
            if (cell.IsExplosive) return "TNT";
            if (cell.IsExit) return "EX";
            if (cell.Obstacle != "None") return "###";
            // Shows "up" once the upgrade is used and "UP" before.
            if (cell.IsUpgrade) return UpgradeController.Instance.UsedUpgrade ? "up" : "UP";
            Item item = grid.Items.Find(i => i != null && i.Cell == cell);
            // First three letters, lowercased, e.g. Medkit gives "med"; an item name needs at
            // least three characters.
            return item != null ? item.Name.ToString().Substring(0, 3).ToLowerInvariant() : ".";
        }

        static char Mark(Cell cell)
        {
            // Assumes every cell is a MySquare; colours are compared exactly, so any other colour,
            // such as one part way through a change, prints '?'.
            var square = (MySquare)cell;
            Color color = cell.GetComponent<SpriteRenderer>().color;
            if (color == square.Reachable) return '*';
            if (color == square.NotReachable) return 'x';
            if (color == square.AttackPath) return '-';
            if (color == square.AttackablePath) return '!';
            if (color == square.Highlighted) return '^';
            return color == square.Normal ? ' ' : '?';
        }

        /// <summary>
        /// Every shown object in hierarchy order. The upgrade buttons wait off-screen: they count as
        /// shown while the upgrade screen is open, and then only those it flew in.
        /// </summary>
        public static IEnumerable<GameObject> Objects()
        {
            // Roots are pushed in reverse, and children too, so popping gives a pre-order walk in
            // hierarchy order.
            var stack = new Stack<Transform>(Host.Roots.Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                // An inactive object is skipped before its children are pushed, so its whole
                // subtree is left out.
                if (!t.gameObject.activeSelf) continue;
                // An Upgrades object is kept only while the controller is active and lists its
                // Button; once skipped, its children are left out too.
                if (t.GetComponent<Upgrades>() != null && !(UpgradeController.Instance.gameObject.activeSelf
                    && UpgradeController.Instance.Buttons.Contains(t.GetComponent<Button>()))) continue;
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
            }
        }

        /// <summary>The object's name, behind its parents' while the name alone says little (Text, Button, Tab).</summary>
        static string Label(Transform t) =>
            (t.name.StartsWith("Text") || t.name == "Button" || t.name == "Tab") && t.parent != null ? Label(t.parent) + "/" + t.name : t.name;

        /// <summary>Rich text as shown: transparent runs and tags dropped, runs of spaces collapsed.</summary>
        static string Clean(string text)
        {
            // An eight-digit colour ending in 00 has zero alpha, so that run is removed; the lazy
            // match stops at the first </color>.
            text = Regex.Replace(text ?? "", "<color=#[0-9A-Fa-f]{6}00>.*?</color>", "");
            // The remaining tags are stripped and whitespace is collapsed, e.g. "<b>Hit</b>\n  it"
            // becomes "Hit it".
            return Regex.Replace(Regex.Replace(text, "<[^>]*>", ""), @"\s+", " ").Trim();
        }
    }
}
