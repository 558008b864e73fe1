/*
 * Makes a cell the grid's selection when NGUI reports it selected, and answers whether it is the
 * selected cell. The parent grid and the cell's slot are each looked up once and then cached.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Select Item")]
public class ResourceGridSelect : MonoBehaviour 
{
	private UIResourceGrid _resourceGrid;

	#region Properties
	private UIResourceGrid resourceGrid
	{
		get
		{
			if (_resourceGrid == null)
			{
				_resourceGrid = NGUITools.FindInParents<UIResourceGrid>(this.gameObject);
			}
			return _resourceGrid;
		}
	}

	private int _gridIndex = -1;
	private int gridIndex
	{
		get
		{
			if (_gridIndex == -1)
			{
				_gridIndex = resourceGrid.IndexOf(this.transform);
			}
			return _gridIndex;
		}
	}

	public bool selected
	{
		get
		{
			// A selection index of -1 counts as 0 here, so the first cell reads as selected when
			// nothing is; selectDirected needs an exact match.
			return Mathf.Max(resourceGrid.selectionIndex, 0) == gridIndex;
		}
	}

	public bool selectDirected
	{
		get
		{
			return resourceGrid.selectionIndex == gridIndex;
		}
	}

	public bool notSelectDirected
	{
		get
		{
			return selectDirected == false;
		}
	}	


	#endregion





	void OnSelect(bool isSelected)
	{
		// Deselect events and a disabled component are ignored.
		if (isSelected == false || enabled == false)
		{
			return;
		}

		resourceGrid.selection = transform;

	}
}
