/*
 * On start, recursively collects the files under searchPath, keeps only those whose text after the
 * last dot equals extension when one is set, and logs each kept file that has a line containing
 * keyWord. Files are gathered depth-first: a directory's own files come first, then each
 * subdirectory's results are appended by array merging. The keyword check opens each candidate
 * file and reads it line by line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class FindTextInAssets : MonoBehaviour
{

    public string searchPath;
    public string extension;
    public string keyWord;
    public GameObject obj;

    // Use this for initialization
    void Start()
    {
        List<string> p = this.FindText(keyWord, extension, searchPath);
        for (int i = 0; i < p.Count; i++)
        {
            Debug.Log(p[i]);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private List<string> FindText(string keyWord, string extension, string path)
    {
        // The search starts from the searchPath field.
        string[] allPaths = GetAllFilesInPath(searchPath, extension);
        List<string> ListPath = new List<string>();
        for (int i = 0; i < allPaths.Length; i++)
        {
            if (ContainsKeyWord(allPaths[i], keyWord))
            {
                ListPath.Add(allPaths[i]);
            }
        }
        return ListPath;
    }

    private string[] GetAllFilesInPath(string path, string extension = null)
    {
        string[] files, dirs;
        files = Directory.GetFiles(path);
        dirs = Directory.GetDirectories(path);

        for (int i = 0; i < dirs.Length; i++)
        {
            string[] subfiles = GetAllFilesInPath(dirs[i], extension);
            files = MergerArray<string>(files, subfiles);
        }
        // The filter runs at every level of recursion. Entries already filtered in a subdirectory
        // pass it again unchanged.
        return ExtensionFilter(files, extension);
    }

    /// <summary>
    /// Returns a new array holding arrayA's items followed by arrayB's items. Neither input is
    /// changed.
    /// </summary>
    private T[] MergerArray<T>(T[] arrayA, T[] arrayB)
    {
        T[] result = new T[arrayA.Length + arrayB.Length];
        arrayA.CopyTo(result, 0);
        arrayB.CopyTo(result, arrayA.Length);
        return result;
    }

    private string[] ExtensionFilter(string[] files, string extension)
    {
        // A null or empty extension keeps every file.
        if (String.IsNullOrEmpty(extension))
            return files;
        List<string> extensionFileList = new List<string>();
        for (int i = 0; i < files.Length; i++)
        {
            // Compares the text after the last '.' with extension exactly, case-sensitive and
            // without the dot. For example, 'a/b.txt' matches 'txt' but not '.txt'. A name with no
            // dot gives LastIndexOf -1, so the whole path is compared.
            if (files[i].Substring(files[i].LastIndexOf('.') + 1, files[i].Length - files[i].LastIndexOf('.') - 1).Equals(extension))
            {
                extensionFileList.Add(files[i]);
            }
        }
        string[] result = new string[extensionFileList.Count];
        for (int i = 0; i < extensionFileList.Count; i++)
        {
            result[i] = extensionFileList[i];
        }
        return result;
    }

    private bool ContainsKeyWord(string file, string keyWord)
    {
        // An empty path or keyword counts as no match, so an empty keyWord logs nothing.
        if (String.IsNullOrEmpty(file) || String.IsNullOrEmpty(keyWord))
            return false;
        using (StreamReader sr = File.OpenText(file))
        {
            string nextLine;
            // Stops at the first matching line, so a keyword split across two lines is not found.
            while ((nextLine = sr.ReadLine()) != null)
            {
                if (nextLine.Contains(keyWord))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private string PathOfObj(GameObject obj)
    {
        // Builds the hierarchy path from the root down to obj, joined with backslashes, by
        // recursing through the parents.
        return obj.transform.parent == null ? obj.name : PathOfObj(obj.transform.parent.gameObject) + "\\" + obj.name;
    }
}
