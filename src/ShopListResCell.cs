/*
 * Fills one shop grid cell from item and product tables. RefreshValue turns the grid's content
 * into an item code, then calls SetPanelBuyItemCell with that item's default product for the
 * current shop type. SetPanelBuyItemCell sets the frame, quality, name and icon, then sets price,
 * discount, deduction, new/hot, charm, VIP-level and selection visuals from the two table rows.
 * Many parts are shown and hidden through alpha rather than SetActive, and most flags set both
 * states explicitly.
 */
using UnityEngine;
using soldenex.csharp;

public class ShopListResCell : ResourceCell
{
    [SerializeField]
    private ResourceLoad resLoadItemIcon;
    [SerializeField]
    private UILabel m_LabelPrice1;
    [SerializeField]
    private UILabel labelDiscountPrice;
    [SerializeField]
    private UISprite spriteDiscountLine;

    [SerializeField]
    private UISprite m_SpriteDiscountBG;
    [SerializeField]
    private UILabel labelItemName;
    [SerializeField]
    private UILabel labelStarFasion;
    [SerializeField]
    private UISprite spriteStarFasion;
    [SerializeField]
    private UISprite spriteMemberVIP;
    
    [SerializeField]
    private GameObject objEffect;
    [SerializeField]
    private UIButtonMessage btnResCell;

    [SerializeField]
    private UISprite spriteDiscouont;

    [SerializeField]
    private GameObject objSelectMark; // the object to highlight when item is selected

    [SerializeField]
    private GameObject objNormalItem;
    [SerializeField]
    private GameObject objNotForSaleItem;

    [SerializeField]
    private UISprite spriteGold;
    [SerializeField]
    private UISprite spriteDiamond;
    [SerializeField]
    private UISprite spriteDeductionMark;
    [SerializeField]
    private UISprite spriteHot;
    [SerializeField]
    private UISprite spriteNew;

    [SerializeField]
    private UISprite m_SpriteQuality;

    [SerializeField]
    private UISprite m_ItemCellBG;

    [SerializeField]
    private GameObject m_ObjItemDetail;

    /// <summary>
    /// Cached from DataShortcut on every refresh, so the shop type and selected item code are
    /// re-read each time.
    /// </summary>
    ShopData shopData;

    /// <summary>
    /// shopData is assigned before the base refresh runs, then the grid content is read as the item
    /// code.
    /// </summary>
    public override void RefreshValue()
    {
        shopData = DataShortcut.M_ShopData;
        base.RefreshValue();
        // The content is unboxed straight to int; content of any other type would throw here.
        int iItemCode = (int)_ResourceGridReadReceiver.content;
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[iItemCode];

        SetPanelBuyItemCell(iItemCode, itemInfo.GetDefaultProductId(shopData.M_ShopType));
    }

    /// <summary>
    /// Can be called directly with any item/product pair. It reloads shopData itself, so it does
    /// not depend on RefreshValue having run first.
    /// </summary>
    public void SetPanelBuyItemCell(int itemCode, int productID)
    {
        shopData = DataShortcut.M_ShopData;
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[productID];

        // Picks the frame sprite by shop type. Any shop type other than these three keeps whatever
        // sprite the cell had before.
        if ((int)shopData.M_ShopType == (int)ShopType.Normal)
        {
            m_ItemCellBG.spriteName = "PuTong_Dikuang_s";
        }
        else if (shopData.M_ShopType == ShopType.Vip)
        {
            m_ItemCellBG.spriteName = "VIP_Dikuang_s";
        }
        else if (shopData.M_ShopType == ShopType.Disney)
        {
            m_ItemCellBG.spriteName = "DIS_Dikuang_s";
        }

        // The sprite name is built from the quality value, so quality 3 gives "Quality_3".
        m_SpriteQuality.spriteName = "Quality_" + itemInfo.quality;

        objEffect.SetActive(itemInfo.hasEffect == 1);
        
        labelItemName.text = itemInfo.itemName;

        resLoadItemIcon.resourceName = itemCode.ToString();

        #region 价格 优惠 代言 VIP
        // criticalFlag 0 and 1 both show the normal priced layout and 2 shows the not-for-sale
        // layout. Any other value changes neither layout object.
        if (shopInfo.criticalFlag == 1 || shopInfo.criticalFlag == 0)
        {
            objNormalItem.SetActive(true);
            objNotForSaleItem.SetActive(false);

            // costType 0 shows the gold icon; every other value shows the diamond icon.
            if (shopInfo.costType == 0)
            {
                spriteGold.alpha = 1f;
                spriteDiamond.alpha = 0f;
            }
            else
            {
                spriteGold.alpha = 0f;
                spriteDiamond.alpha = 1f;
            }
            // The main label shows cost. When a discount applies, costMoney goes in the second
            // label with a strike line.
            m_LabelPrice1.text = shopInfo.cost.ToString();

            if (shopInfo.discount != 100)
            {
                spriteDiscouont.alpha = 1f;
                labelDiscountPrice.alpha = 1f;
                labelDiscountPrice.text = shopInfo.costMoney.ToString();
                spriteDiscountLine.alpha = 1f;
                m_SpriteDiscountBG.alpha = 1f;

                // Integer division picks the badge, so 75 becomes 7 and gives "QiZhe". A discount
                // under 10 or over 109 matches no case and keeps the previous sprite name, though
                // the badge is still made visible.
                int iConst = shopInfo.discount / 10;
                switch (iConst)
                {
                    case 1:
                        spriteDiscouont.spriteName = "YiZhe";
                        break;
                    case 2:
                        spriteDiscouont.spriteName = "ErZhe";
                        break;
                    case 3:
                        spriteDiscouont.spriteName = "SanZhe";
                        break;
                    case 4:
                        spriteDiscouont.spriteName = "SiZhe";
                        break;
                    case 5:
                        spriteDiscouont.spriteName = "WuZhe";
                        break;
                    case 6:
                        spriteDiscouont.spriteName = "LiuZhe";
                        break;
                    case 7:
                        spriteDiscouont.spriteName = "QiZhe";
                        break;
                    case 8:
                        spriteDiscouont.spriteName = "BaZhe";
                        break;
                    case 9:
                        spriteDiscouont.spriteName = "JiuZhe";
                        break;
                }
            }
            else
            {
                labelDiscountPrice.alpha = 0f;
                spriteDiscountLine.alpha = 0f;
                m_SpriteDiscountBG.alpha = 0f;
                spriteDiscouont.alpha = 0f;
            }

            // The deduction mark appears only for deduction types "7" or "8", and only when
            // canDeductionValue is above zero.
            if (shopInfo.deductionType.Equals("7") || shopInfo.deductionType.Equals("8"))
            {
                if (shopInfo.canDeductionValue > 0)
                    spriteDeductionMark.alpha = 1f;
                else
                    spriteDeductionMark.alpha = 0f;
            }
            else
            {
                spriteDeductionMark.alpha = 0f;
            }
        }
        else if (shopInfo.criticalFlag == 2)
        {
            // The not-for-sale layout skips every price update, so price sprites keep their last
            // values while hidden.
            objNormalItem.SetActive(false);
            objNotForSaleItem.SetActive(true);
        }
        #endregion
        #region 热 新
        // newFlag 1 shows only "new", 2 shows only "hot", and any other value hides both.
        if (shopInfo.newFlag == 1)
        {
            spriteNew.alpha = 1f;
            spriteHot.alpha = 0f;
        }
        else if (shopInfo.newFlag == 2)
        {
            spriteNew.alpha = 0f;
            spriteHot.alpha = 1f;
        }
        else
        {
            spriteNew.alpha = 0f;
            spriteHot.alpha = 0f;
        }
        #endregion
        #region 魅力值
        // A charm value of 0 hides both the number and its icon.
        if (itemInfo.star != 0)
        {
            labelStarFasion.text = itemInfo.star.ToString();
            spriteStarFasion.alpha = 1f;
            labelStarFasion.alpha = 1f;
        }
        else
        {
            labelStarFasion.alpha = 0f;
            spriteStarFasion.alpha = 0f;
        }
        #endregion
        // The VIP sprite name is built from permissions, so 2 gives "vip2".
        spriteMemberVIP.spriteName = "vip" + itemInfo.permissions;

        // The detail object is hidden first, so only the selected-item branch can show it.
        m_ObjItemDetail.SetActive(false);
        // The selected look applies only to the item that shopData marks as selected and only when
        // the item is for sale. It swaps the name label for the select mark, and shows the detail
        // object when bigType is 1.
        if (shopData.m_ItemCodeSelected == itemCode && shopInfo.criticalFlag != 2)
        {
            objSelectMark.SetActive(true);
            labelItemName.alpha = 0f;
            if (itemInfo.bigType == 1)
            {
                m_ObjItemDetail.SetActive(true);
            }
            else
            {
                m_ObjItemDetail.SetActive(false);
            }
        }
        else
        {
            objSelectMark.SetActive(false);
            labelItemName.alpha = 1f;
        }
    }
}
