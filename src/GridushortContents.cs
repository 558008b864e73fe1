/*
 * Exposes a list of ushort values as the contents of a resource grid. It can be filled from an
 * array, reads by grid index clamp out-of-range indices, and selection reads the grid's selection
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/ushort Contents")]
public class GridushortContents : ResourceGridRead
{
    public  ushort[] ushortContentArray
    {
        set
        {
            // Clearing first makes the array fully replace the old contents instead of appending.
            ushortContents.Clear();

            foreach(ushort content in value)
            {
                ushortContents.Add (content);
            }
        }
    }

    public List<ushort> ushortContents = new List<ushort>();

	public override object this[int index]
	{
		get 
		{	
			if (ushortContents == null || ushortContents.Count == 0)
			{
				return null;
			}

            // With 2 items, index -3 reads item 0 and index 5 reads item 1.
            index = Mathf.Clamp(index, 0, ushortContents.Count - 1);
			return ushortContents[index];
		}
	}

	protected override int IndexOf(object value)
	{
		// value must be a boxed ushort for the unboxing cast to succeed.
		return ushortContents.IndexOf((ushort)value);
	}

    public object selection
    {
        get
        {
            return this[resourceGrid.selectionIndex];
        }
    }
}
