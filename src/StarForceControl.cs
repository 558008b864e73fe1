/*
 * Drives the star-up screen. It filters bag items by display type, shows the gold and material
 * costs for the selected item, and sends the star-up request. Type selection keeps only items
 * whose M_IsForever is true and hands the list to the shop filter through SHOPFILTER_RESETDATA and
 * FILTER_CONFIRM; the filtered list returns as SHOPFILTER_FILTERFINISH and refreshes the grid.
 * Item selection stores the code in DataShortcut.M_StarForceData, which the force button reads to
 * send HoForceItemReq. The wardrobe acknowledgement re-runs both type and item selection.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 升星物品控制类
/// </summary>
public class StarForceControl : BaseViewControl<StarForceView>
{

    /// <summary>
    /// Last chosen category; OnHOWardRobeAck reuses it to rebuild the list.
    /// </summary>
    private DisplayType m_CurDisplayType;                // 显示的类型

    protected override void OnInit()
    {
        
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.STARFORCE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.STARFORCE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, new EventHandler(OnHOWardRobeAck));
        AddSingleViewEvent(GameEvent.BAG_ITEM_SELECT, new EventHandler(OnItemSelect));
        AddSingleViewEvent(GameEvent.BACKPACK_TYPE_SELECT, new EventHandler(OnTypeSelect));
        AddSingleViewEvent(GameEvent.STARFORCE_BTNFORCE_CLICK, new EventHandler(OnButtonForceClick));
        AddSingleViewEvent(GameEvent.HO_FORCEITEM_ACK,new EventHandler(OnHoForceItemAck));
        AddSingleViewEvent(GameEvent.SHOPFILTER_FILTERFINISH,new EventHandler(OnFilterFinish));
    }

    #region EVENT
    protected override void OnInitView(params object[] objs)
    {
        if (this.kg != null)
        {
            // 默认显示发饰
            m_CurDisplayType = DisplayType.Hair;
            kg.SetStarFashion(DataShortcut.GetMyDetail().GetAvatarStar());
            // Sends the Hair list straight to the filter, without the M_IsForever pruning that
            // OnTypeSelect applies.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTER_STARTFILTER,
                DataShortcut.M_BagData.GetCurFilterListByDisplayType(m_CurDisplayType,true));

            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("StarForce View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }


    public override void Reset()
    {

    }
    #endregion

    /// <summary>
    /// 渡过升星按钮点击按钮
    /// </summary>
    /// <param name="objs"></param>
    private void OnButtonForceClick(params object[] objs)
    {
        // Zero means nothing is selected, so no request goes out.
        if (DataShortcut.M_StarForceData.M_ItemCodeSelected == 0)
        {
            return;
        }
        StarForceMessage.HoForceItemReq(DataShortcut.M_StarForceData.M_ItemCodeSelected);
    }

    private void OnHoForceItemAck(params object[] objs)
    {
        // objs follows StarForceMessage.HoForceItemAck: the result first, then the main star count
        // only when the result is 0.
        int iResult = (int)objs[0];
        if (iResult == 0)
        {
            int iStar = (int)objs[1];
        
            kg.SetStarFashion(DataShortcut.GetMyDetail().GetAvatarStar());
            kg.ShowForceAnima(
                string.Format(UserMgr.getInstance.languageReader[LanguageKey.STAR_ERROR_KEY1],iStar));
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA); 
        }	
        else
        {
            // The error text key is built from the result, e.g. -1 reads "STAR_ERROR0" and -3
            // reads "STAR_ERROR2".
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STAR_ERROR"+(iResult+1)],"Notice");
        }
    }


    private void OnHOWardRobeAck(params object[] objs)
    {
        // Passes the stored enum as the single params argument; OnTypeSelect unboxes it as int.
        OnTypeSelect(m_CurDisplayType);
        OnItemSelect(DataShortcut.M_StarForceData.M_ItemCodeSelected);
    }

    /// <summary>
    /// 类型选择
    /// </summary>
    /// <param name="objs"></param>
    private void OnTypeSelect(params object[] objs)
    {
        // The (int) unbox accepts a boxed DisplayType only when int is its underlying type.
        m_CurDisplayType = (DisplayType)((int)objs[0]);
        List<int> itemCodeList = DataShortcut.M_BagData.GetCurFilterListByDisplayType(m_CurDisplayType, true);
        // The index advances only when an item is kept, because RemoveAt shifts the next item into
        // slot i. E.g. codes [A,B,C] with B not forever become [A,C] after three passes.
        for (int i = 0; i < itemCodeList.Count; )
        {
           // btInfo is used without a null check, so every listed code must have a bag entry.
           BagInformation btInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCodeList[i]);
            if (!btInfo.M_IsForever)
            {
                itemCodeList.RemoveAt(i);
            }
            else
            {
                ++i;
            }
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTER_RESETDATA, itemCodeList);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    private void OnFilterFinish(params object[] objs)
    {
        List<int> itemCodeList = (List<int>)objs[0];
        kg.RefreshItemList(itemCodeList);
    }

    /// <summary>
    /// 物品选择
    /// </summary>
    /// <param name="objs"></param>
    private void OnItemSelect(params object[] objs)
    {
        // The panel is cleared first, so a zero selection leaves it blank with the button
        // disabled.
        kg.ResetMatPanel();
        DataShortcut.M_StarForceData.SetItemCodeSelected((int) objs[0]);
        if (DataShortcut.M_StarForceData.M_ItemCodeSelected == 0)
        {
            return;
        }

        DataShortcut.M_StarForceData.M_QualitySelected =
            DataShortcut.M_BagData.GetItemQuality(DataShortcut.M_StarForceData.M_ItemCodeSelected);

            kg.SetItem
            (
                    DataShortcut.M_StarForceData.M_ItemCodeSelected,
                    DataShortcut.M_StarForceData.M_QualitySelected,
                    Singleton<ItemInformationManager>.instance[DataShortcut.M_StarForceData.M_ItemCodeSelected].starArray
                    (DataShortcut.M_StarForceData.M_QualitySelected)
            );

        // Quality 6 gets no costs and a disabled button; StarForceResourceCell marks the same
        // quality with its max sprite.
        if (DataShortcut.M_BagData.GetItemQuality(DataShortcut.M_StarForceData.M_ItemCodeSelected) != 6)
        {
            int itemCodeMat1 = ItemHelper.GetMat1ItemCode(DataShortcut.M_StarForceData.M_ItemCodeSelected,
                                  DataShortcut.M_StarForceData.M_QualitySelected);
            int cost1 = 0;
            int itemCodeMat2 = ItemHelper.GetMat2ItemCode(DataShortcut.M_StarForceData.M_QualitySelected);
            int cost2 = 0;
            int forceGoldCost = GetForceGoldCount(DataShortcut.M_StarForceData.M_QualitySelected);

            // The flag compares M_GoldCash with the same cost, and it only sets the cost number's
            // colour.
            kg.SetForceGoldCost(forceGoldCost,DataShortcut.GetMyDetail().M_GoldCash >= forceGoldCost);
            // 如果是衣服，显示两个材料是2:1，如果是珠宝那么就是1：0

            int[] matParts = AvatarUtil.GetParts(DataShortcut.M_StarForceData.M_ItemCodeSelected);
            // More than one part splits the soul cost across two materials; a single part puts it
            // all on material 1.
            if (matParts.Length > 1)
            {
                // 衣服   三个灵魂   前一个材料是２　　后面一个材料是１
                cost1 = GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) % 2 == 0
                                ? GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected)/2
                                : (GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) + 1)/2;
                // Together with cost1 above, this splits GetMatCost so the two always sum to it.
                // E.g. 5 gives cost1 3 and cost2 2, while 4 gives 2 and 2.
                cost2 = GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) % 2 == 0
                                ? GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected)/2
                                : (GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected) - 1)/2;
            }
            else
            {
                cost1 = GetMatCost(DataShortcut.M_StarForceData.M_QualitySelected);
                // A cost of 0 hides material 2's row in SetMatCost.
                cost2 = 0;
            }

            kg.SetMat1Cost(Singleton<ItemInformationManager>.instance[itemCodeMat1].itemName, cost1,
                           DataShortcut.M_BagData.GetItemTimes(itemCodeMat1));
            kg.SetMat2Cost(Singleton<ItemInformationManager>.instance[itemCodeMat2].itemName, cost2,
                           DataShortcut.M_BagData.GetItemTimes(itemCodeMat2));
            // Enabled only when gold and both material stocks cover their costs; each value is
            // looked up again here.
            kg.SetForceButtonActive(
                DataShortcut.GetMyDetail().M_GoldCash >= GetForceGoldCount(DataShortcut.M_StarForceData.M_QualitySelected) &&
                DataShortcut.M_BagData.GetItemTimes(itemCodeMat1) >= cost1 &&
                DataShortcut.M_BagData.GetItemTimes(itemCodeMat2) >= cost2);
        }
        else
        {
            kg.SetNoForce();
            kg.SetForceButtonActive(false);
        }
    }

    /// <summary>
    /// 根据品质获得金币消耗数量
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    private int GetForceGoldCount(int quality)
    {
        // Reads "Strengthen_gold_" plus the quality, e.g. "Strengthen_gold_3". A missing entry
        // yields 999, and a non-numeric value makes int.Parse throw.
        GlobalManager.GlobalData globalData = Singleton<GlobalManager>.instance["Strengthen_gold_" + quality];
        if (globalData != null)
        {
            return int.Parse(globalData.value);
        }
        return 999;
    }

    /// <summary>
    /// 获得灵魂消耗的物品数量
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    private int GetMatCost(int quality)
    {
        // Same lookup pattern with "Strengthen_soul_": a missing entry gives 999, which SetMatCost
        // then shows as the required count.
        GlobalManager.GlobalData globalData = Singleton<GlobalManager>.instance["Strengthen_soul_" + quality];
        if (globalData != null)
        {
            return int.Parse(globalData.value);
        }
        return 999;
    }
}
