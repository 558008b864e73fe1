/*
 * Maps grid positions to content items. Subclasses supply an indexer and reverse lookup, and this
 * class wires them to the grid's touch and selection indices.
 */
using UnityEngine;

[RequireComponent(typeof(UIResourceGrid))]
public abstract class ResourceGridRead : ResourceGridContents
{
	public object this[Transform transform]
	{
		get
		{
			// -1 means the transform is not a grid item, and then no content is read.
			int index = resourceGrid.IndexOf(transform);
			return index == -1 ? null : this[index];
		}
	}

	public abstract object this[int index] { get; }

	public object touchedItem
	{
		get
		{
		    return this[resourceGrid.touchIndex];
		}
		set
		{
			// An item missing from the contents makes IndexOf return -1, and that is written as
			// the touch index.
			resourceGrid.touchIndex = IndexOf(value);
		}
	}

	public object selectedItem
	{
		get
		{
			return this[resourceGrid.selectionIndex];
		}
	}

	protected abstract int IndexOf(object value);
}
