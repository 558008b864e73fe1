// Stand-in for Unity's PlayerPrefs: values kept in Application.DataRoot/PlayerPrefs.txt, one
// `key<TAB>value` line each, written on every change.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Reloads only when Application.DataRoot names another file, and rewrites that file whole
    /// after each change, unlike Unity, which writes its preferences on PlayerPrefs.Save or when
    /// the application quits.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> s_Values = new Dictionary<string, string>();
        static string s_LoadedFrom;

        static string FilePath { get { return Path.Combine(Application.DataRoot, "PlayerPrefs.txt"); } }

        static void Load()
        {
            string path = FilePath;
            if (path == s_LoadedFrom) return;
            s_LoadedFrom = path;
            s_Values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) s_Values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }
        static void Write()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in s_Values) lines.Add(pair.Key + "\t" + pair.Value);
            Directory.CreateDirectory(Path.GetDirectoryName(s_LoadedFrom));
            File.WriteAllLines(s_LoadedFrom, lines);
        }

        internal static void Reset() { s_LoadedFrom = null; }

        public static bool HasKey(string key) { Load(); return s_Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Load(); s_Values[key] = value.ToString(); Write(); }
        public static void DeleteKey(string key) { Load(); if (s_Values.Remove(key)) Write(); }
    }
}
