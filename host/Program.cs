// The start: a console program that plays the role of the Unity player. It registers a builder
// for every scene, loads the first scene, runs frames and passes typed commands on as input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The last argument that is not a flag names the scene to load; with none, the scene
            // is MainMenu.
            string first = "MainMenu";
            // GAME_PREFS, when set, wins over the per-user default path; --prefs below overrides
            // both.
            string prefs = Environment.GetEnvironmentVariable("GAME_PREFS")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FireRescue", "prefs.txt");
            for (int i = 0; i < args.Length; i++)
            {
                // --seed makes Unity's Random repeatable. A flag given last with no value makes
                // args[++i] throw before any scene loads, and a seed that is not a number makes
                // int.Parse throw.
                if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
                else if (args[i] == "--prefs") prefs = args[++i];
                else first = args[i];
            }
            // GetFullPath comes first because a bare file name has an empty directory name, which
            // CreateDirectory rejects; the folder must exist before prefs are written.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefs)));
            Driver.PrefsFile = prefs;
            Driver.SoundStarted += source => Console.WriteLine($"[sound] {source.clip.name} ({source.gameObject.name}{(source.mute ? ", muted" : "")})");
            SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine($"[scene] {scene.name}");
            SceneRegistry.RegisterAll();
            // One frame runs right after the load, so the first scene is set up before any command
            // is read.
            SceneManager.LoadScene(first);
            Driver.Step();

            // Application.Quit ends the run after its frame, as the player does.
            string line;
            // QuitRequested is checked before each read, so a quit ends the loop even while more
            // input waits; end of input also ends it.
            while (!Driver.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // The split gives at most two parts: "down 100 200" becomes the command down and
                // the rest "100 200". Blank lines and lines starting with # are skipped.
                var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) continue;
                // A failing command only prints its message, and the loop goes on with the next
                // line.
                try { Execute(words[0], words.Length > 1 ? words[1].Trim() : ""); }
                catch (Exception e) { Console.WriteLine($"[host] {words[0]}: {e.Message}"); }
            }
            return 0;
        }

        /// <summary>
        /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
        /// </summary>
        static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        static void Execute(string command, string rest)
        {
            switch (command)
            {
                case "wait": Driver.Run(Number(rest)); break;
                case "tap": Driver.Tap(Find(rest)); break;
                // Each pointer or key command is followed by one frame, so the game sees the
                // input.
                case "down": Driver.PointerDown(Point(rest)); Driver.Step(); break;
                case "move": Driver.PointerMove(Point(rest)); Driver.Step(); break;
                case "up": Driver.PointerUp(); Driver.Step(); break;
                // Key names ignore case: "key space" gives KeyCode.Space.
                case "key": Driver.PressKey(Enum.Parse<KeyCode>(rest, true)); Driver.Step(); break;
                case "look": Console.WriteLine(Describe(Find(rest))); break;
                case "scene":
                    Console.WriteLine($"[host] scene {SceneManager.GetActiveScene().name}");
                    foreach (var go in SceneManager.GetActiveScene().GetRootGameObjects())
                        Console.WriteLine($"  {go.name}{(go.activeSelf ? "" : " (inactive)")}");
                    break;
                default: Console.WriteLine($"[host] unknown command {command}"); break;
            }
        }

        /// <summary>
        /// Needs two numbers separated by spaces; with fewer, the indexing throws and Main prints
        /// the error.
        /// </summary>
        static Vector2 Point(string text)
        {
            var xy = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return new Vector2(Number(xy[0]), Number(xy[1]));
        }

        /// <summary>
        /// GameObject.Find sees only active objects, so a hidden object is reported as missing.
        /// </summary>
        static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException($"no active object named '{name}'");

        /// <summary>
        /// Builds one line per object: name, state and transform first, then a part for each
        /// component kind the object has, and last the type names of all its components.
        /// </summary>
        static string Describe(GameObject go)
        {
            var text = go.GetComponent<Text>();
            var sprite = go.GetComponent<SpriteRenderer>();
            var spine = go.GetComponent<SkeletonAnimation>();
            var line = go.GetComponent<LineRenderer>();
            return $"[look] {go.name} active={go.activeInHierarchy} position={go.transform.position} angle={go.transform.eulerAngles.z:F1} children={go.transform.childCount}"
                + (text != null ? $" text=\"{text.text}\"" : "")
                + (sprite != null ? $" sprite={(sprite.sprite != null ? sprite.sprite.name : "none")} color={sprite.color}" : "")
                + (go.GetComponent<Renderer>() is { } renderer ? $" renderer={(renderer.enabled ? "on" : "off")}" : "")
                + (go.GetComponent<Image>() is { } image ? $" image={(image.sprite != null ? image.sprite.name : "none")} fill={image.fillAmount:F2}" : "")
                + (go.GetComponent<Graphic>() is { } graphic ? $" vertices={Driver.VertexCount(graphic)}" : "")
                + (go.GetComponent<CanvasGroup>() is { } group ? $" alpha={group.alpha:F2}" : "")
                + (go.GetComponent<ParticleSystem>() is { } particles ? $" particles={(particles.isPlaying ? "playing" : "stopped")}" : "")
                + (spine != null ? $" spine={spine.state.GetCurrent(0)?.Animation.Name ?? "none"} skin={spine.skeleton.Skin?.Name ?? "none"}" : "")
                + (line != null ? $" points={string.Join(";", Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i)))}" : "")
                + (go.GetComponent<UILineRenderer>() is { } uiLine ? $" points={string.Join(";", uiLine.Points)}" : "")
                + (go.GetComponent<Toggle>() is { } toggle ? $" on={toggle.isOn}" : "")
                + " components=" + string.Join(",", go.GetComponents<Component>().Select(c => c.GetType().Name));
        }
    }
}
