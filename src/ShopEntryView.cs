/*
 * Reports itself to ShopEntryControl on Awake with SHOPENTRY_VIEW_OPEN, then turns each button
 * click into an argument-free game event. The control handles the click events, records the shop
 * type and switches scenes. OnDestroy raises SHOPENTRY_VIEW_CLOSE so the control drops the view.
 */
using UnityEngine;

/// <summary>
/// The shop entry screen: normal, VIP and Disney shop buttons and exit.
/// </summary>
public class ShopEntryView : BaseView
{
    [SerializeField]
    private GameObject m_BtnNormalShop;
    [SerializeField]
    private GameObject m_BtnVIPShop;
    [SerializeField]
    private GameObject m_BtnDisneyShop;
    [SerializeField]
    private GameObject m_BtnExit;

    private void Awake()
    {
        // Passing this hands the view to the control. The control's OnInitView then reveals the
        // scene.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_VIEW_OPEN, this);

        // Assigning onClick replaces any handler already on the button's listener rather than
        // adding another one.
        UIEventListener.Get(m_BtnNormalShop).onClick = OnNormalShopClick;
        UIEventListener.Get(m_BtnVIPShop).onClick = OnVIPShopClick;
        UIEventListener.Get(m_BtnDisneyShop).onClick = OnDisneyShopClick;
        UIEventListener.Get(m_BtnExit).onClick = OnExitClick;
    }

    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_VIEW_CLOSE);
    }

    /// <summary>
    /// The events carry no payload, so the control picks the shop from the event alone.
    /// </summary>
    private void OnNormalShopClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_NORMALSHOPCLICK);
    }

    private void OnVIPShopClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_VIPSHOPCLICK);
    }

    private void OnDisneyShopClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_DISNEYSHOPCLICK);
    }

    private void OnExitClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_EXITCLICK);
    }
}
