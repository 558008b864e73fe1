// Stand-in for the Unity player loop: the scene's root objects, the behaviour lifecycle (found by method
// name, as Unity does), coroutines, Invoke, deferred Destroy and Instantiate's copy of an object tree.
// Engine.Frame() runs one frame; a host calls it in a loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Roots = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>Seconds each frame advances Time by.</summary>
        public static float FrameStep = 1f / 30f;
        /// <summary>Run between frames by a host (the console device reads its commands there).</summary>
        public static event Action BetweenFrames;
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }

        class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        internal static void AddRoot(GameObject go) { if (!s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
        public static GameObject[] Roots() { return s_Roots.Where(g => !g.m_Destroyed).ToArray(); }
        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject r in Roots()) foreach (GameObject g in Walk(r)) yield return g;
        }
        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform t in go.transform.m_Children.ToArray()) foreach (GameObject g in Walk(t.gameObject)) yield return g;
        }

        /// <summary>Resets the whole scene (used by hosts and tests that start over).</summary>
        public static void Reset()
        {
            foreach (GameObject r in Roots()) DestroyNow(r);
            s_Roots.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroys.Clear();
            QuitRequested = false;
            FrameCount = 0;
            Time.Reset();
            Application.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Input.Reset();
            ConsoleDevice.Reset();
        }

        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_Types)
            {
                Type t;
                if (s_Types.TryGetValue(name, out t)) return t;
                t = SearchTypes(name);
                if (t == null && LoadReferencedAssemblies()) t = SearchTypes(name);
                if (t != null) s_Types[name] = t;
                return t;
            }
        }
        static Type SearchTypes(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                Type t = types.FirstOrDefault(x => x.FullName == name) ?? types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                if (t != null) return t;
            }
            return null;
        }
        /// <summary>Loads the not yet loaded assemblies that loaded ones reference (the game's, NGUI's); true if any.</summary>
        static bool LoadReferencedAssemblies()
        {
            bool any = false;
            HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
            Queue<Assembly> todo = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (todo.Count > 0)
            {
                foreach (AssemblyName r in todo.Dequeue().GetReferencedAssemblies())
                {
                    if (loaded.Contains(r.Name) || r.Name.StartsWith("System") || r.Name.StartsWith("Microsoft") || r.Name == "netstandard" || r.Name == "mscorlib") continue;
                    loaded.Add(r.Name);
                    try { todo.Enqueue(Assembly.Load(r)); any = true; } catch (Exception) { }
                }
            }
            return any;
        }

        /// <summary>The method Unity would call for a message: the most derived one of that name.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            lock (s_Methods)
            {
                MethodInfo found;
                if (s_Methods.TryGetValue(key, out found)) return found;
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition)
                        ?? (argCount == 0 ? null : t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == 0));
                    if (found != null) break;
                }
                s_Methods[key] = found;
                return found;
            }
        }

        static object Call(Component c, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(c.GetType(), name, withArg ? 1 : 0);
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            try { return m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }
        static void Message(MonoBehaviour b, string name)
        {
            object r = Call(b, name, null, false);
            if (r is IEnumerator e) StartCoroutine(b, e, null);
        }

        /// <summary>SendMessage: calls the method on every behaviour of the object; true when one had it.</summary>
        internal static bool SendToObject(GameObject go, string methodName, object value)
        {
            bool any = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b.m_Destroyed) continue;
                MethodInfo m = FindMethod(b.GetType(), methodName, 1);
                // As Unity: a method whose parameter can't take the value gives way to one without.
                if (m != null && m.GetParameters().Length == 1 && value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)) m = null;
                m = m ?? FindMethod(b.GetType(), methodName, 0);
                if (m == null) continue;
                any = true;
                object r;
                try { r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); continue; }
                if (r is IEnumerator e2) StartCoroutine(b, e2, null);
            }
            return any;
        }

        internal static void ComponentAdded(Component c)
        {
            foreach (RequireComponent rc in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                if (rc.m_Type0 != null && c.gameObject.GetComponent(rc.m_Type0) == null && !rc.m_Type0.IsAbstract) c.gameObject.AddComponent(rc.m_Type0);
            InitSerialized(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && c.gameObject.activeInHierarchy) Wake(b);
        }
        /// <summary>
        /// As Unity's serializer does for a new component: serialized strings, arrays and lists left null
        /// start out empty, and fields of a [Serializable] class get a new instance.
        /// </summary>
        static void InitSerialized(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (!IsSerialized(f) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    try
                    {
                        if (ft == typeof(string)) f.SetValue(c, "");
                        else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                        else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                        else if (ft.IsClass && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
                            && ft.IsDefined(typeof(SerializableAttribute), false) && ft.GetConstructor(Type.EmptyTypes) != null)
                            f.SetValue(c, Activator.CreateInstance(ft));
                    }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
        }
        static void Wake(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Message(b, "Awake");
            }
            if (b.enabled && !b.m_Destroyed && b.gameObject.activeInHierarchy) Message(b, "OnEnable");
        }
        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (GameObject g in Walk(go).ToArray())
            {
                if (g != go && !g.m_ActiveSelf) continue;
                foreach (MonoBehaviour b in g.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (b.m_Destroyed) continue;
                    if (active) Wake(b);
                    else if (b.m_Awoken && b.enabled) { Message(b, "OnDisable"); StopCoroutines(b, x => true); }
                }
            }
        }
        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null) return;
            if (enabled) Wake(m);
            else if (m.m_Awoken) Message(m, "OnDisable");
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj is GameObject && s_Dying.Contains((GameObject)obj)) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                // The whole hierarchy gets OnDisable and OnDestroy first, children first, and stays alive
                // (not == null, as in Unity) until all of them ran; then it is marked destroyed.
                SendDestroyMessages(go);
                Transform p = go.transform.parent;
                if (p != null) p.m_Children.Remove(go.transform);
                s_Roots.Remove(go);
                MarkDestroyed(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                // Destroying a Transform destroys its whole GameObject in this stub, whereas Unity
                // refuses to destroy a Transform component and logs an error asking for the
                // GameObject to be destroyed instead.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                MonoBehaviour b = comp as MonoBehaviour;
                if (b != null && b.gameObject.activeInHierarchy && b.m_Awoken && b.enabled) Message(b, "OnDisable");
                if (b != null && b.m_Awoken) Message(b, "OnDestroy");
                if (b != null) StopCoroutines(b, x => true);
                comp.gameObject.m_Components.Remove(comp);
                comp.OnDestroyObject();
                return;
            }
            obj.OnDestroyObject();
        }

        // The objects between their OnDestroy and their mark, which a second Destroy leaves alone.
        static readonly HashSet<GameObject> s_Dying = new HashSet<GameObject>();
        static void SendDestroyMessages(GameObject go)
        {
            s_Dying.Add(go);
            foreach (Transform child in go.transform.m_Children.ToArray()) SendDestroyMessages(child.gameObject);
            bool wasActive = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && wasActive && b.m_Awoken && b.enabled) Message(b, "OnDisable");
                if (b != null && b.m_Awoken) Message(b, "OnDestroy");
                if (b != null) StopCoroutines(b, x => true);
            }
        }
        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.m_Components.ToArray()) c.OnDestroyObject();
            go.OnDestroyObject();
            s_Dying.Remove(go);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            if (routine == null) { co.m_Done = true; return co; }
            co.m_Stack.Push(routine);
            Step(co);
            if (!co.m_Done) s_Coroutines.Add(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner && which(c)) { c.m_Done = true; s_Coroutines.Remove(c); }
        }
        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Waiting;
            if (w == null) return !endOfFrame;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_WakeTime;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            return true;
        }
        static void Step(Coroutine co)
        {
            while (co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (!more) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Waiting = y;
                if (y is WaitForSeconds ws) co.m_WakeTime = Time.time + ws.m_Seconds;
                return;
            }
            co.m_Done = true;
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) { s_Coroutines.Remove(co); continue; }
                MonoBehaviour o = co.m_Owner;
                if (o == null || !o.gameObject.activeInHierarchy) continue;
                if (!Ready(co, endOfFrame)) continue;
                co.m_Waiting = null;
                Step(co);
                if (co.m_Done) s_Coroutines.Remove(co);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry i in s_Invokes.ToArray())
            {
                if (i.owner == null) { s_Invokes.Remove(i); continue; }
                if (Time.time < i.time || !i.owner.isActiveAndEnabled && i.repeat < 0 && !i.owner.gameObject.activeInHierarchy) continue;
                if (i.repeat >= 0) i.time += Math.Max(i.repeat, FrameStep); else s_Invokes.Remove(i);
                Message(i.owner, i.method);
            }
        }

        // ---- the frame ----
        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in AllObjects().ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.m_Components)
                        if (c is MonoBehaviour b && b.enabled && !b.m_Destroyed) list.Add(b);
            return list;
        }

        /// <summary>
        /// Unlike Unity's player loop, a frame here has no FixedUpdate, physics or rendering step:
        /// after the host hook, the time step and pending loads, it runs Start, Update, Invoke
        /// calls, coroutines, LateUpdate, end-of-frame coroutines and then the due Destroy calls,
        /// in that order.
        /// </summary>
        public static void Frame()
        {
            BetweenFrames?.Invoke();
            Time.Advance(FrameStep);
            FrameCount++;
            Application.RunPendingLoads();
            List<MonoBehaviour> live = LiveBehaviours();
            foreach (MonoBehaviour b in live)
                if (!b.m_Started && !b.m_Destroyed && b.isActiveAndEnabled) { b.m_Started = true; Message(b, "Start"); }
            foreach (MonoBehaviour b in live) if (!b.m_Destroyed && b.isActiveAndEnabled) Message(b, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (MonoBehaviour b in LiveBehaviours()) if (b.m_Started) Message(b, "LateUpdate");
            RunCoroutines(true);
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
                if (Time.time >= d.Value) { s_Destroys.Remove(d); DestroyNow(d.Key); }
        }

        /// <summary>Runs frames until the condition holds or the seconds of game time run out.</summary>
        public static bool RunUntil(Func<bool> done, float seconds)
        {
            float end = Time.time + seconds;
            while (Time.time < end && !QuitRequested)
            {
                if (done != null && done()) return true;
                Frame();
            }
            return done != null && done();
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            // An original that is neither a GameObject nor a Component comes back itself,
            // uncopied, while Unity's Instantiate returns a new copy of any Object, a
            // ScriptableObject for example.
            if (src == null) return original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.localPosition;
            if (parent != null) copy.transform.SetParent(parent, false);
            else AddRoot(copy);
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return original is Component ? map[original] : copy;
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name, true);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            map[src] = dst;
            Transform st = src.transform, dt = dst.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_GameObject = dst;
                dst.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cc = CopyTree(child.gameObject, map);
                cc.transform.SetParentQuiet(dt);
            }
            dst.m_IsPrefab = false;
            return dst;
        }
        internal static bool IsSerialized(FieldInfo f)
        {
            // Any public or [SerializeField] field counts here whatever its type, so a Dictionary
            // field is copied to the clone, while Unity does not serialize a Dictionary and leaves
            // the clone with its own initial value.
            if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour sb) ((Behaviour)dst).enabled = sb.enabled;
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                    if (IsSerialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }
        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map));
                return n;
            }
            // A plain class instance, a [Serializable] one included, is returned as is, so the
            // clone shares it with the original, while Unity's Instantiate gives the clone its own
            // deep copy of serializable class fields.
            return v;
        }
    }
}
