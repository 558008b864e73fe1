/*
 * Seven-day gift condition: "day;state" is compared with that day's gift state once, inside
 * StartListen, and the callback then gets 0 straight away. For "3;1" the result is true when day 3
 * is in state value 1. FinishResult returns the stored comparison.
 */
using UnityEngine;

public class SevenGiftConditionListener : IConditionListenr {
	private ListenerInitCallBack	initCallBack;
	
	private bool					result;
	
	#region Condition Listener
	public void StartListen(string param, ListenerInitCallBack initCallBack = null) {
		
		this.initCallBack = initCallBack;
		string[] forParam = param.Split(';');
		
		int day = int.Parse(forParam[0]);
		SevenDayGiftData.SevenDayGiftState state = (SevenDayGiftData.SevenDayGiftState)(int.Parse(forParam[1]));
		
		if (DataShortcut.M_SevenGiftRewardData.GetGiftState(day) == state) {
			result = true;
		} else {
			result = false;
		}
		
		if (initCallBack != null) {
			initCallBack(0);
		}
	}
	
	public bool FinishResult() {
		return result;
	}
	#endregion
}
