/*
 * Builds a newline-separated reward text while granting items, crediting gold and diamonds to the
 * player's data; call Init before a batch, AddReward per item, then GetRewardString.
 */
using UnityEngine;

public class RewardUtil : Singleton<RewardUtil>
{	
	private string strreward = string.Empty;
			
	public RewardUtil()
	{
	}
	
	public void Init()
	{
		strreward = string.Empty;
	}
	
	public void AddReward(int itemCode,int times,int days)
	{
		strreward += Singleton<ItemInformationManager>.instance[itemCode].itemName;
		
		// Codes 1 and 2 show the amount and credit it; codes 3 to 5 only show it.
		if (itemCode == 1) {
			
			strreward += " " + times;
			DataShortcut.GetMyDatail().AddGoldCash(times);
		}
		else if (itemCode == 2) {
			
			strreward += " " + times;
			DataShortcut.GetMyDatail().AddDiamondCash(times);
		}
		else if (itemCode == 3) {
			
			strreward += " " + times;
		}
		else if (itemCode == 4) {
			
			strreward += " " + times;
		}
		else if (itemCode == 5) {
			
			strreward += " " + times;
		}
		else if (times == -1 && days == -1) {
			
			// With both values -1, a fixed text is shown and no number is added.
			strreward += UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_GET_TYPE_PRIZE_ACK_TIP6];
		}
		else if (times == -1) {
			
			if (days < 0) {
				// Negative days is negated and divided by 60 with integer division, so days -150
				// shows 2.
				strreward += " " + (-days / 60) + UserMgr.getInstance.languageReader[LanguageKey.TOOL_DLG_HO_DELCLICK_TIP1];
			}
			else {
				strreward += " " + days + UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_GET_TYPE_PRIZE_ACK_TIP7];
			}			
		}
		else if (days == -1) {
			
			// A count shows as "x3" for times 3; only items that IsDALABA accepts are added to the
			// bag.
			strreward += " x" + times;
						
			if (ItemHelper.IsDALABA(itemCode)) {
				DataShortcut.M_BagData.AddItemTimes(itemCode, times);
			}
		}
		
		strreward += "\n";	
	}
	
	public string GetRewardString()
	{
		// Removes the trailing newline left by the last AddReward and keeps the trimmed string.
		if (strreward.Length > 0)
			strreward = strreward.Substring(0, strreward.Length-1);
		return strreward;
	}
}
