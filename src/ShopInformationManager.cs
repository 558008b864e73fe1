using System.Collections.Generic;

/// <summary>
/// Products (Product table), keyed by product ID, and the shops that sell them: each shop table
/// (Shop, Vip_shop, Rift_shop, Marry_shop, Disney_shop, bianshen_shop) lists product IDs. Loading a
/// shop also adds its product IDs to the item's list for that shop type, so the Item table must be
/// loaded first.
/// </summary>
public class ShopInformationManager : CollectionSingleton<ShopInformationManager, ShopInformationManager.ShopInformation, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the Product table. Public fields are the table's columns, in order.
    /// </summary>
    public class ShopInformation
    {
        public int productID;
        public int itemCode;
        public byte costType;           // 0 gold, 1 diamonds
        public int cost;
        public int discount = 100;      // percent of cost paid; 100 is no discount
        public int timesLimit = -1;     // -1 unlimited
        public int dayLimit = -1;       // -1 unlimited
        public byte newFlag;            // 1 new, 2 hot
        public byte criticalFlag;       // 2 not for sale, 4 always listed
        public byte isSale;
        public int priority;
        public byte permissions;
        public int title;
        public string titleName = string.Empty;
        public string jingpinBack = string.Empty;
        public string jingpinIcon = string.Empty;
        public string Discount = string.Empty;       // discount sprite
        public bool cannotExhibition;
        public bool fontIsRedColor;
        public int ItemTip;
        public byte canExperience;
        public string deductionType = string.Empty;
        public string DeductionType = string.Empty;  // deduction sprite
        public byte deductionFlag;
        public byte deductionIndex;
        public int deductionItemCode;
        public int deductionCountCanUse;
        public int canDeductionValue;
        public string deductionTypeIDs = string.Empty;   // ';'-separated

        public int costMoney { get { return cost * discount / 100; } }
        public string costShow { get { return costMoney.ToString(); } }
        public string costShowIcon { get { return costType == 0 ? "jinbi" : "zuanshi"; } }
        public List<int> deductionTypeID { get { return CommonUtil.GetListByString(deductionTypeIDs); } }
    }

    /// <summary>
    /// Row of a shop table: one product that the shop sells.
    /// </summary>
    public class ShopProduct
    {
        public int productID;
    }

    private Dictionary<ShopType, List<int>> _shopItemCodes = new Dictionary<ShopType, List<int>>();
    /// <summary>
    /// Normal shop item codes by bigType, smallType, quality (0: any) and permissions.
    /// </summary>
    private Dictionary<int, List<int>> _normalItemCodes = new Dictionary<int, List<int>>();
    /// <summary>
    /// Rift shop: item code to product ID.
    /// </summary>
    public Dictionary<int, int> _saleInformationsRiftPID = new Dictionary<int, int>();

    public byte[] ProductStreamReader { set { streamReader = value; } }
    public byte[] NormalStreamReader { set { ReadShop(ShopType.Normal, value); } }
    public byte[] VIPStreamReader { set { ReadShop(ShopType.Vip, value); } }
    public byte[] RiftStreamReader { set { ReadShop(ShopType.Rift, value); } }
    public byte[] MarryStreamReader { set { ReadShop(ShopType.Marry, value); } }
    public byte[] DisneyStreamReader { set { ReadShop(ShopType.Disney, value); } }
    public byte[] BianShenStreamReader { set { ReadShop(ShopType.ChangeModel, value); } }

    private void ReadShop(ShopType type, byte[] stream)
    {
        ShopTable table = new ShopTable();
        table.ParseCSVStreaming(stream);
        List<int> itemCodes = new List<int>();
        _shopItemCodes[type] = itemCodes;
        for (int i = 0; i < table.count; i++)
        {
            ShopInformation info = this[table.GetDataValueAt(i).productID];
            if (info == null) continue;
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[info.itemCode];
            if (item != null) item.ProductIDs(type).Add(info.productID);
            if (!itemCodes.Contains(info.itemCode)) itemCodes.Add(info.itemCode);
            if (type == ShopType.Rift) _saleInformationsRiftPID[info.itemCode] = info.productID;
            if (type == ShopType.Normal && item != null)
            {
                // Listed under its quality and under quality 0 (any quality).
                foreach (int key in new int[] { NormalKey(item.bigType, item.smallType, item.quality, item.permissions), NormalKey(item.bigType, item.smallType, 0, item.permissions) })
                {
                    if (!_normalItemCodes.ContainsKey(key)) _normalItemCodes[key] = new List<int>();
                    if (!_normalItemCodes[key].Contains(info.itemCode)) _normalItemCodes[key].Add(info.itemCode);
                }
            }
        }
    }

    private static int NormalKey(byte bigType, byte smallType, byte quality, byte permissions)
    {
        return (bigType << 24) | (smallType << 16) | (quality << 8) | permissions;
    }

    /// <summary>
    /// Item codes of the normal shop with these types, quality (0: any) and permissions, or null.
    /// </summary>
    public List<int> this[byte bigType, byte smallType, byte quality, byte permissions]
    {
        get
        {
            int key = NormalKey(bigType, smallType, quality, permissions);
            return _normalItemCodes.ContainsKey(key) ? new List<int>(_normalItemCodes[key]) : null;
        }
    }

    /// <summary>
    /// Normal shop items of one sex (key 2000 plus the sex offset 0 or 100 added to smallType) and
    /// quality (0: any) whose product is (notForSale) or is not marked not for sale (criticalFlag 2).
    /// </summary>
    public List<int> this[int key, bool notForSale, byte quality]
    {
        get
        {
            bool female = key - 2000 >= 100;
            List<int> itemCodes = new List<int>();
            foreach (int itemCode in GetShopItemCodes(ShopType.Normal))
            {
                ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
                ShopInformation info = item == null ? null : this[item.GetDefaultProductId(ShopType.Normal)];
                if (info != null && (quality == 0 || item.quality == quality) && (item.smallType >= 100) == female && (info.criticalFlag == 2) == notForSale)
                    itemCodes.Add(itemCode);
            }
            return itemCodes;
        }
    }

    public List<int> GetShopItemCodes(ShopType type)
    {
        return _shopItemCodes.ContainsKey(type) ? new List<int>(_shopItemCodes[type]) : new List<int>();
    }
    public List<int> GetDisneyItemCodes() { return GetShopItemCodes(ShopType.Disney); }
    public List<int> GetChangeModelItemCodes() { return GetShopItemCodes(ShopType.ChangeModel); }

    private class ShopTable : CollectionSingleton<ShopTable, ShopProduct, int>
    {
        protected override int indexerFieldID { get { return 0; } }
    }
}
