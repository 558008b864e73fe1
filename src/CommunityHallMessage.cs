/*
 * Sends the month-gift info request and decodes its reply: server time, month count, current day,
 * a VIP byte and a claimed-gift index, in that order. The index is saved on the user data, and the
 * guide flag chooses which event is raised.
 */
using UnityEngine;

public class CommunityHallMessage
{
	#region 历史礼包领取信息
	public static void MONTH_GIFT_GET_INGO_REQ()
	{
		Singleton<ClientSocket>.instance.SendMessage (5000, 28);
	}
	
	public static void MONTH_GIFT_GET_INGO_ACK(Message msg)
	{
		msg.Clear ();
		int serverTime = 0;
		int countMonth = 0;
		int curDay = 0;
		byte isVIP = 0;
		byte isGetIndex = 0;
		
		// Pop order must match the reply layout; the last two values are single bytes.
		msg.Pop (ref serverTime).Pop (ref countMonth).Pop (ref curDay).Pop (ref isVIP).Pop (ref isGetIndex);
		
		GameUserData gameUserData = SingletonBehaviour<GameMainControl>.instance.GetGameData ().GetUserData();
		gameUserData.SetGetGiftNum (isGetIndex);
		// With the flag clear, the values go to GET_MONTH_SING_ACK listeners; otherwise only
		// COMMUNITYHALL_NEW_GUILD_ACK fires, and it carries no values.
		if(!SingletonBehaviour<NewPlayerGuideManager>.instance.isNewGuildFinishSend)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
				GameEvent.GET_MONTH_SING_ACK, 
				new object[] {serverTime,countMonth,curDay,isVIP}
				);
		}
		else
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
				GameEvent.COMMUNITYHALL_NEW_GUILD_ACK);
		}
	}
	#endregion
}
