/*
 * Shows the seven-day gift panel: it binds a SevenDayGiftCollection to its list, turns cell clicks
 * into gift events and shows the reward panel when asked. It announces SEVENDAYGIFT_VIEW_OPEN with
 * itself from Awake and SEVENDAYGIFT_VIEW_CLOSE from OnDestroy. The list click handler is
 * subscribed and unsubscribed at the same two points.
 */
using System;
using UnityEngine;
using VeComponent;

public class SevenDayGiftView : BaseView
{
    [SerializeField]
    private UIDataView m_DataViewGiftList;
    [SerializeField]
    private GameObject m_PanelReward;

    public SevenDayGiftView()
    {
        return;
    }

    private void Awake()
    {
        this.m_DataViewGiftList.ItemClicked += new Action<int, int, string>(this.OnDataListCellClick);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_VIEW_OPEN, new object[] { this });
        return;
    }

    /// <summary>
    /// The cell's message string picks the event: Sign and Resign pass the data index, and Item1 to
    /// Item4 pass it with gift slot 0 to 3. Example: Item3 on data index 5 sends 5 and 2. Any other
    /// message is ignored.
    /// </summary>
    private void OnDataListCellClick(int cellIndex, int dataIndex, string message)
    {
        switch (message)
        {
            case "Sign":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_SIGN_CLICK, new object[] { dataIndex });
                break;
            case "Resign":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_RESIGN_CLICK, new object[] { dataIndex });
                break;
            case "Item1":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, new object[] { dataIndex, 0 });
                break;
            case "Item2":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, new object[] { dataIndex, 1 });
                break;
            case "Item3":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, new object[] { dataIndex, 2 });
                break;
            case "Item4":
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, new object[] { dataIndex, 3 });
                break;
        }
        return;
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENDAYGIFT_VIEW_CLOSE, new object[0]);
        this.m_DataViewGiftList.ItemClicked -= new Action<int, int, string>(this.OnDataListCellClick);
        return;
    }

    public void SetListData(SevenDayGiftCollection giftCollection)
    {
        // The list is bound to the very collection passed in, so changes made through
        // SevenDayGiftData act on the same object.
        this.m_DataViewGiftList.DataCollection = giftCollection;
        return;
    }

    public void ShowPanelReward()
    {
        // This only shows the panel; nothing in this class hides it again.
        this.m_PanelReward.SetActive(true);
        return;
    }
}
