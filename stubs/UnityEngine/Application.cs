// Stand-in for Unity's Application: data paths under data/, scenes loaded by name, the platform.
// Data paths: all point into Application.DataRoot (stand-in API), which defaults to the env var
// GAME_DATA_PATH if set, else the nearest folder named `data` found walking up from the current
// directory, else from AppContext.BaseDirectory; a host or test may set it.
//   persistentDataPath = dataPath = DataRoot, streamingAssetsPath = DataRoot/StreamingAssets,
//   temporaryCachePath = DataRoot/cache.
// Scenes: LoadLevel / LoadLevelAsync take effect at the start of the next frame: the roots not kept by
// DontDestroyOnLoad are destroyed and the scene named N is one new root GameObject named N holding the
// game's MonoBehaviour class named N, when there is one. Scenes are not files, but a scene's view may be:
// when DataRoot/Scenes/N.prefab exists (the prefab file format, PrefabFile.cs), the root is made from it,
// with class N on the root, as a prefab is (unset serialized fields get blank children named after them).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        static string s_DataRoot;
        static readonly List<KeyValuePair<string, AsyncOperation>> s_PendingLoads = new List<KeyValuePair<string, AsyncOperation>>();
        static readonly List<string> s_LevelNames = new List<string>();

        /// <summary>The folder the data paths point into (stand-in API). Settable; see the top of this file.</summary>
        public static string DataRoot
        {
            get { if (s_DataRoot == null) s_DataRoot = DefaultDataRoot(); return s_DataRoot; }
            set { s_DataRoot = value == null ? null : Path.GetFullPath(value).TrimEnd('/', '\\'); }
        }
        static string DefaultDataRoot()
        {
            string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env).TrimEnd('/', '\\');
            return FindDataUp(Directory.GetCurrentDirectory()) ?? FindDataUp(AppContext.BaseDirectory)
                ?? Path.Combine(Directory.GetCurrentDirectory(), "data");
        }
        static string FindDataUp(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                string candidate = Path.Combine(d.FullName, "data");
                if (Directory.Exists(candidate)) return candidate;
            }
            return null;
        }

        public static string persistentDataPath { get { return DataRoot; } }
        public static string dataPath { get { return DataRoot; } }
        public static string streamingAssetsPath { get { return DataRoot + "/StreamingAssets"; } }
        public static string temporaryCachePath { get { return DataRoot + "/cache"; } }

        /// <summary>Android: the game's code is written for it (back key, Java calls that here do nothing).</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void Quit() { Engine.QuitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void CaptureScreenshot(string filename) { }

        public static string loadedLevelName { get; private set; } = "";
        public static int loadedLevel { get; private set; }

        public static void LoadLevel(string name) { LoadLevelAsync(name); }
        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            s_PendingLoads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        internal static void RunPendingLoads()
        {
            if (s_PendingLoads.Count == 0) return;
            KeyValuePair<string, AsyncOperation>[] loads = s_PendingLoads.ToArray();
            s_PendingLoads.Clear();
            foreach (KeyValuePair<string, AsyncOperation> load in loads)
            {
                LoadNow(load.Key);
                load.Value.isDone = true;
            }
        }
        static void LoadNow(string name)
        {
            foreach (GameObject root in Engine.Roots())
                if (!root.m_DontDestroy) Engine.DestroyNow(root);
            if (!s_LevelNames.Contains(name)) s_LevelNames.Add(name);
            loadedLevelName = name;
            loadedLevel = s_LevelNames.IndexOf(name);
            Time.LevelLoaded();
            Type type = Engine.FindType(name);
            bool hasClass = type != null && typeof(MonoBehaviour).IsAssignableFrom(type) && !type.IsAbstract;
            string view = DataRoot + "/Scenes/" + name + ".prefab";
            if (File.Exists(view))
            {
                GameObject template = PrefabFile.Parse((hasClass ? ".: " + name + "\n" : "") + File.ReadAllText(view), name, view);
                Engine.Clone(template, null).name = name;
                return;
            }
            GameObject scene = new GameObject(name);
            if (hasClass) scene.AddComponent(type);
        }

        internal static void Reset()
        {
            s_PendingLoads.Clear();
            s_LevelNames.Clear();
            loadedLevelName = "";
            loadedLevel = 0;
        }
    }
}
