/*
 * Exposes a list of ints as the contents of a resource grid. Indexed reads are clamped into range,
 * and selection reads the item at the grid's selection index.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/Int Contents")]
public class GridIntContents : ResourceGridRead
{
    public  int[] intContentArray
    {
        // Clears the list and then appends each array element in order. The list does not keep the
        // array.
        set
        {
            intContents.Clear();

            foreach(int content in value)
            {
                intContents.Add (content);
            }
        }
    }

    public List<int> intContents = new List<int>();

	public override object this[int index]
	{
		get 
		{	
			if (intContents == null || intContents.Count == 0)
			{
				return null;
			}

            // Clamping turns any index into a valid one once the list is not empty: with 4 items,
            // index 7 reads item 3.
            index = Mathf.Clamp(index, 0, intContents.Count - 1);
			return intContents[index];
		}
	}

	protected override int IndexOf(object value)
	{
		// Unboxing requires value to be a boxed int.
		return intContents.IndexOf((int)value);
	}

    public object selection
    {
        get
        {
            return this[resourceGrid.selectionIndex];
        }
    }
}
