/*
 * Spectator list for a room. It raises the watch-view open event on Awake and close on OnDestroy,
 * and forwards list clicks as slot-select events. The selected data index, where -1 means none,
 * drives the slot number in events, the popup menu offset and the player-info lookup.
 * RefreshLookData and UserLeave reload the shared watch collection via AcceptChanges.
 */
using UnityEngine;

public class RoomLookOnListView : BaseView {
	
	[SerializeField]
	private UILabel					m_StateLabel;
	
	[SerializeField]
	private UIDataView				m_Dataview;
	
	[SerializeField]
	private GameObject				m_PopupMenu;
	
	[SerializeField]
	private Popup					m_PopupPlayer;
	
	private Vector3					m_PopupMenuVec;	
	
	private int						m_SelectIndex = -1;
	
	/// <summary>
	/// Slot is the data index plus 4, e.g. index 2 gives slot 6; with no selection (-1) it gives 3.
	/// </summary>
	private byte m_SelectSlot
	{
		get {
			return (byte)(m_SelectIndex + 4); 
		}
	}
	
	
	void Awake()
	{
		 m_Dataview.ItemClicked += OnDataViewButtonClick;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_WACTH_VIEW_OPEN, new object[]{this});
		// Saved once so that WatchMenu offsets from the original position each time instead of
		// accumulating.
		m_PopupMenuVec = m_PopupMenu.transform.localPosition;
		RefreshStateLabel();
	}
	
	void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_WACTH_VIEW_CLOSE, new object[]{this});
	}
	
	private void RefreshStateLabel()
	{
		// The label text depends on SelfIsLootOn.
		if (DataShortcut.M_RoomData.SelfIsLootOn())
		{
            m_StateLabel.text = UserMgr.getInstance.languageReader[LanguageKey.SCENE_FAMILY_MAIN_ENTER_ENTER];
		}
		else 
		{
			m_StateLabel.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_LOOK_ON_LIST_SWITCH_LOOK_ON];
		}
	}
	
	private void OnLookOnConfirmClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICK_WACTH_IN_OUT);
	}

	void OnDataViewButtonClick(int cellIndex, int dataIndex, string msg)
	{
		m_SelectIndex = dataIndex;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICK_WACTH_SLOT, new object[]{m_SelectSlot});
	}
	
	private void WatchMenu(bool active)
	{
		if (active)
		{
			// Each index moves the menu 30 units lower than its saved position, e.g. index 2
			// places it 60 below.
			m_PopupMenu.transform.localPosition = new Vector3(m_PopupMenuVec.x,m_PopupMenuVec.y - m_SelectIndex * 30.0f,m_PopupMenuVec.z);
		}
		m_PopupMenu.SetActive(active);
	}
	
	private void OnPlayerInfo()
	{
		// Nothing is looked up or sent while no row is selected.
		if (m_SelectIndex != -1)
		{
			WacthPlayerInfo player = Singleton<WacthDataCollection>.instance.GetDataValueAt(m_SelectIndex);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN, new object[]{CommonData.ShowPanelType.Player, player.m_SlotContent});
			m_PopupPlayer.Open();
			WatchMenu(false);
		}
	}
	
	private void OnRemovePlayer()
	{
		if (m_SelectIndex != -1)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SLOT_REMOVE_PLAYER, new object[]{m_SelectSlot});
		}
	}
	
	public void RefreshLookData()
	{
		RefreshStateLabel();
		Singleton<WacthDataCollection>.instance.AcceptChanges();
	}
	
	public void UserLeave(byte slot)
	{
		// If the leaving slot is the selected one, the selection is cleared and the menu hidden so
		// it cannot act on the departed player.
		if (slot == m_SelectSlot)
		{
			m_SelectIndex = -1;
			WatchMenu(false);
		}
		Singleton<WacthDataCollection>.instance.AcceptChanges();
	}
	
	public void OnClickWacthPlayer()
	{
		WatchMenu(!m_PopupMenu.activeSelf);
	}
	
}
