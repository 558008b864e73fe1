/*
 * Connects the casino view to network messages. AddEvent maps request events to methods that call
 * CasinoMessage, and maps received-acknowledgement events to handlers that refresh kg. OnInitView,
 * when kg is set, sends the initial batch: the rank, gift log and own-rank requests, then login
 * and mid. It also turns the star effect off, and Reset turns it back on after clearing the casino
 * data. Handlers take params object[] so the same method serves as an event callback and as a
 * direct call.
 */
using UnityEngine;

public class CasinoControl : BaseViewControl<StateCasino> {
	protected override void OnInit ()
	{

	}

	protected override void AddEvent ()
	{
        // Open and close events go to the base class helpers; the custom events below map straight
        // to methods.
        AddOpenViewEvent(GameEvent.CASINO_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.CASINO_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.CASINO_LOGIN, LUCKDIAL_LOGIN_REQ);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_MID, GET_MID_REQ);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_TURN_ONE, LUCKDIAL_TURN_ONE_REQ);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_TURN_TEN, LUCKDIAL_TURN_TEN_REQ);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_SERVERDATA, REQUEST_SERVERDATA);
        AddCustomerEvent(GameEvent.CASINO_REQUEST_RANK, LUCKDIAL_RANK_REQ);
        
        
		// Acknowledgement events each trigger refresh calls on kg once the reply has arrived.
		AddCustomerEvent (GameEvent.RECEVIE_MSG_LOGIN_ACK, this.LUCKDIAL_LOGIN_ACK);
        AddCustomerEvent(GameEvent.RECEVIE_MSG_MID_ACK, this.GET_MID_ACK);
        AddCustomerEvent(GameEvent.RECEVIE_MSG_MYSELF_RANK_ACK, this.LUCKDIAL_MYSELF_RANK_ACK);
        AddCustomerEvent(GameEvent.RECEVIE_MSG_TURN_ONE_ACK, this.LUCKDIAL_TURN_ONE_ACK);
        AddCustomerEvent(GameEvent.RECEVIE_MSG_TURN_TEN_ACK, this.LUCKDIAL_TURN_TEN_ACK);
	}

    public override void Reset()
    {
        DataShortcut.M_CasinoData.Clear();
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.STAREFFECT_ACTIVE, true);
    }

	protected override void OnInitView (params object[] objs)
	{
		// The initial requests are sent only when kg is non-null.
		if (kg != null) {       
            REQUEST_SERVERDATA();
            LUCKDIAL_LOGIN_REQ();
            GET_MID_REQ();
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.STAREFFECT_ACTIVE, false);
        }
		
    }

    protected override void OnUpdate()
    {
        
    }

    public void LUCKDIAL_RANK_REQ(params object[] objs)
    {
        // objs[0] must be a boxed int pindex and objs[1] a boxed int num; unboxing any other type
        // throws InvalidCastException. REQUEST_SERVERDATA passes (1, 5).
        int pindex = (int)objs[0];
        int num = (int)objs[1];
        CasinoMessage.LUCKDIAL_RANK_REQ(pindex, num);
    }

    /// <summary>
    /// Not mapped in AddEvent; in the code here it is called only from REQUEST_SERVERDATA, with (1,
    /// 3).
    /// </summary>
    public void LUCKDIAL_GIFT_LOG_REQ(params object[] objs)
    {
        int pindex = (int)objs[0];
        int num = (int)objs[1];
        CasinoMessage.LUCKDIAL_GIFT_LOG_REQ(pindex, num);
    }

    public void LUCKDIAL_MYSELF_RANK_REQ(params object[] objs)
    {
        CasinoMessage.LUCKDIAL_MYSELF_RANK_REQ();
    }

    public void LUCKDIAL_MYSELF_RANK_ACK(params object[] objs)
    {
        kg.RefreshMyRankSelf();
    }

    public void LUCKDIAL_LOGIN_REQ(params object[] objs)
    {
        CasinoMessage.LUCKDIAL_LOGIN_REQ();
    }

    public void LUCKDIAL_LOGIN_ACK(params object[] objs)
    {
        kg.RefreshEnterPanel();
        kg.RefreshTurnTableTime();
        kg.RefreshHideScene();
    }

    public void GET_MID_REQ(params object[] objs)
    {
        CasinoMessage.GET_MID_REQ();
    }

    public void GET_MID_ACK(params object[] objs)
    {
        // Skips the refresh when kg is not set.
        if (kg)
        {
            kg.RefreshActiveRemindTime();
        }
    }

    public void LUCKDIAL_TURN_ONE_REQ(params object[] objs)
    {
        CasinoMessage.LUCKDIAL_TURN_ONE_REQ();
    }

    public void LUCKDIAL_TURN_ONE_ACK(params object[] objs)
    {
        kg.RefreshTurnOne();
        kg.RefreshTurnTableTime();
    }

    public void LUCKDIAL_TURN_TEN_REQ(params object[] objs)
    {
        CasinoMessage.LUCKDIAL_TURN_TEN_REQ();
    }

    public void LUCKDIAL_TURN_TEN_ACK(params object[] objs)
    {
        kg.RefreshTurnTen();
        
    }

    /// <summary>
    /// Ignores its arguments and sends three requests in order: rank with pindex 1 and num 5, gift
    /// log with 1 and 3, then own rank.
    /// </summary>
    public void REQUEST_SERVERDATA(params object[] objs)
    {

        LUCKDIAL_RANK_REQ(1,5);
        LUCKDIAL_GIFT_LOG_REQ(1,3);
        LUCKDIAL_MYSELF_RANK_REQ();
    }
}
