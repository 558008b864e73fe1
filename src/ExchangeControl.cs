/*
 * Controller for the exchange-code view: AddEvent binds the view's create, open and close events
 * and three single handlers. A click sends the code string from objs[0] through ExchangeMessage.
 * The prize ack shows a success prompt with the item name or an error text from languageReader,
 * and the VIP info ack refreshes the view through kg.
 */
using UnityEngine;

/// <summary>
/// 兑换码Control
/// </summary>
public class ExchangeControl : BaseViewControl<ExchangeView>
{
	protected override void OnInit()
	{

	}

    protected override void AddEvent()
	{
        AddCreateViewEvent(GameEvent.EXCHANGE_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.EXCHANGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.EXCHANGE_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.EXCHANGE_USER_GET_PRAISE_CLICK, OnUserGetPraiseClick);
        AddSingleViewEvent(GameEvent.EXCHANGE_GET_VIP_INFO_ACK,OnGetVipInfoAck);
        AddSingleViewEvent(GameEvent.EXCHANGE_USER_GET_PRAISE_ACK, OnUserGetPraiseAck);
	}

	protected override void OnCreateView(params object[] objs)
	{
		
	}

	protected override void OnInitView(params object[] objs)
	{
        // Logs an error when kg is null; nothing else changes here.
        if (kg == null)
        {
            Singleton<LogManager>.instance.DebugLogError("Exchange View Missing!");
        }
	}

	protected override void OnUpdate()
	{
		
	}

	public override void Reset()
	{

	}

    /// <summary>
    /// 用户领取奖励Click
    /// </summary>
    /// <param name="objs"></param>
    void OnUserGetPraiseClick(params object[] objs)
    {
        // objs[0] must be the code string.
        string code = (string) objs[0];
        ExchangeMessage.OnUserGetPrizeReq(code);
    }

    /// <summary>
    /// 用户领取奖励Ack
    /// </summary>
    /// <param name="objs"></param>
    void OnUserGetPraiseAck(params object[] objs)
    {
        int errorCode = (int)objs[0];
        int itemCode = (int)objs[1];
        // errorCode 0 means success; any other value picks a message key, e.g. 3 reads
        // "EXCHANGE_ERROR_3".
        if (errorCode == 0)
        {
            ItemInformationManager.ItemInformation itemInf = Singleton<ItemInformationManager>.instance[itemCode];
            string str = string.Empty;
            // With an unknown itemCode no prompt appears, but the activity reward request is still
            // sent.
            if (itemInf != null)
            {
                str = string.Format(UserMgr.getInstance.languageReader[LanguageKey.EXCHANGE_DIALOG_NOTICE_1], itemInf.itemName);
                PromptDlg.getInstance.initSimple(str, -250f);
            }
            ActivityMessage.OnActivityHavaRewardReq();
        }
        else
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["EXCHANGE_ERROR_" + errorCode], -250f);
        }
    }

    /// <summary>
    /// 刷新ＶＩＰ界面
    /// </summary>
    /// <param name="objs"></param>
    void OnGetVipInfoAck(params object[] objs)
    {
        // Both args must be boxed bytes, because unboxing a boxed int to byte throws
        // InvalidCastException.
        byte vipLv = (byte)objs[0];
        byte vipS = (byte)objs[1];
        kg.OnRefreshWidget(DataShortcut.GetMyDetail().M_Membership, vipLv, DataShortcut.GetMyDetail().GetUCVip(),vipS);
    }
}
