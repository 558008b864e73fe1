/*
 * Drives the menu's red-point badges. When the view opens, it sends the server requests whose
 * per-menu flag is set. Each reply then becomes a count for one MenuType slot, followed by a
 * recount of the total through kg.SetPointAndCount and kg.SetTotalCount. m_activityCount is the
 * only state kept between calls. With UserMgr's ShieldState at 1, no refresh handler is registered
 * and the badges are hidden on open.
 */
using UnityEngine;

public class MenuControl : BaseViewControl<MenuView>
{
    /// <summary>
    /// Last activity reward count received, kept so that a call with no arguments can redraw the
    /// badge with the previous value.
    /// </summary>
    private int m_activityCount = 0;
    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddCreateViewEvent(GameEvent.MENU_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.MENU_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MENU_VIEW_CLOSE);

        // Returning here skips every refresh registration below, so with ShieldState 1 no badge
        // event is handled.
        if (UserMgr.getInstance.ShieldState == 1) return;

        AddSingleViewEvent(GameEvent.MENU_STATU_REFRESH, OnRefreshViewAck);
        AddSingleViewEvent(GameEvent.MENU_STATU_VIP_REFRESH, OnRefreshVipAck);
        AddSingleViewEvent(GameEvent.ACTIVITY_REFRESH_NEW_FLAG, OnRefreshActivityNewFlag);
        AddSingleViewEvent(GameEvent.ACTIVITY_HAVE_REWARD_ACK, OnRefreshActivityAck);
        AddSingleViewEvent(GameEvent.MENU_TASK_REFRESH, OnRefreshTaskAck);
    }

    protected override void OnCreateView(params object[] objs)
    {
    }

	protected override void OnInitView(params object[] objs)
	{
        if (kg != null)
        {
            if (UserMgr.getInstance.ShieldState == 1)
            {
                kg.HideAllRedPoint();
                return;
            }

            // Mail, achievement and gift share one state request, sent once if any of their three
            // flags is set.
            if (NeedSend(MenuType.Achievement) || NeedSend(MenuType.Mail) || NeedSend(MenuType.Gift))
            {
                MenuMessage.RequestMailState();
            }

            if (NeedSend(MenuType.VIP))
            {
                RechargeMessage.OnGetRechargeVipInfoReq();
            }

            if (NeedSend(MenuType.Activity))
            {
                // Both handlers are called with an empty argument array, so OnRefreshActivityAck
                // keeps the cached m_activityCount instead of reading objs[0].
                OnRefreshActivityNewFlag();
                OnRefreshActivityAck();
            }

            if (NeedSend(MenuType.Task))
            {
                MenuMessage.RequestTaskRedPoint();
            }
        }
        else
        {
            LogManager.instance.DebugLogError("Menu View Missing!");
        }
	}

    private bool NeedSend(MenuType menuType)
    {
        return kg.M_IsSendReq[(int)menuType];
    }

    protected override void OnUpdate()
	{

	}

    public override void Reset()
    {
    }

    private void OnRefreshViewAck(params object[] objs)
    {
        int mailCount = (int)objs[0];
        int mailNewCount = (int)objs[1];
        int giftCount = (int)objs[2];
        int giftNewCount = (int)objs[3];
        int achieveNewCount = (int)objs[4];

        kg.SetPointAndCount(mailCount, MenuType.Mail);
        kg.SetPointAndCount(giftCount, MenuType.Gift);
        kg.SetPointAndCount(achieveNewCount, MenuType.Achievement);
        kg.SetTotalCount();
    }

    private void OnRefreshTaskAck(params object[] objs)
    {
        byte mainNewCount = (byte)objs[0];
        byte activeNewCount = (byte)objs[1];
        // Only an exact 1 in either byte lights the task slot, and the count is capped at 1: main
        // 1 and active 0 give 1, while 2 and 0 give 0.
        kg.SetPointAndCount((mainNewCount == 1 || activeNewCount == 1) ? 1 : 0, MenuType.Task);
        kg.SetTotalCount();
    }

    private void OnRefreshActivityNewFlag(params object[] objs)
    {
        kg.ActivityNewFlag(DataShortcut.M_ActivityData.InitNewFlag());
    }

    private void OnRefreshVipAck(params object[] objs)
    {
        kg.SetPointAndCount(VIPNewManager.instance.nReceive, MenuType.VIP);
        kg.SetTotalCount();
    }

    private void OnRefreshActivityAck(params object[] objs)
    {
        if (objs.Length > 0)
        {
            m_activityCount = (byte)objs[0];
        }
        kg.SetPointAndCount(m_activityCount, MenuType.Activity);
        kg.SetTotalCount();
    }
}
