// Stand-ins for Unity's assets: Resources, asset bundles and the art objects (textures, materials,
// shaders, text). Art is a blank placeholder named after the asset; prefabs are read from prefab files
// (PrefabFile.cs has the format). Where things are under data/ (Application.DataRoot):
//   Resources.LoadAssetAtPath("Assets/X/Y.ext")  ->  DataRoot/X/Y.ext
//   Resources.Load("X/Y")                        ->  DataRoot/Resources/X/Y.prefab (text assets: X/Y.txt or .bytes)
//   an asset bundle (WWW.assetBundle)            ->  the file at the WWW's URL or path, e.g.
//                                                    file:///DataRoot/ttxw/Data/Prefabs/PanelReward.unity3d
// A bundle file holds the bundle's one asset: a prefab file for a GameObject or a component (the root's
// component of the asked type, added when the file names none), the text for a TextAsset; for art its
// content is not read. A missing prefab file gives null; missing art gives a placeholder, and so does a
// missing bundle on an art path (ArtFolders): a blank GameObject named after it (a sound: a blank clip).
// A loaded animation clip (a motion) lasts one second, as a real clip plays for its length.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string file = Application.DataRoot + "/Resources/" + path;
            if (type == typeof(TextAsset) && !File.Exists(file + ".txt") && File.Exists(file + ".bytes")) return Cached(file + ".bytes", type);
            return Cached(type == typeof(TextAsset) ? file + ".txt" : IsArt(type) ? file : file + ".prefab", type);
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            string rest = assetPath.StartsWith("Assets/") ? assetPath.Substring("Assets/".Length) : assetPath;
            return Cached(Application.DataRoot + "/" + rest, type);
        }
        public static T LoadAssetAtPath<T>(string assetPath) where T : Object { return (T)LoadAssetAtPath(assetPath, typeof(T)); }

        public static AsyncOperation UnloadUnusedAssets()
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(s_Cache))
                if (pair.Value == null) s_Cache.Remove(pair.Key);
            return new AsyncOperation { isDone = true };
        }

        internal static void Reset() { s_Cache.Clear(); }

        static Object Cached(string file, Type type)
        {
            string key = file + "|" + type.FullName;
            Object found;
            if (s_Cache.TryGetValue(key, out found) && found != null) return found;
            found = Asset.Read(file, Path.GetFileNameWithoutExtension(file), type);
            if (found != null) s_Cache[key] = found;
            return found;
        }

        internal static bool IsArt(Type type)
        {
            return type != typeof(Object) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type);
        }
    }

    /// <summary>Makes an asset of a type from a file: a prefab, a text or a placeholder.</summary>
    internal static class Asset
    {
        /// <summary>The game's folders (and bundles) of art that it loads as prefabs: effects, 3D scenes,
        /// motions, avatar parts, the dance's ready-go effect and note ball; and its sound effects (clips).</summary>
        static readonly string[] ArtFolders = { "EffectPrefab", "Scene3D", "Motion", "AvatarPart", "ReadyGo", "Tradition (Dark_Ball).unity3d", "SoundEffect" };

        /// <summary>Whether path lies on an art path: one of its folders or its file is in ArtFolders.</summary>
        public static bool IsArtPath(string path)
        {
            return Array.Exists(path.Replace('\\', '/').Split('/'), part => Array.IndexOf(ArtFolders, part) >= 0);
        }

        /// <summary>The asset named name of the type from the file; null for a prefab whose file is missing.</summary>
        public static Object Read(string file, string name, Type type)
        {
            if (type == null) type = typeof(Object);
            if (type == typeof(TextAsset))
            {
                TextAsset text = new TextAsset();
                text.name = name;
                if (File.Exists(file)) text.m_Bytes = File.ReadAllBytes(file);
                return text;
            }
            if (Resources.IsArt(type)) return Placeholder(name, type);
            GameObject root = PrefabFile.Load(file, name);
            return Typed(root, type);
        }

        public static Object Typed(GameObject root, Type type)
        {
            if (root == null || type == typeof(Object) || type == typeof(GameObject)) return root;
            if (type == typeof(Transform)) return root.transform;
            Component c = root.GetComponent(type);
            if (c == null && !type.IsAbstract) c = root.AddComponent(type);
            return c;
        }

        /// <summary>Seconds a loaded animation clip (a motion) lasts: its keys are art, not read.</summary>
        public const float ClipLength = 1f;

        public static Object Placeholder(string name, Type type)
        {
            Object o = type.IsAbstract ? new Object() : (Object)Activator.CreateInstance(type, true);
            o.name = name;
            if (o is AnimationClip clip) clip.length = ClipLength;
            return o;
        }
    }

    /// <summary>A bundle read from one file (see the top of this file).</summary>
    public partial class AssetBundle : Object
    {
        readonly string m_Path;
        readonly byte[] m_Bytes;
        readonly List<Object> m_Loaded = new List<Object>();
        GameObject m_Root;

        internal AssetBundle(string path, byte[] bytes)
        {
            m_Path = path;
            m_Bytes = bytes;
            name = Path.GetFileNameWithoutExtension(path);
        }

        GameObject Root()
        {
            if (m_Root == null)
            {
                m_Root = PrefabFile.Parse(Text(), name, m_Path);
                m_Loaded.Add(m_Root);
            }
            return m_Root;
        }
        string Text() { return WWW.Decode(m_Bytes); }

        public Object mainAsset { get { return Root(); } }

        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            if (type == null) type = typeof(Object);
            if (type == typeof(TextAsset))
            {
                TextAsset text = new TextAsset { m_Bytes = m_Bytes };
                text.name = name;
                m_Loaded.Add(text);
                return text;
            }
            if (Resources.IsArt(type))
            {
                Object art = Asset.Placeholder(name, type);
                m_Loaded.Add(art);
                return art;
            }
            return Asset.Typed(Root(), type);
        }
        public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type), isDone = true }; }
        public Object[] LoadAll() { return new Object[] { Root() }; }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object o in m_Loaded) Engine.DestroyNow(o);
            m_Loaded.Clear();
            m_Root = null;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public partial class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public string text { get { return WWW.Decode(m_Bytes); } }
        public byte[] bytes { get { return m_Bytes; } }
    }
}
