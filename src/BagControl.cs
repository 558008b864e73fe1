/*
 * Drives the bag view. Opening resets user data, clears and re-requests avatar and prop contents,
 * and starts a filter pass over the hair list. Each wardrobe ack rebuilds the list for
 * m_CurDisplayType and sends it through the shop filter events; the filtered list comes back on
 * SHOPFILTER_FILTERFINISH. Selecting an item sends a use request on non-prop tabs or shows prop
 * tips whose callback routes by item kind. m_CurDisplayType is the state that picks both the list
 * built and how a selection is handled.
 */
using UnityEngine;
using System.Collections.Generic;
using Webb;
using ProtoBuf;


public class BagControl : BaseViewControl<BagView>
{
	/// <summary>
	/// Set to Hair on every open and changed by BACKPACK_TYPE_SELECT.
	/// </summary>
	private DisplayType m_CurDisplayType;
	
	protected override void OnInit()
	{
		
	}
	
	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.BAG_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.BAG_VIEW_CLOSE);
		AddCustomerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA, OnResetBagAvatarData);
		AddCustomerEvent(GameEvent.BACKPACK_RESET_PROP_DATA, OnResetBagPropData);
		// Both acks rebuild the list because avatar and prop contents arrive through separate
		// requests.
		AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK, OnHOWardRobeAck);
		AddSingleViewEvent(GameEvent.BACKPACK_MSG_HOWARDROBEITEM_ACK, OnHOWardRobeAck);
		AddSingleViewEvent(GameEvent.BACKPACK_DBLCLICK_ACK, OnDBLClickAck);
		AddSingleViewEvent(GameEvent.BACKPACK_AVATAR_CHANGE, RefreshRole);
		AddSingleViewEvent(GameEvent.BAG_ITEM_SELECT, OnBagItemSelect);
		AddSingleViewEvent(GameEvent.BACKPACK_TYPE_SELECT, OnTypeSelect);
		AddSingleViewEvent(GameEvent.BACKPACK_REWARDS_UPDATE, RefreshRewards);
		AddSingleViewEvent(GameEvent.BACKPACK_ONEYEAR_USE , OnOneYearUseAck);
		AddSingleViewEvent(GameEvent.BABY_AVATARCHANGE_ACK, RefreshRole);
		AddSingleViewEvent(GameEvent.MSG_BABYAVATARINFO_ACK, RefreshRole);
		AddSingleViewEvent(GameEvent.SHOPFILTER_FILTERFINISH, OnFilterFinish);
	}

	protected override void OnInitView(params object[] objs)
	{
        if (null != kg)
        {
            m_CurDisplayType = DisplayType.Hair;
            DataShortcut.M_UserData.Reset();
            // ClearAvatarItems also empties the type index, and the prop reset follows, so both
            // kinds are requested again.
            OnResetBagAvatarData();
            OnResetBagPropData();
            RefreshRole();
            kg.RefreshStarLabel(DataShortcut.M_UserData.M_MyDetail.GetAvatarStar());
            // Passing true sorts quality ascending on open, while RefreshItemList passes false and
            // sorts it descending.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTER_STARTFILTER, DataShortcut.M_BagData.GetCurFilterListByDisplayType(m_CurDisplayType, true));
        }
        else
        {
            LogManager.instance.DebugLogError("Bag View Missing!");
        }
	}
	
	protected override void OnUpdate()
	{
        
	}
	
	public override void Reset()
	{
		
	}

	private void RefreshRole(params object[] objs)
	{
		kg.CreatRole(DataShortcut.M_UserData.GetMyRoleInfo(false));
	}

	private void OnResetBagAvatarData(params object[] objs)
	{
		DataShortcut.M_BagData.ClearAvatarItems();
		BackPackMessage.HOWardRobeReq();
	}

    private void OnResetBagPropData(params object[] objs)
    {
        DataShortcut.M_BagData.ClearPropItems();
        BackPackMessage.HoWardRobeItemReq();
    }

	
	private void OnHOWardRobeAck(params object[] objs)
	{
        RefreshItemList();
	}
	
	private void RefreshItemList()
	{
		List<int> dataSourceList = DataShortcut.M_BagData.GetCurFilterListByDisplayType(m_CurDisplayType, false);
		// RESETDATA must go before FILTER_CONFIRM so the filter works on the new list.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTER_RESETDATA, dataSourceList);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
	}
	
	private void OnFilterFinish(params object[] objs)
	{
		// objs[0] must be a List<int>; any other type makes the cast throw.
		List<int> curDataSourceList = (List<int>)objs[0];
		kg.RefreshItemList(curDataSourceList);
	}
	
	private void OnDBLClickAck(params object[] objs)
	{
		// A result of 0 refreshes the list, and 6, 7 and 8 each show their own prompt. Any other
		// code is ignored.
		int result = (int)objs[0];
		string g_PromptScenePath = "Notice";
		
		if (result == 0)
		{
			RefreshItemList();
			return;
		}
		
		if (result == 6)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TOOL_DLG_HO_DELCLICK_TIP2], g_PromptScenePath);
			return;
		}
		
		if (result == 7)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.TOOL_DLG_HO_DELCLICK_TIP3], g_PromptScenePath);
			return;
		}

        if (result == 8)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LOVERS_PACKAGE_ERRORPROMPT"], g_PromptScenePath);
            return;
        }
	}
	
	private void OnBagItemSelect(params object[] objs)
	{
		int itemCode = (int)objs[0];
		// Non-prop tabs send a single use request at once. The prop tab shows tips with UseItem as
		// the use callback, which needs the item to be in bag data.
		if (m_CurDisplayType != DisplayType.Prop)
		{
			BackPackMessage.HODblClickReq(itemCode, 1);
		}
		else
		{
			BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
			SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowPackageTips(itemCode, bagInfo.GetEquiped(), UseItem, "Notice", 0f);        
		}
	}
	
	/// <summary>
	/// Routing is checked in order: garden material, then deduction item, then useType. Type 1 goes
	/// by stock, type 2 with uiId 4 opens the rename card view, and anything else sends a single
	/// request.
	/// </summary>
	private void UseItem(int itemCode)
	{
        if (ItemHelper.IsGardenMaterial(itemCode))
        {
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateGarden);
            return;
        }

        if (ItemHelper.IsDeduction(itemCode))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_VIEW_CREATE);
            return;
        }

        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
		if (itemInfo.useType == 1) //批量道具
		{
            // A stock of 1 sends a direct request, while 5 opens the batch view. A count of -1 is
            // also below 2 and goes direct.
            if (bagInfo.GetTimes() < 2)
            {
                BackPackMessage.HODblClickReq(itemCode, 1);
            }
            else
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAGBATCHUSE_VIEW_CREATE, itemCode);
            }
		}
        else if (itemInfo.useType == 2 && itemInfo.uiId == 4) 
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RENAMECARD_VIEW_CREATE);
        }
		else 
		{
            BackPackMessage.HODblClickReq(itemCode, 1);
        }
	}
	
	private void OnTypeSelect(params object[] objs)
	{
		// objs[0] arrives as a boxed int and is unboxed before the cast to DisplayType.
		m_CurDisplayType = (DisplayType)((int)objs[0]);
		RefreshItemList();
	}
	
	/// <summary>
	/// Builds one prompt line per tallied reward and applies some rewards locally. The prompt is
	/// shown even when the tally is empty.
	/// </summary>
	private void RefreshRewards(params object[] objs)
	{
		LogManager.instance.DebugLog("................RefreshRewards............");
		string message = string.Empty;

        DataShortcut.M_BagData.ForeachRewardData((itemcode, times, days) => 
        {
            message += Singleton<ItemInformationManager>.instance[itemcode].itemName + " ×";
            // Code 1 adds its count through AddGoldCash and code 2 through AddDiamondCash. Codes 3
            // and 4 only show the count.
            if (itemcode == 1)
            {
                message += " " + times;
                DataShortcut.GetMyDatail().AddGoldCash(times);
            }
            else if (itemcode == 2)
            {
                message += " " + times;
                DataShortcut.GetMyDatail().AddDiamondCash(times);
            }
            else if (itemcode < 5)
            {
                message += " " + times;
            }
            else
            {
                // -1 marks a missing value. Any other pair with neither value at -1 adds only the
                // name and "×".
                if(times == -1 && days == -1) // forever
                {
                    message += UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_GET_TYPE_PRIZE_ACK_TIP6];
                }
                else if(times == -1) //hour
                {
                    // A negative days value is negated and divided by 60: -120 shows " 2" followed
                    // by the TIP1 text. Otherwise the days value is shown with the TIP7 text.
                    message += days < 0 ? " " + (-days / 60) + UserMgr.getInstance.languageReader[LanguageKey.TOOL_DLG_HO_DELCLICK_TIP1] : " "+ days + UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_GET_TYPE_PRIZE_ACK_TIP7];
                }
                else if (days == -1)
                {
                    message += " " + times;
                    if (ItemHelper.IsDALABA(itemcode))
                    {
                        // For IsDALABA items the reward count is also added to the existing bag
                        // entry.
                        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemcode);
                        bagInfo.AddTimes(times);
                    }
                }
            }
            message += "\n";
        });
        PromptDlg.getInstance.initSimple(message, "Notice");
	}
	
	
	/// <summary>
	/// Result 0 shows a fixed success text; any other result is looked up as an error string. The
	/// list is refreshed in both cases.
	/// </summary>
	private void OnOneYearUseAck(params object[] objs)
	{
		int result = (int)objs[0];
		string g_PromptScenePath = "Notice";
		
		string text = string.Empty;

        if (result == 0)
        {
            text = UserMgr.getInstance.languageReader[LanguageKey.ONEYEAR_ITEM_USE_OK];
        }
        else
        {
            text = MessageErrorHandler.GetErrorString(result);
        }
		PromptDlg.getInstance.initSimple(text, g_PromptScenePath);
		RefreshItemList();
	}
}
