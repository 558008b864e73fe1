/*
 * Controls the seven-day gift panel: it binds the shared SevenDayGiftData list when the view
 * initialises and turns view clicks into requests and tips. Sign and resign clicks first record
 * the day in SevenDayGiftData, because the confirm step and the sign acknowledgement read it back
 * from M_DaySent. Each acknowledgement commits collection changes, sets the reward panel type and
 * shows the reward panel through kg.
 */
using System;
using UnityEngine;

public class SevenDayGiftControl : BaseViewControl<SevenDayGiftView>
{
    public SevenDayGiftControl()
    {
        return;
    }

    protected override void AddEvent()
    {
        this.AddOpenViewEvent(GameEvent.SEVENDAYGIFT_VIEW_OPEN);
        this.AddCloseViewEvent(GameEvent.SEVENDAYGIFT_VIEW_CLOSE);
        // The click events come from SevenDayGiftView, and the ACK events come from
        // SevenDayGiftMessage after it parses server replies.
        this.AddSingleViewEvent(GameEvent.SEVENDAYGIFT_SIGN_CLICK, new EventHandler(this.OnSignClick));
        this.AddSingleViewEvent(GameEvent.SEVENDAYGIFT_RESIGN_CLICK, new EventHandler(this.OnResignClick));
        this.AddSingleViewEvent(GameEvent.SEVENDAYGIFT_ITEM_CLICK, new EventHandler(this.OnItemClick));
        this.AddSingleViewEvent(GameEvent.SEVENDAY_SIGN_ACK, new EventHandler(this.OnSignAck));
        this.AddSingleViewEvent(GameEvent.SEVENDAY_RESIGN_ACK, new EventHandler(this.OnResignAck));
        this.AddSingleViewEvent(GameEvent.SEVENDAY_GETREWARD_ACK, new EventHandler(this.OnGetRewardAck));
        return;
    }

    /// <summary>
    /// Serves as the tip button callback: it ignores the passed string and fires the shop entry
    /// create event.
    /// </summary>
    private void GotoShop(string what)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_VIEW_CREATE, new object[0]);
        return;
    }

    protected override void OnInit()
    {
        return;
    }

    protected override void OnInitView(params object[] objs)
    {
        if (base.kg != null)
        {
            base.kg.SetListData(DataShortcut.M_SevenGiftRewardData.GetGiftListDataCollection());
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SevenDayGift View Missing!");
        }
        return;
    }

    private void OnConfirmResign()
    {
        // Sends the day stored by OnResignClick, so that call must happen first.
        SevenDayGiftMessage.SevenDayAddSignReq(DataShortcut.M_SevenGiftRewardData.M_DaySent);
        return;
    }

    /// <summary>
    /// The reward panel is shown whatever result code came back, and kg must exist.
    /// </summary>
    private void OnGetRewardAck(params object[] objs)
    {
        DataShortcut.M_SevenGiftRewardData.AcceptDataChanges();
        DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.AllSign);
        base.kg.ShowPanelReward();
        return;
    }

    private void OnItemClick(params object[] objs)
    {
        // objs holds the day's data index and the gift slot 0 to 3, as the view sends them for its
        // Item1 to Item4 cells.
        int dayIndex = (int)objs[0];
        int giftIndex = (int)objs[1];
        int itemCode = DataShortcut.M_SevenGiftRewardData.GetGiftItemCode(dayIndex, giftIndex);
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        // Items with bigType 0 get the avatar tip, whose button leads to the shop; all other items
        // get the plain item tip.
        if (itemInfo.bigType == 0)
        {
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowAvatarTip(itemCode, new TipsControl.TipsBtnClick(this.GotoShop), "Notice");
        }
        else
        {
            SingletonBehaviour<GameMainControl>.instance.GetTipsSystem().ShowItemTips(itemCode, "Notice", 0f);
        }
        return;
    }

    private void OnResignAck(params object[] objs)
    {
        DataShortcut.M_SevenGiftRewardData.AcceptDataChanges();
        // The three acknowledgements differ only in the reward type set: resign gives Tomorrow,
        // sign gives Today and reward gives AllSign.
        DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.Tomorrow);
        base.kg.ShowPanelReward();
        return;
    }

    private void OnResignClick(params object[] objs)
    {
        int num = (int)objs[0];
        // The day is stored before the dialog opens because OnConfirmResign reads it back once the
        // player confirms.
        DataShortcut.M_SevenGiftRewardData.SetDaySent(num);
        // The dialog fills the localized resign tip with that day's resign cost; a request is sent
        // only if the player confirms.
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader[LanguageKey.SEVEN_GIFT_DLG_RESIGN_TIP], DataShortcut.M_SevenGiftRewardData.GetResignCost(num)), new NoticeDlgControl.NoticeBtnClick(this.OnConfirmResign), null, false);
        return;
    }

    private void OnSignAck(params object[] objs)
    {
        DataShortcut.M_SevenGiftRewardData.AcceptDataChanges();
        DataShortcut.M_SevenGiftRewardData.SetPanelRewardType(SevenDayGiftData.RewardType.Today);
        base.kg.ShowPanelReward();
        return;
    }

    private void OnSignClick(params object[] objs)
    {
        int num = (int)objs[0];
        // The day is recorded before sending so the sign acknowledgement can mark this same day
        // Signed through M_DaySent.
        DataShortcut.M_SevenGiftRewardData.SetDaySent(num);
        SevenDayGiftMessage.SevenDaySignReq(num);
        return;
    }

    protected override void OnUpdate()
    {
        return;
    }

    public override void Reset()
    {
        return;
    }
}
