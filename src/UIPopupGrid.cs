/*
 * Turns clicks on a popup into a selection callback. Awake collects each collider object under it
 * except the canvas as an item. OnEnable makes this object the generic event handler so it sees
 * every click, and OnClick reports the pressed item, or null for a press outside the items and
 * canvas, then closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIPopupGrid : MonoBehaviour
{
	[SerializeField] GameObject canvas;
	public GameObject[] group;
	
	public System.Action<GameObject> ItemSelected;
	
	List<GameObject> itemGroup = new List<GameObject>();
	PopupClose popupClose;
	
	void Awake()
	{
		popupClose = GetComponent<PopupClose>();
		
		Collider[] aryColl = GetComponentsInChildren<Collider>(true);
		foreach(Collider col in aryColl)
		{
			if(col.gameObject == canvas)
				continue;
			
			itemGroup.Add(col.gameObject);
		}
	}
	
	void OnEnable()
	{
		UICamera.genericEventHandler = gameObject;
	}
	
	void OnDisable()
	{
		// The handler is cleared only if it still points here, so a handler set by another object
		// is kept.
		if (UICamera.genericEventHandler == gameObject)
			UICamera.genericEventHandler = null;
	}
	
	void OnClick()
	{
		GameObject releaseObj = UICamera.currentTouch.pressed;
		
		if(releaseObj != null)
		{
			if(itemGroup.Contains(releaseObj))
			{
				OnItemSelect(releaseObj);
			}
			else if(releaseObj != canvas)
			{
				OnItemSelect(null);
			}
			
			// Any press closes the popup, including one on the canvas, which reports no selection.
			if(popupClose != null)
				popupClose.Close();
		}
	}
	
	void OnItemSelect(GameObject selection)
	{
		if(ItemSelected != null)
			ItemSelected(selection);
	}
}
