/*
 * Exposes a list of bytes as the contents of a resource grid. Lookups by grid index are clamped
 * into range, and selection reads the item at the grid's selection index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/Byte Contents")]
public class GridByteContents : ResourceGridRead
{
    public  byte[] byteContentArray
    {
        // Replaces the list contents with a copy of the array, so later changes to the array are
        // not seen.
        set
        {
            byteContents.Clear();

            foreach(byte content in value)
            {
                byteContents.Add (content);
            }
        }
    }

    public List<byte> byteContents = new List<byte>();

	public override object this[int index]
	{
		get 
		{	
			if (byteContents == null || byteContents.Count == 0)
			{
				return null;
			}

            // Out-of-range indices pick the nearest end: with 3 items, index 10 reads item 2 and
            // -1 reads item 0.
            index = Mathf.Clamp(index, 0, byteContents.Count - 1);
			return byteContents[index];
		}
	}

	protected override int IndexOf(object value)
	{
		// value must be a boxed byte, because unboxing a boxed int to byte fails.
		return byteContents.IndexOf((byte)value);
	}

    public object selection
    {
        get
        {
            return this[resourceGrid.selectionIndex];
        }
    }
}
