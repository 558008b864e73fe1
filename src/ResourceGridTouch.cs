/*
 * Flags whether a cell's draggable part is held, and on press makes it the grid's current touch so
 * the grid records that cell's index. Release only clears the flag, which the grid's Update waits
 * for before dropping an off-screen touched cell.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragPanelContents))]
[AddComponentMenu("UI/Resource Grid/Item Touch")]
public class ResourceGridTouch : MonoBehaviour 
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
	#endregion

	[HideInInspector]public bool touch = false;

	void OnPress(bool pressed)
	{
		touch = pressed;
		if (pressed == false)
		{
			return;
		}

		resourceGrid.currentTouch = this;
	}

}
