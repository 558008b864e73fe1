using UnityEngine;
using GameLibrary;
using Ladder;
using LitJson;

/// <summary>
/// Takes the dance result and the ladder result, then hands the data to the level panel that
/// matches the kind of change.
/// </summary>
public class LadderStatis : MonoBehaviour 
{
	/// <summary>
	/// The order must match m_LadderLevelStatis, because the value is used as an array index.
	/// </summary>
	private enum StatisType
	{
		WinStar,		// win star up
		WinUpStar,		// win level up
		WinUpScore,		// win max leve, score up
		LoseStar,		// lose star
		LoseDownStar,	// lose level down
		WinLoseScore,	// max level, score change
		NONE,
	}
	
	[SerializeField]
	private LadderLevelStatis[] m_LadderLevelStatis;
	
	private float m_Time;
    private float m_DanceCompleteTime;
	
	private bool m_OnBackClick;
    private byte m_WinFlag;
	
	private void Awake()
	{
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, StatisScore);
		EventControl<DanceControl, int>.instance.AddEventHanlder(LadderStatisEvent.StatisDance, StatisLadder);
        m_DanceCompleteTime = Singleton<GlobalManager>.instance.danceCompleteTimeLadder;
    }
	
	private void Update()
	{
		// Goes back to the ladder scene on its own once danceCompleteTimeLadder seconds have
		// passed since the result came in.
		if(m_Time != 0 && !m_OnBackClick && EventControl<DanceControl, int>.instance.realTime - m_Time > m_DanceCompleteTime)
		{
			OnBackClick();
		}
	}
	
	private void OnBackClick()
	{
		m_OnBackClick = true;
		// The battle's room (its dancers, as OnLMBattleStartACK set it up) ends with the round.
		DataShortcut.M_RoomData.Reset();
		Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLadder);
	}

	private void StatisScore(params object[] args)
	{
		string jsonString = (string)args[0];
		
		var jsonData = JsonMapper.ToObject(jsonString);
		// StatisLadder passes this flag on, so the score event has to come before the ladder
		// event.
		m_WinFlag = jsonData["win_flag"].ToByte();
		
		this.transform.GetChild(0).gameObject.SetActive(true);
		m_Time = EventControl<DanceControl, int>.instance.realTime;
	}
	
	private void StatisLadder(params object[] args)
	{
		string jsonString = (string)args[0];
		
		var jsonData = JsonMapper.ToObject(jsonString);
		var lastScore = jsonData["last_score"].ToInt();
		var lastRank = jsonData["last_rank"].ToInt();
		var curScore = jsonData["cur_score"].ToInt();
		var curRank = jsonData["cur_rank"].ToInt();
		
		int lastLevel, lastStar;
		Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(lastScore, out lastLevel, out lastStar);
		
		int curLevel, curStar;
		Singleton<LadderCSVLevel>.instance.GetLevelStarByScore(curScore, out curLevel, out curStar);
		
		StatisType type = StatisType.NONE;
		// win
		if(curScore >= lastScore)
		{
			// the same level
			if(curLevel == lastLevel)
			{
				if(curLevel < 7)
				{
					// star up
					type = StatisType.WinStar;
				}
				else 
				{
					// score up
					type = StatisType.WinLoseScore;
				}
			}
			else
			{
				if(curLevel < 7)
				{
					// win to next level
					type = StatisType.WinUpStar;
				}
				else
				{
					// win to max level
					type = StatisType.WinUpScore;
				}
			}
		}
		// lose
		else
		{
			// the same level
			if(curLevel == lastLevel)
			{
				if(curLevel < 7)
				{
					// lose star
					type = StatisType.LoseStar;
				}
				else
				{
					// score down
					type = StatisType.WinLoseScore;
				}
			}
			else
			{
				// lose to lower level
				type = StatisType.LoseDownStar;
			}
		}
		
		if(type != StatisType.NONE)
		{
			m_LadderLevelStatis[(int)type].StatisDance(lastScore, lastRank, lastLevel, lastStar, 
													   curScore, curRank, curLevel, curStar, m_WinFlag);
		}
	}
}
