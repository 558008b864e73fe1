// The console device (stand-in API): the player's screen and hands, as text commands run between frames.
//   click PATH        NGUI's click on the object (UICamera.Click), else SendMessage "OnPress" true, "OnPress" false, "OnClick"
//   hold PATH SECONDS presses the object (NGUI's OnPress true, through UICamera.Notify when NGUI is there), runs
//                     frames for that much game time, then releases it (OnPress false): a press and hold, such as a
//                     voice button's (the microphone records for as long as it is held)
//   type PATH TEXT    sets the `text` of the object's UIInput
//   key NAME          holds a KeyCode (e.g. Escape) for one frame, which it runs
//   wait SECONDS      runs frames for that much game time
//   show              prints a line `PATH (Kind) VALUE` for each active UILabel (processedText: the text as shown), UISprite or subclass
//                     (spriteName), UIInput (text), UICheckbox (isChecked) and UISlider (sliderValue)
//   quit              ends the run (Engine.QuitRequested)
// PATH is an object's path as Transform.Find takes it, from a root: its first segment is the root's name
// (a bare root name is the root); put it in double quotes when a name has spaces. NGUI's types are found
// by name, through reflection, as the engine can't reference NGUI. The frames the device runs keep pace
// with real time (one Engine.FrameStep of game time per FrameStep of real time), so a server keeps up.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class ConsoleDevice
    {
        static readonly Stopwatch s_Clock = new Stopwatch();
        static float s_GameStart = -1f;

        /// <summary>Runs one command line and returns what it printed (an error's text on a failure).</summary>
        public static string Execute(string commandLine)
        {
            string output;
            try { output = Run(commandLine); }
            catch (Exception e) { output = "error: " + e.Message; }
            if (output.Length > 0) Console.Out.WriteLine(output);
            return output;
        }

        /// <summary>
        /// Runs frames continually, executing the commands read from input (on a background thread)
        /// between them; `wait` delays the commands after it. Without input, or at its end, it runs frames
        /// until quit.
        /// </summary>
        public static void Run(TextReader input)
        {
            ConcurrentQueue<string> queue = new ConcurrentQueue<string>();
            if (input != null)
            {
                Thread reader = new Thread(() =>
                {
                    try
                    {
                        string line;
                        while ((line = input.ReadLine()) != null) queue.Enqueue(line);
                    }
                    catch (Exception) { }
                });
                reader.IsBackground = true;
                reader.Start();
            }
            float waitUntil = -1f;
            while (!Engine.QuitRequested)
            {
                string line;
                while (Time.time >= waitUntil && !Engine.QuitRequested && queue.TryDequeue(out line))
                {
                    List<string> words = Split(line);
                    if (words.Count == 2 && words[0] == "wait")
                    {
                        float seconds;
                        if (float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) waitUntil = Time.time + seconds;
                        else Execute(line);
                    }
                    else Execute(line);
                }
                if (!Engine.QuitRequested) PacedFrame();
            }
        }

        static void PacedFrame()
        {
            if (s_GameStart < 0f || Time.time < s_GameStart) { s_GameStart = Time.time; s_Clock.Restart(); }
            Engine.Frame();
            double ahead = (Time.time - s_GameStart) - s_Clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }

        static string Run(string commandLine)
        {
            List<string> words = Split(commandLine ?? "");
            if (words.Count == 0) return "";
            switch (words[0])
            {
                case "click":
                {
                    if (words.Count != 2) return "error: usage: click PATH";
                    GameObject go = FindActive(words[1]);
                    // NGUI's own tap when the UI toolkit is there (it honours its raycast shields).
                    MethodInfo tap = Engine.FindType("UICamera")?.GetMethod("Click", new[] { typeof(GameObject) });
                    if (tap != null) return (bool)tap.Invoke(null, new object[] { go }) ? "" : "error: the click is blocked at " + words[1];
                    go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
                    go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
                    go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                    return "";
                }
                case "hold":
                {
                    float seconds;
                    if (words.Count != 3 || !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "error: usage: hold PATH SECONDS";
                    GameObject go = FindActive(words[1]);
                    MethodInfo notify = Engine.FindType("UICamera")?.GetMethod("Notify", new[] { typeof(GameObject), typeof(string), typeof(object) });
                    foreach (bool pressed in new[] { true, false })
                    {
                        if (notify != null) notify.Invoke(null, new object[] { go, "OnPress", pressed });
                        else go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
                        float end = Time.time + seconds;
                        while (pressed && Time.time < end && !Engine.QuitRequested) PacedFrame();
                    }
                    return "";
                }
                case "type":
                {
                    if (words.Count < 2) return "error: usage: type PATH TEXT";
                    GameObject go = FindActive(words[1]);
                    Component input = Find(go, "UIInput");
                    if (input == null) return "error: no UIInput at " + words[1];
                    SetMember(input, "text", TextAfterPath(commandLine));
                    return "";
                }
                case "key":
                {
                    KeyCode key;
                    if (words.Count != 2 || !Enum.TryParse(words[1], true, out key)) return "error: usage: key NAME (a KeyCode)";
                    Input.PressKey(key);
                    PacedFrame();
                    return "";
                }
                case "wait":
                {
                    float seconds;
                    if (words.Count != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "error: usage: wait SECONDS";
                    float end = Time.time + seconds;
                    while (Time.time < end && !Engine.QuitRequested) PacedFrame();
                    return "";
                }
                case "show":
                    return Show();
                case "quit":
                    Engine.QuitRequested = true;
                    return "";
                default:
                    return "error: unknown command " + words[0] + " (click, hold, type, key, wait, show, quit)";
            }
        }

        /// <summary>The words of a line; a word in double quotes may hold spaces.</summary>
        static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool quoted = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; if (word == null) word = new StringBuilder(); continue; }
                if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (word != null) { words.Add(word.ToString()); word = null; }
                    continue;
                }
                if (word == null) word = new StringBuilder();
                word.Append(c);
            }
            if (word != null) words.Add(word.ToString());
            return words;
        }

        /// <summary>The rest of `type PATH TEXT` after PATH, as written (one separating space dropped).</summary>
        static string TextAfterPath(string line)
        {
            string rest = line.TrimStart().Substring("type".Length).TrimStart();
            int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) + 1 : rest.IndexOfAny(new[] { ' ', '\t' });
            if (end <= 0 || end >= rest.Length) return "";
            return rest.Substring(end + 1);
        }

        static GameObject FindActive(string path)
        {
            string trimmed = path.Trim('/');
            int slash = trimmed.IndexOf('/');
            string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
            string rest = slash < 0 ? "" : trimmed.Substring(slash + 1);
            GameObject inactive = null;
            foreach (GameObject root in Engine.Roots())
            {
                if (root.name != rootName) continue;
                Transform t = rest.Length == 0 ? root.transform : root.transform.Find(rest);
                if (t == null) continue;
                if (t.gameObject.activeInHierarchy) return t.gameObject;
                inactive = t.gameObject;
            }
            throw new InvalidOperationException((inactive != null ? "not active: " : "no object at ") + path);
        }

        /// <summary>The object's first component whose class, or a base class, has that name.</summary>
        static Component Find(GameObject go, string typeName)
        {
            foreach (Component c in go.m_Components)
                if (!c.m_Destroyed && Is(c.GetType(), typeName)) return c;
            return null;
        }
        static bool Is(Type type, string typeName)
        {
            for (Type t = type; t != null; t = t.BaseType) if (t.Name == typeName) return true;
            return false;
        }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static object GetMember(object target, string name)
        {
            PropertyInfo p = target.GetType().GetProperty(name, AnyInstance);
            if (p != null && p.CanRead) return p.GetValue(target);
            FieldInfo f = target.GetType().GetField(name, AnyInstance);
            return f == null ? null : f.GetValue(target);
        }
        static void SetMember(object target, string name, object value)
        {
            PropertyInfo p = target.GetType().GetProperty(name, AnyInstance);
            if (p != null && p.CanWrite) { p.SetValue(target, value); return; }
            FieldInfo f = target.GetType().GetField(name, AnyInstance);
            if (f == null) throw new InvalidOperationException(target.GetType().Name + " has no " + name);
            f.SetValue(target, value);
        }

        static readonly string[][] s_Shown =
        {
            new[] { "UIInput", "text" }, new[] { "UICheckbox", "isChecked" }, new[] { "UISlider", "sliderValue" },
            new[] { "UILabel", "processedText" }, new[] { "UISprite", "spriteName" },
        };

        static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in Engine.AllObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                {
                    if (c.m_Destroyed || (c is Behaviour b && !b.enabled)) continue;
                    foreach (string[] shown in s_Shown)
                    {
                        if (!Is(c.GetType(), shown[0])) continue;
                        object value = GetMember(c, shown[1]);
                        if (sb.Length > 0) sb.AppendLine();
                        sb.Append(PathOf(go.transform)).Append(" (").Append(shown[0]).Append(") ")
                          .Append(value is float f ? f.ToString(CultureInfo.InvariantCulture) : value);
                        break;
                    }
                }
            }
            return sb.ToString();
        }

        static string PathOf(Transform t)
        {
            string path = t.name;
            for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
            return path;
        }

        internal static void Reset() { s_GameStart = -1f; }
    }
}
