/*
 * Forwards a click on a grid item to the nearest UIResourceGrid on this object or its parents.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Grid Click")]
public class ResourceGridClick : MonoBehaviour
{
	private UIResourceGrid _resourceGrid;
	/// <summary>
	/// The parent lookup is cached, and it is retried on each access while nothing has been found.
	/// </summary>
	private UIResourceGrid resourceGrid
	{
		get
		{
			if (_resourceGrid == null)
			{
				_resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
			}
			return _resourceGrid;
		}
	}

	void OnClick()
	{
		if (resourceGrid == null)
		{
			return;
		}
		// DontRequireReceiver lets the message go unanswered without an error.
		resourceGrid.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}
}
