/*
 * Holds one arbitrary object per grid slot, for receivers to read and write. Unset slots read as
 * null. The transform indexer keys by the grid's IndexOf, so a transform that is not a live cell
 * uses key -1.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("UI/Resource Grid/Grid Write")]
public class ResourceGridWrite : ResourceGridContents 
{
	private Dictionary<int, System.Object> _contents = new Dictionary<int, System.Object>();

	public System.Object this[int index]
	{
		get
		{
			return _contents.ContainsKey(index) ? _contents[index] : null;
		}
		set
		{
			_contents[index] = value;
		}
	}

	public System.Object this[Transform transform]
	{
		get
		{
			int index = resourceGrid.IndexOf(transform);
			return _contents.ContainsKey(index) ? _contents[index] : null;
		}
		set
		{
			int index = resourceGrid.IndexOf(transform);			
			_contents[index] = value;
		}
	}

}
