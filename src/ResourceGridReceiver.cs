/*
 * Base for components on grid cells. It reads the cell's slot from the nearest parent grid, and it
 * fetches the shared contents object of type T matched by id, keeping it once found.
 */
using UnityEngine;

public abstract class ResourceGridReceiver<T> : MonoBehaviour where T : ResourceGridContents
{
	public int id = 0;

	private T _resourceGridContents = null;
	private int _gridIndex = -1;

	public int gridIndex
	{
		get
		{
			var resourceGrid = NGUITools.FindInParents<UIResourceGrid>(this.gameObject); 
			if (resourceGrid != null)
			{
				_gridIndex = resourceGrid.IndexOf(this.transform);
			}
			return _gridIndex;

		}
	}

	public byte gridIndexByte
	{
		get
		{
			// The cast wraps, so -1 reads as 255 and slots above 255 lose their high bits.
			return (byte)gridIndex;
		}
	}

	public int indexFromOne
	{
		get
		{
			return gridIndex + 1;
		}
	}


	protected T resourceGridContents
	{
		get 
		{ 
			if (_resourceGridContents == null)
			{
				_resourceGridContents = ResourceGridContents.FindResourceGridContents<T>(this.transform, id);
			}
			return _resourceGridContents;
		}
	}

}
