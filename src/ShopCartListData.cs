/*
 * Keeps the shopping cart as an ordered list of ShopItemInfo entries, at most one per item code,
 * and exposes it to list views through the IDataCollection interfaces. AddToCart, the two removals
 * and ClearCartData change the list and raise BUTTONCART_ITEMCOUNTCHANGE so that cart-count
 * displays can update. None of them calls DataChanged, which only AcceptChanges raises. The query
 * methods read each entry's isSelected flag to build product ID lists for buying, or to test
 * whether no entry or every entry is selected. GetDataValueAt indexes oldest-first and
 * GetLastDataValueAt newest-first.
 */
using System.Collections;
using System.Collections.Generic;

public class ShopCartListData : IDataCollection, IDataCollection<ShopItemInfo>
{
	/// <summary>
	/// 购物车队列
	/// </summary>
	private List<ShopItemInfo> cartProductIDs = new List<ShopItemInfo>();
	
	private List<int> itemsInList; //显示在服饰列表中的物品

	#region IDataCollection<ShopItemInfo> 成员

	/// <summary>
	/// Explicit non-generic implementation that forwards to the typed overload, so an index past
	/// the end gives null here as well.
	/// </summary>
	object IDataCollection.GetDataValueAt(int index)
	{
		return this.GetDataValueAt(index);
	}

    object IDataCollection.GetLastDataValueAt(int index)
    {
        return this.GetLastDataValueAt(index);
    }

    /// <summary>
    /// 添加购物车项
    /// </summary>
    /// <param name="productID"></param>
    public void AddToCart(int productID)
    {
        // Duplicates are judged by item code, not product ID. If any entry already holds this
        // item, even under another product of it, the call returns without adding anything or
        // raising the event.
        int itemCode = Singleton<ShopInformationManager>.instance[productID].itemCode;
        for (int i = 0; i < count; i++)
        {
            if (this.GetDataValueAt(i).itemCode == itemCode)//直接忽略不制做新项
                return ;
        }
        // New entries start selected and record the shop type that is current when they are added.
        // ShopItemInfo uses that shop type to choose which product list it reads.
        ShopItemInfo shopItemInfo = new ShopItemInfo();
        ShopData shopData = DataShortcut.M_ShopData;
        shopItemInfo.itemCode = Singleton<ShopInformationManager>.instance[productID].itemCode;
        shopItemInfo.productId = productID;
        shopItemInfo.isSelected = true;
        shopItemInfo.shopType = shopData.M_ShopType;
        this.cartProductIDs.Add(shopItemInfo);
        GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
    }

    public void RemoveProductAt(int index)
    {
        // An out-of-range index is ignored silently and raises no event.
        if (index < this.count && index >= 0)
        {
            this.cartProductIDs.RemoveAt(index);
            GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
        }
    }

    public void RemoveProduct(int productId)
    {
        // Removes only the first entry with this product ID. When no entry matches, nothing
        // changes and no event fires.
        for (int i = 0; i < this.count; i++)
        {
            if (this.cartProductIDs[i].productId == productId)
            {
                this.cartProductIDs.RemoveAt(i);
                GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
                break;
            }
        }
    }
	
	public void ClearCartData()
	{
		this.cartProductIDs.Clear();
        GameEventControl.instance.TriggerEvent(GameEvent.BUTTONCART_ITEMCOUNTCHANGE);
	}

    public List<int> GetProductIDList()
    {

        List<int> productIDs = new List<int>();
        for (int i = 0; i < this.count; i++)
        {
            productIDs.Add(this.cartProductIDs[i].productId);
        }
        return productIDs;
    }

    public List<int> GetSelectedProductIDList()
    {
        List<int> productIDs = new List<int>();
        for (int i = 0; i < this.count; i++)
        {
            if (this.cartProductIDs[i].isSelected)
            {
                productIDs.Add(this.cartProductIDs[i].productId);
            }
        }
        return productIDs;
    }

    /// <summary>
    /// Lazy counterpart of GetSelectedProductIDList. Entries are read only while the caller
    /// enumerates, so cart changes made before enumeration finishes show up in the results.
    /// </summary>
    public IEnumerable<int> GetSelectedProductID()
    {
        for (int i = 0; i < this.count; i++)
        {
            if (this.cartProductIDs[i].isSelected)
            {
                yield return this.cartProductIDs[i].productId;
            }
        }
    }

    /// <summary>
    /// 是否一件选中的也没有
    /// </summary>
    /// <returns></returns>
    public bool IsNothingSelected()
    {
        // An empty cart gives an empty list here, so it counts as nothing selected.
        List<int> productIDSelect = this.GetSelectedProductIDList();
        return productIDSelect.Count == 0;
    }

    /// <summary>
    /// 是否选择了列表中的所有项
    /// </summary>
    /// <returns></returns>
    public bool IsAllThingSelected()
    {
        // An empty cart also counts as all selected, because 0 equals a count of 0.
        List<int> productIDSelect = this.GetSelectedProductIDList();
        if (productIDSelect.Count == this.count)
        {
            return true;
        }
        return false;
    }

        

    #endregion
	
	#region IDataCollection<ShopItemInfo> 成员

    public System.Action DataChanged
    {
        get;
        set;
    }

    public ShopItemInfo GetDataValueAt(int index)
    {
        // An index at or past the end returns null instead of throwing.
        if (this.cartProductIDs.Count <= index)
        {
            return null;
        }
        return this.cartProductIDs[index];
    }

    public ShopItemInfo GetLastDataValueAt(int index)
    {
        // Counts from the end of the list. With 3 entries, index 0 maps to 2 (the newest entry)
        // and index 3 maps to -1, which returns null.
        int realIndex = this.cartProductIDs.Count - index - 1;
        if (realIndex < 0)
        {
            return null;
        }
        return this.GetDataValueAt(realIndex);


    }

    public int count
    {
        get
        {
            return this.cartProductIDs.Count;
        }
    }

    /// <summary>
    /// Capacity is just the current count; the cart has no fixed size.
    /// </summary>
    public int capacity
    {
        get
        {
            return this.count;
        }
    }

    public ShopItemInfo GetProductByID(int productID)
    {
        for (int i = 0; i < this.count; i++)
        {
            if (this.cartProductIDs[i].productId == productID)
            {
                return this.cartProductIDs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// The cart keeps no selection index: reads give -1 and writes are dropped.
    /// </summary>
    public int selectIndex
    {
        get
        {
            return -1;
        }
        set { }
    }

    /// <summary>
    /// Nothing is loaded here; the list grows only through AddToCart.
    /// </summary>
    public bool FillData()
    {
        return false;
    }

    /// <summary>
    /// Callers must invoke this themselves to notify DataChanged listeners, because the add, remove
    /// and clear methods only raise the game event.
    /// </summary>
    public void AcceptChanges()
    {
        if (DataChanged != null)
            DataChanged();
    }

	#endregion
}
