/*
 * Drives the Disney shop screen on top of ShopControl. It switches the shop data to the Disney
 * type and the player's gender, picks the first product category, fills the money and category
 * labels, and rebuilds the product list when a category is clicked. titleSel holds the chosen
 * category title; together with the shown gender, it decides which item codes ShopTypeFilter
 * returns. Buy-now clicks open the purchase panel for the clicked item code, and the view-refresh
 * overrides pass straight through to kg.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  迪斯尼商城界面控制器
/// </summary>
public class DisneyShopControl : ShopControl<DisneyShopView>
{
    /// <summary>
    /// 当前的标签
    /// </summary>
    private int titleSel = 0;

    /// <summary>
    /// 商城类型数据
    /// </summary>
    private DisneyProductTitleDataCollection typeCollection;

    public DisneyShopControl()
        : base()
	{
    }


    protected override void OnInit()
    {
        
    }

    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.DISNEYSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.DISNEYSHOP_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.DISNEYSHOP_PRODUCTTYPE_CLICK, new EventHandler(SelectProductType));
        AddSingleViewEvent(GameEvent.SHOP_BUYNOW_CLICK, new EventHandler(ShowPanelBuy));
    }

    protected override void OnInitShop()
    {
        if (null != kg)
        {
            // Each view init switches the shop data to Disney and resets the shown gender to the
            // player's own.
            DataShortcut.M_ShopData.SetShopType(ShopType.Disney);
            DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDatail().M_Gender;
            // With no categories, titleSel keeps its previous value, which is 0 after Reset.
            if (DataShortcut.M_ShopData.GetDisneyProductTitle().count > 0)
            {
                titleSel = DataShortcut.M_ShopData.GetDisneyProductTitle().keys[0];
            }
            shopType = ShopType.Disney;

            ResetMoneyLabel();

            // The gender check box state is true exactly when the shown gender is Male.
            kg.SetCheckBoxGenderState(DataShortcut.M_ShopData.M_GenderShow == Gender.Male);
            kg.SetItemTypeData(DataShortcut.M_ShopData.GetDisneyProductTitle());

            HideSceneLoad.ShowScene=true;
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("DisneyShop View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {
        titleSel = 0;
    }

    private void SelectProductType(params object[] objs)
    {
        // objs[0] is the data index of the clicked category and is mapped to that entry's title;
        // the product list is then rebuilt with the new filter.
        titleSel = DataShortcut.M_ShopData.GetDisneyProductTitle().GetDataValueAt((int)objs[0]).title;
        kg.RefreshShopList(ShopFilter());
    }

    private void ShowPanelBuy(params object[] objs)
    {
        // The selected item code is cleared to -1 before the purchase panel opens for the item
        // code in objs[0].
        DataShortcut.M_ShopData.m_ItemCodeSelected = -1;
        int itemcode=(int)objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetPanelBuySystem().ShowPanelBuy(itemcode, shopType, null);
    }

    protected override void ResetMoneyLabel()
    {
        kg.SetGoldCount(DataShortcut.GetMyDatail().M_GoldCash);
        kg.SetDiamondCount(DataShortcut.GetMyDatail().M_DiamondCash);
        //抵扣券
        kg.SetDeductionTen(DataShortcut.M_BagData.GetSmallDeductionCount());
        kg.SetDeductionThousand(DataShortcut.M_BagData.GetBigDeductionCount());
    }

    #region 商店的筛选

    /// <summary>
    /// 当前类型和形象下的道具列表
    /// </summary>
    /// <param name="title">当前类型</param>
    /// <param name="gender">当前形象</param>
    /// <returns>当前类型和形象下的道具列表</returns>
    private List<int> ShopTypeFilter(int title, Gender gender)
    {
        List<int> itemInList = new List<int>();
        ShopInformationManager.ShopInformation shop;
        List<int> shopItems = DataShortcut.M_ShopData.GetDisneyShopProducts();
        foreach (int i in shopItems)
        {
            shop = Singleton<ShopInformationManager>.instance[i];
            if (shop.title == title)
            {
                // A shop entry is kept only if its item's gender code matches: 1 when the gender
                // is Male, 2 for any other gender.
                if (Singleton<ItemInformationManager>.instance[shop.itemCode].gender == (gender == Gender.Male ? 1 : 2))
                {
                    // Several products can share one item code, so each item code is kept once, in
                    // first-found order. Example: products A and B for item 100 and C for item 200
                    // in the current title yield [100, 200].
                    if (!itemInList.Contains(shop.itemCode))
                    {
                        itemInList.Add(shop.itemCode);
                    }
                }
            }
        }

        return itemInList;
    }
    #endregion

    #region 接收消息

    /// <summary>
    /// The acknowledgement overrides in this region have empty bodies, so these responses change
    /// nothing on this screen.
    /// </summary>
    protected override void BatchBuyAck(int nRet)
    {
    }

    protected override void BillAck(int nRet)
    {
        
    }

    protected override void BuyItemAck(params object[] objs)
    {
    }


    protected override void SendItemAck(int nRet)
    {
        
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

    protected override void RefreshShopCells()
    {
        kg.RefreshShopCells();
    }

    protected override void RefreshShopList(List<int> itemInList)
    {
        kg.RefreshShopList(itemInList);
    }

    protected override List<int>ShopFilter()
    {
        // The filter uses the gender shown in the shop data, which the player may switch, rather
        // than the player's own gender.
        return ShopTypeFilter(titleSel, DataShortcut.M_ShopData.M_GenderShow);
    }
    #endregion
}
