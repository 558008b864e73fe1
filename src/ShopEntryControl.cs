using System;
using UnityEngine;

/// <summary>
/// The shop entry screen (scene StateShopEntry): chooses the normal, VIP or Disney shop. The
/// choice is kept in ShopData (the refactored shops) and ModelLocator.ShopType (the legacy shop).
/// </summary>
public class ShopEntryControl : BaseViewControl<ShopEntryView>
{
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.SHOPENTRY_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SHOPENTRY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHOPENTRY_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOPENTRY_NORMALSHOPCLICK, new EventHandler(OnNormalShopClick));
        AddSingleViewEvent(GameEvent.SHOPENTRY_VIPSHOPCLICK, new EventHandler(OnVIPShopClick));
        AddSingleViewEvent(GameEvent.SHOPENTRY_DISNEYSHOPCLICK, new EventHandler(OnDisneyShopClick));
        AddSingleViewEvent(GameEvent.SHOPENTRY_EXITCLICK, new EventHandler(OnExitClick));
    }

    protected override void OnCreateView(params object[] objs)
    {
        // The view arrives through SHOPENTRY_VIEW_OPEN from its Awake once the scene is loaded.
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateShopEntry);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            HideSceneLoad.ShowScene = true;
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ShopEntry View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnNormalShopClick(params object[] objs)
    {
        EnterShop(ShopType.Normal);
    }

    private void OnVIPShopClick(params object[] objs)
    {
        EnterShop(ShopType.Vip);
    }

    private void OnDisneyShopClick(params object[] objs)
    {
        // DisneyShopControl sets ShopType.Disney itself when its view opens.
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateDisneyShop);
    }

    private void OnExitClick(params object[] objs)
    {
        Singleton<SwitchSceneManager>.instance.BackToLastMainScene();
    }

    private void EnterShop(ShopType type)
    {
        DataShortcut.M_ShopData.SetShopType(type);
        ModelLocator.getInstance.ShopType = (int)type;
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateShop);
    }
}
