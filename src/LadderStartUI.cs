using GameLibrary;
using UnityEngine;

/// <summary>
/// Fills in each team's ladder level (from its score and rank); server names are shown only when the user has
/// ladder GS state.
/// </summary>
public class LadderStartUI : MonoBehaviour 
{
	[SerializeField]
	private UILadderLevel[] m_LadderLevel;
	
	[SerializeField]
	private GameObject[] m_LadderGS;
	
	[SerializeField]
	private UILabel[] m_LadderServerName;
	
	private void OnEnable()
	{
		LadderData ladderData = DataShortcut.M_LadderData;
		bool showServerName = DataShortcut.M_UserData.HasLadderGSState();
		// The three serialized arrays are indexed by the same team number, so they must be the
		// same length.
		for(int i = 0; i != m_LadderLevel.Length; ++i)
		{
			SetLadderLevel(i, ladderData, showServerName);
		}
	}
	
	private void SetLadderLevel(int team, LadderData ladderData, bool showServerName)
	{
		int score, rank, gsCode;
		ladderData.GetBattleMatchInfo(team, out score, out rank, out gsCode);
		m_LadderLevel[team].SetLadderLevel(score, rank);
		
		string serverName = string.Empty;
		m_LadderGS[team].SetActive(showServerName);
		if(showServerName)
		{
			serverName = Singleton<ServerManager>.instance.GetServerNameByGSCode(gsCode);
		}
		m_LadderServerName[team].text = serverName;
	}
}
