/*
 * Controls the seven-day reward popup. On open it picks the title from the stored reward type and
 * fills four reward slots for the sent day. On confirm it either moves on to a preview of the next
 * day's rewards or closes the popup. The day count, the reward type and the gift data all come
 * from DataShortcut.M_SevenGiftRewardData, and the next-day step writes the new type back there.
 */
using System;
using UnityEngine;

/// <summary>
/// 七日领奖界面控制器
/// </summary>
public class SevenDayRewardControl : BaseViewControl<SevenDayRewardView>
{
    public SevenDayRewardControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SEVENGIFTREWARD_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SEVENGIFTREWARD_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.SEVENGIFTREWARD_CONFIRM, new EventHandler(OnConfirmClick));
    }

    protected override void OnInitView(params object[] objs)
    {
        if (null != kg)
        {
            // AllSign gets its own title; every other reward type, Tomorrow included, gets the
            // today title here.
            if (DataShortcut.M_SevenGiftRewardData.M_PanelRewardType == SevenDayGiftData.RewardType.AllSign)
            {
                kg.SetAllSignTitle();
            }
            else
            {
                kg.SetTodayTitle();
            }

            SetRewardItemCodes(DataShortcut.M_SevenGiftRewardData.M_DaySent);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SevenGiftReward View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }

    private void OnConfirmClick(params object[] objs)
    {
        // Example: type Today with M_DaySent 2 switches the type to Tomorrow and shows day 3's
        // rewards; with M_DaySent 6 or more, the popup closes and SevenDayGetRewardReq is called
        // instead.
        if (DataShortcut.M_SevenGiftRewardData.M_PanelRewardType == SevenDayGiftData.RewardType.Today)
        {
            if (DataShortcut.M_SevenGiftRewardData.M_DaySent < 6)
            {
                DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.Tomorrow);
                kg.SetTomorrowTitle();
                SetRewardItemCodes(DataShortcut.M_SevenGiftRewardData.M_DaySent + 1);
            }
            else
            {
                kg.CloseRewardPanel();
                SevenDayGiftMessage.SevenDayGetRewardReq();
            }
        }
        else
        {
            // For any type other than Today the popup is hidden; only when M_DaySent is 0 is the
            // outer panel also closed and SEVENGIFTREWARD_SHOWANI raised.
            kg.CloseRewardPanel();

            if (DataShortcut.M_SevenGiftRewardData.M_DaySent == 0)
            {
                kg.ClosePanel();

                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENGIFTREWARD_SHOWANI);
            }
        }
    }

    private void SetRewardItemCodes(int dayIndex)
    {
        // dayIndex -1 leaves every slot as it was.
        if (dayIndex == -1)
        {
            return;
        }

        // Each day has exactly four slots, read by slot index 0 to 3, and each slot's name comes
        // from the item table entry for its code.
        int[] items = new int[4]
        {
            DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, 0),
            DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, 1),
            DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, 2),
            DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, 3),
        };
        string[] names = new string[4]
        {
            Singleton<ItemInformationManager>.instance[items[0]].itemName,
            Singleton<ItemInformationManager>.instance[items[1]].itemName,
            Singleton<ItemInformationManager>.instance[items[2]].itemName,
            Singleton<ItemInformationManager>.instance[items[3]].itemName
        };

        string[] descs = new string[4]
        {
            DataShortcut.M_SevenGiftRewardData.GetGiftDesc(dayIndex, 0),
            DataShortcut.M_SevenGiftRewardData.GetGiftDesc(dayIndex, 1),
            DataShortcut.M_SevenGiftRewardData.GetGiftDesc(dayIndex, 2),
            DataShortcut.M_SevenGiftRewardData.GetGiftDesc(dayIndex, 3)
        };

        kg.SetReward(items, names, descs);
    }
}
