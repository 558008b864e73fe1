/*
 * Keeps the cart button's item count in step with the shop data, and adds items to the cart when
 * game events arrive. AddEvent subscribes to the open and close events that the cart button view
 * raises, and to three handlers. The count-change event refreshes the count. The single
 * add-to-cart event adds one item. The add-all event adds every eligible item equipped on the
 * shown avatar. Each handler reads or writes the shared DataShortcut.M_ShopData and then calls kg
 * to show the count or the fly-to-cart animation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CartButtonControl : BaseViewControl<CartButtonView>
{
    public CartButtonControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.BUTTONCART_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.BUTTONCART_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE, new EventHandler(OnCartItemChange));
        AddSingleViewEvent(GameEvent.SHOP_ADDTOCART_CLICK, new EventHandler(AddToCart));
        AddSingleViewEvent(GameEvent.SHOP_ALLADDCART_CLICK, new EventHandler(OnBtnAllAddClick));
    }

    protected override void OnInitView(params object[] objs)
    {
        // The current cart count is pushed once at view init; if kg is null, the error is only
        // logged and nothing else runs.
        if (null != kg)
        {
            kg.SetCartItemCount(DataShortcut.M_ShopData.GetCartItemCount());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ButtonCart View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnCartItemChange(params object[] objs)
    {
        kg.SetCartItemCount(DataShortcut.M_ShopData.GetCartItemCount());
    }

    private void AddToCart(params object[] objs)
    {
        // objs[0] must be a boxed int item code and objs[1] the clicked button's Transform; the
        // (int) cast throws on any other boxed type.
        int itemCode = (int)objs[0];
        Transform trsBtn = objs[1] as Transform;

        // An item already in the cart is not added a second time, and no animation plays for it.
        if (DataShortcut.M_ShopData.CartContainsItem(itemCode))
        {
            return;//在购物车，则不允许加入
        }

        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        // Items whose bigType is 1 use the first product ID for the current shop type; every other
        // item uses its default product ID.
        if (itemInfo.bigType == 1)//饰品类
        {
            DataShortcut.M_ShopData.AddToCart(itemInfo.GetFirstProductID(DataShortcut.M_ShopData.M_ShopType));
        }
        else
        {
            DataShortcut.M_ShopData.AddToCart(itemInfo.GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType));
        }
        // The fly-to-cart animation starts from the clicked button's world position.
        kg.ShowAddToCartAni(trsBtn.position);
        
    }

    private void OnBtnAllAddClick(params object[] objs)
    {
        // bRet turns true once at least one product is added, and it selects which prompt is shown
        // at the end.
        bool bRet = false;
        List<int> avatarInfo = DataShortcut.M_ShopData.M_AvatarInfoRole.GetEquipItems();
        ItemInformationManager.ItemInformation itemInfo;
        ShopInformationManager.ShopInformation shopInfo;
        //如果是当前主角同一性别，只能一键购买没有装备的时装                        
        if (DataShortcut.M_ShopData.M_GenderShow == DataShortcut.GetMyDatail().M_Gender)
        {
            // In this branch two tests must both pass: the item is not worn by the player's own
            // avatar, and its default product's criticalFlag is not 2.
            AvatarInfo curAvatar = DataShortcut.GetMyDatail().GetAvatarInfo();
            foreach (int itemCode in avatarInfo)
            {
                itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
                shopInfo = Singleton<ShopInformationManager>.instance[itemInfo.GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType)];
                // Example: three equipped items, one already worn by the player and one whose shop
                // entry has criticalFlag 2, add only the remaining one to the cart.
                if (!curAvatar.IsEquip(itemCode)
                    && shopInfo.criticalFlag != 2)
                {
                    DataShortcut.M_ShopData.AddToCart(Singleton<ItemInformationManager>.instance[itemCode].GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType));
                    bRet = true;
                }
            }
        }
        else
        {
            // This branch skips the worn-by-player test; only the criticalFlag check filters the
            // equipped items.
            foreach (int itemCode in avatarInfo)
            {
                itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
                shopInfo = Singleton<ShopInformationManager>.instance[itemInfo.GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType)];
                if (shopInfo.criticalFlag != 2)
                {
                    DataShortcut.M_ShopData.AddToCart(Singleton<ItemInformationManager>.instance[itemCode].GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType));
                    bRet = true;
                }
            }
        }


        if (bRet)//1、加入购物车  2、paticleAni  3、提示
        {
            // For this event objs[0] is the clicked button's GameObject, and its position is where
            // the animation starts.
            GameObject btn = objs[0] as GameObject;
            kg.ShowAddToCartAni(btn.transform.position);

            PopupMessage(UserMgr.getInstance.languageReader[LanguageKey.SETPURCHASE_PROMPT]);
        }
        else
        {
            // When nothing was added, including when the avatar has no equipped items, a different
            // language key supplies the prompt text.
            PopupMessage(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BATCH_BUY_TIP11"]);
        }
    }
    #region UI提示 temp
    private void PopupMessage(string message) 
    {
        // Every prompt from this controller goes through a simple dialog titled "Notice".
        PromptDlg.getInstance.initSimple(message, "Notice");
    }
    #endregion
}
