// Stand-in for the Unity engine: the console that is its screen, keyboard and mouse; Input, GUI, Debug and Gizmos.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        static List<string> capture;

        internal static void Print(string line)
        {
            if (capture != null) capture.Add(line);
            else Console.WriteLine(line);
        }

        // Opens scene 0, as the built player does, or the named scene, as the editor opens one.
        public static void RunConsole(TextReader input, TextWriter output, string scene = null)
        {
            Write(output, Capture(() => { if (scene == null) Application.LoadLevel(0); else Application.LoadLevel(scene); }));
            string line;
            while (!HasQuit && (line = input.ReadLine()) != null) Write(output, Command(line));
            PlayerPrefs.Flush();
        }

        static void Write(TextWriter output, string text) { if (text.Length > 0) { output.WriteLine(text); output.Flush(); } }

        public static string Command(string line) { return Capture(() => Run(line.Trim())); }

        static string Capture(Action action)
        {
            List<string> outer = capture, lines = new List<string>();
            capture = lines;
            try { action(); FlushDestroys(); }
            catch (Exception e) { LogException(e); }
            finally { capture = outer; }
            return string.Join("\n", lines);
        }

        static void FlushDestroys() { if (!inFrame) foreach (Object o in destroyQueue.ToArray()) { destroyQueue.Remove(o); o.DestroyNow(); } }

        static void Run(string line)
        {
            string[] w = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return;
            string rest = w.Length > 1 ? w[1] : "";
            string[] args = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            switch (w[0])
            {
                case "wait": Wait(args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 1); break;
                case "key":
                    if (Input.Key(rest.Trim()) == KeyCode.None) { Print("unknown key " + rest); break; }
                    Input.Press(Input.Key(rest.Trim())); Frame(); Input.Release(); break;
                case "type": Input.Type(rest.Replace("\\n", "\n").Replace("\\b", "\b")); Frame(); Input.Release(); break;
                case "click": Click(rest.Trim()); break;
                case "drag": Drag(string.Join(" ", args.Take(args.Length - 2)), Num(args[args.Length - 2]), Num(args[args.Length - 1])); break;
                case "gui":
                    GUI.pressed = rest.Trim(); GUI.pressedFound = false; Frame();
                    if (!GUI.pressedFound) Print("gui: no button " + GUI.pressed);
                    GUI.pressed = null; break;
                case "field":
                    GUI.fieldIndex = int.Parse(args[0]); GUI.fieldText = args.Length > 1 ? rest.Substring(rest.IndexOf(' ') + 1) : ""; Frame();
                    GUI.fieldIndex = -1; break;
                case "send":
                    {
                        string[] s = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                        GameObject go = Need(s[0]);
                        if (go != null) Messages.Send(go, s[1], s.Length > 2 ? s[2] : null, s.Length > 2, SendMessageOptions.RequireReceiver, true);
                        break;
                    }
                case "show": Show(rest.Trim()); break;
                case "inspect": Inspect(rest.Trim()); break;
                case "set":
                    {
                        string[] s = rest.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                        Set(s[0], s[1], s.Length > 2 ? s[2] : "");
                        break;
                    }
                case "quit": Application.Quit(); break;
                default: Print("unknown command: " + w[0]); break;
            }
        }

        static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        // S seconds of game time; while the game is paused (timeScale 0), S seconds of frames.
        static void Wait(float seconds)
        {
            for (double left = seconds; left > 1e-4 && !HasQuit;)
            {
                Frame();
                left -= Time.timeScale > 0 ? Time.deltaTime : 0.02;
            }
        }

        internal static GameObject FindPath(string path, bool includeInactive)
        {
            bool rooted = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            GameObject found = null;
            foreach (GameObject g in objects)
            {
                Transform t = g.transform;
                int i = parts.Length - 1;
                for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parent;
                if (i >= 0 || (rooted && t != null)) continue;
                if (g.activeInHierarchy) return g;
                if (includeInactive && found == null) found = g;
            }
            return found;
        }

        static GameObject Need(string path)
        {
            GameObject go = FindPath(path, true);
            if (go == null) Print("no object " + path);
            return go;
        }

        internal static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        static bool PointAt(GameObject go, out Vector3 pixel)
        {
            var points = new List<Vector3> { go.transform.position };
            points.AddRange(go.GetComponentsInChildren<Collider>().Select(c => c.bounds.center));
            foreach (Camera cam in Camera.all)
                foreach (Vector3 p in points)
                {
                    pixel = cam.WorldToScreenPoint(p);
                    if (pixel.z <= 0 || pixel.x < 0 || pixel.y < 0 || pixel.x >= Screen.width || pixel.y >= Screen.height) continue;
                    if (Physics.Raycast(cam.ScreenPointToRay(pixel), out RaycastHit hit, float.PositiveInfinity) && go.Hierarchy().Contains(hit.collider.gameObject))
                        return true;
                }
            pixel = Vector3.zero;
            Print("no camera sees " + PathOf(go.transform));
            return false;
        }

        static void Click(string path)
        {
            GameObject go = Need(path);
            if (go == null || !PointAt(go, out Vector3 p)) return;
            Input.mousePosition = p;
            Input.mouseHeld = true; Frame();
            Input.mouseHeld = false; Frame(); Frame();
        }

        static void Drag(string path, float dx, float dy)
        {
            GameObject go = Need(path);
            if (go == null || !PointAt(go, out Vector3 p)) return;
            Input.mousePosition = p;
            Input.mouseHeld = true; Frame();
            int steps = Math.Clamp((int)(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 20), 1, 10);
            for (int i = 1; i <= steps; i++) { Input.mousePosition = p + new Vector3(dx * i / steps, dy * i / steps, 0); Frame(); }
            Input.mouseHeld = false; Frame(); Frame();
        }

        static void Show(string path)
        {
            GameObject under = path == "" ? null : Need(path);
            if (path != "" && under == null) return;
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.activeInHierarchy || (under != null && !under.Hierarchy().Contains(g))) continue;
                string text = g.GetComponent<TextMesh>()?.text ?? (g.GetComponent<GUIText>() is GUIText gt && gt.enabled ? gt.text : null);
                Renderer r = g.GetComponent<Renderer>();
                Vector3 s = g.transform.lossyScale;
                if (text != null && (r == null || r.enabled) && s.x != 0 && s.y != 0) Print(PathOf(g.transform) + ": " + text.Replace("\n", "\\n"));
            }
            foreach (string item in GUI.last) Print("GUI " + item);
        }

        static void Inspect(string path)
        {
            GameObject go = Need(path);
            if (go == null) return;
            Transform t = go.transform;
            Print(PathOf(t) + ": active=" + go.activeInHierarchy + " self=" + go.activeSelf + " tag=" + go.tag + " position=" + t.position + " scale=" + t.lossyScale);
            foreach (Component c in go.components.Skip(1))
            {
                Print("  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : ""));
                if (c is MonoBehaviour)
                    foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) Print("    " + f.Name + " = " + Format(f.GetValue(c), 0));
                else
                    foreach (PropertyInfo p in c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
                        if (p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(Object) && p.GetIndexParameters().Length == 0 && p.Name != "material")
                            Print("    " + p.Name + " = " + Format(p.GetValue(c), 0));
            }
        }

        static string Format(object v, int depth)
        {
            switch (v)
            {
                case null: return "null";
                case Object o: return o ? o.name : "null";
                case string s: return s.Replace("\n", "\\n");
                case float f: return f.ToString(CultureInfo.InvariantCulture);
                case IEnumerable e: return depth > 1 ? "[...]" : "[" + string.Join(", ", e.Cast<object>().Select(x => Format(x, depth + 1))) + "]";
            }
            Type t = v.GetType();
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false))
                return depth > 1 ? "{...}" : "{" + string.Join(", ", t.GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => f.Name + "=" + Format(f.GetValue(v), depth + 1))) + "}";
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        static void Set(string path, string member, string value)
        {
            GameObject go = Need(path);
            if (go == null) return;
            string[] tm = member.Split('.');
            Component c = go.components.FirstOrDefault(x => x.GetType().Name == tm[0]);
            FieldInfo f = c?.GetType().GetField(tm[1], BindingFlags.Instance | BindingFlags.Public);
            PropertyInfo p = f == null ? c?.GetType().GetProperty(tm[1], BindingFlags.Instance | BindingFlags.Public) : null;
            Type type = f?.FieldType ?? (p != null && p.CanWrite ? p.PropertyType : null);
            if (type == null || !Messages.TryConvert(value, type, out object v)) { Print("cannot set " + member + " on " + path); return; }
            if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
            Print(member + " = " + Format(v, 0));
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
        /// <summary>
        /// Unity writes the message to its console at error level; here it becomes a printed line
        /// prefixed with ERROR:.
        /// </summary>
        public static void LogError(object message) { Engine.Print("ERROR: " + message); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// The three Gizmos calls draw nothing, while Unity draws them in the Scene view.
        /// </summary>
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 lastMouse;
        static bool wasHeld;
        static GameObject mouseTarget;
        internal static bool mouseHeld;

        public static Vector3 mousePosition { get; internal set; }
        public static string inputString { get; private set; } = "";
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("Index out of bounds."); }

        /// <summary>
        /// GetKeyDown reads the same set as GetKey, so a key held over several frames would report
        /// down in each frame, unlike Unity, where it is true only in the first frame; the
        /// console's key command holds a key for a single frame.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        /// <summary>
        /// An unknown name maps to KeyCode.None and gives false, while Unity throws an
        /// ArgumentException for a key name it does not know.
        /// </summary>
        public static bool GetKeyDown(string name) { return keys.Contains(Key(name)); }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKey(string name) { return keys.Contains(Key(name)); }
        /// <summary>
        /// Only "Jump" is bound here, to Space; any other button gives false, where Unity reads the
        /// Input Manager and throws for a button that is not defined.
        /// </summary>
        public static bool GetButtonDown(string button) { return button == "Jump" && keys.Contains(KeyCode.Space); }
        /// <summary>
        /// Only the left button exists here; buttons 1 and 2 always read false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static float GetAxis(string axis)
        {
            Vector3 d = mousePosition - lastMouse;
            // The mouse axes are the pixel move since the last frame times 0.1, which is Unity's
            // default sensitivity. Any other axis, including Horizontal and Vertical, reads 0
            // here, unlike Unity, where those follow the arrow keys and an undefined axis throws.
            return axis == "Mouse X" ? d.x * 0.1f : axis == "Mouse Y" ? d.y * 0.1f : 0;
        }

        // A KeyCode name ("LeftArrow") or Unity's key name ("left", "f", "escape", "1").
        internal static KeyCode Key(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "enter": return KeyCode.Return;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            return Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None;
        }

        internal static void Press(KeyCode key) { keys.Add(key); }
        internal static void Type(string text)
        {
            inputString = text;
            if (text.Contains('\n')) keys.Add(KeyCode.Return);
            if (text.Contains('\b')) keys.Add(KeyCode.Backspace);
        }
        internal static void Release() { keys.Clear(); inputString = ""; }

        internal static void Reset()
        {
            Release();
            mousePosition = lastMouse = Vector3.zero;
            mouseHeld = wasHeld = false;
            mouseTarget = null;
        }

        static GameObject UnderMouse()
        {
            foreach (Camera cam in Camera.all)
                if (Physics.Raycast(cam.ScreenPointToRay(mousePosition), out RaycastHit hit, float.PositiveInfinity)) return hit.collider.gameObject;
            return null;
        }

        // OnMouseDown when the button goes down on an object, OnMouseUp (and OnMouseUpAsButton over the same object) when it comes up.
        internal static void MouseEvents()
        {
            if (mouseHeld && !wasHeld)
            {
                mouseTarget = UnderMouse();
                if (mouseTarget) Messages.Send(mouseTarget, "OnMouseDown", null, false, SendMessageOptions.DontRequireReceiver);
            }
            else if (!mouseHeld && wasHeld && mouseTarget)
            {
                GameObject target = mouseTarget;
                mouseTarget = null;
                Messages.Send(target, "OnMouseUp", null, false, SendMessageOptions.DontRequireReceiver);
                if (UnderMouse() == target) Messages.Send(target, "OnMouseUpAsButton", null, false, SendMessageOptions.DontRequireReceiver);
            }
            wasHeld = mouseHeld;
        }

        internal static void EndFrame() { lastMouse = mousePosition; }
    }

    public static class GUI
    {
        internal static List<string> drawn = new List<string>(), last = new List<string>();
        internal static string pressed, fieldText;
        internal static bool pressedFound;
        internal static int fieldIndex = -1, fields;

        public static Color contentColor { get; set; } = Color.white;
        /// <summary>
        /// The rectangle is ignored and nothing is drawn; the button is only recorded and reports a
        /// press when the console's gui command names its text.
        /// </summary>
        public static bool Button(Rect position, string text) { return Button(text); }
        /// <summary>
        /// Nothing is drawn here; the label text is only recorded for the console's show command.
        /// </summary>
        public static void Label(Rect position, string text) { drawn.Add("label: " + text); }

        internal static bool Button(string text)
        {
            drawn.Add("button: " + text);
            bool hit = pressed != null && pressed == text.Trim();
            pressedFound |= hit;
            return hit;
        }

        internal static string TextArea(string text, int maxLength)
        {
            if (fields++ == fieldIndex) text = fieldText.Length > maxLength ? fieldText.Substring(0, maxLength) : fieldText;
            drawn.Add("field " + (fields - 1) + ": " + text);
            return text;
        }

        internal static void BeginFrame() { drawn.Clear(); fields = 0; }
        internal static void EndFrame() { (last, drawn) = (drawn, last); }
        internal static void Reset() { drawn.Clear(); last.Clear(); pressed = null; fieldIndex = -1; contentColor = Color.white; }
    }

    public static class GUILayout
    {
        public static bool Button(string text) { return GUI.Button(text); }
        public static string TextArea(string text, int maxLength) { return GUI.TextArea(text, maxLength); }
    }
}
