/// <summary>
/// First charge (XG_CHECK_FIRST_PAY), the timed paid gift (FIRST_PAY_BASE, PropleManager) and the
/// prize pools (XG_GET_TYPE_PRIZE; type 1 is the first-charge reward).
/// </summary>
public static class PayMessage
{
	public static void XG_CHECK_FIRST_PAY_REQ()
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.XG_BASE, (int)XG_BASE.XG_CHECK_FIRST_PAY_REQ);
	}

	/// <summary>
	/// byte state (0 not charged, 1 charged and reward waiting, 2 reward taken), then a byte count
	/// of rewards (int itemCode, int times, int days; -1 no limit).
	/// </summary>
	public static void XG_CHECK_FIRST_PAY_ACK(Message msg)
	{
		msg.Clear();
		byte state = 0;
		byte count = 0;
		msg.Pop(ref state).Pop(ref count);
		PayData payData = DataShortcut.M_PayData;
		payData.ClearData();
		for (int i = 0; i < count; i++)
		{
			int itemCode = 0;
			int times = 0;
			int days = 0;
			msg.Pop(ref itemCode).Pop(ref times).Pop(ref days);
			payData.AddItemData(itemCode, times, days);
		}
		payData.SetFirstPayState(state);
		Singleton<PropleManager>.instance.firstPayState = state;
		GameEventControl.instance.TriggerEvent(GameEvent.PAY_XG_CHECK_FIRST_PAY_ACK, state);
		GameEventControl.instance.TriggerEvent(GameEvent.PAY_SHOW_REFRESH);
	}

	public static void FP_GETINFO_REQ()
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.FIRST_PAY_BASE, (int)FIRST_PAY_BASE.FP_GETINFO_REQ);
	}

	/// <summary>
	/// int state (-1 none, 0 charge open, 1 reward waiting), string expiry time, int seconds left,
	/// int charge needed, byte count of rewards (int itemCode, int times, int days).
	/// </summary>
	public static void FP_GETINFO_ACK(Message msg)
	{
		msg.Clear();
		PropleManager prople = Singleton<PropleManager>.instance;
		int state = 0;
		string expiredTime = string.Empty;
		int remainingTime = 0;
		int rechargeNum = 0;
		byte count = 0;
		msg.Pop(ref state).Pop(ref expiredTime).Pop(ref remainingTime).Pop(ref rechargeNum).Pop(ref count);
		prople.Clear();
		prople.state = state;
		prople.expiredTime = expiredTime;
		prople.remainingTime = remainingTime;
		prople.rechargeNum = rechargeNum;
		prople.count = count;
		for (int i = 0; i < count; i++)
		{
			int itemCode = 0;
			int times = 0;
			int days = 0;
			msg.Pop(ref itemCode).Pop(ref times).Pop(ref days);
			prople.itemcode.Add(itemCode);
			prople.timelimits.Add(times);
			prople.datelimits.Add(days);
		}
		Calculagraph.UpdateTimeSpan();
		GameEventControl.instance.TriggerEvent(GameEvent.PAY_FP_GETINFO_ACK);
	}

	public static void FP_GETREWARD_REQ()
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.FIRST_PAY_BASE, (int)FIRST_PAY_BASE.FP_GETREWARD_REQ);
	}

	/// <summary>int result; 0 means the paid gift was taken, which ends it.</summary>
	public static void FP_GETREWARD_ACK(Message msg)
	{
		msg.Clear();
		int result = 0;
		msg.Pop(ref result);
		if (result == 0)
			Singleton<PropleManager>.instance.state = -1;
		GameEventControl.instance.TriggerEvent(GameEvent.PAY_FP_GETREWARD_ACK, result);
	}

	public static void XG_GET_TYPE_PRIZE_REQ(int type, string code)
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.XG_BASE, (int)XG_BASE.XG_GET_TYPE_PRIZE_REQ, (byte)type, code);
	}

	/// <summary>
	/// byte type, int result; on 0 int price, int itemCode, int coupons, int type (as
	/// ExchangeDialog reads it). The first-charge reward (type 1) taken sets the state to 2.
	/// </summary>
	public static void XG_GET_TYPE_PRIZE_ACK(Message msg)
	{
		msg.Clear();
		byte type = 0;
		int result = 0;
		msg.Pop(ref type).Pop(ref result);
		if (result == 0)
		{
			int price = 0;
			int itemCode = 0;
			int couponCount = 0;
			int prizeType = 0;
			msg.Pop(ref price).Pop(ref itemCode).Pop(ref couponCount).Pop(ref prizeType);
			if (type == 1)
			{
				DataShortcut.M_PayData.SetFirstPayState(2);
				Singleton<PropleManager>.instance.firstPayState = 2;
			}
		}
		GameEventControl.instance.TriggerEvent(GameEvent.XG_GET_TYPE_PRIZE_ACK, (int)type, result);
	}
}
