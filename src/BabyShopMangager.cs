/*
 * Holds the rows of a shop and checks each row against what the player holds. Each row sells an
 * item and lists up to five material code/count pairs. The code compares those pairs with the
 * holdings in BabyPackageMangager to colour the requirement text and to decide whether the row can
 * be exchanged. Loaded rows are grouped by their item's smallType, so the UI can list the products
 * of one chosen category. A purchase goes out through BabyManager as minor message 16. Its
 * acknowledgement takes the materials off the package entries and inserts one unit of the bought
 * item.
 */
using UnityEngine;
using System.Collections.Generic;
using com.game.module.Manager;
using com.game.module.core;

public class BabyShopMangager : CollectionSingleton<BabyShopMangager, BabyShopMangager.BabyShopGoodInfo, int>
{
    /// <summary>
    /// One shop row. ProductID identifies the row and, through ShopInformationManager, gives the
    /// item the row sells. The five ItemCodeN/ItemCountN pairs are the materials it needs, and a
    /// zero code marks an unused slot.
    /// </summary>
    public class BabyShopGoodInfo
    {
        public int ProductID;
        public int ItemCount;
        public int ItemCode1;
        public int ItemCount1;
        public int ItemCode2;
        public int ItemCount2;
        public int ItemCode3;
        public int ItemCount3;
        public int ItemCode4;
        public int ItemCount4;
        public int ItemCode5;
        public int ItemCount5;
        
        /// <summary>
        /// Builds the code-to-count map on first use from the five pairs and skips zero codes. A
        /// repeated code keeps the later count: codes 101, 0, 101 with counts 2, 0, 3 give {101:
        /// 3}. The map is filled only while it is empty, so a row whose five codes are all zero is
        /// scanned again on every read and stays empty.
        /// </summary>
        public Dictionary<int, int> ItemInfos
        {
            get
            {
                if (_itemInfos.Count == 0)
                {
                    if (ItemCode1 != 0)
                    {
                        _itemInfos[ItemCode1] = ItemCount1;
                    }
                    if (ItemCode2 != 0)
                    {
                        _itemInfos[ItemCode2] = ItemCount2;
                    }
                    if (ItemCode3 != 0)
                    {
                        _itemInfos[ItemCode3] = ItemCount3;
                    }
                    if (ItemCode4 != 0)
                    {
                        _itemInfos[ItemCode4] = ItemCount4;
                    }
                    if (ItemCode5 != 0)
                    {
                        _itemInfos[ItemCode5] = ItemCount5;
                    }
                }

                return _itemInfos;
            }
        }

        /// <summary>
        /// Cache behind M_ItemInfo; it stays null until the first read.
        /// </summary>
        private ItemInformationManager.ItemInformation m_ItemInfo;
        /// <summary>
        /// The item this row sells, looked up from ShopInformationManager by ProductID on every
        /// read.
        /// </summary>
        public int ItemCode
        {
            get { return Singleton<ShopInformationManager>.instance[ProductID].itemCode; }
        }

        public string itemName
        {
            get { return Singleton<ItemInformationManager>.instance[ItemCode].itemName; }
        }

        /// <summary>
        /// Gives the same localized string for every row; no field of the row is used.
        /// </summary>
        public string itemDateTime
        {
            get
            {
                string dateFormat = "";
                
                dateFormat = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];

                return dateFormat;
            }
        }
        private Dictionary<int, int> _itemInfos = new Dictionary<int, int>();

        /// <summary>
        /// Returns the requirement text for the material at position index in ItemInfos, or null
        /// when index is past the last entry. The owned amount is the times of the matching
        /// BabyPackageMangager entry, or 0 when there is no entry. The required amount is the map
        /// count. Owned is red unless it covers required, and required is always green. For
        /// example, owning 3 of 5 gives red + "3[-]/" + green + "5[-]".
        /// </summary>
        public string needgoodcount( int index)//需要合成的材料和个数
        {
            string neesstr = null;
            if ( ItemInfos.Count <= index)
            {
                return null;
            }
            // Positions follow the enumeration order of ItemInfos.Keys, the same order Isduihuan
            // walks.
            int itemcode = new List<int>(ItemInfos.Keys)[index];
            BabyPackageMangager.BabyPackageGoodInfo itembi = Singleton<BabyPackageMangager>.instance[itemcode];
            string strRed = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_COLOR_RED];
            string strGreen = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_COLOR_GREEN];
            string color = ((itembi != null && itembi.times >= ItemInfos[itemcode]) ? strGreen : strRed);
            if ( itembi == null)
            {
                neesstr = color + "0[-]/" + strGreen + ItemInfos[itemcode].ToString() + "[-]";
            }
            else
            {
                neesstr = color + itembi.times.ToString() + "[-]/" + strGreen + ItemInfos[itemcode].ToString() + "[-]";
            }
            return neesstr;
        }

        /// <summary>
        /// True only when every material in ItemInfos has a package entry whose times is at least
        /// the required count. The loop stops at the first shortfall, and a row with no materials
        /// returns true.
        /// </summary>
        public bool Isduihuan()
        {
            bool iscanduihuan = true;
            for ( int i = 0; i < ItemInfos.Count; i++ )
            {
                int itemcode = new List<int>(ItemInfos.Keys)[i];
                BabyPackageMangager.BabyPackageGoodInfo itembi = Singleton<BabyPackageMangager>.instance[itemcode];
                if (itembi == null || itembi.times < ItemInfos[itemcode])
                {
                    iscanduihuan = false;
                    break;
                }
            }
            return iscanduihuan;
        } 

        /// <summary>
        /// 1 when the package holds an entry for this row's item, otherwise 0.
        /// </summary>
        public int Have
        {
            get { return Singleton<BabyPackageMangager>.instance[ItemCode] != null ? 1 : 0; }
        }

        
        public int M_StarFahion { get { return M_ItemInfo.star; } }
        /// <summary>
        /// Sprite name built from the item's quality: quality 3 gives "Quality3".
        /// </summary>
        public string M_QualitySprite { get { return "Quality" + M_ItemInfo.quality; } }
        public bool M_HasStarFashion { get { return M_StarFahion > 0; } }
        /// <summary>
        /// Looks the item up once and caches it; a null result is looked up again on the next read.
        /// </summary>
        private ItemInformationManager.ItemInformation M_ItemInfo
        {
            get
            {
                if (m_ItemInfo == null)
                {
                    m_ItemInfo = Singleton<ItemInformationManager>.instance[ItemCode];
                }
                return m_ItemInfo;
            }
        }
    }

    /// <summary>
    /// Category chosen by the UI; selectedItems reads it.
    /// </summary>
    public int selectedType;
    /// <summary>
    /// Maps smallType to product IDs, kept in the order OnInformationHanlder receives the rows. A
    /// product received twice is listed twice.
    /// </summary>
    private Dictionary<int, List<int>> _typeInformations = new Dictionary<int, List<int>>();

    public void SendMessage(int minor, params object[] args)
    {
        Singleton<BabyManager>.instance.SendMessage(minor, args);
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    /// <summary>
    /// Called with a loaded row. It files the row's ProductID under the smallType of the item it
    /// sells, creates the list on first use, and returns true.
    /// </summary>
    protected override bool OnInformationHanlder(BabyShopGoodInfo information)
    {
        ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[information.ItemCode];

        if (!_typeInformations.ContainsKey(info.smallType))
        {
            _typeInformations[info.smallType] = new List<int>();
        }

        _typeInformations[info.smallType].Add(information.ProductID);

        return true;
    }


    /// <summary>
    /// A selectedType ending in 05 (5, 105, ...) merges several categories into a new list:
    /// smallTypes 5 to 21, then 1, all shifted by 100 when selectedType is 100 or more. For
    /// example, 105 collects 105 to 121 and then 101. Any other value returns the stored list
    /// itself, which callers must not change, or null when that category has no products.
    /// </summary>
    public List<int> selectedItems
    {
        get
        {
            if (selectedType % 100 == 5)
            {
                int querenfaced = selectedType < 100 ? 0 : 100;
                List<int> tmpitem = new List<int>();
                for (int i = 5; i < 22; i++)
                {
                    if (_typeInformations.ContainsKey(i + querenfaced))
                    {
                        tmpitem.AddRange(_typeInformations[i + querenfaced]);
                    }
                }
                int shoushidan = 1 + querenfaced;
                if (_typeInformations.ContainsKey(shoushidan))
                {
                    tmpitem.AddRange(_typeInformations[shoushidan]);
                }
                return tmpitem;
            }
            return _typeInformations.ContainsKey(selectedType) ? _typeInformations[selectedType] : null;
        }
    }

    /// <summary>
    /// 0 when selectedItems is null.
    /// </summary>
    public int selectedCount
    {
        get { return selectedItems == null ? 0 : selectedItems.Count; }
    }

    /// <summary>
    /// Purchase reply: pops result and then the product index. On result 0 it takes each material
    /// count off times wherever the code is nonzero and a package entry exists. It then inserts one
    /// unit of the product's item, using its types and name from the item table and zero or empty
    /// extras. Returns result unchanged.
    /// </summary>
    public int OnBBShopReChargeAck(Message message)
    {
        message.Clear();
        int result = 0;
        int index = 0;
        message.Pop<int>(ref result).Pop<int>(ref index);

        if (result == 0)
        {
            // The deduction is done pair by pair, so unlike ItemInfos, a code repeated in two
            // slots is deducted twice.
            int itemcode = _informations[index].ItemCode1;
            if (itemcode != 0 && Singleton<BabyPackageMangager>.instance[itemcode] != null)
            {
                Singleton<BabyPackageMangager>.instance[itemcode].times -= _informations[index].ItemCount1;
            }

            itemcode = _informations[index].ItemCode2;
            if (itemcode != 0 && Singleton<BabyPackageMangager>.instance[itemcode] != null)
            {
                Singleton<BabyPackageMangager>.instance[itemcode].times -= _informations[index].ItemCount2;
            }

            itemcode = _informations[index].ItemCode3;
            if (itemcode != 0 && Singleton<BabyPackageMangager>.instance[itemcode] != null)
            {
                Singleton<BabyPackageMangager>.instance[itemcode].times -= _informations[index].ItemCount3;
            }

            itemcode = _informations[index].ItemCode4;
            if (itemcode != 0 && Singleton<BabyPackageMangager>.instance[itemcode] != null)
            {
                Singleton<BabyPackageMangager>.instance[itemcode].times -= _informations[index].ItemCount4;
            }

            itemcode = _informations[index].ItemCode5;
            if (itemcode != 0 && Singleton<BabyPackageMangager>.instance[itemcode] != null)
            {
                Singleton<BabyPackageMangager>.instance[itemcode].times -= _informations[index].ItemCount5;
            }

            // The index is resolved again through ShopInformationManager, the same way ItemCode
            // resolves ProductID.
            int realItemcode = Singleton<ShopInformationManager>.instance[index].itemCode;
            byte bigType = Singleton<ItemInformationManager>.instance[realItemcode].bigType;
            byte smallType = Singleton<ItemInformationManager>.instance[realItemcode].smallType;

            short num = 1;
            byte erjixuanxiangnum = 0;
            string strDate = "";
            string name = Singleton<ItemInformationManager>.instance[realItemcode].itemName;
            short SpecialProperty = 0;
            byte specialIconQuality = 0;
            int propertyValue = 0;
            Singleton<BabyPackageMangager>.instance.InsertPackage(realItemcode, bigType, smallType, num, erjixuanxiangnum, strDate, name, SpecialProperty, specialIconQuality, propertyValue);
        }

        return result;
    }

    /// <summary>
    /// Sends minor message 16 to BabyManager with the product ID and that row's ItemCount. selectId
    /// must be a key loaded into this manager.
    /// </summary>
    public void OnClickCharge(int selectId)
    {
        int buyIndex = selectId;

        int buycount = Singleton<BabyShopMangager>.instance[buyIndex].ItemCount;
        
        SendMessage(16, new object[] { buyIndex, buycount });
    }
}
