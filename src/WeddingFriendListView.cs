/*
 * Shows SocialDataCollection in a data view and sends WEDDING_SEND_INVTE with the key of the
 * chosen friend. OnEnable and OnDisable pair the listener subscriptions and raise the open and
 * close events, and the list data arrives only through RefreshList.
 */
using UnityEngine;

/// <summary>
/// Friends to invite to the wedding room; the chosen friend gets a room invitation.
/// </summary>
public class WeddingFriendListView : BaseView
{
    [SerializeField] private UIDataView dataViewFriendList;
    [SerializeField] private UIEventListener m_BtnClose;
    [SerializeField] private UIEventListener m_BtnConfirm;
    [SerializeField] private PopupClose m_PopupClose;

    private int listIndex = -1;

    void OnEnable()
    {
        // The selection is cleared each time the view opens, so Confirm does nothing until a cell
        // is clicked.
        listIndex = -1;
        m_BtnClose.onClick += OnCloseClick;
        m_BtnConfirm.onClick += OnConfirmClick;
        dataViewFriendList.ItemClicked += OnFriendListCellClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGFRIEDNVIEW_OPEN, this);
    }

    void OnDisable()
    {
        m_BtnClose.onClick -= OnCloseClick;
        m_BtnConfirm.onClick -= OnConfirmClick;
        dataViewFriendList.ItemClicked -= OnFriendListCellClick;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDINGFRIEDNVIEW_CLOSE);
    }

    public void RefreshList()
    {
        dataViewFriendList.DataCollection = Singleton<SocialDataCollection>.instance;
    }

    void OnFriendListCellClick(int cellIndex, int dataIndex, string message)
    {
        // The data index, not the cell index, is stored, because Confirm uses it as an index into
        // the collection's keys.
        listIndex = dataIndex;
    }

    void OnCloseClick(GameObject obj)
    {
        m_PopupClose.Close();
    }

    void OnConfirmClick(GameObject obj)
    {
        // Without a selection the popup stays open. Otherwise the invite is sent first and the
        // popup is closed after.
        if (listIndex != -1)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SEND_INVTE, Singleton<SocialDataCollection>.instance.keys[listIndex]);
            OnCloseClick(null);
        }
    }
}
