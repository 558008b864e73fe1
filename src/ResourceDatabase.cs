/*
 * Tracks asset paths that contain "Resources/", loading them from Resources.txt under the
 * application's data path when constructed and writing them back only when Save is called. Paths
 * are added and removed through setter-only properties, which first map "Resources_Output/" to
 * "Resources/" and skip duplicates. resourcePaths returns each stored path with everything up to
 * and including "Resources/" removed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ResourceDatabase : Singleton<ResourceDatabase>
{
	private List<string> _resourceAbsolutePaths = new List<string>();
	private string _filepath = Application.dataPath + "/Resources.txt";

	public List<string> resourcePaths
	{
		get
		{
			List<string> list = new List<string>();
			foreach (string item in this._resourceAbsolutePaths)
			{
				// Skips past the first "Resources/" (10 characters), e.g.
				// "Assets/Resources/ui/icon.png" yields "ui/icon.png"; every add path checks for
				// the marker, so IndexOf never returns -1 here.
				list.Add(item.Substring(item.IndexOf("Resources/") + 10));
			}
			return list;
		}
	}

	public string importedResourcePath
	{
		set
		{
			// Output-folder paths are stored under their "Resources/" form, so importing
			// "x/Resources_Output/a" stores "x/Resources/a".
			string item = value.Replace("Resources_Output/", "Resources/");
			if (item.Contains("Resources/") && !this._resourceAbsolutePaths.Contains(item))
			{
				this._resourceAbsolutePaths.Add(item);
			}
		}
	}

	public string deletedResourcePath
	{
		set
		{
			string item = value.Replace("Resources_Output/", "Resources/");
			if (this._resourceAbsolutePaths.Contains(item))
			{
				this._resourceAbsolutePaths.Remove(item);
			}
		}
	}

	public IEnumerable<string> importedResourcePaths
	{
		set
		{
			foreach (string current in value)
			{
				this.importedResourcePath = current;
			}
		}
	}

	public IEnumerable<string> deletedResourcePaths
	{
		set
		{
			foreach (string current in value)
			{
				this.deletedResourcePath = current;
			}
		}
	}

	public ResourceDatabase()
	{
		// OpenOrCreate creates a missing file, so the first run starts with an empty list.
		StreamReader streamReader = new StreamReader(new FileStream(this._filepath, FileMode.OpenOrCreate));
		string item;
		while ((item = streamReader.ReadLine()) != null)
		{
			if (item.Contains("Resources/") && !this._resourceAbsolutePaths.Contains(item))
			{
				this._resourceAbsolutePaths.Add(item);
			}
		}
		streamReader.Close();
	}

	public void Save()
	{
		// FileMode.Create truncates the file, so it is fully rewritten from the list in insertion
		// order.
		StreamWriter streamWriter = new StreamWriter(new FileStream(this._filepath, FileMode.Create));
		foreach (string current in this._resourceAbsolutePaths)
		{
			streamWriter.WriteLine(current);
		}
		streamWriter.Close();
	}
}
