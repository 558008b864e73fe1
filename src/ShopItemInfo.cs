/*
 * Wraps one shop item together with the chosen product for it, turning the item and product tables
 * into values the presentation layer can show directly. The shop type selects which of the item's
 * product ID lists applies, and productId points at one entry in that list; selectProductIndex
 * moves it within the list. Item data is looked up once on first use. Product data is looked up
 * again whenever productId has changed since the last read. Up to four product options are exposed
 * through the numbered Active, Checked and Name properties.
 */
using System.Collections.Generic;

public class ShopItemInfo
{
    /// <summary>
    /// 商城物品显示物品信息
    /// </summary>
    public int itemCode;

    /// <summary>
    /// 商场信息ID
    /// </summary>
    public int productId;

    /// <summary>
    /// 商店类型
    /// </summary>
    public ShopType shopType;

    /// <summary>
    /// The cart's selected-product queries read this flag.
    /// </summary>
    public bool isSelected =  true;

    private ItemInformationManager.ItemInformation m_ItemInfo;

    private ShopInformationManager.ShopInformation m_ShopInfo;

    private int tempProductId;

    private List<string> productList;

    /// <summary>
    /// Fetched on first use and kept afterwards, even if itemCode changes later.
    /// </summary>
    private ItemInformationManager.ItemInformation itemInfo
    {
        get
        {
            if (null == this.m_ItemInfo)
            {
                this.m_ItemInfo = Singleton<ItemInformationManager>.instance[itemCode];
            }

            return this.m_ItemInfo;
        }
    }

    private ShopInformationManager.ShopInformation shopInfo
    {
        get
        {
            // tempProductId remembers which product was loaded. Changing productId, for example
            // through selectProductIndex, forces a fresh lookup on the next read.
            if (null == this.m_ShopInfo || this.tempProductId != this.productId)
            {
                this.m_ShopInfo = Singleton<ShopInformationManager>.instance[productId];
                this.tempProductId = this.productId;
            }
            return this.m_ShopInfo;
        }
    }
    #region 供表现层使用
    public int selectProductIndex
    {
        get
        {
            // Gives -1 when productId is not in the current list.
            return productIDs.IndexOf(this.productId);
        }
        set
        {
            // An index at or past the end of the list is ignored, and productId stays as it was.
            if (value < productIDs.Count)
            {
                this.productId = productIDs[value];
            }
        }
    }

    public List<int> productIDs
    {
        get
        {
            if (ShopType.Normal == this.shopType)
            {
                return itemInfo.productIDNormals;
            }
            else if (ShopType.Vip == this.shopType)
            {
                return itemInfo.productIDVIPs;
            }
            else if (ShopType.Rift == this.shopType)
            {
                return itemInfo.productIDRifts;
            }
            else if (ShopType.Marry == this.shopType)
            {
                return itemInfo.productIDMarrys;
            }
            else if (ShopType.Disney == this.shopType)
            {
                return itemInfo.productIDDisneys;
            }
            // Any other shop type gives null.
            return null;
        }
    }

    public AvatarType M_ItemBigType
    {
        get
        {
            return (AvatarType)itemInfo.bigType;
        }
    }

    public bool product1Active
    {
        get
        {
            // Each Active flag is true when that position exists in productIDs. With two products,
            // only product1Active and product2Active are true.
            return productIDs.Count > 0;
        }
    }

    public bool product2Active
    {
        get
        {
            return productIDs.Count > 1;
        }
    }

    public bool product3Active
    {
        get
        {
            return productIDs.Count > 2;
        }
    }

    public bool product4Active
    {
        get
        {
            return productIDs.Count > 3;
        }
    }

    public bool product1Checked
    {
        get
        {
            // The Checked flags compare positions: with productId at index 1, only product2Checked
            // is true.
            return productIDs.IndexOf(productId) == 0;
        }
    }

    public bool product2Checked
    {
        get
        {
            return productIDs.IndexOf(productId) == 1;
        }
    }

    public bool product3Checked
    {
        get
        {
            return productIDs.IndexOf(productId) == 2;
        }
    }

    public bool product4Checked
    {
        get
        {
            return productIDs.IndexOf(productId) == 3;
        }
    }

    public string itemName
    {
        get
        {
            return itemInfo.itemName;
        }
    }

    public int costType
    {
        get
        {
            return this.shopInfo.costType;
        }
    }

    public bool isCostGold
    {
        get
        {
            // costType 0 counts as gold and 1 as diamond; any other value makes both flags false.
            return this.costType == 0;
        }
    }

    public bool isCostDiamond
    {
        get
        {
            return this.costType == 1;
        }
    }

    public int productPriceDiscount
    {
        get
        {
            // Reads the product's cost field, which is the same field the shop's price sorts
            // compare. productPrice reads costMoney instead.
            return this.shopInfo.cost;
        }
    }

    public int productPrice
    {
        get
        {
            return this.shopInfo.costMoney;
        }
    }

    /// <summary>
    /// 物品图片名称
    /// </summary>
    private string spriteName
    {
       get
       {
           // Item code 1024, for example, gives "1024".
           return itemCode.ToString();
       }
    }

    public bool hasStarFasion
    {
        get
        {
            return itemInfo.star != 0;
        }
    }

    public string starFasion
    {
        get
        {
            if (this.hasStarFasion)
                return itemInfo.star.ToString();
            // Star text is empty when star is 0.
            return string.Empty;
        }
    }

    public bool isDiscount
    {
        get
        {
            // A discount value of 100 means no discount, and discount then also returns 100.
            return !(this.shopInfo.discount == 100);
        }
    }

    public int discount
    {
        get
        {
            if (this.isDiscount)
            {
                return this.shopInfo.discount;
            }
            return 100;
        }
    }

    public bool isNotForSale
    {
        get
        {
            if (this.shopInfo.criticalFlag == 2)
            {
                return true;
            }
            return false;
        }
    }

    public List<string> productNames
    {
        get
        {
            // Built once on first read and cached, so a later change to shopType does not rebuild
            // it.
            if (null == productList)
            {
                productList = new List<string>();

                foreach (int productId in this.productIDs)
                {
                    // One label is built per product. A times limit N gives N followed by the
                    // LIMIT_3 text. Otherwise a day limit N gives N followed by the LIMIT_2 text.
                    // With both limits at -1, the LIMIT_1 text is used alone.
                    ShopInformationManager.ShopInformation productInfo = Singleton<ShopInformationManager>.instance[productId];

                    //产品售卖限制;
                    productList.Add(productInfo.timesLimit == -1 ? (productInfo.dayLimit == -1 ? UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_1] : productInfo.dayLimit + UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_2]) : productInfo.timesLimit + UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_3]);
                }
            }

            return productList;
        }
    }

    public string product1Name
    {
        get
        {
            // A missing product position gives an empty name.
            if (productNames.Count > 0)
            {
                return productNames[0];
            }
            return string.Empty;
        }
    }

    public string product2Name
    {
        get
        {
            if (productNames.Count > 1)
            {
                return productNames[1];
            }
            return string.Empty;
        }
    }

    public string product3Name
    {
        get
        {
            if (productNames.Count > 2)
            {
                return productNames[2];
            }
            return string.Empty;
        }
    }

    public string product4Name
    {
        get
        {
            if (productNames.Count > 3)
            {
                return productNames[3];
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// 是否可用优惠券抵价
    /// </summary>
    public bool canUseDeductin
    {
        get
        {
            // Only deduction types "7" and "8" allow a coupon, and only when the allowance is
            // positive.
            if (shopInfo.deductionType.Equals("7") || shopInfo.deductionType.Equals("8"))
            {
                if (shopInfo.canDeductionValue > 0)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 可用抵价额度数量
    /// </summary>
    public int canDeductionValue
    {
        get
        {
            return shopInfo.canDeductionValue;
        }
    }

    /// <summary>
    /// 抵价类型
    /// </summary>
    public string deductionType
    {
        get
        {
            return shopInfo.deductionType;
        }
    }
    /// <summary>
    /// 装备品质
    /// </summary>
    public string M_QualitySpriteName
    {
        get
        {
            // Quality 3, for example, gives "Pinzhi3_S".
            return "Pinzhi"+itemInfo.quality+"_S";
        }
    }
    #endregion
}
