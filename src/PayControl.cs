/*
 * Controller that ties the pay view and the first-pay popup to game events. AddEvent registers the
 * view's open and close events plus single handlers; opening the first-pay popup stores it,
 * subscribes three more handlers with the global event control and sends a check request whose
 * reply refreshes the popup. CloseFirstView removes those same handlers and drops the popup, so
 * handlers that use m_PayFirstView are only wired up between the open and close calls. Whether the
 * pay entry shows is decided from PayData's first-pay state.
 */
using UnityEngine;

public class PayControl : BaseViewControl<PayView>
{
	protected override void OnInit()
	{
	
	}
	
	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.PAY_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.PAY_VIEW_CLOSE);

		AddSingleViewEvent(GameEvent.PAY_SHOW_REFRESH, RefreshView);

		AddSingleViewEvent(GameEvent.PAY_FIRST_VIEW_OPEN, InitFirstView);
		AddSingleViewEvent(GameEvent.PAY_FIRST_VIEW_CLOSE, CloseFirstView);
		AddSingleViewEvent(GameEvent.PAY_FP_GETINFO,OnFpGetInfo);
		AddSingleViewEvent(GameEvent.PAY_FP_GETINFO_ACK,FP_GETINFO_ACK);
		AddSingleViewEvent(GameEvent.PAY_FP_GETREWARD_ACK, OnRewardAck);
		AddSingleViewEvent(GameEvent.PAY_ONCLICK_PAY, OnClickFirstPay);
	}

	public override void Reset ()
	{
	}
	
	protected override void OnInitView( params object[] objs)
	{
		// The pay entry is shown only when the first-pay state is 0 or 1; any other state hides
		// it.
		if (kg != null)
			kg.ShowPay( DataShortcut.M_PayData.GetFirstPayState() == 0 || DataShortcut.M_PayData.GetFirstPayState() == 1 );
			
	}
	/// <summary>
	/// Set by InitFirstView and cleared by CloseFirstView; null whenever the popup is not open.
	/// </summary>
	private PayFirstView m_PayFirstView;
	void InitFirstView(params object[] objs)
	{
		// The first argument must be the popup; any other type makes the cast throw, while null
		// skips all subscriptions.
		m_PayFirstView = (PayFirstView)objs[0];
		if(m_PayFirstView != null)
		{
			// These handlers go through the global event control rather than AddSingleViewEvent,
			// so CloseFirstView must remove them with the same method groups.
			Singleton< EventControlSingleton<GameEventControl, GameEvent> >.instance.AddEventHandler(
				GameEvent.PAY_XG_CHECK_FIRST_PAY_ACK, XG_CHECK_FIRST_PAY_ACK);
			Singleton< EventControlSingleton<GameEventControl, GameEvent> >.instance.AddEventHandler(
				GameEvent.XG_GET_TYPE_PRIZE_ACK,XG_GET_TYPE_PRIZE_ACK);
			Singleton< EventControlSingleton<GameEventControl, GameEvent> >.instance.AddEventHandler(
				GameEvent.PAY_FIRST_ONCLICK_GET, OnClickFirstGet);
			// Sent after subscribing so the acknowledgement finds its handler attached.
			PayMessage.XG_CHECK_FIRST_PAY_REQ();
		}
	}
	void CloseFirstView(params object[] objs)
	{
		if(m_PayFirstView != null)
		{
			Singleton< EventControlSingleton<GameEventControl, GameEvent> >.instance.RemoveEventHandler(
				GameEvent.PAY_XG_CHECK_FIRST_PAY_ACK, XG_CHECK_FIRST_PAY_ACK);
			Singleton< EventControlSingleton<GameEventControl, GameEvent> >.instance.RemoveEventHandler(
				GameEvent.XG_GET_TYPE_PRIZE_ACK, XG_GET_TYPE_PRIZE_ACK);
			Singleton< EventControlSingleton<GameEventControl, GameEvent> >.instance.RemoveEventHandler(
				GameEvent.PAY_FIRST_ONCLICK_GET, OnClickFirstGet);
			m_PayFirstView = null;
		}
	}

	protected override void OnUpdate()
	{
	}
	private void OnFpGetInfo(params object[] objs)
	{
		PayMessage.FP_GETINFO_REQ();
	}

	private void OnClickFirstGet(params object[] objs)
	{
		if(kg != null)
		{
			// Three requests in order: the prize request with arguments 1 and "0", the reward
			// request, then an info request so the button state is refreshed afterwards.
			PayMessage.XG_GET_TYPE_PRIZE_REQ(1,"0");
			PayMessage.FP_GETREWARD_REQ();
			PayMessage.FP_GETINFO_REQ();
		}
	}

	// The first charge's pay button opens the recharge.
	private void OnClickFirstPay(params object[] objs)
	{
		kg.ShowRecharge();
	}

	private void XG_CHECK_FIRST_PAY_ACK(params object[] objs)
	{
		// The reply's first argument is a byte; state 0 enables the popup's button.
		byte state = (byte)objs[0];
		m_PayFirstView.RefreshBtn(state == 0);
		m_PayFirstView.RefreshData();
		// The panel is set up only while the timer's span is non-negative.
		if(Calculagraph.timeSpan.TotalSeconds >= 0)
		{
			m_PayFirstView.SetProplePanel();
		}
		// Manager state -1 hides the extra pay, 0 or 1 shows the remaining reward, and any other
		// value changes neither.
		if(Singleton<PropleManager>.instance.state == -1)
			m_PayFirstView.RefreshExtraPay(false);
		else if(Singleton<PropleManager>.instance.state == 0 || Singleton<PropleManager>.instance.state == 1)
			m_PayFirstView.ShowLeftReward();
	}

	private void FP_GETINFO_ACK(params object[] objs)
	{
		// Both flags false when the manager state is not 0 or 1, or when the first-pay state is 0
		// or 1; otherwise state 0 gives (true,false) and state 1 gives (false,true).
		if(Singleton<PropleManager>.instance.state == 0 || Singleton<PropleManager>.instance.state == 1)
		{
			if( Singleton<PropleManager>.instance.firstPayState == 0 || Singleton<PropleManager>.instance.firstPayState == 1)
			{
				kg.PropleBtn(false,false);
				if(m_PayFirstView != null)
				{
					m_PayFirstView.SetProplePanel();
				}
			}
			else if(Singleton<PropleManager>.instance.state == 0)
				kg.PropleBtn(true,false);
			else if(Singleton<PropleManager>.instance.state == 1)
				kg.PropleBtn(false,true);
		}
		else
			kg.PropleBtn(false,false);
	}

	private void OnRewardAck(params object[] objs)
	{
		kg.PropleBtn(false,false);
	}

	private void XG_GET_TYPE_PRIZE_ACK(params object[] objs)
	{
		// After the prize reply the pay entry is hidden and the popup closed.
		kg.ShowPay(false);
		m_PayFirstView.OnPopupClose();
	}

	private void RefreshView(params object[] objs)
	{
		// Same visibility rule as OnInitView.
		kg.ShowPay( DataShortcut.M_PayData.GetFirstPayState() == 0 || DataShortcut.M_PayData.GetFirstPayState() == 1 ? true : false );
	}
}
