/*
 * Holds the client's wedding-room state: the server's room-creation flags, the ceremony flag and
 * countdown, view toggles (hidden effects and UI, the joined slot, the selected wish tab), and the
 * wish-item shop tables grouped by smallType 1-3. Room flags come in through SetWeddingRoomStatus
 * and are read back through GetFreeType. FinishWedding clears the ceremony state and marks
 * M_RoomData finished, and IsWeddingFininsh reads that room flag back. The shop tables are built
 * once from the item and shop managers, either directly or on demand by
 * GetMarryShopItemInfoByItemID. Reset clears only the per-session state and keeps the tables.
 */
using System.Collections.Generic;

/// <summary>
/// 婚礼数据：婚礼房间状态、仪式状态、祝福道具（婚礼商城）
/// </summary>
public class WeddingData : BaseData
{
    /// <summary>
    /// One wish item of the marry shop: the item's name and icon, its default Marry-shop product,
    /// and the effect prefab (param) played under EffectPrefab/Weddingwisheffect.
    /// </summary>
    public class MarryShopItemInfo
    {
        public string itemname;
        public string spname;
        public string param;
        public int price;
        public int blessing;
        public int costType;    //0 gold, 1 diamond
        public int productID;
        public int discount;    //100 = no discount
    }

    //wish items are bigType 8, smallType 1-3 (one per tab)
    private const byte WISH_BIGTYPE = 8;

    /// <summary>
    /// True only when the server's isCreate byte is exactly 1.
    /// </summary>
    private bool m_IsWeddingRoomCreated;
    private bool m_IsFreeCreate;
    /// <summary>
    /// Raw byte from the server: GetFreeType reads 0 as not paid and any other value as paid.
    /// </summary>
    private byte m_IsBuyed;

    private bool m_IsWeddingPlaying;
    private int m_CountDownTime;
    private int m_WeddingSceneItemCode;

    private bool m_IsHideEffect;
    private bool m_IsHideUI;

    /// <summary>
    /// -1 means no slot is joined; both the initial value and Reset use it.
    /// </summary>
    private int m_CurrentJoinSlot = -1;
    //WeddingWishView shows tab 2 first
    private int m_CurrentSelectTabIndex = 2;

    /// <summary>
    /// Keyed by smallType 1-3, each holding that tab's item codes in table order, limited to items
    /// that have a Marry shop entry. Once built it holds all three keys, even for empty tabs, and a
    /// non-zero count is what stops a rebuild.
    /// </summary>
    private Dictionary<int, List<int>> m_DicItemCodeList = new Dictionary<int, List<int>>();
    /// <summary>
    /// Keyed by smallType, then by item code; it holds exactly the codes listed in
    /// m_DicItemCodeList for the same tab.
    /// </summary>
    private Dictionary<int, Dictionary<int, MarryShopItemInfo>> m_DicShopItemInfo = new Dictionary<int, Dictionary<int, MarryShopItemInfo>>();

    public bool M_IsWeddingRoomCreated { get { return m_IsWeddingRoomCreated; } }

    public bool M_IsFreeCreate { get { return m_IsFreeCreate; } }

    public bool M_IsWeddingPlaying { get { return m_IsWeddingPlaying; } }

    public int M_CountDownTime
    {
        get { return m_CountDownTime; }
        set { m_CountDownTime = value; }
    }

    public int M_WeddingSceneItemCode
    {
        get { return m_WeddingSceneItemCode; }
        set { m_WeddingSceneItemCode = value; }
    }

    #region 房间状态
    /// <summary>
    /// From MG_CHECK_ROOM_ACK: created flag, free creation, and whether the room was paid for.
    /// </summary>
    public void SetWeddingRoomStatus(byte isCreate, bool isFree, byte isBuyed)
    {
        // Only the value 1 counts, so 2 reads as not created.
        m_IsWeddingRoomCreated = isCreate == 1;
        m_IsFreeCreate = isFree;
        m_IsBuyed = isBuyed;
    }

    /// <summary>
    /// 0: free creation; 1: not paid yet, costs wedding_cost; 2: already paid, create at once.
    /// </summary>
    public int GetFreeType()
    {
        // The free flag is checked first and wins over the paid byte: isFree true with isBuyed 1
        // still gives 0.
        if (m_IsFreeCreate)
        {
            return 0;
        }
        // Example: isFree false with isBuyed 0 gives 1, and isFree false with isBuyed 3 gives 2.
        if (m_IsBuyed == 0)
        {
            return 1;
        }
        return 2;
    }
    #endregion

    #region 婚礼进行
    public void InitCountDownTime()
    {
        m_CountDownTime = 0;
    }

    public void RefreshWeddingStatus(bool isPlaying)
    {
        m_IsWeddingPlaying = isPlaying;
    }

    public void FinishWedding()
    {
        // Local state is cleared before the room data is marked, and IsWeddingFininsh reads that
        // room flag rather than m_IsWeddingPlaying.
        m_IsWeddingPlaying = false;
        m_CountDownTime = 0;
        DataShortcut.M_RoomData.SetWeddingFinish();
    }

    public bool IsWeddingFininsh()
    {
        return DataShortcut.M_RoomData.GetWeddingFininsh();
    }

    public int GetCurrentUseSceneItemID()
    {
        return m_WeddingSceneItemCode;
    }

    /// <summary>
    /// Sum of the blessing every user in the room has spent.
    /// </summary>
    public int GetTotalBlessing()
    {
        int total = 0;
        // The lambda adds each room member's spent blessing to the captured total, so an empty
        // room gives 0.
        DataShortcut.M_RoomData.ForeachRoomDataDetail(pair => total += pair.Value.GetUserSpendBlessing());
        return total;
    }
    #endregion

    #region 界面开关
    public bool GetIsHideEffect()
    {
        return m_IsHideEffect;
    }

    public void ReverseHideEffect()
    {
        m_IsHideEffect = !m_IsHideEffect;
    }

    public bool GetIsHideUI()
    {
        return m_IsHideUI;
    }

    public void ReverseHideUI()
    {
        m_IsHideUI = !m_IsHideUI;
    }

    public void SetCurrentJoinSlot(int slot)
    {
        m_CurrentJoinSlot = slot;
    }

    public int GetCurrentJoinSlot()
    {
        return m_CurrentJoinSlot;
    }

    public void SetCurrnetSelectTabIndex(int index)
    {
        m_CurrentSelectTabIndex = index;
    }

    public int GetCurrnetSelectTabIndex()
    {
        return m_CurrentSelectTabIndex;
    }
    #endregion

    #region 祝福道具
    /// <summary>
    /// Builds the three wish tabs (smallType 1-3) from the items sold in the marry shop; built once.
    /// </summary>
    public void InitAllMarryShopData()
    {
        // After one full run all three tabs are stored, even when they are empty lists, so every
        // later call returns here.
        if (m_DicItemCodeList.Count > 0)
        {
            return;
        }
        for (byte type = 1; type <= 3; type++)
        {
            List<int> itemCodes = new List<int>();
            Dictionary<int, MarryShopItemInfo> infos = new Dictionary<int, MarryShopItemInfo>();
            foreach (int itemCode in Singleton<ItemInformationManager>.instance[WISH_BIGTYPE, type])
            {
                ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemCode];
                // An item with no Marry shop entry is skipped in both the list and the info table,
                // which keeps the two in step.
                int productID = item.GetDefaultProductId(ShopType.Marry);
                ShopInformationManager.ShopInformation shop = Singleton<ShopInformationManager>.instance[productID];
                if (shop == null)
                {
                    continue;
                }
                MarryShopItemInfo info = new MarryShopItemInfo();
                info.itemname = item.itemName;
                info.spname = item.icon;
                // The effect prefab name depends on the item's quality as well as its code.
                info.param = Singleton<ItemInformationManager>.instance.Eft(itemCode, item.quality);
                info.price = shop.costMoney;
                //the tables hold no separate blessing value: a wish blesses by what it costs
                info.blessing = shop.costMoney;
                info.costType = shop.costType;
                info.productID = productID;
                info.discount = shop.discount;
                itemCodes.Add(itemCode);
                infos[itemCode] = info;
            }
            m_DicItemCodeList[type] = itemCodes;
            m_DicShopItemInfo[type] = infos;
        }
    }

    public List<int> GetDicItemCodeListByType(int type)
    {
        // An unknown type gets a fresh empty list that is not stored. A known type gets the stored
        // list itself.
        return m_DicItemCodeList.ContainsKey(type) ? m_DicItemCodeList[type] : new List<int>();
    }

    public int GetDicItemCodeListCountByType(int type)
    {
        return GetDicItemCodeListByType(type).Count;
    }

    public MarryShopItemInfo GetMarryShopItemInfo(int type, int itemCode)
    {
        // Returns null for a missing type or item, including before InitAllMarryShopData has run,
        // because this method does not build the tables.
        if (m_DicShopItemInfo.ContainsKey(type) && m_DicShopItemInfo[type].ContainsKey(itemCode))
        {
            return m_DicShopItemInfo[type][itemCode];
        }
        return null;
    }

    public MarryShopItemInfo GetMarryShopItemInfoByItemID(int itemCode)
    {
        // Builds the tables if needed, then returns the first tab that holds the code, in
        // dictionary order.
        InitAllMarryShopData();
        foreach (Dictionary<int, MarryShopItemInfo> infos in m_DicShopItemInfo.Values)
        {
            if (infos.ContainsKey(itemCode))
            {
                return infos[itemCode];
            }
        }
        return null;
    }
    #endregion

    /// <summary>
    /// 重置（离开婚礼房间）; the shop data built from the tables stays.
    /// </summary>
    public void Reset()
    {
        // The room flags and the shop tables are left as they are.
        m_IsWeddingPlaying = false;
        m_CountDownTime = 0;
        m_WeddingSceneItemCode = 0;
        m_IsHideEffect = false;
        m_IsHideUI = false;
        m_CurrentJoinSlot = -1;
        m_CurrentSelectTabIndex = 2;
    }
}
