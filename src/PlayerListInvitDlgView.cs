/*
 * The invite dialog view, which talks to its controller only through game events. Start subscribes
 * to item clicks and fires OPEN with the view itself, and OnDestroy unsubscribes and fires CLOSE.
 * Tab toggles fire their click events only on activation. A row click closes the popup and sends
 * the nickname at the clicked cell index.
 */
using UnityEngine;

public class PLayerListInvitDlgView : BaseView
{
    [SerializeField]
    private UIDataView m_dataView;

    [SerializeField]
    private PopupClose m_PopupClose;

    void Start()
    {
        m_dataView.ItemClicked += ButtonClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKINVITE_OPEN, this);
    }

    void OnDestroy()
    {
        m_dataView.ItemClicked -= ButtonClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKINVITE_CLOSE);
    }

    void OnActivateAll(bool isActive)
    {
        if (isActive)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKINVITE_CLICK_ALL);
    }
    void OnActivateFriend(bool isActive)
    {
        if (isActive)
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKINVITE_CLICK_FRIEND);
    }
    void ButtonClick(int temp, int cellindex, string msg)
    {
        // The popup is closed first. Only cellindex is used to fetch the entry, and a null entry
        // would throw on nickName.
        PopUpClose();
        SocialInformation i = Singleton<SocialDataCollection>.instance.GetDataValueAt(cellindex);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CLICKINVITE_CLICK_INFO, i.nickName);
    }

    void PopUpClose()
    {
        m_PopupClose.Close();
    }
}
