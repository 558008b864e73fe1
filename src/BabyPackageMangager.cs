/*
 * Bag of baby items keyed by item code, with a second index for tabbed display. That index maps a
 * combined type key, (bigType << 8) + smallType taken from the item information table, to lists of
 * item codes. OnBabyPackageAck pops count records and passes each to InsertPackage, which
 * overwrites the record and lists its code once under its type. The selected big and small types
 * decide which list selectedItems returns. Clear empties both indexes and resets the selection to
 * 5 and 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BabyPackageMangager : CollectionSingleton<BabyPackageMangager, BabyPackageMangager.BabyPackageGoodInfo, int>
{
    #region 成员变量

    public class BabyPackageGoodInfo
    {
        public int itemCode;
        public Byte bigType;
        public Byte smallType;
        public int times;
        public Byte expired;
        public string date;
        public string itemName;
        public Int16 minLevel;
        public Byte equiped;
        public int quality;

        #region
        private ItemInformationManager.ItemInformation m_ItemInfo;
        #endregion

        #region  属性
        /// <summary>
        /// 动态合宠文件中的name
        /// </summary>
        public string ItemNames
        {
            get
            {
                return Singleton<ItemInformationManager>.instance[itemCode].itemName;
            }
        }
        /// <summary>
        /// 物品个数
        /// </summary>
        public string ItemCounts
        {
            get
            {
                return times.ToString() + "个";
            }
        }

        /// <summary>
        /// 动态合宠/物品文件中的tips
        /// </summary>
        public string ItemDescs
        {
            get
            {
                return Singleton<ItemInformationManager>.instance[itemCode].tips;
            }
        }

        public string ItemNumber
        {
            get
            {
                // Big type 6 shows a count, for example "x3". Other items show localized text when
                // times is -1 and the date has fewer than 10 characters, and show the date string
                // otherwise.
                if (bigType == 6)
                {
                    return "x" + times.ToString();
                }
                else
                {
                    if (times == -1 && date.Length < 10)
                    {
                        string str = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];
                        return str;
                    }
                    else
                    {
                        return date;
                    }
                }
            }

        }
        public int M_StarFahion
        {
            get
            {
                return M_ItemInfo.star;
            }
        }
        public string M_QualitySprite
        {
            get
            {
                return "Quality" + M_ItemInfo.quality;
            }
        }
        public bool M_HasStarFashion
        {
            get
            {
                return M_StarFahion > 0;
            }
        }
        /// <summary>
        /// Looked up in the item table on the first read and cached for later reads.
        /// </summary>
        private ItemInformationManager.ItemInformation M_ItemInfo
        {
            get
            {
                if (m_ItemInfo == null)
                {
                    m_ItemInfo = Singleton<ItemInformationManager>.instance[itemCode];
                }
                return m_ItemInfo;
            }
        }
        #endregion

    }
    #endregion
    private const int defaultBigType = 5;
    private const int defaultSmallType = 0;
    public int selectedBigType = BabyPackageMangager.defaultBigType;
    public int selectedSmallType = BabyPackageMangager.defaultSmallType;

    public int selectedType
    {
        get
        {
            // Addition rather than OR keeps small types above 255 distinct. Big 5 with small 3
            // gives 5 * 256 + 3 = 1283.
            return (selectedBigType << 8) + selectedSmallType;
        }
    }

    Dictionary<int, List<int>> _typeInformations = new Dictionary<int, List<int>>();
    public List<int> selectedItems
    {
        get
        {
            // Small type 5 or 105 selects an "all equipment" tab. It merges small types 5–21 and
            // 1, shifted by 100 for 105; for example, 105 reads keys 1385–1401 plus 1381. This
            // branch builds a new list, while other types return the stored list itself, or null.
            if (selectedBigType == 5 && selectedSmallType % 100 == 5)
            {
                int flag = selectedSmallType < 100 ? 0 : 100;
                List<int> allEquipItems = new List<int>();
                for (int i = 5; i < 22; i++)
                {
                    int type = (selectedBigType << 8) + i + flag;
                    if (_typeInformations.ContainsKey(type))
                    {
                        allEquipItems.AddRange(_typeInformations[type]);
                    }
                }
                int allType = (selectedBigType << 8) + 1 + flag;
                if (_typeInformations.ContainsKey(allType))
                {
                    allEquipItems.AddRange(_typeInformations[allType]);
                }
                return allEquipItems;
            }
            return _typeInformations.ContainsKey(selectedType) ? _typeInformations[selectedType] : null;
        }
    }
    public int selectedCount
    {
        get
        {
            // Counts 0 when no list exists for the selected type.
            return selectedItems == null ? 0 : selectedItems.Count;
        }
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public override void Clear()
    {
        base.Clear();
        _typeInformations.Clear();
        selectedBigType = BabyPackageMangager.defaultBigType;
        selectedSmallType = BabyPackageMangager.defaultSmallType;
    }

    public void SetSelectedType(int bigType, int smallType)
    {
        selectedBigType = bigType;
        selectedSmallType = smallType;
    }

    public void InsertPackage(int dwitemcode, byte bigType, byte smallType, Int16 times, byte expired, string date,
        string itemName, Int16 minLevel, byte equiped, int quality)
    {
        // An existing entry is updated in place, so a repeated code overwrites every field.
        if (!_informations.ContainsKey(dwitemcode))
        {
            _informations[dwitemcode] = new BabyPackageGoodInfo();
        }
        _informations[dwitemcode].itemCode = dwitemcode;
        _informations[dwitemcode].bigType = bigType;
        _informations[dwitemcode].smallType = smallType;
        _informations[dwitemcode].times = times;
        _informations[dwitemcode].expired = expired;
        _informations[dwitemcode].date = date;
        _informations[dwitemcode].itemName = itemName;
        _informations[dwitemcode].minLevel = minLevel;
        _informations[dwitemcode].equiped = equiped;
        _informations[dwitemcode].quality = quality;

        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[dwitemcode];
        // The tab key comes from the item information table, not from the big and small type in
        // the message, so tab placement follows the table.
        int comType = ((int)itemInfo.bigType << 8) + (int)itemInfo.smallType;
        if (!_typeInformations.ContainsKey(comType))
        {
            _typeInformations[comType] = new List<int>();
        }
        // Refreshing an item already in the bag keeps its code listed once in its tab.
        if (!_typeInformations[comType].Contains(dwitemcode))
        {
            _typeInformations[comType].Add(dwitemcode);
        }
    }

    public void OnBabyPackageReq()
    {
        // Requests the bag under the baby message major, with the single argument 1.
        Singleton<BabyManager>.instance.SendMessage(BABY_BASE.BB_BABY_PACKAGE_REQ, 1);
    }

    public void OnBabyPackageAck(Message msg)
    {
        msg.Clear();
        int count = 0;
        byte ret = 0;
        // The count comes before the result byte. The count records follow, each popped in the
        // fixed field order below.
        msg.Pop(ref count).Pop(ref ret);
        for (int i = 0; i < count; i++)
        {
            byte bigType = 0, smallType = 0;
            int dwItemCode = 0;
            Int16 times = 0;
            byte expired = 0;
            string strdate = string.Empty;
            string itemName = string.Empty;
            Int16 minLevel = 0;
            byte equiped = 0;
            int quality = 0;

            msg.Pop(ref bigType).Pop(ref smallType).Pop(ref dwItemCode).Pop(ref times).Pop(ref expired)
                .Pop(ref strdate).Pop(ref itemName).Pop(ref minLevel).Pop(ref equiped).Pop(ref quality);

            InsertPackage(dwItemCode, bigType, smallType, times, expired, strdate, itemName, minLevel, equiped, quality);
        }
    }
}
