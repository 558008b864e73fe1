/*
 * Wraps one cart entry, identified by productId, and exposes display strings that are read lazily
 * from the shop and item tables. shopInfo is looked up once from productId, and itemInfo is looked
 * up once from that shop entry's item code. Both are then cached, so changing productId afterwards
 * does not change them. CartSendData keeps these entries in a singleton collection.
 */
using System.Collections.Generic;
using UnityEngine;

public class CartItemSend
{
    public int itemCode
    {
        get
        {
            // itemCode has no field of its own; it is read from the shop entry of productId.
            return shopInfo.itemCode;
        }
    }

    //选中的产品的编号(对应 hotShowInfo)
    public int productId;

    //产品信息展示选中项(0、1、2...)
    public int selectedFlag = 0;

    //产品显示信息
    private List<string> productList = null;

    //Item和product信息
    private ItemInformationManager.ItemInformation _itemInfo = null;
    private ShopInformationManager.ShopInformation _shopInfo = null;

    public string starFasion
    {
        get { return itemInfo.star.ToString(); }
    }

    public string avatarResourceName
    {
        get { return itemCode.ToString(); }
    }

    public string productName
    {
        get { return itemInfo.itemName; }
    }

    public string productPrice
    {
        get { return shopInfo.costShow; }
    }

    public string qualitySpriteName
    {
        get{return itemInfo.strquality;}
    }

    public bool hasStarFasion
    {
        // Parses the star text back into a number, and is true only when star is above zero.
        get { return int.Parse(starFasion) > 0 ? true : false; }
    }

    public string costShowIcon
    {
        // costType 0 selects the first icon name; any other value selects the second.
        get { return shopInfo.costType == 0 ? "jinbi" : "zuanshi"; }
    }

    public List<string> products
    {
        get
        {
            // The list is built on first access, with one line per entry of the item's productIDs
            // in that order, and is then reused.
            if (productList == null)
            {
                productList = new List<string>();
                foreach (var pid in itemInfo.productIDs)
                {
                    ShopInformationManager.ShopInformation shop = Singleton<ShopInformationManager>.instance[pid];
                    // Worked cases: timesLimit -1 with dayLimit -1 gives the LIMIT_1 text;
                    // timesLimit -1 with dayLimit 3 gives "3" plus the LIMIT_2 text; timesLimit 5
                    // gives "5" plus the LIMIT_3 text whatever dayLimit is.
                    productList.Add(shop.timesLimit == -1 ? (shop.dayLimit == -1 ? UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_1] : shop.dayLimit + UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_2]) : shop.timesLimit + UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_3]);
                }
            }

            return productList;
        }
    }

    //当前选中的产品显示信息
    public string selectedProduct
    {
        // selectedFlag indexes products, so it must lie between 0 and products.Count - 1.
        get { return products[selectedFlag]; }
    }

    private ItemInformationManager.ItemInformation itemInfo
    {
        get
        {
            if (_itemInfo == null)
            {
                _itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
            }
            return _itemInfo;
        }
    }

    private ShopInformationManager.ShopInformation shopInfo
    {
        get
        {
            if (_shopInfo == null)
            {
                _shopInfo = Singleton<ShopInformationManager>.instance[productId];
            }
            return _shopInfo;
        }
    }
}

//购物车信息集合
public class CartSendData : CollectionSingleton<CartSendData, CartItemSend, int>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
