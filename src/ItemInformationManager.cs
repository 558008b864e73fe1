using System.Collections.Generic;

/// <summary>
/// Item table (Item), keyed by item code. The product lists of each item are filled in when
/// ShopInformationManager reads the shop tables, which come after this one.
/// </summary>
public class ItemInformationManager : CollectionSingleton<ItemInformationManager, ItemInformationManager.ItemInformation, int>
{
    /// <summary>
    /// Item codes by bigType and smallType (key bigType &lt;&lt; 8 | smallType).
    /// </summary>
    private Dictionary<int, List<int>> _typeItems = new Dictionary<int, List<int>>();

    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the item table. Public fields are the table's columns, in order.
    /// </summary>
    public class ItemInformation
    {
        public int itemCode;
        public string itemName = string.Empty;
        public byte bigType;        // 0 avatar, 1 baby avatar / accessory, 7 …, 8 wedding wish
        public byte smallType;      // part % 100; 100 and above are female parts
        public byte gender;         // 0 both, 1 male, 2 female
        public byte quality;
        public byte permissions;    // membership level needed
        public int star;
        public string tips = string.Empty;
        public string icon = string.Empty;
        public byte useType;
        public byte uiId;
        public byte hasEffect;
        public string directIds = "0";  // ';'-separated Direct table ids
        public string lt = "0";         // ';'-separated item codes a whole coat covers
        public int defaultProductID;
        public string qualityItemCodes = string.Empty;  // ';'-separated item code per quality slot
        public string qualityStars = string.Empty;      // ';'-separated star value per quality
        public string qualityEffects = string.Empty;    // ';'-separated effect name per quality

        private Dictionary<ShopType, List<int>> _productIDs = new Dictionary<ShopType, List<int>>();

        /// <summary>
        /// The item code for a quality slot; the item itself when the table gives none for it.
        /// </summary>
        public int this[int slot]
        {
            get
            {
                string[] codes = qualityItemCodes.Split(';');
                int code;
                return slot >= 0 && slot < codes.Length && int.TryParse(codes[slot], out code) && code != 0 ? code : itemCode;
            }
        }

        public int M_SmallType { get { return smallType % 100; } }
        public string strquality { get { return "Quality" + quality; } }
        public string strpermissions { get { return "vip" + permissions; } }

        /// <summary>
        /// The star value at a quality (1-based); the item's own star when the table gives none.
        /// </summary>
        public int starArray(int q)
        {
            string[] stars = qualityStars.Split(';');
            int value;
            return q >= 1 && q <= stars.Length && int.TryParse(stars[q - 1], out value) ? value : star;
        }

        public List<int> ProductIDs(ShopType type)
        {
            if (!_productIDs.ContainsKey(type)) _productIDs[type] = new List<int>();
            return _productIDs[type];
        }
        public List<int> productIDs { get { return ProductIDs(ShopType.Normal); } }
        public List<int> productIDNormals { get { return ProductIDs(ShopType.Normal); } }
        public List<int> productIDVIPs { get { return ProductIDs(ShopType.Vip); } }
        public List<int> productIDRifts { get { return ProductIDs(ShopType.Rift); } }
        public List<int> productIDMarrys { get { return ProductIDs(ShopType.Marry); } }
        public List<int> productIDDisneys { get { return ProductIDs(ShopType.Disney); } }

        public int GetFirstProductID(ShopType type)
        {
            List<int> ids = ProductIDs(type);
            return ids.Count > 0 ? ids[0] : 0;
        }

        /// <summary>
        /// The table's default product when that shop sells it, else the shop's first product.
        /// </summary>
        public int GetDefaultProductId(ShopType type)
        {
            return ProductIDs(type).Contains(defaultProductID) ? defaultProductID : GetFirstProductID(type);
        }
    }

    /// <summary>
    /// Item codes of one bigType and smallType; empty when there are none.
    /// </summary>
    public List<int> this[byte bigType, byte smallType]
    {
        get
        {
            int key = (bigType << 8) | smallType;
            return _typeItems.ContainsKey(key) ? _typeItems[key] : new List<int>();
        }
    }

    /// <summary>
    /// The effect name of an item at a quality (1-based), or empty.
    /// </summary>
    public string Eft(int itemCode, int quality)
    {
        ItemInformation info = this[itemCode];
        if (info == null) return string.Empty;
        string[] efts = info.qualityEffects.Split(';');
        return quality >= 1 && quality <= efts.Length ? efts[quality - 1] : string.Empty;
    }

    public override void Clear()
    {
        _typeItems.Clear();
        base.Clear();
    }

    protected override bool OnInformationHanlder(ItemInformation information)
    {
        int key = (information.bigType << 8) | information.smallType;
        if (!_typeItems.ContainsKey(key)) _typeItems[key] = new List<int>();
        _typeItems[key].Add(information.itemCode);
        return base.OnInformationHanlder(information);
    }
}
