using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Assets.Scripts.UIEvents;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: does the Unity player's part. It loads the Menu scene, then reads commands from
    /// the standard input, one a line, and runs a frame after each:
    /// click Name.Method [argument], tap X Y, drag X Y, wait S and show.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// Each frame the player runs moves the game on by this step, so 30 frames make one second.
        /// </summary>
        public const float FrameTime = 1 / 30f;

        /// <summary>
        /// dotnet run --project example [-- --development] [--seed N]
        /// </summary>
        public static void Main(string[] args)
        {
            // IndexOf gives -1 when --seed is absent. The seed then stays null and Random is left
            // unseeded; otherwise the number is the word after the flag.
            int seed = Array.IndexOf(args, "--seed");
            Start(args.Contains("--development"), seed >= 0 ? int.Parse(args[seed + 1]) : (int?)null);
            string line;
            // Reading stops at the end of the input or once the game asks to quit.
            while (!Application.IsQuitting && (line = Console.ReadLine()) != null)
            {
                // Piped input is echoed before it runs, so the output reads as a transcript with
                // each command above its result.
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                Run(line);
            }
            // Settings and saves changed by the last commands are written before the process ends.
            PlayerPrefs.Save();
        }

        public static void Start(bool development, int? seed)
        {
            Debug.isDebugBuild = development;
            if (seed.HasValue)
            {
                UnityEngine.Random.InitState(seed.Value);
            }
            // The builders are registered before the first Load, which finds a scene's builder by
            // its name.
            Scenes.Register();
            Engine.Load("Menu");
            // One frame after loading, as after every command, so the first command meets a scene
            // that has run a frame.
            Engine.Frame(FrameTime);
        }

        public static void Run(string line)
        {
            // Runs of spaces give no empty words. A blank line has no words at all and returns
            // without a frame.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                switch (words.FirstOrDefault())
                {
                    case null:
                        return;
                    case "click":
                        // A missing target word throws IndexOutOfRangeException, which is reported
                        // below. The argument is optional and is null when absent.
                        Click(words[1], words.ElementAtOrDefault(2));
                        break;
                    case "tap":
                        Tap(Number(words[1]), Number(words[2]));
                        break;
                    case "drag":
                        Drag(Number(words[1]), Number(words[2]));
                        break;
                    case "wait":
                        // The loop runs one frame fewer than S / FrameTime, because the frame
                        // after the switch makes up the last one. wait 1 gives 29 frames here plus
                        // 1 = 30; wait 0 still gives one frame.
                        for (int frame = 1; frame < Math.Round(Number(words[1]) / FrameTime); ++frame)
                        {
                            Engine.Frame(FrameTime);
                        }
                        break;
                    case "show":
                        Console.Write(Show());
                        break;
                    // An unknown command prints the list and runs no frame.
                    default:
                        Console.WriteLine("commands: click Name.Method [argument], tap X Y, drag X Y, wait S, show");
                        return;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                // Only a missing word or an unreadable number is reported here. Any other
                // exception, such as one from an invoked method, goes on up.
                Console.WriteLine("can't read: " + line);
                return;
            }
            Engine.Frame(FrameTime);
        }

        /// <summary>
        /// The scene object with that name, or the first one with a component of that type.
        /// </summary>
        public static GameObject Find(string name)
        {
            // An exact object name wins over a component type, and the type is matched by its
            // short name. The result is null when neither matches.
            return Engine.All.FirstOrDefault(g => g.name == name) ?? Engine.All.FirstOrDefault(g => g.Components.Any(c => c.GetType().Name == name));
        }

        /// <summary>
        /// What the screen shows: texts, panels, images and buttons that are on, the board and the
        /// clouds.
        /// </summary>
        public static string Show()
        {
            var screen = new StringBuilder();
            // Listed once, so every section below reads the same set of active objects.
            var shown = Engine.Active.ToList();
            screen.AppendLine("scene " + Engine.SceneName);
            foreach (Text text in shown.Select(g => g.GetComponent<Text>()).Where(t => t != null))
            {
                screen.AppendLine("  " + text.gameObject.name + ": " + text.text);
            }
            screen.AppendLine("panels: " + string.Join(", ", shown.Where(g => g.name.StartsWith("panel")).Select(g => g.name)));
            screen.AppendLine("images: " + string.Join(", ", shown.Where(g => g.name.StartsWith("image")).Select(g => g.name + Alpha(g.GetComponent<Image>().color.a))));
            // Buttons report the alpha of their CanvasRenderer, and Scenes gives every UI object
            // one.
            screen.AppendLine("buttons: " + string.Join(", ", shown.Where(g => g.GetComponent<Button>() != null)
                .Select(g => g.name + Alpha(g.GetComponent<CanvasRenderer>().GetAlpha()))));

            LevelController level = LevelController.Object;
            if (Engine.SceneName == "Main")
            {
                screen.AppendLine("board: tap X Y, X the column, Y the row; R Y G B K colours, lower case selected; | - * powers; ! infected");
                // Rows print from the top down, since y = 0 is the bottom row.
                for (int y = level.GridHeight - 1; y >= 0; --y)
                {
                    screen.Append(y.ToString().PadLeft(2));
                    for (int x = 0; x < level.GridWidth; ++x)
                    {
                        screen.Append(' ').Append(Cell(level.Grid[x][y]));
                    }
                    screen.AppendLine();
                }
                // Each column label is four wide, a space plus three, which matches the space and
                // three-character cell printed above. For 8 columns the line starts "   0   1".
                screen.AppendLine("  " + string.Concat(Enumerable.Range(0, level.GridWidth).Select(x => " " + x.ToString().PadRight(3))));
                var clouds = Find(nameof(BackgroundCloudController)).GetComponent<BackgroundCloudController>();
                // The second cloud may be null, so only clouds that exist are listed.
                screen.AppendLine("clouds: " + string.Join(", ", new[] { clouds.CurrentCloud, clouds.CurrentCloud2 }.Where(c => c != null)
                    .Select(c => string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0})", c.transform.position.x, c.transform.position.y))));
            }
            return screen.ToString();
        }

        private static string Cell(LevelController.BubbleTypeData cell)
        {
            if (cell == null)
            {
                // Three characters, as wide as a bubble cell, so the columns stay aligned.
                return ".  ";
            }
            // The letter is indexed by the colour's number, so BubbleTypes must count from 0 in
            // the order R Y G B K.
            char colour = "RYGBK"[(int)cell.BubbleType];
            // A cell is always three characters: the colour, the power taken from " |-*" by its
            // BubblePowers number, and the infected mark.
            return (cell.Script.IsSelected ? char.ToLower(colour) : colour).ToString() + " |-*"[(int)cell.Script.BubblePower] + (cell.Script.IsInfected ? '!' : ' ');
        }

        private static string Alpha(float alpha)
        {
            // Fully opaque objects print nothing. The invariant culture keeps the decimal point a
            // dot.
            return alpha < 1 ? string.Format(CultureInfo.InvariantCulture, " (alpha {0})", alpha) : string.Empty;
        }

        private static float Number(string word)
        {
            // Read with the invariant culture, so 0.5 reads the same under any system culture; 0,5
            // throws FormatException, which Run reports.
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A button's click: a public method of the named object or of one of its components. A
        /// button that is not interactable takes no click.
        /// </summary>
        private static void Click(string target, string argument)
        {
            // The last dot splits the object from the method, so an object name may itself hold
            // dots. With no dot, Math.Max keeps Substring from taking -1.
            int dot = target.LastIndexOf('.');
            GameObject gameObject = Find(target.Substring(0, Math.Max(dot, 0)));
            if (gameObject == null)
            {
                Console.WriteLine("nothing is called " + target);
                return;
            }
            Button button = gameObject.GetComponent<Button>();
            // Only an object with a Button is checked; any other object takes the call as it is.
            if (button != null && !button.interactable)
            {
                Console.WriteLine(gameObject.name + " is disabled");
                return;
            }
            // The object itself is tried before its components. The first receiver with a public
            // method of that name and parameter count is the one called.
            foreach (object receiver in new object[] { gameObject }.Concat(gameObject.Components))
            {
                MethodInfo method = receiver.GetType().GetMethods()
                    .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == (argument == null ? 0 : 1));
                if (method != null)
                {
                    // The argument is converted to the parameter's type with the invariant
                    // culture. An unreadable number throws FormatException, which Run reports.
                    object[] arguments = argument == null ? null
                        : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                    method.Invoke(receiver, arguments);
                    return;
                }
            }
            Console.WriteLine("nothing is called " + target);
        }

        /// <summary>
        /// A press and release at a world point, by mouse and by touch.
        /// </summary>
        private static void Tap(float x, float y)
        {
            // The world point goes through the main camera to screen space, where the game's own
            // raycast starts.
            Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            Input.mousePosition = screen;
            Input.SetMouseButton(true);
            // Mouse and touch are both set, so a script that reads either one sees the press.
            Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
            Engine.Frame(FrameTime);
            // The press lasts exactly one frame, and Run's next frame sees the release.
            Input.SetMouseButton(false);
            Input.touches = new Touch[0];
        }

        /// <summary>
        /// Drags the medicine ball from its button to a world point and lets go.
        /// </summary>
        private static void Drag(float x, float y)
        {
            var drag = Find(nameof(MedicineBallDragController)).GetComponent<MedicineBallDragController>();
            // The events carry no position. The drop point reaches the controller only through
            // Input.mousePosition, which is set before OnDrag.
            drag.OnBeginDrag(new PointerEventData());
            Engine.Frame(FrameTime);
            Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            drag.OnDrag(new PointerEventData());
            Engine.Frame(FrameTime);
            drag.OnEndDrag(new PointerEventData());
        }
    }
}
