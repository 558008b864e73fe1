/*
 * Exposes a list of strings as the contents of a resource grid. Reads past either end are clamped
 * to the first or last string, and an empty list yields null.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/String Contents")]
public class GridStringContents : ResourceGridRead
{
	public List<string> stringContents = new List<string>();

	public override object this[int index]
	{
		get 
		{	
			if (stringContents == null || stringContents.Count == 0)
			{
				return null;
			}

            index = Mathf.Clamp(index, 0, stringContents.Count - 1);
			return stringContents[index];
		}
	}

	protected override int IndexOf(object value)
	{
		// A reference cast, so a null value searches for a null entry.
		return stringContents.IndexOf((string)value);
	}
}
