// The prefab loader: reads a prefab FILE under data/ into a template GameObject tree (a prefab, not in the
// scene, that Object.Instantiate copies).
//
// The file format (plain text, UTF-8, one statement per line; blank lines and lines starting with # are
// skipped):
//   PATH: Comp1 Comp2 ...   makes the object at PATH (and any missing parents) and adds the components,
//                           named by class name (the game's, NGUI's or UnityEngine's). PATH is a path as
//                           Transform.Find takes it, from the root; `.` is the root itself ("." or ".:").
//   PATH.member = VALUE     sets a field or property of the first component at PATH that has it; the root
//                           is written `.member`. `PATH.Comp.member` picks the component by class name.
//                           `member[i]` sets element i of an array or list field (grown as needed).
//                           VALUE is the rest of the line, trimmed: text for a string, a number, true or
//                           false, an enum's name, `x,y[,z[,w]]` for a vector or color; for a field of a
//                           GameObject or Component type, `@PATH` refers to the object at PATH in the
//                           file (`@.` the root), taking its component of the field's type; `null`
//                           leaves it null. For a field of an art type (an Animation's clip), a name
//                           gives a blank one of that name (`HeartBeat.clip = heartbeat`).
//                           The object's own settings: `PATH.active = false`, `PATH.tag = T`, `PATH.layer = N`.
// The root is named after the asset. Object names in a file can't contain '.', ':', '=' or '/'.
// Each serialized field (public or [SerializeField], not static) of a GameObject or Component type that
// the file leaves unset, on a component that the file names, is filled with the child named after the
// field (made blank when the file doesn't have it) holding that component; those children's own fields are
// left unset (one level), and so are fields of the component's own class (such as NGUI's replacement
// atlas or font), which would point a prefab at a blank copy of itself. Serialized strings, arrays and
// lists left null start out empty, as in Unity.
// Example (data/ttxw/Data/Prefabs/PanelReward.unity3d):
//   .: PanelRewardView
//   Panel/Title: UILabel
//   Panel/Title.text = Reward
//   .m_Title = @Panel/Title
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Reads the prefab file at path into a template named name; null when there is no file.</summary>
        public static GameObject Load(string path, string name)
        {
            if (!File.Exists(path)) return null;
            return Parse(File.ReadAllText(path), name, path);
        }

        public static GameObject Parse(string text, string name, string source)
        {
            GameObject root = new GameObject(name, true);
            List<Component> named = new List<Component>();
            HashSet<string> set = new HashSet<string>();
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                try
                {
                    int eq = line.IndexOf('=');
                    int colon = line.IndexOf(':');
                    if (colon >= 0 && (eq < 0 || colon < eq)) AddComponents(root, line.Substring(0, colon).Trim(), line.Substring(colon + 1), named);
                    else if (eq > 0) SetMember(root, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim(), named, set);
                    else throw new FormatException("expected `PATH: Components` or `PATH.member = value`");
                }
                catch (Exception e)
                {
                    Debug.LogError(source + ":" + (i + 1) + ": " + e.Message);
                }
            }
            foreach (Component c in named) FillFields(c, set);
            return root;
        }

        static GameObject Ensure(GameObject root, string path)
        {
            GameObject go = root;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0 || part == ".") continue;
                Transform next = go.transform.Find(part);
                if (next == null)
                {
                    GameObject child = new GameObject(part, true);
                    child.transform.SetParentQuiet(go.transform);
                    next = child.transform;
                }
                go = next.gameObject;
            }
            return go;
        }

        static void AddComponents(GameObject root, string path, string names, List<Component> named)
        {
            GameObject go = Ensure(root, path);
            foreach (string n in names.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Type t = Engine.FindType(n);
                if (t == null || !typeof(Component).IsAssignableFrom(t)) throw new FormatException("no component class " + n);
                Component c = go.GetComponent(t);
                if (c == null || c.GetType() != t) c = go.AddComponent(t);
                if (!named.Contains(c)) named.Add(c);
            }
        }

        static void SetMember(GameObject root, string target, string value, List<Component> named, HashSet<string> set)
        {
            int slash = target.LastIndexOf('/');
            int dot = target.IndexOf('.', slash + 1);
            if (dot < 0) throw new FormatException("expected PATH.member");
            string path = target.Substring(0, dot);
            string member = target.Substring(dot + 1);
            GameObject go = Ensure(root, path);
            int index = -1;
            int bracket = member.IndexOf('[');
            if (bracket > 0)
            {
                index = int.Parse(member.Substring(bracket + 1).TrimEnd(']'), CultureInfo.InvariantCulture);
                member = member.Substring(0, bracket);
            }
            Component only = null;
            int compDot = member.IndexOf('.');
            if (compDot > 0)
            {
                Type ct = Engine.FindType(member.Substring(0, compDot));
                only = ct == null ? null : go.GetComponent(ct);
                if (only == null) throw new FormatException("no component " + member.Substring(0, compDot) + " at " + path);
                member = member.Substring(compDot + 1);
            }
            else if (index < 0 && member == "active") { go.m_ActiveSelf = bool.Parse(value); return; }
            else if (index < 0 && member == "tag") { go.tag = value; return; }
            else if (index < 0 && member == "layer") { go.layer = int.Parse(value, CultureInfo.InvariantCulture); return; }

            foreach (Component c in only != null ? new[] { only } : go.m_Components.ToArray())
            {
                FieldInfo f = FindField(c.GetType(), member);
                PropertyInfo p = f == null ? c.GetType().GetProperty(member, AnyInstance) : null;
                if (f == null && (p == null || !p.CanWrite)) continue;
                Type type = f != null ? f.FieldType : p.PropertyType;
                if (index >= 0)
                {
                    object list = f != null ? f.GetValue(c) : p.GetValue(c);
                    object grown = SetElement(list, type, index, root, value);
                    if (f != null) f.SetValue(c, grown); else p.SetValue(c, grown);
                }
                else
                {
                    object v = Convert(value, type, root);
                    if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
                }
                if (!named.Contains(c)) named.Add(c);
                set.Add(c.GetInstanceID() + "." + member);
                return;
            }
            throw new FormatException("no member " + member + " at " + (path.Length == 0 ? "." : path));
        }

        static FieldInfo FindField(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, AnyInstance | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        static object SetElement(object list, Type type, int index, GameObject root, string value)
        {
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                Array a = list as Array ?? Array.CreateInstance(et, 0);
                if (index >= a.Length)
                {
                    Array n = Array.CreateInstance(et, index + 1);
                    Array.Copy(a, n, a.Length);
                    if (et == typeof(string)) for (int i = a.Length; i < n.Length; i++) n.SetValue("", i);
                    a = n;
                }
                a.SetValue(Convert(value, et, root), index);
                return a;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                Type et = type.GetGenericArguments()[0];
                IList l = (IList)(list ?? Activator.CreateInstance(type));
                while (l.Count <= index) l.Add(et.IsValueType ? Activator.CreateInstance(et) : et == typeof(string) ? "" : null);
                l[index] = Convert(value, et, root);
                return l;
            }
            throw new FormatException("not an array or list");
        }

        static object Convert(string value, Type type, GameObject root)
        {
            if (type == typeof(string)) return value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value == "null") return null;
                if (!value.StartsWith("@") && Resources.IsArt(type)) return Asset.Placeholder(value, type);
                if (!value.StartsWith("@")) throw new FormatException("a reference is written @PATH");
                string path = value.Substring(1).Trim();
                Transform t = path == "." || path.Length == 0 ? root.transform : root.transform.Find(path);
                if (t == null) throw new FormatException("no object at " + path);
                if (type == typeof(GameObject)) return t.gameObject;
                Component c = t.gameObject.GetComponent(type);
                if (c == null) throw new FormatException("no " + type.Name + " at " + path);
                return c;
            }
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color))
            {
                string[] parts = value.Split(',');
                float[] f = new float[4];
                for (int i = 0; i < parts.Length && i < 4; i++) f[i] = float.Parse(parts[i].Trim(), CultureInfo.InvariantCulture);
                if (type == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (type == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (type == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
                return new Color(f[0], f[1], f[2], parts.Length > 3 ? f[3] : 1f);
            }
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Fills the unset GameObject and Component fields of c with children named after them.</summary>
        static void FillFields(Component c, HashSet<string> set)
        {
            GameObject go = c.gameObject;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // The stand-in libraries' own fields (NGUI's target, eventReceiver, radioButtonRoot...)
                // mean "this object" or "none" when left null, so only the game's fields are filled.
                string assembly = t.Assembly.GetName().Name;
                if (assembly == "NGUI" || assembly == "UnityEngine") continue;
                foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
                {
                    if (!Engine.IsSerialized(f)) continue;
                    Type ft = f.FieldType;
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                    if ((Object)f.GetValue(c) != null || set.Contains(c.GetInstanceID() + "." + f.Name) || ft.IsAssignableFrom(c.GetType())) continue;
                    Transform existing = go.transform.Find(f.Name);
                    GameObject child;
                    if (existing != null && existing.parent == go.transform) child = existing.gameObject;
                    else
                    {
                        child = new GameObject(f.Name, true);
                        child.transform.SetParentQuiet(go.transform);
                    }
                    if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
                    Component value = child.GetComponent(ft);
                    if (value == null)
                    {
                        if (ft.IsAbstract || ft == typeof(Component) || ft == typeof(Behaviour) || ft == typeof(MonoBehaviour)) continue;
                        value = child.AddComponent(ft);
                    }
                    f.SetValue(c, value);
                }
            }
        }
    }
}
