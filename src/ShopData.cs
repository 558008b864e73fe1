/*
 * Holds shop client state: an avatar info, a display gender, a selected item code, the currently
 * open shop type, and one lazily created cart per shop type. Every cart method goes through
 * m_CartListData, which picks the cart by the current m_ShopType, so SetShopType decides which
 * cart later reads and writes touch. Cost and deduction totals only count selected cart entries.
 * Disney product IDs and their title groups are built once from ShopInformationManager and
 * ItemInformationManager and then cached, and a separate duplicate-free list tracks ladder shop
 * unlock item codes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopData : BaseData
{
    #region 仇人数据 for 商城换装上去的假衣服
    //for 商城换装上去的假衣服
    private AvatarInfo m_AvatarInfoRole;
    public AvatarInfo M_AvatarInfoRole
    {
        get { return m_AvatarInfoRole; }
        set { m_AvatarInfoRole = value; }
    }
    #endregion

    public Gender M_GenderShow;             //商城显示的性别

    public int m_ItemCodeSelected = -1;

    private ShopType m_ShopType;                                                 // 记录打开商城时点击的是which商城

    public enum BuyCount
    {
        SingleBuy = 0,
        BatchBuy = 1,
    }

    #region 商城购物车data
    /// <summary>
    /// 每种商城各自的购物车数据
    /// </summary>
    private ShopCartListData[] m_ShopCartListDatas = new ShopCartListData[8];
    /// <summary>
    /// Resolves the cart for the current m_ShopType from the eight-slot array, creating it on first
    /// use, so (int)m_ShopType must stay below 8. A Vip shop never fills its own slot here, so Vip
    /// reads and writes go to slot 0, shared with the shop type whose value is 0.
    /// </summary>
    private ShopCartListData m_CartListData
    {
        get
        {
            if (m_ShopCartListDatas[(int)m_ShopType] == null)
            {
                if (m_ShopType == ShopType.Vip)
                {
                    if (m_ShopCartListDatas[0] == null)
                    {
                        m_ShopCartListDatas[0] = new ShopCartListData();
                    }
                    return m_ShopCartListDatas[0];
                }
                else
                {
                    m_ShopCartListDatas[(int)m_ShopType] = new ShopCartListData();
                    return m_ShopCartListDatas[(int)m_ShopType];
                }
            }
            return m_ShopCartListDatas[(int)m_ShopType];
        }
    }

    /// <summary>
    /// Resets both outputs, then sums productPriceDiscount of selected entries into gold when
    /// costType is 0 and into diamond for any other costType. For selected entries of 100 gold and
    /// 50 diamond plus an unselected 30 gold, the result is 100 and 50.
    /// </summary>
    public void GetCartTotalCost(ref int goldCount, ref int diamondCount)
    {
        goldCount = 0;
        diamondCount = 0;

        for (int indexItem = 0; indexItem < GetCartItemCount(); indexItem++)
        {
            ShopItemInfo itemInfoCart = DataShortcut.M_ShopData.GetCartValueAt(indexItem);
            if (itemInfoCart.isSelected)
            {
                if (itemInfoCart.costType == 0)
                    goldCount += itemInfoCart.productPriceDiscount;
                else
                    diamondCount += itemInfoCart.productPriceDiscount;
            }
        }
    }

    /// <summary>
    /// Looks up each selected entry's product in ShopInformationManager and only counts it when
    /// that product's costType is 1; the cart entry's own costType is not used. Type "7" adds
    /// canDeductionValue / 10 and type "8" adds canDeductionValue / 1000. Integer division happens
    /// per item before summing, so values 255 and 1999 add 25 and 1. Other deduction types add
    /// nothing.
    /// </summary>
    public void GetCartTotalDeduction(ref int deductionTen, ref int deductionHundred)
    {
        deductionTen = 0;
        deductionHundred = 0;

        for (int indexItem = 0; indexItem < DataShortcut.M_ShopData.GetCartItemCount(); indexItem++)
        {
            ShopItemInfo itemInfoCart = DataShortcut.M_ShopData.GetCartValueAt(indexItem);

            var productItem = Singleton<ShopInformationManager>.instance[itemInfoCart.productId];


            if (itemInfoCart.isSelected && productItem.costType == 1)
            {
                if (productItem.deductionType.Equals("7"))
                {
                    deductionTen += (productItem.canDeductionValue / 10);
                }
                else if (productItem.deductionType.Equals("8"))
                {
                    deductionHundred += (productItem.canDeductionValue / 1000);
                }
            }

        }
    }

    /// <summary>
    /// 将物品添加到购物车中
    /// </summary>
    public void AddToCart(int productID)
    {
        m_CartListData.AddToCart(productID);
    }
    /// <summary>
    /// 清除购物车中的所有数据
    /// </summary>
    public void ClearCartData() { m_CartListData.ClearCartData(); }

    /// <summary>
    /// 获取购物车中的物品的数量
    /// </summary>
    /// <returns></returns>
    public int GetCartItemCount() { return m_CartListData.count; }
    /// <summary>
    /// Invokes the current cart's DataChanged callback and does nothing when no handler is
    /// attached.
    /// </summary>
    public void CartDataChanged()
    {
        if (m_CartListData.DataChanged != null)
            m_CartListData.DataChanged();
    }

    /// <summary>
    /// 获得购物车中所有的ProductID列表
    /// </summary>
    public List<int> GetCartProductIDList() { return m_CartListData.GetProductIDList(); }

    /// <summary>
    /// 获得购物车中所有被选中的ProductID列表
    /// </summary>
    public List<int> GetCartSelectedProductIDList() { return m_CartListData.GetSelectedProductIDList(); }

    /// <summary>
    /// 判断购物车中的物品是否全部被取消了选中状态
    /// </summary>
    public bool IsNothingInCartSelected() { return m_CartListData.IsNothingSelected(); }

    /// <summary>
    /// 判断购物车中的物品是否全部被选中
    /// </summary>
    /// <returns></returns>
    public bool IsAllThingInCartSelected() { return m_CartListData.IsAllThingSelected(); }

    /// <summary>
    /// 在购物车数据中移除物品
    /// </summary>
    public void RemoveProduct(int productID) { m_CartListData.RemoveProduct(productID); }
    /// <summary>
    /// Removes by position, while RemoveProduct takes a product ID.
    /// </summary>
    public void RemoveProductAt(int index) { m_CartListData.RemoveProductAt(index); }

    /// <summary>
    /// 获取购物车中数据
    /// </summary>
    /// <returns></returns>
    public ShopItemInfo GetCartValueAt(int index) { return m_CartListData.GetDataValueAt(index); }

    /// <summary>
    /// Each read returns the cart of the shop type that is current at that moment.
    /// </summary>
    public IDataCollection M_CartListData
    {
        get { return m_CartListData; }
    }

    public ShopType M_ShopType
    {
        get { return m_ShopType; }
    }

    /// <summary>
    /// Switches the cart used by every cart method; carts of other shop types keep their contents.
    /// </summary>
    public void SetShopType(ShopType shopType)
    {
        m_ShopType = shopType;
    }

    /// <summary>
    /// 将购物车中物品的状态全部设置为选择
    /// </summary>
    public void SelectAllProductsInCart()
    {
        for (int indexProduct = 0; indexProduct < m_CartListData.count; indexProduct++)
            m_CartListData.GetDataValueAt(indexProduct).isSelected = true;
    }

    /// <summary>
    /// 将购物车中物品的状态全部设置为非选择
    /// </summary>
    public void UnSelectAllProductInCart()
    {
        for (int indexProduct = 0; indexProduct < m_CartListData.count; indexProduct++)
            m_CartListData.GetDataValueAt(indexProduct).isSelected = false;
    }

    /// <summary>
    /// Matches by itemCode rather than productID, so it returns true if any entry shares the item
    /// code.
    /// </summary>
    public bool CartContainsItem(int itemCode)
    {
        for (int i = 0; i < GetCartItemCount(); i++)
        {
            if (GetCartValueAt(i).itemCode == itemCode) return true;
        }
        return false;
    }

    /// <summary>
    /// Walks backwards so that removing index i never shifts entries not yet visited; a forward
    /// loop would skip the entry that slides into i.
    /// </summary>
    public void RemoveSelectedItem()
    {
        for (int i = GetCartItemCount() - 1; i >= 0; i--)
        {
            if (GetCartValueAt(i).isSelected)
                RemoveProductAt(i);
        }
    }

    #endregion

    #region 迪士尼联合限定

    private DisneyProductTitleDataCollection m_DisneyTypeCollection;

    private List<int> m_DisneyShopProductIDs;

    /// <summary>
    /// Built once on first call. Each Disney product's title becomes a key, and the first product
    /// seen with that title supplies titleName as the sprite name; later products with the same
    /// title are ignored. The cached collection is never rebuilt.
    /// </summary>
    public DisneyProductTitleDataCollection GetDisneyProductTitle()
    {
        if (m_DisneyTypeCollection == null)
        {
            m_DisneyTypeCollection = new DisneyProductTitleDataCollection();

            List<int> productIDs = GetDisneyShopProducts();
            int title;
            foreach (var item in productIDs)
            {
                var shopInformation = Singleton<ShopInformationManager>.instance[item];
                title = shopInformation.title;
                if (!m_DisneyTypeCollection.ContainsKey(title))
                {
                    var productType = new DisneyProductType();
                    productType.title = title;
                    productType.m_TypeSpriteName = shopInformation.titleName;
                    m_DisneyTypeCollection.AddInformation(productType.title, productType);
                }
            }

        }

        return m_DisneyTypeCollection;
    }

    /// <summary>
    /// Appends each Disney item's productIDDisneys in the order the item codes are returned. The
    /// result is cached, and every caller gets the same list instance, so any change a caller makes
    /// persists.
    /// </summary>
    public List<int> GetDisneyShopProducts()
    {
        if (m_DisneyShopProductIDs == null)
        {
            m_DisneyShopProductIDs = new List<int>();

            List<int> itemCodes = Singleton<ShopInformationManager>.instance.GetDisneyItemCodes();

            foreach (var itemCode in itemCodes)
            {
                m_DisneyShopProductIDs.AddRange(Singleton<ItemInformationManager>.instance[itemCode].productIDDisneys);
            }
        }

        return m_DisneyShopProductIDs;
    }

    #endregion


    #region 商城天梯部分
    /// <summary>
    /// 天梯商城需要解锁的物品
    /// </summary>
    private List<int> m_LadderShopUnloackItems = new List<int>();
    /// <summary>
    /// Returns a fresh copy on each read, so callers cannot change the stored list through it.
    /// </summary>
    public List<int> GetLadderShopUnlockItems
    {
        get
        {
            return new List<int>(m_LadderShopUnloackItems);
        }
    }
    public bool LadderShopUnlockItemsContains(int itemCode)
    {
        return m_LadderShopUnloackItems.Contains(itemCode);
    }
    /// <summary>
    /// Skips codes already present, keeping the list free of duplicates.
    /// </summary>
    public void AddLadderShopUnlockItem(int itemCode)
    {
        if (!m_LadderShopUnloackItems.Contains(itemCode))
        {
            m_LadderShopUnloackItems.Add(itemCode);
        }
    }
    public void ClearLadderShopUnlockItems()
    {
        m_LadderShopUnloackItems.Clear();
    }

    public void Reset()
    {

    }
    #endregion

}
