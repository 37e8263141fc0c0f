// Stand-in for the Unity engine's player on a phone: reads commands one a line, runs frames
// between them and prints what the player would see.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsolePlayer
    {
        public static void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Player.Print("> " + line);
                Execute(line);
            }
        }

        /// <summary>Runs one command, then a frame; a line that fails says why.</summary>
        public static void Execute(string line)
        {
            var words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                switch (words[0])
                {
                    case "scene": Player.RequestScene(int.TryParse(rest, out var i) ? (object)i : rest); break;
                    case "click": Click(rest); break;
                    case "type": var parts = rest.Split(' ', 2); Need(parts[0]).GetComponent<InputField>().text = parts.Length > 1 ? parts[1] : ""; break;
                    case "drag": Drag(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
                    case "wait": Player.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
                    case "show": Show(rest); return;
                    case "prefs": foreach (var p in PlayerPrefs.All) Player.Print(p.Key + " = " + p.Value); return;
                    default: Player.Print("unknown command: " + words[0] + " (scene, click, type, drag, wait, show, prefs)"); return;
                }
            }
            catch (Exception e)
            {
                var cause = e is TargetInvocationException t ? t.InnerException : e;
                Player.Print("failed: " + cause.Message + (cause is ArgumentException ? "" : " " + Player.Where(cause)));
            }
            Player.Frame();
        }

        static GameObject Need(string name) => Player.Find(name) ?? throw new ArgumentException("no active object named '" + name + "'");

        static void Click(string rest)
        {
            var parts = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var go = Need(parts[0]);
            if (parts.Length == 1)
            {
                var button = go.GetComponent<Button>() ?? throw new ArgumentException(parts[0] + " has no button");
                if (!button.enabled || !button.interactable) { Player.Print(parts[0] + " is locked"); return; }
                button.onClick.Invoke();
                return;
            }
            string method = parts[1], component = null;
            if (method.Contains('.')) { component = method.Substring(0, method.IndexOf('.')); method = method.Substring(method.IndexOf('.') + 1); }
            var args = parts.Length > 2 ? parts[2] : null;
            foreach (var c in go.components)
            {
                if (component != null && c.GetType().Name != component) continue;
                var m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && (x.GetParameters().Length == 0) == (args == null));
                if (m == null) continue;
                var ps = m.GetParameters();
                var tokens = args == null ? new string[0] : ps.Length == 1 ? new[] { args } : args.Split(' ', ps.Length);
                var values = ps.Select((p, k) => Convert(tokens[k], p.ParameterType)).ToArray();
                var result = m.Invoke(c, values);
                if (result is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
                return;
            }
            throw new ArgumentException(parts[0] + " has no public method " + parts[1]);
        }

        static object Convert(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type == typeof(GameObject)) return Need(value);
            if (typeof(Component).IsAssignableFrom(type)) return Need(value).GetComponent(type);
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static void Send(GameObject go, string pointer, string mouse)
        {
            var data = new PointerEventData();
            foreach (var c in go.components.ToList())
            {
                if (pointer == "down" && c is IPointerDownHandler d) d.OnPointerDown(data);
                if (pointer == "enter" && c is IPointerEnterHandler e) e.OnPointerEnter(data);
                if (pointer == "up" && c is IPointerUpHandler u) u.OnPointerUp(data);
                if (c is MonoBehaviour mb && MonoBehaviour.FindMethod(c.GetType(), mouse) != null) Player.Call(mb, mouse);
            }
        }

        /// <summary>Press on the first tile, move over the others in order, release.</summary>
        static void Drag(string[] tiles)
        {
            // a tile's place stands for the tile it holds
            var objects = tiles.Select(Need).Select(g => g.components.Count == 1 && g.transform.childCount > 0 ? g.transform.GetChild(0).gameObject : g).ToList();
            Send(objects[0], "down", "OnMouseDown");
            Player.Frame();
            foreach (var go in objects.Skip(1)) { Send(go, "enter", "OnMouseEnter"); Player.Frame(); }
            Send(objects[0], "up", "OnMouseUp");
        }

        static void Show(string root)
        {
            var start = root.Length > 0 ? new[] { Need(root) } : Player.SceneObjects().Where(g => g.transform.parent == null).ToArray();
            var sb = new StringBuilder();
            foreach (var go in start) Describe(go, 0, sb);
            foreach (var l in sb.ToString().TrimEnd('\n').Split('\n')) Player.Print(l);
        }

        static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            sb.Append(new string(' ', depth * 2)).Append(go.name);
            var text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMesh>()?.text ?? go.GetComponent<InputField>()?.text;
            if (!string.IsNullOrEmpty(text)) sb.Append(": ").Append(text.Replace("\n", " / "));
            var picture = go.GetComponent<RawImage>()?.texture;
            if (picture != null && picture.data.Length > 0) sb.Append(" [picture " + picture.name + "]");
            var button = go.GetComponent<Button>();
            if (button != null && !button.enabled) sb.Append(" [locked]");
            sb.Append('\n');
            foreach (var c in go.transform.children.ToList()) Describe(c.gameObject, depth + 1, sb);
        }
    }
}
