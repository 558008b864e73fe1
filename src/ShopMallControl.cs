/*
 * Drives the normal and VIP shop view. On open it settles the shop type, resets the base shop
 * state, styles the view for that type, fills the balance labels and builds the preview role for
 * the shown gender. Buy-now clicks open the shared buy panel. Server replies arrive as overrides
 * that turn result codes into popups. The refresh overrides forward to the view in kg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The normal and VIP shop screen (ShopMainView). The shop type is chosen on the entry screen
/// (ShopEntryControl) before the view opens.
/// </summary>
public class ShopMallControl : ShopControl<ShopMainView>
{
    protected override void OnInit()
    {
    }

    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.SHOP_MAINVIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHOP_MAINVIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, new EventHandler(ShowPanelBuy));
    }

    protected override void OnInitShop()
    {
        if (null != kg)
        {
            // Any type other than Vip falls back to Normal, so a Disney type left over from an
            // earlier shop opens the normal shop. Writing it back keeps ShopData and shopType in
            // agreement.
            shopType = DataShortcut.M_ShopData.M_ShopType == ShopType.Vip ? ShopType.Vip : ShopType.Normal;
            DataShortcut.M_ShopData.SetShopType(shopType);
            base.Reset();

            if (shopType == ShopType.Vip)
                kg.SetVIPShopUI();
            else
                kg.SetNormalShopUI();

            // The ticket count and the money labels are filled before the role is built, so the
            // view shows balances from the start.
            ResetMyTicketCount();
            ResetMoneyLabel();

            // The check box and the created role both read M_GenderShow, so they agree; the box is
            // ticked when male is shown.
            kg.SetCheckBoxGenderState(DataShortcut.M_ShopData.M_GenderShow == Gender.Male);
            CreatRole(GetDefaultRoleInfo(DataShortcut.M_ShopData.M_GenderShow));

            // Set only after the view is fully filled, so the scene loader reveals a finished
            // screen.
            HideSceneLoad.ShowScene = true;
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ShopMain View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    private void ShowPanelBuy(params object[] objs)
    {
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        // objs[0] must hold a boxed int; any other type throws InvalidCastException on unboxing.
        int itemcode = (int)objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(itemcode, shopType, null);
    }

    protected override void ResetMoneyLabel()
    {
        // ShopMessage updates these balances and stone counts before it raises a reply event, so
        // reading them here reflects the latest reply.
        kg.goldCount = DataShortcut.GetMyDatail().M_GoldCash;
        kg.diamondCount = DataShortcut.GetMyDatail().M_DiamondCash;
        kg.ticketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
        kg.ticketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();
    }

    #region 接收消息

    protected override void BuyItemAck(params object[] objs)
    {
        // Prompts as the legacy shop (StateShop.OnShBuyItemAck) shows them; 15 already offered
        // the VIP panel.
        int nRet = (int)objs[0];
        // Codes map to language keys: 7 and 8 share TIP10. 9 to 14 use TIP(2+n), so 12 gives
        // TIP14. Other non-zero codes except 15 use TIP(3+n), so 3 gives TIP6.
        if (nRet == 0)
        {
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[(int)objs[1]];
            ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[item.GetDefaultProductId(shopType)];
            string note = item.itemName;
            // With no limits, TIP1 is added. With only a day limit of 7, " 7" and TIP2 are added.
            // With only a times limit of 3, " x3" is added. When both are limited, the name shows
            // alone.
            if (info == null || (info.timesLimit == -1 && info.dayLimit == -1))
                note += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP1];
            else if (info.timesLimit == -1)
                note += " " + info.dayLimit + UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP2];
            else if (info.dayLimit == -1)
                note += " x" + info.timesLimit;
            PopUpMessage(note);
        }
        else if (nRet == 7 || nRet == 8)
            PopUpMessage(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BUY_ITEM_ACK_TIP10"]);
        else if (nRet >= 9 && nRet <= 14)
            PopUpMessage(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BUY_ITEM_ACK_TIP" + (2 + nRet)]);
        else if (nRet != 15)
            PopUpMessage(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BUY_ITEM_ACK_TIP" + (3 + nRet)]);
    }

    protected override void SendItemAck(int nRet)
    {
        // Result 0 shows SEND_ITEM_ACK_TIP1, result 1 shows TIP2, and so on.
        PopUpMessage(UserMgr.getInstance.languageReader["STATE_SHOP_SH_SEND_ITEM_ACK_TIP" + (nRet + 1)]);
    }

    protected override void BillAck(int nRet)
    {
        PopUpMessage(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BILL_ACK_TIP" + (nRet + 1)]);
    }

    protected override void BatchBuyAck(int nRet)
    {
        // Shows no message; ShopMessage has already set balances and trimmed the cart, so the
        // cells are redrawn.
        RefreshShopCells();
    }
    #endregion

    #region 视图刷新

    protected override void CreatRole(RoleInfo roleInfo)
    {
        kg.CreatRole(roleInfo);
    }

    protected override void PopUpMessage(string message)
    {
        kg.PopupMessage(message);
    }

    protected override void PopUpNoticeDlg(string message)
    {
        kg.PopUpNoticeDlg(message);
    }

    protected override void RefreshRoleAvatar(AvatarInfo avatarInfo)
    {
        kg.RefreshRoleAvatar(avatarInfo);
    }

    /// <summary>
    /// These view forwards assume kg is set, which holds once the open event has delivered the
    /// view.
    /// </summary>
    protected override void RefreshShopCells()
    {
        kg.RefreshShopCells();
    }

    protected override void RefreshShopList(List<int> itemInList)
    {
        kg.RefreshShopList(itemInList);
    }

    protected override List<int> ShopFilter()
    {
        // Passes every current filter field to the base ShopFilter, with the gender taken from
        // ShopData.
        return ShopFilter(DataShortcut.M_ShopData.M_GenderShow, shopType, avatarTypeSel, playerPartSel, productType, recommondType, sortPrice, productQuality, productMember, keyWord);
    }
    #endregion
}
