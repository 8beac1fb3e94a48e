// Plays commands on the running game, as a player's taps, clicks and keys, and prints what the
// screen shows. The commands:
//   wait SECONDS              let the game run
//   click NAME                click the active object of that name, or the button labelled NAME
//   tap X Y                   tap the board cell in column X, row Y (0-7, row 0 at the top)
//   drag X1 Y1 X2 Y2          drag from one board cell to another
//   key escape                press a key (escape is the back key)
//   type TEXT                 type into the active text input
//   message OBJECT METHOD [ARG]  send a Unity message, as the device does (for example a browser redirect)
//   show                      print the active panels, labels and buttons, and the board
//   quit                      quit
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Assets.Scripts.Model;
using Assets.Scripts.Runtime;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Drives the game from a script of text commands, at a fixed step of one sixtieth of a second
    /// per frame.
    /// </summary>
    public class Host
    {
        private const float FrameTime = 1f / 60f;

        private readonly MainModel main;

        public Host(MainModel main)
        {
            this.main = main;
        }

        public void Play(TextReader commands)
        {
            string line;
            // Stops at the end of the input or as soon as the game quits.
            while (!Application.isQuitting && (line = commands.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                Console.WriteLine("> " + line);
                // The first word is the command and the rest of the line its argument: "click Play
                // Now" gives "click" and "Play Now".
                this.Run(line.Split(' ', 2)[0], line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1) : string.Empty);
            }
        }

        private void Run(string command, string argument)
        {
            // Words split on runs of spaces, used by the commands that take several numbers or
            // names.
            string[] words = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "wait":
                    // Runs frames until the summed frame time reaches the given seconds, so "wait
                    // 0.5" runs about 30 frames; it stops early if the game quits.
                    for (float time = 0f; time < float.Parse(argument, CultureInfo.InvariantCulture) && !Application.isQuitting; time += FrameTime)
                    {
                        Engine.Frame(FrameTime);
                    }
                    break;
                case "click":
                    this.Click(argument);
                    Engine.Frame(FrameTime);
                    break;
                case "tap":
                    // A tap is three frames: a touch beginning on the cell, the same touch ending
                    // there, then no touch at all.
                    this.Touch(this.CellOnScreen(int.Parse(words[0]), int.Parse(words[1])), TouchPhase.Began);
                    this.Touch(this.CellOnScreen(int.Parse(words[0]), int.Parse(words[1])), TouchPhase.Ended);
                    this.Release();
                    break;
                case "drag":
                    // The finger goes down on the first cell and moves to the second, where it
                    // lifts, with one frame for each step.
                    this.Touch(this.CellOnScreen(int.Parse(words[0]), int.Parse(words[1])), TouchPhase.Began);
                    this.Touch(this.CellOnScreen(int.Parse(words[2]), int.Parse(words[3])), TouchPhase.Moved);
                    this.Touch(this.CellOnScreen(int.Parse(words[2]), int.Parse(words[3])), TouchPhase.Ended);
                    this.Release();
                    break;
                case "key":
                    // Key names match the KeyCode enumeration without regard to case, so "escape"
                    // gives KeyCode.Escape.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                    Engine.Frame(FrameTime);
                    break;
                case "type":
                    // Text goes to every input that the search under the game root returns.
                    foreach (UIInput input in this.main.GetComponentsInChildren<UIInput>())
                    {
                        input.Insert(argument);
                    }
                    Engine.Frame(FrameTime);
                    break;
                case "message":
                    // The root is matched by its own name, since Find searches only below it.
                    GameObject target = words[0] == this.main.name ? this.main.gameObject : this.Find(this.main.transform, words[0]);
                    // The optional third word is passed as the message's argument, or null when
                    // absent.
                    target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
                    Engine.Frame(FrameTime);
                    break;
                case "show":
                    this.Show();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("unknown command: " + command);
                    break;
            }
        }

        /// <summary>
        /// Only an object with a UIEventListener receives OnClick. A missing or plain object is
        /// reported, and the game is still run a frame by the caller.
        /// </summary>
        private void Click(string name)
        {
            GameObject button = this.Find(this.main.transform, name);
            if (button == null)
            {
                Console.WriteLine("[click] nothing named " + name + " on the screen");
            }
            else if (button.GetComponent<UIEventListener>() == null)
            {
                Console.WriteLine("[click] " + name + " does nothing");
            }
            else
            {
                button.SendMessage("OnClick");
            }
        }

        /// <summary>
        /// The active object of that name, or the one whose own label reads it.
        /// </summary>
        private GameObject Find(Transform parent, string name)
        {
            // Searches depth first in child order and returns the first match.
            for (int i = 0; i < parent.childCount; i++)
            {
                GameObject child = parent.GetChild(i).gameObject;
                // An inactive object and everything under it are skipped.
                if (!child.activeSelf)
                {
                    continue;
                }

                UILabel label = child.GetComponentInChildren<UILabel>();
                // Matching by label text holds only for objects with a UIEventListener.
                if (child.name == name || (child.GetComponent<UIEventListener>() != null && label != null && label.text == name))
                {
                    return child;
                }

                GameObject found = this.Find(child.transform, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private Vector2 CellOnScreen(int x, int y)
        {
            // The cell's position on the play field goes to world space, then to screen pixels
            // through the main camera.
            return this.main.MainCamera.WorldToScreenPoint(this.main.PlayField.transform.TransformPoint(GridModel.WorldPos(x, y)));
        }

        private void Touch(Vector2 position, TouchPhase phase)
        {
            Input.SetTouches(new Touch { fingerId = 0, position = position, phase = phase });
            Engine.Frame(FrameTime);
        }

        private void Release()
        {
            Input.SetTouches();
            Engine.Frame(FrameTime);
        }

        /// <summary>
        /// The board is printed only while the play field is active in the scene.
        /// </summary>
        private void Show()
        {
            Console.WriteLine("== screen (" + Localization.language + ") ==");
            this.ShowObjects(this.main.Menu.transform, 0);
            if (this.main.PlayField.activeInHierarchy)
            {
                this.ShowBoard();
            }
        }

        /// <summary>
        /// Prints the active objects of the interface as a tree, with their labels, sprites, inputs and
        /// bars; a button's Star, Lock and Completed marks are shown on its own line.
        /// </summary>
        private void ShowObjects(Transform parent, int depth)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                // Marks and button labels are left out here because they are printed on their
                // parent's line.
                if (!child.gameObject.activeSelf || IsMark(child.name) || IsButtonLabel(child))
                {
                    continue;
                }

                // Indented two spaces per level; "(Clone)" is dropped from the names of copied
                // objects.
                var line = new StringBuilder(new string(' ', depth * 2)).Append(child.name.Replace("(Clone)", string.Empty));
                UILabel label = child.GetComponent<UILabel>();
                UISprite sprite = child.GetComponent<UISprite>();
                UIInput input = child.GetComponent<UIInput>();
                UIProgressBar bar = child.GetComponent<UIProgressBar>();
                // A button's "Label" child takes the place of any label on the button itself.
                for (int j = 0; j < child.childCount; j++)
                {
                    if (IsButtonLabel(child.GetChild(j))) label = child.GetChild(j).GetComponent<UILabel>();
                }

                if (label != null) line.Append(" \"").Append(label.text).Append('"');
                if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) line.Append(" [").Append(sprite.spriteName).Append(']');
                if (input != null) line.Append(" input \"").Append(input.value).Append('"').Append(input.enabled ? string.Empty : " (off)");
                if (bar != null) line.Append(" bar ").Append(bar.value.ToString("0.00", CultureInfo.InvariantCulture));
                // Each active mark is added in lower case, so an active "Star 1" shows as "(star
                // 1)".
                for (int j = 0; j < child.childCount; j++)
                {
                    Transform mark = child.GetChild(j);
                    if (IsMark(mark.name) && mark.gameObject.activeSelf) line.Append(" (").Append(mark.name.ToLowerInvariant()).Append(')');
                }

                Console.WriteLine(line);
                this.ShowObjects(child, depth + 1);
            }
        }

        /// <summary>
        /// A button's own label, shown on the button's line.
        /// </summary>
        private static bool IsButtonLabel(Transform transform)
        {
            // A "Label" child under another label is not treated as a button label.
            return transform.name == "Label" && transform.GetComponent<UILabel>() != null && transform.parent.GetComponent<UILabel>() == null;
        }

        private static bool IsMark(string name)
        {
            // These are the child names that MapButtonBinding and MapMenuBinding look up.
            return name.StartsWith("Star ") || name == "Lock" || name == "Completed";
        }

        /// <summary>
        /// Draws the board from the sprites the main camera sees: per cell the prop (b block, l lock,
        /// s skull, x spider), the gem's first letter (W for gray) and its effect (- | # + @).
        /// </summary>
        private void ShowBoard()
        {
            // A zero char means nothing was seen in that cell.
            var props = new char[Constants.GridWidth, Constants.GridHeight];
            var gems = new char[Constants.GridWidth, Constants.GridHeight];
            var effects = new char[Constants.GridWidth, Constants.GridHeight];
            var marks = new StringBuilder();
            foreach (tk2dSprite sprite in this.main.PlayField.GetComponentsInChildren<tk2dSprite>())
            {
                Vector3 seen = this.main.MainCamera.WorldToViewportPoint(sprite.transform.position);
                string name = sprite.SpriteName ?? string.Empty;
                // Sprites outside the camera's view, or with alpha below 0.5, are treated as not
                // shown.
                if (seen.x < 0f || seen.x > 1f || seen.y < 0f || seen.y > 1f || sprite.color.a < 0.5f)
                {
                    continue;
                }

                Vector3 local = this.main.PlayField.transform.InverseTransformPoint(sprite.transform.position);
                // The sprite's position on the play field is rounded to the nearest cell. The
                // column grows to the right, and the row grows downward because local y is
                // subtracted. Positions off the grid are skipped.
                int x = Mathf.RoundToInt((local.x - 0.3f) / Constants.ItemSize + 4f);
                int y = Mathf.RoundToInt(4f - (local.y + 0.3f) / Constants.ItemSize);
                if (x < 0 || x >= Constants.GridWidth || y < 0 || y >= Constants.GridHeight)
                {
                    continue;
                }

                // Selection and hint are listed under the board with their cells, as "hint 3,5".
                // When several sprites of one kind share a cell, the last one found wins.
                if (name == "Selection" || name == "Hint") marks.Append(name.ToLowerInvariant()).Append(' ').Append(x).Append(',').Append(y).Append("  ");
                else if (name.StartsWith("Gem ")) gems[x, y] = name == "Gem Gray" ? 'W' : name[4];
                else if (name.StartsWith("Effect ")) effects[x, y] = EffectMark(name.Substring(7));
                else if (name == "Block" || name == "Lock" || name == "Skull") props[x, y] = char.ToLowerInvariant(name[0]);
                else if (name == "Spider") props[x, y] = 'x';
            }

            Console.WriteLine("board:");
            Console.WriteLine("     0   1   2   3   4   5   6   7");
            for (int y = 0; y < Constants.GridHeight; y++)
            {
                var line = new StringBuilder(" ").Append(y).Append(' ');
                for (int x = 0; x < Constants.GridWidth; x++)
                {
                    // Each cell takes three characters: the prop or a space, the gem or '.', then
                    // the effect or a space.
                    line.Append(' ').Append(props[x, y] == 0 ? ' ' : props[x, y]).Append(gems[x, y] == 0 ? '.' : gems[x, y]).Append(effects[x, y] == 0 ? ' ' : effects[x, y]);
                }

                Console.WriteLine(line.ToString().TrimEnd());
            }

            if (marks.Length > 0)
            {
                Console.WriteLine(marks.ToString().TrimEnd());
            }
        }

        private static char EffectMark(string effect)
        {
            // Any other effect name, such as HyperColor, prints as '@'.
            switch (effect)
            {
                case "Horizontal": return '-';
                case "Vertical": return '|';
                case "NineCells": return '#';
                case "BothLines": return '+';
                default: return '@';
            }
        }
    }
}
