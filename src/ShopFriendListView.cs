/*
 * Friend picker for the shop. It tracks the data index of the last clicked row. Confirm then
 * raises a close-click event, followed by a confirm event that carries the matching social-data
 * key.
 */
using UnityEngine;
using soldenex.csharp;

public class ShopFriendListView : BaseView
{
    [SerializeField] private UIDataView dataViewFriendList;
    [SerializeField] private UIEventListener m_BtnClose;
    [SerializeField] private UIEventListener m_BtnCancle;
    [SerializeField] private UIEventListener m_BtnConfirm;
    
    void OnEnable()
    {
        // Resetting the index here means Confirm does nothing after each reopen until a row is
        // clicked again.
        listIndex = -1;
        m_BtnClose.onClick += OnCloseClick;
        // Close and Cancel share one handler, so both raise the same close-click event.
        m_BtnCancle.onClick += OnCloseClick;
        m_BtnConfirm.onClick += OnConfirmClick;
        dataViewFriendList.ItemClicked += OnFriendListCellClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_FRIENDLISTVIEW_OPEN, this);
    }

    void OnDisable()
    {
        m_BtnClose.onClick -= OnCloseClick;
        m_BtnCancle.onClick -= OnCloseClick;
        m_BtnConfirm.onClick -= OnConfirmClick;
        dataViewFriendList.ItemClicked -= OnFriendListCellClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_FRIENDLISTVIEW_CLOSE);
    }

    void OnCloseClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_FRIENDLISTCLOSE_CLICK);
    }

    /// <summary>
    /// Stores the data index of the clicked row, not the cell index. It is used directly as an
    /// index into SocialDataCollection.keys, and -1 means no choice.
    /// </summary>
    private int listIndex = -1;
    void OnFriendListCellClick(int cellIndex, int dataIndex, string message)
    {
        listIndex = dataIndex;
    }

    void OnConfirmClick(GameObject obj)
    {
        // The close-click event goes out before the confirm event that carries the chosen key.
        if (listIndex != -1)
        {
            OnCloseClick(null);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_FRIENDLISTCONFIRM_CLICK, Singleton<SocialDataCollection>.instance.keys[listIndex]);
        }
    }
}
