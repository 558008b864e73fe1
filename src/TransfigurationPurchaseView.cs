/*
 * UI side of the transfiguration purchase panel. It raises the panel's open and close game events
 * when created and destroyed, and forwards clicks on its two resource grids as
 * PANELTRANSFIGURATION cell-click events. It also exposes setters that fill those grids with int
 * lists. Grid components are fetched lazily from the two serialized GameObjects and cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransfigurationPurchaseView : BaseView
{
	[SerializeField]
	private GameObject m_ObjItemList;
	[SerializeField]
	private GameObject m_ObjTypeList;

	[SerializeField]
	private PopupClose m_PopupClose;

	private UIResourceGrid m_ResGridItemList;
	private GridIntContents m_GridContentsItemList;
	
	private UIResourceGrid m_ResGridTypeList;
	private GridIntContents m_GridContentsTypeList;

	#region PROTERTIES

	/// <summary>
	/// Each of the four getters caches its component on first use, so m_ObjItemList and
	/// m_ObjTypeList must be assigned before any getter runs.
	/// </summary>
	protected UIResourceGrid resGridItemList
	{
		get
		{
			if (m_ResGridItemList == null)
			{
				m_ResGridItemList = m_ObjItemList.GetComponent<UIResourceGrid>();
			}
			return m_ResGridItemList;
		}
	}
	
	protected GridIntContents girdContentsItemList
	{
		get
		{
			if (m_GridContentsItemList == null)
			{
				m_GridContentsItemList = m_ObjItemList.GetComponent<GridIntContents>();
			}
			return m_GridContentsItemList;
		}
	}
	
	protected UIResourceGrid resGridTypeList
	{
		get
		{
			if (m_ResGridTypeList == null)
			{
				m_ResGridTypeList = m_ObjTypeList.GetComponent<UIResourceGrid>();
			}
			return m_ResGridTypeList;
		}
	}
	
	protected GridIntContents girdContentsTypeList
	{
		get
		{
			if (m_GridContentsTypeList == null)
			{
				m_GridContentsTypeList = m_ObjTypeList.GetComponent<GridIntContents>();
			}
			return m_GridContentsTypeList;
		}
	}

	#endregion

	#region MONOBEHAVIOUR

	private void Awake()
	{
		resGridItemList.ItemSelected += OnItemCellClick;
		resGridTypeList.ItemSelected += OnTypeCellClick;
		
		// The view passes itself with the open event so handlers of that event receive this
		// instance.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_VIEW_OPEN, this);
	}
	
	private void Update()
	{
		// Closes only when the popup mask is selected on this panel's own layer; a mask on another
		// layer leaves it open.
		if (PopupMask.selected && PopupMask.instance.gameObject.layer == gameObject.layer)
		{
			ClosePanelPurchase();
		}
	}
	
	private void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_VIEW_CLOSE);

		// Undoes the Awake subscriptions so destroyed views stop receiving grid clicks.
		resGridItemList.ItemSelected -= OnItemCellClick;
		resGridTypeList.ItemSelected -= OnTypeCellClick;
	}

	#endregion

	#region METHOD CALLBACK

	public void SetItemList(List<int> itemList)
	{
		girdContentsItemList.intContents = itemList;
		resGridItemList.Reset();
		// The count comes from the same list, so the grid is sized to its entries, e.g. six item
		// codes give a refreshCount of 6.
		resGridItemList.refreshCount = itemList.Count;
	}

	public void SetTypeList(List<int> typeList)
	{
		girdContentsTypeList.intContents = typeList;
		resGridTypeList.Reset();
		resGridTypeList.refreshCount = typeList.Count;
	}

	public void RefreshTypeList()
	{
		// Redraws the type cells without replacing their contents; used after the selected type
		// changes.
		resGridTypeList.RefreshCells();
	}

	#endregion

	#region BUTTON CALLBACK

	public void ClosePanelPurchase()
	{
		m_PopupClose.Close();
	}
	#endregion

	#region EVNET CALLBACK
	
	private void OnItemCellClick(object obj, Transform trans)
	{
		// obj is the clicked cell's content, which the controller casts to int as the item code.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_ITEMCELL_CLICK, obj);
	}
	
	private void OnTypeCellClick(object obj, Transform trans)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PANELTRANSFIGURATION_TYPECELL_CLICK, obj);
	}

	#endregion
}
