///<summary>
///商城物品和商品信息的综合过滤系统
///    1. 按物品分类过滤
///    2. 按背包品质过滤
///    3. 按会员权限过滤
///    4. 按永久/临时过滤
///    5. 按是否已拥有过滤
///    6. 按折扣、热卖、新品、非卖品过滤
///    7. 按商品品质过滤
///    8. 按男女过滤
///    9. 按关键字过滤（模糊查询）
///</summary>
using System.Collections.Generic;
using System;

///<summary>
///系统过滤类型
///</summary>
public class SystemFilterType
{
    ///<summary>
    ///发饰
    ///</summary>
    public const long HAIR = (long)1 << 0;

    ///<summary>
    ///脸妆
    ///</summary>
    public const long FACE = (long)1 << 1;

    ///<summary>
    ///上衣
    ///</summary>
    public const long COAT = (long)1 << 2;

    ///<summary>
    ///下装
    ///</summary>
    public const long PANTS = (long)1 << 3;

    ///<summary>
    ///鞋子
    ///</summary>
    public const long SHOES = (long)1 << 4;

    ///<summary>
    ///配饰
    ///</summary>
    public const long ACCESSORY = (long)1 << 5;

    ///<summary>
    ///翅膀
    ///</summary>
    public const long WING = (long)1 << 6;

    ///<summary>
    ///坐骑
    ///</summary>
    public const long RIDER = (long)1 << 20;

    ///<summary>
    ///宝宝外观
    ///</summary>
    public const long PROP = (long)1 << 22;

    ///<summary>
    ///永久
    ///</summary>
    public const long FOREVER = (long)1 << 23;

    ///<summary>
    ///临时
    ///</summary>
    public const long TEMPORARY = (long)1 << 24;

    ///<summary>
    ///已购买
    ///</summary>
    public const long PURCHASED = (long)1 << 25;

    ///<summary>
    ///未购买
    ///</summary>
    public const long NOTPURCHASED = (long)1 << 26;

    ///<summary>
    ///热购
    ///</summary>
    public const long HOT = (long)1 << 27;

    ///<summary>
    ///新品
    ///</summary>
    public const long NEW = (long)1 << 28;

    ///<summary>
    ///绚品
    ///</summary>
    public const long QUALITY1 = (long)1 << 29;

    ///<summary>
    ///靓品
    ///</summary>
    public const long QUALITY2 = (long)1 << 30;

    ///<summary>
    ///炫品
    ///</summary>
    public const long QUALITY3 = (long)1 << 31;

    ///<summary>
    ///酷品
    ///</summary>
    public const long QUALITY4 = (long)1 << 32;

    ///<summary>
    ///萌品
    ///</summary>
    public const long QUALITY5 = (long)1 << 33;

    ///<summary>
    ///奇品
    ///</summary>
    public const long QUALITY6 = (long)1 << 34;

    ///<summary>
    ///绚品(背包)
    ///</summary>
    public const long BAGQUALITY1 = (long)1 << 35;

    ///<summary>
    ///靓品(背包)
    ///</summary>
    public const long BAGQUALITY2 = (long)1 << 36;

    ///<summary>
    ///炫品(背包)
    ///</summary>
    public const long BAGQUALITY3 = (long)1 << 37;

    ///<summary>
    ///酷品(背包)
    ///</summary>
    public const long BAGQUALITY4 = (long)1 << 38;

    ///<summary>
    ///萌品(背包)
    ///</summary>
    public const long BAGQUALITY5 = (long)1 << 39;

    ///<summary>
    ///奇品(背包)
    ///</summary>
    public const long BAGQUALITY6 = (long)1 << 40;

    ///<summary>
    ///会员权限1
    ///</summary>
    public const long MEMBERLEVEL1 = (long)1 << 41;

    ///<summary>
    ///会员权限2
    ///</summary>
    public const long MEMBERLEVEL2 = (long)1 << 42;

    ///<summary>
    ///会员权限3
    ///</summary>
    public const long MEMBERLEVEL3 = (long)1 << 43;

    ///<summary>
    ///商品不出售
    ///</summary>
    public const long NOTFORSALE = (long)1 << 44;

    ///<summary>
    ///限时折扣
    ///</summary>
    public const long DISCOUNT = (long)1 << 45;

    ///<summary>
    ///普通商品
    ///</summary>
    public const long PRODUCTALL = (long)1 << 51;

    ///<summary>
    ///男
    ///</summary>
    public const long MALE = (long)1 << 46;

    ///<summary>
    ///女
    ///</summary>
    public const long FEMALE = (long)1 << 47;

    ///<summary>
    ///关键字、模糊查询
    ///</summary>
    public const long KEYWORD = (long)1 << 48;
}

/// <summary>
/// Keeps a bitmask of selected shop filter conditions, updated by checkbox events, and a source
/// list of item codes. On confirm it copies the list, runs each filter whose group key shares a bit
/// with the mask, and sends the remaining codes back. Each filter removes entries in place, so
/// different groups combine as AND while bits within one group act as OR. ChangeCondition ORs a bit
/// into the mask or masks it out.
/// </summary>
public class ItemFilterControl : BaseControl
{
    //记录过滤信息
    private long m_ConditionFlag = 0;

    /// <summary>
    /// Keyword used by FilterKeyWord; the KEYWORD bit is set only while this string is non-empty.
    /// </summary>
    private string m_Msg = string.Empty;

    //分类筛选
    private Dictionary<long, Action<List<int>, long, string>> m_DisConditionFilter = new Dictionary<long, Action<List<int>, long, string>>();

    /// <summary>
    /// Holds the caller's list by reference. Filter works on a copy, so this source is never
    /// shortened.
    /// </summary>
    private List<int> m_FilterData = new List<int>();

    protected override void AddEvent()
    {
        // START clears the mask and keyword as well as replacing the data; RESETDATA replaces only
        // the data and keeps the current selections.
        this.AddCustomerEvent(GameEvent.SHOPFILTER_STARTFILTER, OnBegin);

        //从此时开始，需要过滤的数据源
        this.AddCustomerEvent(GameEvent.SHOPFILTER_RESETDATA, ResetDataSource);

        //过滤
        this.AddCustomerEvent(GameEvent.FILTER_CONFIRM, OnFilterConfirm);

        //背包品质
        this.AddCustomerEvent(GameEvent.SHOPFILTERBAGITEMQUALITY_CLICK, OnCheckboxBagQuality);

        // 商品品质
        this.AddCustomerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, OnCheckBoxQuality);

        // 商品权限
        this.AddCustomerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, OnCheckBoxMember);

        // 永久
        this.AddCustomerEvent(GameEvent.SHOPFILTERFOREVER_CLICK, OnCheckboxForeverClick);

        // 临时
        this.AddCustomerEvent(GameEvent.SHOPFILTERTEMPORARY_CLICK, OnCheckboxTemporaryClick);
        // Submit and clear both end in OnKeywordInput; clear passes an empty string, which drops
        // the KEYWORD bit.
        this.AddCustomerEvent(GameEvent.SHOP_SEARCH_SUBMIT, OnKeywordInput);
        this.AddCustomerEvent(GameEvent.SHOP_SEARCH_CLEAR, ClearKeyWord);

        // 已购买
        this.AddCustomerEvent(GameEvent.SHOPFILTERPURCHASE_CLICK, OnCheckboxPurchasedClick);

        //未购买
        this.AddCustomerEvent(GameEvent.SHOPFILTERNOTPURCHASE_CLICK, OnCheckboxNotPurchasedClick);

        //商品热品、新品

        this.AddCustomerEvent(GameEvent.SHOP_PRODUCTRECOMMOND_CLICK, OnCheckBoxRecommond);

        // 商品性别
        this.AddCustomerEvent(GameEvent.SHOPFILTERGENDER_CLICK, OnCheckBoxGender);

        // 一级分类
        this.AddCustomerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, OnItemTypeClick);

        // 折扣商品
        this.AddCustomerEvent(GameEvent.SHOP_PRODUCTDISCOUNT_CLICK, OnCheckBoxDiscount);

        // 非卖品
        this.AddCustomerEvent(GameEvent.SHOP_PRODUCTNOTFORSALE_CLICK, OnCheckBoxNotForSale);        
    }
    /// <summary>
    /// Each key is the OR of one group's bits, and Filter runs a group's function when the mask has
    /// any bit from it. Dictionary.Add throws on a repeated key, so this must run only once per
    /// instance.
    /// </summary>
    protected override void OnInit()
    {
         //过滤处理事件
		m_DisConditionFilter.Add(SystemFilterType.HAIR | SystemFilterType.FACE | SystemFilterType.COAT | SystemFilterType.PANTS | SystemFilterType.SHOES | SystemFilterType.ACCESSORY | SystemFilterType.WING | SystemFilterType.RIDER | SystemFilterType.PROP, FilterItemType);
        m_DisConditionFilter.Add(SystemFilterType.FOREVER | SystemFilterType.TEMPORARY, FilterTimeLimit);
        m_DisConditionFilter.Add(SystemFilterType.PURCHASED | SystemFilterType.NOTPURCHASED, FilterPurchaseState);
        m_DisConditionFilter.Add(SystemFilterType.HOT | SystemFilterType.NEW, FilterRecommondType);
        m_DisConditionFilter.Add(SystemFilterType.QUALITY1 | SystemFilterType.QUALITY2 | SystemFilterType.QUALITY3 | SystemFilterType.QUALITY4 | SystemFilterType.QUALITY5 | SystemFilterType.QUALITY6, FilterQuality);
        m_DisConditionFilter.Add(SystemFilterType.BAGQUALITY1 | SystemFilterType.BAGQUALITY2 | SystemFilterType.BAGQUALITY3 | SystemFilterType.BAGQUALITY4 | SystemFilterType.BAGQUALITY5 | SystemFilterType.BAGQUALITY6, FilterBagQuality);

        m_DisConditionFilter.Add(SystemFilterType.MEMBERLEVEL1 | SystemFilterType.MEMBERLEVEL2 | SystemFilterType.MEMBERLEVEL3, FilterMemberLevel);
        // These three bits are switched together by OnItemTypeClick, OnCheckBoxNotForSale and
        // OnCheckBoxDiscount, which each leave a specific subset set.
        m_DisConditionFilter.Add(SystemFilterType.PRODUCTALL | SystemFilterType.NOTFORSALE | SystemFilterType.DISCOUNT, FilterProductType);
        m_DisConditionFilter.Add(SystemFilterType.MALE | SystemFilterType.FEMALE, FilterGender);

        // KEYWORD forms a group on its own.
        m_DisConditionFilter.Add(SystemFilterType.KEYWORD, FilterKeyWord);
    }
    protected override void OnUpdate()
    {

    }
    public override void Reset()
    { 

    }
    
    //从此时开始，需要过滤的数据源
    private void OnBegin(params object[] objs)
    {
        // A new session starts with every group off, so Filter would return the whole list until
        // something is checked.
        m_ConditionFlag = 0;
        m_Msg = string.Empty;
        ResetDataSource(objs);
    }

    private void ResetDataSource(params object[] objs)
    {
        // objs[0] must be a List<int>. Only the reference is stored, so later changes made by the
        // sender appear in the next Filter.
        m_FilterData = (List<int>)objs[0];
    }

    //筛选函数
    private List<int> Filter()
    {
        // Filter works on a copy so the removals leave m_FilterData intact. An empty source
        // returns the empty copy at once.
        List<int> list = new List<int>(m_FilterData);
        if (list.Count == 0)
            return list;

        // Keys are copied before looping. Run order follows dictionary enumeration, but every
        // filter only removes items that fail its own test, so the order does not change the
        // result.
        List<long> dicConditionIndex = new List<long>(m_DisConditionFilter.Keys);
        foreach (long l in dicConditionIndex)
        {
            // For example, a mask with only QUALITY2 set matches the quality key alone, so
            // FilterQuality drops items of qualities 1 and 3 to 6 and every other group is
            // skipped.
            if ((m_ConditionFlag & l) != 0)
            {
                m_DisConditionFilter[l].Invoke(list, m_ConditionFlag, m_Msg);
            }
        }

        return list;
    }

    //【背包物品】品质条件选择
    private void OnCheckboxBagQuality(params object[] objs)
    {
        // Index 0 to 5 maps to BAGQUALITY1 to BAGQUALITY6; any other index changes nothing.
        int k = (int)objs[0];
        bool check = (bool)objs[1];

        switch (k)
        {
            case 0:
                this.ChangeCondition(SystemFilterType.BAGQUALITY1, check);
                break;
            case 1:
                this.ChangeCondition(SystemFilterType.BAGQUALITY2, check);
                break;
            case 2:
                this.ChangeCondition(SystemFilterType.BAGQUALITY3, check);
                break;
            case 3:
                this.ChangeCondition(SystemFilterType.BAGQUALITY4, check);
                break;
            case 4:
                this.ChangeCondition(SystemFilterType.BAGQUALITY5, check);
                break;
            case 5:
                this.ChangeCondition(SystemFilterType.BAGQUALITY6, check);
                break;
        }
    }

    //会员权限
    private void OnCheckBoxMember(params object[] objs)
    {
        // Member indexes start at 1, unlike the 0-based quality handlers; 0 or anything above 3 is
        // ignored.
        int k = (int)objs[0];
        bool check = (bool)objs[1];

        switch (k)
        {
            case 1:
                this.ChangeCondition(SystemFilterType.MEMBERLEVEL1, check);
                break;
            case 2:
                this.ChangeCondition(SystemFilterType.MEMBERLEVEL2, check);
                break;
            case 3:
                this.ChangeCondition(SystemFilterType.MEMBERLEVEL3, check);
                break;
        }
    }

    //永久
    private void OnCheckboxForeverClick(params object[] objs)
    {
        bool check = (bool)objs[0];
        this.ChangeCondition(SystemFilterType.FOREVER, check);
    }

    //临时
    private void OnCheckboxTemporaryClick(params object[] objs)
    {
        bool check = (bool)objs[0];
        this.ChangeCondition(SystemFilterType.TEMPORARY, check);
    }

    //模糊查询关键字
    private void OnKeywordInput(params object[] objs)
    {
        // objs[0] must not be null, since ToString is called on it.
        string key = objs[0].ToString();

        m_Msg = key;
        // An empty keyword clears the bit, so FilterKeyWord is skipped instead of run.
        this.ChangeCondition(SystemFilterType.KEYWORD, !string.IsNullOrEmpty(m_Msg));
    }

    //清除关键字
    private void ClearKeyWord(params object[] objs)
    {
        // string.Empty reaches OnKeywordInput as objs[0] through the params array.
        this.OnKeywordInput(string.Empty);
    }

    //已拥有
    private void OnCheckboxPurchasedClick(params object[] objs)
    {
        bool check = (bool)objs[0];
        this.ChangeCondition(SystemFilterType.PURCHASED, check);
    }

    //未拥有
    private void OnCheckboxNotPurchasedClick(params object[] objs)
    {
        bool check = (bool)objs[0];
        this.ChangeCondition(SystemFilterType.NOTPURCHASED, check);
    }

    //商品热品、新品
    private void OnCheckBoxRecommond(params object[] objs)
    {
        int k = (int)objs[0];
        bool check = (bool)objs[1];

        // Index 1 selects NEW; any other index, including 0, selects HOT.
        if (k == 1)
        {
            //新品
            this.ChangeCondition(SystemFilterType.NEW, check);
        }
        else
        {
            //热品
            this.ChangeCondition(SystemFilterType.HOT, check);
        }
    }
    //商品性别
    private void OnCheckBoxGender(params object[] objs)
    {  
		//男女
        bool check = (bool)objs[0];
        // One bool drives both bits: true sets MALE and clears FEMALE, and false does the reverse.
        // After this call exactly one of the two is set.
        this.ChangeCondition(SystemFilterType.MALE, check);
        this.ChangeCondition(SystemFilterType.FEMALE, !check);
    }

    //商品品质
    private void OnCheckBoxQuality(params object[] objs)
    {
        int k = (int)objs[0];
        bool check = (bool)objs[1];

        // Index 0 to 5 maps to QUALITY1 to QUALITY6; any other index changes nothing.
        switch (k)
        {
            case 0:
                this.ChangeCondition(SystemFilterType.QUALITY1, check);
                break;
            case 1:
                this.ChangeCondition(SystemFilterType.QUALITY2, check);
                break;
            case 2:
                this.ChangeCondition(SystemFilterType.QUALITY3, check);
                break;
            case 3:
                this.ChangeCondition(SystemFilterType.QUALITY4, check);
                break;
            case 4:
                this.ChangeCondition(SystemFilterType.QUALITY5, check);
                break;
            case 5:
                this.ChangeCondition(SystemFilterType.QUALITY6, check);
                break;
        }
    }
	
	//物品分类
    private void OnItemTypeClick(params object[] objs)
    {
        // objs[0] must be a boxed long, because a boxed int would fail to unbox.
        long condition = (long)objs[0];

        // Every category bit is cleared before the chosen one is set, so a new category replaces
        // the previous one instead of adding to it.
        this.ChangeCondition(SystemFilterType.HAIR, false);
        this.ChangeCondition(SystemFilterType.FACE, false);
        this.ChangeCondition(SystemFilterType.COAT, false);
        this.ChangeCondition(SystemFilterType.PANTS, false);
        this.ChangeCondition(SystemFilterType.SHOES, false);
        this.ChangeCondition(SystemFilterType.RIDER, false);
        this.ChangeCondition(SystemFilterType.WING, false);
        this.ChangeCondition(SystemFilterType.ACCESSORY, false);
        this.ChangeCondition(SystemFilterType.PROP, false);

        this.ChangeCondition(SystemFilterType.NOTFORSALE, false);
        this.ChangeCondition(SystemFilterType.DISCOUNT, false);

        // Choosing a category also resets the product type group to ordinary goods only, dropping
        // any discount or not-for-sale selection.
        this.ChangeCondition(SystemFilterType.PRODUCTALL, true);

        this.ChangeCondition(condition, true);
    }
    
    //非卖品
    private void OnCheckBoxNotForSale(params object[] objs)
    {
        // After this handler, PRODUCTALL and DISCOUNT are clear and only NOTFORSALE is set in the
        // product type group.
        this.ChangeCondition(SystemFilterType.PRODUCTALL, false);
        this.ChangeCondition(SystemFilterType.NOTFORSALE, true);
        this.ChangeCondition(SystemFilterType.DISCOUNT, false);
    }

    private void OnCheckBoxDiscount(params object[] objs)
    {
        // After this handler, PRODUCTALL and NOTFORSALE are clear and only DISCOUNT is set in the
        // product type group.
        this.ChangeCondition(SystemFilterType.PRODUCTALL, false);
        this.ChangeCondition(SystemFilterType.NOTFORSALE, false);
        this.ChangeCondition(SystemFilterType.DISCOUNT, true);
    }

    private void OnFilterConfirm(params object[] objs)
    {
        // Filtering runs only here; the checkbox events only change the mask.
        List<int> filterIds = this.Filter();

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTER_FILTERFINISH, filterIds);
    }

    /// <summary>
    /// 按照道具分类筛选
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterItemType(List<int> data, long conditionFlag, string msg)
    {
        // Removing at i without incrementing leaves i pointing at the next item, which has shifted
        // down into slot i; this pattern is shared by every filter below.
        int i = 0;
        while (i < data.Count)
        {
            int itemcode = data[i];

            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemcode];

            if (item.bigType == 1)   //宝宝外观
            {
                UnityEngine.Debug.Log("a prop");
            }
            //宝宝外观
            if (item.bigType == 1)
            {
                // Items with bigType 1 are kept only when PROP is set; all other items are judged
                // by M_SmallType.
                if ((conditionFlag & SystemFilterType.PROP) == 0)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }

            //道具一级分类规则
            else
            {
                // SmallType 0 to 4, 6 and 20 each need their own bit. The rest of 5 to 21 count as
                // ACCESSORY, and any other value is kept. For example, SmallType 9 with only COAT
                // set is removed by the accessory branch.
                if (item.M_SmallType == 0 && (conditionFlag & SystemFilterType.HAIR) == 0) //假发
                {
                    data.RemoveAt(i);
                    continue;
                }
                else if (item.M_SmallType == 1 && (conditionFlag & SystemFilterType.FACE) == 0) //面部
                {
                    data.RemoveAt(i);
                    continue;
                }
                else if (item.M_SmallType == 2 && (conditionFlag & SystemFilterType.COAT) == 0) //上装
                {
                    data.RemoveAt(i);
                    continue;
                }
                else if (item.M_SmallType == 3 && (conditionFlag & SystemFilterType.PANTS) == 0) //下装
                {
                    data.RemoveAt(i);
                    continue;
                }
                else if (item.M_SmallType == 4 && (conditionFlag & SystemFilterType.SHOES) == 0) //鞋子
                {
                    data.RemoveAt(i);
                    continue;
                }
                else if (item.M_SmallType == 6 && (conditionFlag & SystemFilterType.WING) == 0)     //翅膀
                {
                    data.RemoveAt(i);
                    continue;
                }
                else if (item.M_SmallType == 20 && (conditionFlag & SystemFilterType.RIDER) == 0)   //坐骑
                {
                    data.RemoveAt(i);
                    continue;
                }
                else if (item.M_SmallType >= 5 && item.M_SmallType <= 21 && item.M_SmallType != 6 && item.M_SmallType != 20 && (conditionFlag & SystemFilterType.ACCESSORY) == 0)    //配饰
                {
                    data.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }

    /// <summary>
    /// 按照永久/临时筛选
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterTimeLimit(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            // M_IsForever is read directly, so every code in the list needs a bag entry whenever
            // FOREVER or TEMPORARY is set.
            BagInformation bagInformation = DataShortcut.M_BagData.GetBagInfoByItemcode(data[i]);
            // Forever items need FOREVER and other items need TEMPORARY; with both bits set,
            // everything stays.
            if (bagInformation.M_IsForever && (conditionFlag & SystemFilterType.FOREVER) == 0)
            {
                data.RemoveAt(i);
                continue;
            }
            else if (!bagInformation.M_IsForever && (conditionFlag & SystemFilterType.TEMPORARY) == 0)
            {
                data.RemoveAt(i);
                continue;
            }
            ++i;
        }
    }

    /// <summary>
    /// 按照是否已购买筛选
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterPurchaseState(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            BagInformation bagInformation = DataShortcut.M_BagData.GetBagInfoByItemcode(data[i]);

            //只有永久拥有才算已购买
            if (bagInformation != null && bagInformation.M_IsForever && (conditionFlag & SystemFilterType.PURCHASED) == 0)
            {
                data.RemoveAt(i);
                continue;
            }
            else if (bagInformation == null || !bagInformation.M_IsForever)
            {
                if ((conditionFlag & SystemFilterType.NOTPURCHASED) == 0)
                {
                    data.RemoveAt(i);
                    continue;
                }
            }
            ++i;
        }
    }
    /// <summary>
    /// 热卖 or 新品
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterRecommondType(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            int itemcode = data[i];
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[itemcode];
            // The shop entry used is the item's default product for the current shop type.
            ShopInformationManager.ShopInformation shopitem = Singleton<ShopInformationManager>.instance[item.GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType)];

            //new 标签	
            if (shopitem.newFlag == 1 && (conditionFlag & SystemFilterType.NEW) == 0)
            {
                data.RemoveAt(i);
                continue;
            }

            //Hot 标签
            else if (shopitem.newFlag == 2 && (conditionFlag & SystemFilterType.HOT) == 0)
            {
                data.RemoveAt(i);
                continue;
            }

            //都没有标签 全过滤掉
            else if (shopitem.newFlag == 0)
            {
                data.RemoveAt(i);
                continue;
            }
            ++i;
        }
    }

    /// <summary>
    /// 商品品质匹配
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterQuality(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[data[i]];

            // Qualities 1 to 6 are kept only when their bit is set; any other quality value is
            // kept.
            if ((item.quality == 1 && (conditionFlag & SystemFilterType.QUALITY1) == 0) ||
                (item.quality == 2 && (conditionFlag & SystemFilterType.QUALITY2) == 0) ||
                (item.quality == 3 && (conditionFlag & SystemFilterType.QUALITY3) == 0) ||
                (item.quality == 4 && (conditionFlag & SystemFilterType.QUALITY4) == 0) ||
                (item.quality == 5 && (conditionFlag & SystemFilterType.QUALITY5) == 0) ||
                (item.quality == 6 && (conditionFlag & SystemFilterType.QUALITY6) == 0))
            {
                data.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    /// <summary>
    /// 按照背包的品质筛选
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterBagQuality(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            BagInformation bagInformation = DataShortcut.M_BagData.GetBagInfoByItemcode(data[i]);

            // Same rule as FilterQuality, but using the bag entry's quality and the BAGQUALITY
            // bits; GetQuality may be called up to six times per item.
            if ((bagInformation.GetQuality() == 1 && (conditionFlag & SystemFilterType.BAGQUALITY1) == 0) ||
                (bagInformation.GetQuality() == 2 && (conditionFlag & SystemFilterType.BAGQUALITY2) == 0) ||
                (bagInformation.GetQuality() == 3 && (conditionFlag & SystemFilterType.BAGQUALITY3) == 0) ||
                (bagInformation.GetQuality() == 4 && (conditionFlag & SystemFilterType.BAGQUALITY4) == 0) ||
                (bagInformation.GetQuality() == 5 && (conditionFlag & SystemFilterType.BAGQUALITY5) == 0) ||
                (bagInformation.GetQuality() == 6 && (conditionFlag & SystemFilterType.BAGQUALITY6) == 0))
            {
                data.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    /// <summary>
    /// 過濾會員權限
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterMemberLevel(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[data[i]];

            // Permission 0 is always removed, so enabling any member level keeps only items
            // needing level 1 to 3 whose bit is set. Values above 3 are kept.
            if (item.permissions == 0 ||
                (item.permissions == 1 && (conditionFlag & SystemFilterType.MEMBERLEVEL1) == 0) ||
                (item.permissions == 2 && (conditionFlag & SystemFilterType.MEMBERLEVEL2) == 0) ||
                (item.permissions == 3 && (conditionFlag & SystemFilterType.MEMBERLEVEL3) == 0))
            {
                data.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    /// <summary>
    /// 過濾商品類型
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterProductType(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[data[i]];
            ShopInformationManager.ShopInformation shopitem = Singleton<ShopInformationManager>.instance[item.GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType)];

            //优惠
            if (shopitem.discount != 100 && (conditionFlag & SystemFilterType.DISCOUNT) != 0)
            {
                ++i;
            }
            //非卖品
            else if (shopitem.criticalFlag == 2 && (conditionFlag & SystemFilterType.NOTFORSALE) != 0)
            {
                ++i;
            }
            //普通
            else if (shopitem.criticalFlag != 2 && (conditionFlag & SystemFilterType.PRODUCTALL) != 0)
            {
                ++i;
            }
            else
            {
                data.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 男女過濾
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterGender(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[data[i]];

            // Gender 1 needs MALE and gender 2 needs FEMALE; other values stay. Since
            // OnCheckBoxGender always leaves one of the two bits set, this group then runs and
            // removes the other gender's items.
            if ((item.gender == 1 && (SystemFilterType.MALE & conditionFlag) == 0) ||
                (item.gender == 2 && (SystemFilterType.FEMALE & conditionFlag) == 0))
            {
                data.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    /// <summary>
    /// 關鍵字過濾
    /// </summary>
    /// <param name="data"></param>
    /// <param name="conditionFlag"></param>
    /// <param name="msg"></param>
    private void FilterKeyWord(List<int> data, long conditionFlag, string msg)
    {
        int i = 0;
        while (i < data.Count)
        {
            ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[data[i]];
            // String.Contains is an ordinal, case-sensitive substring test, so a keyword must
            // match the item name's exact casing.
            if (!item.itemName.Contains(msg))
            {
                data.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
    }

    /// <summary>
    /// 修改过滤条件
    /// </summary>
    /// <param name="systemFilterType"></param>
    /// <param name="check"></param>
    private void ChangeCondition(long systemFilterType, bool check)
    {
        //位操作
        m_ConditionFlag = check ? m_ConditionFlag | systemFilterType : m_ConditionFlag & (~systemFilterType);
    }

}
