/*
 * Drives a shop screen as an abstract controller. It registers handlers for server purchase
 * replies and UI events, keeps the current filter and sort choices, and leaves drawing and reply
 * presentation to subclass overrides. Opening the view stores the shared shop data and starts a
 * filter pass over the shop's item codes; the finished list is sorted by the price choice and
 * passed on for display. Gender, try-on and revert clicks rewrite the preview avatar held in the
 * shared shop data and refresh the role. Successful purchase and gift replies reload ticket counts
 * and money labels before the result code reaches the subclass.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class ShopControl<T> : BaseViewControl<T> where T : ShopBaseView
{
    /// <summary>
    /// _Last means no clothing-type filter, and ShopFilter then skips both the type check and the
    /// part check.
    /// </summary>
    protected AvatarType avatarTypeSel = AvatarType._Last;
    /// <summary>
    /// Indexed by an item's smallType % 100. A false entry hides that part, but only while Avatar
    /// or Baby_Avatar is the chosen type.
    /// </summary>
    protected bool[] playerPartSel = new bool[23];

    /// <summary>
    /// Indexed by a product's newFlag (0 to 2); a false entry hides products carrying that flag.
    /// </summary>
    protected bool[] recommondType = new bool[3];
    protected SortPrice sortPrice = SortPrice.None;
    /// <summary>
    /// Indexed by item quality minus one, so entry 0 controls quality 1 and entry 5 controls
    /// quality 6.
    /// </summary>
    protected bool[] productQuality = new bool[6];
    /// <summary>
    /// Indexed by an item's permissions value, 0 to 3.
    /// </summary>
    protected bool[] productMember = new bool[4];
    protected string keyWord = string.Empty;//物品名称关键字

    /// <summary>
    /// Counts of small and big deduction tickets in the bag. ResetMyTicketCount reloads them after
    /// a successful buy or gift.
    /// </summary>
    protected int m_MyTicketTenCount;
    protected int m_MyTicketHundredCount;

    //商城数据
    ShopData m_ShopData;

    protected ShopType shopType;
    protected ProductType productType;

    //特制测试变量
    protected bool priceCheap;
    /// <summary>
    /// Works together with priceCheap to decide sortPrice. Exactly one of the two being set gives
    /// that order; both set or neither set gives no sort.
    /// </summary>
    protected bool priceExpensive;

    protected List<int> itemsInList;//显示在服饰列表中的物品

    protected int itemCodeSelected = 0;

    //单件物品暂时购买信息
    protected ShopItemInfo itemInfoBuySingle;
    //优惠券抵价类型
    protected int deductionType;
    //优惠券抵价面额
    protected int deductionCount;
    //协议购买类型
    protected BuyType buyType;

    #region behaviour
    protected abstract void OnAddShopEvent();

    protected abstract void OnInitShop();

    protected abstract void PopUpMessage(string message);

    protected abstract void BuyItemAck( params object[] objs);

    protected abstract void SendItemAck(int nRet);

    protected abstract void BillAck(int nRet);

    protected abstract void BatchBuyAck(int nRet);

    protected abstract void RefreshShopList(List<int> itemInList);

    protected abstract void RefreshShopCells();

    protected abstract void CreatRole(RoleInfo roleInfo);

    protected abstract void PopUpNoticeDlg(string message);

    protected abstract void RefreshRoleAvatar(AvatarInfo avatarInfo);

    protected abstract List<int> ShopFilter();

    protected override void AddEvent()
    {//注册事件处理函数
        this.AddSingleViewEvent(GameEvent.SHOP_SHBUYITEM_ACK, new EventHandler(this.OnBuyItemAck));//购买物品服务器回应
        this.AddSingleViewEvent(GameEvent.SHOP_SHBATCHBUY_ACK, new EventHandler(this.OnBatchbuyAck));//购买多件物品服务器回应
        this.AddSingleViewEvent(GameEvent.SHOP_SHSENDITEM_ACK, new EventHandler(this.OnSendItemAck));//赠送物品服务器回应
        this.AddSingleViewEvent(GameEvent.SHOP_SHBILL_ACK, new EventHandler(this.OnBillAck));//多品清单功能服务器回应
        this.AddSingleViewEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, new EventHandler(this.OnBtnGenderClick));//选择性别
        this.AddSingleViewEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, new EventHandler(this.OnListCellClick));//列表格子点击
        this.AddSingleViewEvent(GameEvent.SHOP_REVERT_CLICK, new EventHandler(this.OnBtnRevertClick));//还原
        this.AddSingleViewEvent(GameEvent.SHOP_ITEMDETAIL_CLICK, new EventHandler(this.OnCellItemDetailClick));//详细信息
        this.AddSingleViewEvent(GameEvent.SHOP_EXIT_CLICK, new EventHandler(this.OnExitClick));//退出
        this.AddSingleViewEvent(GameEvent.SHOPFILTER_FILTERFINISH, new EventHandler(this.OnFilterFinish));//过滤完成
        this.AddSingleViewEvent(GameEvent.SHOP_PRICECHEAP_CLICK, this.OnCheckBoxPriceCheap);
        this.AddSingleViewEvent(GameEvent.SHOP_PRICEEXPENSIVE_CLICK, this.OnCheckBoxPriceExpensive);
        // Subclass handlers are registered after all the base ones above.
        OnAddShopEvent();
    }

    protected override void OnInitView(params object[] objs)
    {
        // This is where m_ShopData is set, so this method must run before Reset or any handler
        // that reads the field.
        this.m_ShopData = DataShortcut.M_ShopData;

        // Starts a filter pass over every item code of the current shop type. AddEvent routes the
        // SHOPFILTER_FILTERFINISH event to OnFilterFinish, which sorts and shows whatever list
        // that event carries.
        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTER_STARTFILTER, new object[] { Singleton<ShopInformationManager>.instance.GetShopItemCodes( DataShortcut.M_ShopData.M_ShopType ) });
        OnInitShop();
    }
    /// <summary>
    /// 重置商店
    /// </summary>
    public override void Reset()
    {
        //商城中显示性别默认为玩家自身性别
        DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDatail().M_Gender;
        //服饰类型选择为所有服饰
        avatarTypeSel = AvatarType._Last;
        //状态筛选（全选）
        SetArrayBool(recommondType, true);
        //会员筛选（全选）
        SetArrayBool(productMember, true);
        //品质筛选
        SetArrayBool(productQuality, true);
        // Clears the sort choice, but priceCheap and priceExpensive keep their values. The next
        // checkbox event therefore recomputes sortPrice from both flags.
        sortPrice = SortPrice.None;

        //角色部件（全选）
        SetArrayBool(playerPartSel, true);

        //商品类型筛选（全部）
        this.productType = ProductType.All;

        //关键字筛选
        keyWord = string.Empty;

        //当前选择物品 此物品进入商城默认不佩带
        this.m_ShopData.m_ItemCodeSelected = -1;

        //各种显示性别下玩家为自身性别，装备自身服饰
        DataShortcut.M_ShopData.M_AvatarInfoRole = GetPlayerAvatarInfo();

        // Reads the m_ShopData field, so OnInitView must already have run. Every reset empties the
        // cart.
        m_ShopData.ClearCartData();
    }

    /// <summary>
    /// 退出
    /// </summary>
    private void OnExitClick(params object[] objs)
    {
        // A non-empty cart asks for confirmation first, with ExitShop as the dialog's button
        // callback; an empty cart leaves at once.
        if (DataShortcut.M_ShopData.GetCartItemCount() > 0)
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader["STATE_SHOP_QUIT_NOTICE"], "Notice", new NoticeDlgControl.NoticeBtnClick(ExitShop));
        else
            ExitShop();
    }

    private void OnCheckBoxPriceCheap(params object[] objs)
    {
        // objs[0] must be a boxed bool, or the cast throws.
        bool check = (bool)objs[0];
        this.priceCheap = check;

        // Only sortPrice changes here. The shown list is re-sorted when the next filter result
        // arrives.
        if (priceCheap && !priceExpensive)
            sortPrice = SortPrice.CheapFirst;
        else if (!priceCheap && priceExpensive)
            sortPrice = SortPrice.ExpensiveFirst;
        else
            sortPrice = SortPrice.None;
    }

    private void OnCheckBoxPriceExpensive(params object[] objs)
    {
        bool check = (bool)objs[0];
        priceExpensive = check;

        // Uses the same mapping as OnCheckBoxPriceCheap, so the order of the two clicks does not
        // change the result.
        if (priceCheap && !priceExpensive)
            sortPrice = SortPrice.CheapFirst;
        else if (!priceCheap && priceExpensive)
            sortPrice = SortPrice.ExpensiveFirst;
        else
            sortPrice = SortPrice.None;
    }

    private void OnFilterFinish(params object[] objs)
    {
        // The list is sorted in place before display, so the object that raised the event sees the
        // new order too.
        List<int> vs = objs[0] as List<int>;

        FilterSort(vs);

        kg.RefreshShopList(vs);
    }

    private void FilterSort(List<int> data)
    {
        // In both orders a higher costType sorts first, for example costType 1 before 0. Within
        // one costType, CheapFirst puts prices in ascending order. With SortPrice.None the filter
        // order is kept.
        if (this.sortPrice == SortPrice.CheapFirst)
        {
            data.Sort((int a, int b) =>
            {
                // Each comparison looks up the item's default product for the shop data's current
                // type to get its cost fields.
                ShopInformationManager.ShopInformation infoA = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[a].GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType)];
                ShopInformationManager.ShopInformation infoB = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[b].GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType)];

                if (infoA.costType != infoB.costType)
                    return -infoA.costType.CompareTo(infoB.costType);
                return infoA.cost.CompareTo(infoB.cost);
            });
        }
        else if (this.sortPrice == SortPrice.ExpensiveFirst)
        {
            data.Sort((int a, int b) =>
            {
                ShopInformationManager.ShopInformation infoA = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[a].GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType)];
                ShopInformationManager.ShopInformation infoB = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[b].GetDefaultProductId(DataShortcut.M_ShopData.M_ShopType)];

                if (infoA.costType != infoB.costType)
                    return -infoA.costType.CompareTo(infoB.costType);
                // ExpensiveFirst keeps the same costType grouping and only reverses the price
                // comparison. For example, costs 20 and 50 in one costType come out as 50, then
                // 20.
                return -infoA.cost.CompareTo(infoB.cost);
            });
        }
    }

    private void ExitShop()
    {
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
    }

    /// <summary>
    /// 获得默认角色数据
    /// </summary>
    /// <param name="gender"></param>
    /// <returns></returns>
    protected RoleInfo GetDefaultRoleInfo(Gender gender)
    {//各种显示性别下玩家为自身性别，装备自身服饰
        // For the player's own gender, both the preview avatar and the returned role come from the
        // player's data. Any other gender builds a fresh default role.
        if (gender == DataShortcut.GetMyDatail().M_Gender)
        {
            DataShortcut.M_ShopData.M_AvatarInfoRole = GetPlayerAvatarInfo();
			RoleInfo roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
			return roleInfo;
        }

        DataShortcut.M_ShopData.M_AvatarInfoRole = GetDefaultAvatarInfo(gender);
        

        string[] strParts2;
        if (gender == Gender.Male)
        {
            // The default part string must hold at least five numeric entries separated by ';'.
            // Otherwise int.Parse or the indexing below throws.
            strParts2 = Singleton<GlobalManager>.instance.defaultMaleAvatatParts.Split(';');
        }
        else
        {
            strParts2 = Singleton<GlobalManager>.instance.defaultFemaleAvatarParts.Split(';');
        }

        // Only the first five parts are used; any extra entries are ignored.
        int[] parts2 = new int[5];
        for (int i = 0; i < 5; i++)
        {
            parts2[i] = int.Parse(strParts2[i]);
        }

        RoleInfo roleInfo2 = new RoleInfo();
        roleInfo2.InitMainRoleInfo((int)gender, string.Empty);
        // Parts are passed in the string's order, so the five positions must match the parameter
        // order of EquipMainRoleDefaultParts.
        roleInfo2.EquipMainRoleDefaultParts(parts2[0], parts2[1], parts2[2], parts2[3], parts2[4]);

        return roleInfo2;
    }

    /// <summary>
    /// 商城物品筛选
    /// </summary>
    /// <param name="gender">性别</param>
    /// <param name="shopType">商城类型</param>
    /// <param name="avatarTypeSel">服饰类型</param>
    /// <param name="playerPartSel">角色部件</param>
    /// <param name="productType">商品类型</param>
    /// <param name="recommondType">推荐</param>
    /// <param name="sortPrice">排序</param>
    /// <param name="productQuality">物品品质</param>
    /// <param name="productMember">会员购买</param>
    /// <param name="keyWord">根据关键字查找物品</param>
    /// <returns>展示在列表中的物品</returns>
    protected List<int> ShopFilter(Gender gender, ShopType shopType, AvatarType avatarTypeSel, bool[] playerPartSel, ProductType productType, bool[] recommondType, SortPrice sortPrice, bool[] productQuality, bool[] productMember, string keyWord)
    {
        List<int> details = Singleton<ShopInformationManager>.instance.GetShopItemCodes(shopType);

        int i = 0;

        // i advances only when an item passes every test. After RemoveAt, the next item slides
        // into slot i, so it is checked without moving i.
        while (i < details.Count)
        {
            ItemInformationManager.ItemInformation infoItem = Singleton<ItemInformationManager>.instance[details[i]];
            ShopInformationManager.ShopInformation infoPro = Singleton<ShopInformationManager>.instance[infoItem.GetDefaultProductId(shopType)];

            // Hides products that are not on sale unless their criticalFlag is 2, and hides every
            // product whose criticalFlag is 4.
            if ((infoPro.isSale == 0 && infoPro.criticalFlag != 2) || infoPro.criticalFlag == 4)
            {
                details.RemoveAt(i);
                continue;
            }

            //非性别服饰筛选
            if (infoItem.gender != 0)
            {
                // Item gender 0 fits both genders. Otherwise the item must be 1 for Male or 2 for
                // Female.
                if ((gender == Gender.Male && infoItem.gender != 1) || (gender == Gender.Female && infoItem.gender != 2))
                {
                    details.RemoveAt(i);
                    continue;
                }
            }
            int j;
            //服饰筛选
            if (avatarTypeSel != AvatarType._Last)
            {
                if (infoItem.bigType != (byte)avatarTypeSel)
                {
                    details.RemoveAt(i);
                    continue;
                }

                // For example, smallType 203 gives part index 3, so the item is removed when
                // playerPartSel[3] is false.
                if (avatarTypeSel == AvatarType.Avatar || avatarTypeSel == AvatarType.Baby_Avatar)
                {
                    for (j = 0; j < playerPartSel.Length; j++)
                    {
                        if (!playerPartSel[j] && infoItem.smallType % 100 == j)
                        {
                            details.RemoveAt(i);
                            break;
                        }
                    }
                    // j stops short of the array length only when the loop broke after a removal,
                    // so continue leaves i on the next item.
                    if (j < playerPartSel.Length)
                    {
                        continue;
                    }
                }
            }
            //商品类型筛选
            if (productType == ProductType.Discount)
            {
                // Discount keeps only products whose discount differs from 100. NotForSale keeps
                // only criticalFlag 2. Every other product type drops criticalFlag 2 products.
                if (infoPro.discount == 100)
                {
                    details.RemoveAt(i);
                    continue;
                }
            }
            else if (productType == ProductType.NotForSale)
            {
                if (infoPro.criticalFlag != 2)
                {
                    details.RemoveAt(i);
                    continue;
                }
            }
            else
            {
                if (infoPro.criticalFlag == 2)
                {
                    details.RemoveAt(i);
                    continue;
                }
            }

            //推荐   
            for (j = 0; j < recommondType.Length; j++)
            {
                if (!recommondType[j] && infoPro.newFlag == j && infoPro.newFlag == j)
                {
                    details.RemoveAt(i);
                    break;
                }
            }
            // The same break-then-check pattern is used for the quality and membership loops
            // below.
            if (j < recommondType.Length)
            {
                continue;
            }

            //品质
            for (j = 0; j < productQuality.Length; j++)
            {
                // Quality 1 maps to productQuality[0]. Qualities outside 1 to 6 never match, so
                // they always stay.
                if (!productQuality[j] && infoItem.quality == j + 1)
                {
                    details.RemoveAt(i);
                    break;
                }
            }
            if (j < productQuality.Length)
            {
                continue;
            }

            //会员
            for (j = 0; j < productMember.Length; j++)
            {
                // Permissions values outside 0 to 3 are never filtered out here.
                if (!productMember[j] && infoItem.permissions == j)
                {
                    details.RemoveAt(i);
                    break;
                }
            }
            if (j < productMember.Length)
            {
                continue;
            }

            //关键字过滤
            if (!String.IsNullOrEmpty(keyWord))
            {
                // Uses a case-sensitive substring match on the item name. A null or empty keyword
                // skips this test.
                if (!infoItem.itemName.Contains(keyWord))
                {
                    details.RemoveAt(i);
                    continue;
                }
            }

            i++;
        }

        // Same ordering as FilterSort, but products are looked up for the shopType argument rather
        // than the shop data's current type.
        if (sortPrice == SortPrice.CheapFirst)
        {
            details.Sort((int a, int b) =>
            {
                ShopInformationManager.ShopInformation infoA = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[a].GetDefaultProductId(shopType)];
                ShopInformationManager.ShopInformation infoB = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[b].GetDefaultProductId(shopType)];
                if (infoA.costType != infoB.costType)
                    return -infoA.costType.CompareTo(infoB.costType);
                return infoA.cost.CompareTo(infoB.cost);
            });
        }
        else if (sortPrice == SortPrice.ExpensiveFirst)
        {
            details.Sort((int a, int b) =>
            {
                ShopInformationManager.ShopInformation infoA = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[a].GetDefaultProductId(shopType)];
                ShopInformationManager.ShopInformation infoB = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[b].GetDefaultProductId(shopType)];
                if (infoA.costType != infoB.costType)
                    return -infoA.costType.CompareTo(infoB.costType);
                return -infoA.cost.CompareTo(infoB.cost);
            });
        }

        // Returns the list that GetShopItemCodes gave, filtered in place and optionally sorted.
        return details;
    }

    /// <summary>
    /// 将数组全部设定为某值
    /// </summary>
    /// <param name="array"></param>
    /// <param name="value"></param>
    protected void SetArrayBool(bool[] array, bool value)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = value;
        }
    }

    /// <summary>
    /// 检查bool数组中的值是否是想要的
    /// </summary>
    /// <param name="array"></param>
    /// <param name="checkFlag"></param>
    /// <returns></returns>
    protected bool CheckBoolArray(bool[] array, bool checkFlag)
    {
        // Also returns true for an empty array, since no entry can differ.
        int i = 0;
        for (i = 0; i < array.Length; i++)
        {
            if (array[i] != checkFlag)
                return false;
        }
        return true;
    }

    protected AvatarInfo GetPlayerAvatarInfo()
    {
        AvatarInfo avatarInfo;
        UserDetail detail = DataShortcut.GetMyDatail();
        // Builds a new AvatarInfo from the player's current avatar, for use as the preview.
        avatarInfo = new AvatarInfo(detail.GetAvatarInfo());
        return avatarInfo;
    }

    protected AvatarInfo GetDefaultAvatarInfo(Gender gender)
    {
        AvatarInfo avatarInfo = new AvatarInfo();

        int[] parts;
        if (gender == Gender.Male)
        {
            // Reads the same global default-part strings as GetDefaultRoleInfo, but parses them
            // with CommonUtil.GetArrayByString.
            parts = CommonUtil.GetArrayByString(Singleton<GlobalManager>.instance.defaultMaleAvatatParts);
        }
        else
        {
            parts = CommonUtil.GetArrayByString(Singleton<GlobalManager>.instance.defaultFemaleAvatarParts);
        }

        avatarInfo.Init(gender, "Default");
        avatarInfo.SetDefaultParts(parts);

        return avatarInfo;
    }

    
    
    /// <summary>
    /// 性别选择
    /// </summary>
    private void OnBtnGenderClick(params object[] objs)
    {
        // A true flag selects Male and false selects Female.
        bool select = (bool)objs[0];
        if (select)
            DataShortcut.M_ShopData.M_GenderShow = Gender.Male;
        else
            DataShortcut.M_ShopData.M_GenderShow = Gender.Female;

        if (DataShortcut.M_ShopData.M_GenderShow == DataShortcut.GetMyDatail().M_Gender)
            DataShortcut.M_ShopData.M_AvatarInfoRole = GetPlayerAvatarInfo();
        else
            DataShortcut.M_ShopData.M_AvatarInfoRole = GetDefaultAvatarInfo(DataShortcut.M_ShopData.M_GenderShow);

        GameEventControl.instance.TriggerEvent(GameEvent.SHOPFILTERGENDER_CLICK, new object[] { select });
        // ShopFilter here is the subclass's parameterless override, and its result is kept in
        // itemsInList.
        itemsInList = ShopFilter();
        RefreshShopList(itemsInList);
        //角色默认服饰
        CreatRole(GetDefaultRoleInfo(DataShortcut.M_ShopData.M_GenderShow));
    }

    //单品穿戴选择
    private void OnListCellClick(params object[] objs)
    {
        int itemCode = (int)objs[0];

        ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];
        ShopInformationManager.ShopInformation infoPro = Singleton<ShopInformationManager>.instance[info.GetDefaultProductId(shopType)];
        //设置选中项
        if (m_ShopData.m_ItemCodeSelected == itemCode)
        {
            // Clicking the already selected item again clears the selection to -1.
            m_ShopData.m_ItemCodeSelected = -1;
        }
        else
        {
            m_ShopData.m_ItemCodeSelected = itemCode;
        }

        // Products with criticalFlag 2, which ShopFilter treats as not for sale, also open their
        // item tips.
        if (infoPro.criticalFlag == 2)
        {
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice");
        }

        // Only Avatar (bigType 0) items are tried on the preview. Other categories only refresh the
        // cells.
        if (Singleton<ItemInformationManager>.instance[itemCode].bigType == (byte)AvatarType.Avatar)
        {
            if (DataShortcut.M_ShopData.M_AvatarInfoRole.IsEquip(itemCode))
            {
                AvatarInfo infoMy = DataShortcut.GetMyDatail().GetAvatarInfo();

                // When the preview gender matches the player's, the player's equipped items are
                // passed in; for another gender, null is passed.
                DataShortcut.M_ShopData.M_AvatarInfoRole.UnEquipItem(itemCode, infoMy.M_Gender == DataShortcut.M_ShopData.M_AvatarInfoRole.M_Gender ? infoMy.GetEquipItemsDic() : null);
            }
            else
                DataShortcut.M_ShopData.M_AvatarInfoRole.EquipItem(itemCode, 0);
            //刷新角色服装
            RefreshRoleAvatar(DataShortcut.M_ShopData.M_AvatarInfoRole);
        }

        // Cells refresh on every click so the selection mark follows m_ItemCodeSelected.
        RefreshShopCells();
    }
    //还原
    private void OnBtnRevertClick(params object[] objs)
    {
        // The preview avatar is always reset to the player's own, whatever gender is shown.
        DataShortcut.M_ShopData.M_AvatarInfoRole = new AvatarInfo(DataShortcut.GetMyDatail().GetAvatarInfo());

        if (DataShortcut.M_ShopData.M_GenderShow == DataShortcut.GetMyDatail().M_Gender)
        {
            RefreshRoleAvatar(DataShortcut.M_ShopData.M_AvatarInfoRole);
        }
        else
        {
            // For another preview gender, only the shown gender and kg's gender checkbox change
            // here; this branch does not redraw the avatar.
            DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDatail().M_Gender;
            kg.SetCheckBoxGenderState(DataShortcut.M_ShopData.M_GenderShow == Gender.Male);
        }
    }
    //详情
    private void OnCellItemDetailClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice");
    }
    /// <summary>
    /// 刷新金额数量
    /// </summary>
    protected virtual void ResetMoneyLabel()
    {
    }

    protected void ResetMyTicketCount()
    {
        m_MyTicketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
        m_MyTicketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();
    }

    private void OnBuyItemAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        // 0 is success and 15 builds a membership tip. Every other code only reaches the subclass.
        switch (nRet)
        {
            case 0:
                {
                    int productId = (int)objs[1];
                    int itemCode = Singleton<ShopInformationManager>.instance[productId].itemCode;

                    ResetMyTicketCount();
                    ResetMoneyLabel();
                    // Buying a bigType 0 item resets backpack avatar data and sends HODblClickReq
                    // for the item. Any other item resets prop data instead.
                    if (Singleton<ItemInformationManager>.instance[itemCode].bigType == 0)
                    {
                        GameEventControl.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
                        BackPackMessage.HODblClickReq(itemCode, 0);
                    }
                    else
                        GameEventControl.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
                    // On success BuyItemAck receives the item code. The check below covers every
                    // non-zero code, so the subclass is called once per reply.
                    BuyItemAck(nRet, itemCode);
                    break;
                }
            case 15:
                {
                    int productId = (int)objs[1];

                    string message = UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP1];

					// Permissions 1 to 4 each add one tip between TIP1 and TIP6. Any other value
					// leaves only those two tips.
					int Permission = Singleton<ShopInformationManager>.instance[productId].permissions;
					if(Permission == 1)
                        message += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP2];
					else if(Permission == 2)
                        message += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP3];
					else if(Permission == 3)
                        message += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP4];
					else if(Permission == 4)
                        message += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP5];
                    message += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP6];
                    PopUpNoticeDlg(message);
                    break;
                }
            default:
                break;
        }
        if (nRet != 0)
            BuyItemAck(nRet);
    }

    private void OnSendItemAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        MessageErrorHandler.Init();
        switch (nRet)
        {
            case 0:
                {
                    ResetMyTicketCount();
                    ResetMoneyLabel();
                    break;
                }
            default:
                break;
        }
        // The subclass receives the code whether or not the gift succeeded.
        SendItemAck(nRet);
    }

    private void OnBillAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        MessageErrorHandler.Init();
        switch (nRet)
        {
            case 0:
                break;
            default:
                break;
        }
        // Every bill reply code is passed on unchanged.
        BillAck(nRet);
    }

    private void OnBatchbuyAck(params object[] objs)
    {
        int nRet = (int)objs[0];
        MessageErrorHandler.Init();
        switch (nRet)
        {
            case 0:
                {
                    ResetMyTicketCount();
                    ResetMoneyLabel();
                    // A successful batch buy shows a tip and resets backpack avatar data. A
                    // failure shows the error text for its code.
                    PopUpMessage(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_TIP1]);
                    GameEventControl.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
                    break;
                }
            default:
                PopUpMessage(MessageErrorHandler.GetErrorString(nRet));
                break;
        }
        BatchBuyAck(nRet);
    }
    #endregion
}
