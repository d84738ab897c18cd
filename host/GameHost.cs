// The host's part of Unity: starting the player and the command set (press, wait, show, quit). The program
// (Program.cs) reads the commands from standard input; the tests drive the same class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
    public sealed class GameHost
    {
        readonly TextWriter output;

        public GameHost(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Frames allowed for the start to reach the gameplay scene (the splash takes about ten seconds).</summary>
        public const int StartFrames = 30 * 60;

        /// <summary>Starts the player: a fresh engine, the save folder, scene 0, then frames until the splash has
        /// handed over to "gameplay". True when it got there.</summary>
        public bool Start(string dataPath)
        {
            ResetStatics();
            Engine.Reset();
            StandIns.Reset();
            Application.persistentDataPath = dataPath;
            Engine.ErrorReported -= Print;
            Engine.ErrorReported += Print;
            Scenes.Register();
            Engine.RunOnMain(() => SceneManager.LoadSceneNow(0));
            return Engine.RunUntil(HandedOver, StartFrames);
        }

        static List<KeyValuePair<FieldInfo, object>> firstStatics;

        /// <summary>A start of the player is a new process: the game's static fields (singletons, flags) begin at
        /// the values they had at the first start.</summary>
        static void ResetStatics()
        {
            if (firstStatics == null)
            {
                firstStatics = Assembly.Load("Game").GetTypes().Where(t => !t.IsGenericTypeDefinition)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute), false))
                    .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)))
                    .Where(p => p.Value == null || p.Value is string || p.Value.GetType().IsValueType).ToList();
                return;
            }
            foreach (var p in firstStatics) p.Key.SetValue(null, p.Value);
        }

        /// <summary>The splash scene is gone and the gameplay scene is the active one.</summary>
        public static bool HandedOver()
        {
            var active = SceneManager.GetActiveScene();
            return active.IsValid() && active.name == Scenes.Gameplay && !SceneManager.GetSceneByName(Scenes.Splash).IsValid();
        }

        void Print(Exception e)
        {
            output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            if (e.StackTrace != null) output.WriteLine(e.StackTrace);
        }

        /// <summary>Runs one command line; false when the game has ended.</summary>
        public bool Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal)) return true;
            var words = Split(line);
            try
            {
                switch (words[0])
                {
                    case "press":
                        Press(words[1], words.Skip(2).ToArray());
                        break;
                    case "wait":
                        Engine.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        foreach (var l in Show(words[1])) output.WriteLine(l);
                        break;
                    case "quit":
                        Quit();
                        output.WriteLine("ok");
                        return false;
                    default:
                        output.WriteLine("unknown command: " + words[0]);
                        return true;
                }
            }
            catch (Exception e) when (!(e is OutOfMemoryException))
            {
                output.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
                return !Engine.QuitWasRequested;
            }
            output.WriteLine("ok");
            if (Engine.QuitWasRequested)
            {
                Quit();
                return false;
            }
            return true;
        }

        public void Quit() { Engine.Quit(); }

        static string[] Split(string line)
        {
            var words = new List<string>();
            var current = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line)
            {
                if (c == '"') { quoted = !quoted; any = true; continue; }
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) words.Add(current.ToString());
                    current.Clear();
                    any = false;
                    continue;
                }
                current.Append(c);
                any = true;
            }
            if (any) words.Add(current.ToString());
            return words.ToArray();
        }

        /// <summary>Calls a public method on the scene's object of a type, or on a component at a place
        /// ("Type.field/2/0:Component.Method"), as a button's click does ("...:Button.onClick" taps a button); then
        /// one frame runs.</summary>
        public void Press(string target, params string[] args)
        {
            int dot = target.LastIndexOf('.');
            var method = target.Substring(dot + 1);
            object receiver = SceneData.Resolve(target.Substring(0, dot)) ?? throw new ArgumentException("nothing at " + target.Substring(0, dot));
            var m = receiver.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(x => x.Name == method && x.GetParameters().Length == args.Length).FirstOrDefault();
            if (m == null && receiver.GetType().GetProperty(method)?.GetValue(receiver) is UnityEngine.Events.UnityEventBase unityEvent)
            {
                // A button's onClick (or another UnityEvent): invoked as a tap does, with the listeners added at run time.
                receiver = unityEvent;
                m = unityEvent.GetType().GetMethods().FirstOrDefault(x => x.Name == "Invoke" && x.GetParameters().Length == args.Length);
            }
            if (m == null) throw new ArgumentException("no public " + method + " with " + args.Length + " arguments on " + receiver.GetType().Name);
            var ps = m.GetParameters();
            var values = args.Select((a, i) => Convert(a, ps[i].ParameterType)).ToArray();
            // A pointer argument puts a finger on the screen (Input.touches) that stays there, moved by its "dx,dy",
            // until a pointer argument "-" lifts it.
            var pointer = values.OfType<UnityEngine.EventSystems.PointerEventData>().FirstOrDefault();
            if (pointer != null) Finger(pointer);
            Engine.RunOnMain(() =>
            {
                var result = m.Invoke(receiver, values);
                if (result is System.Collections.IEnumerator routine && receiver is MonoBehaviour mb) mb.StartCoroutine(routine);
            });
            Engine.Frame();
        }

        static void Finger(UnityEngine.EventSystems.PointerEventData e)
        {
            if (!e.dragging)
            {
                Input.touches = new Touch[0];
                return;
            }
            var at = Input.touches.Length > 0 ? Input.touches[0].position : new Vector2(Screen.width / 2f, Screen.height / 2f);
            e.position = at + e.delta;
            Input.touches = new[] { new Touch { position = e.position, deltaPosition = e.delta, phase = TouchPhase.Moved } };
        }

        static object Convert(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t == typeof(UnityEngine.EventSystems.PointerEventData))
            {
                // A pointer event for the drag and touch handlers: "dx,dy" is a finger moving by that much, "-" none.
                var xy = s.Split(',');
                var e = new UnityEngine.EventSystems.PointerEventData(null);
                if (xy.Length == 2)
                {
                    e.delta = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                    e.dragging = true;
                }
                return e;
            }
            if (t.IsEnum) return int.TryParse(s, out int n) ? Enum.ToObject(t, n) : Enum.Parse(t, s);
            if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
            return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        /// <summary>The text of every active Text/TextMeshPro under the object at a place, as "child/path: text".</summary>
        public IEnumerable<string> Show(string at)
        {
            var place = SceneData.Resolve(at);
            var root = place as GameObject ?? ((Component)place).gameObject;
            var lines = new List<string>();
            Collect(root.transform, "", lines);
            return lines;
        }

        static void Collect(Transform t, string path, List<string> lines)
        {
            if (!t.gameObject.activeSelf) return;
            foreach (var c in t.GetComponents<Component>())
            {
                string text = c is Text tx ? tx.text : c is TMPro.TMP_Text tmp ? tmp.text : null;
                if (text != null && ((Behaviour)c).enabled) lines.Add((path.Length == 0 ? "." : path) + ": " + text.Replace("\n", "\\n"));
            }
            for (int i = 0; i < t.childCount; i++)
                Collect(t.GetChild(i), path.Length == 0 ? i.ToString() : path + "/" + i, lines);
        }
    }
}
