/*
 * Animates one ladder result panel from the old and new level, star and score. StatisDance picks
 * one of three cases: same level, promotion or demotion. For levels below 7 it prepares the star
 * objects through the Format helpers, which hide, light or retime stars and their max-star slots
 * by index; from level 7 up it writes ranks and runs AnimateScore instead. Both level icons come
 * from LadderCSVLevel, and the win flag sprite comes from FlagName.
 */
using System.Collections;
using GameLibrary;
using UnityEngine;

public class LadderLevelStatis : MonoBehaviour 
{
	private const string highlightStar = "Icon_Star";
	
    [SerializeField]
    private UISprite m_WinFlag;
	
	[SerializeField]
	private UISprite m_LastIcon;
	
	[SerializeField]
	private UISprite m_CurIcon;
	
	[SerializeField]
	private UILabel m_LastRank;
	
	[SerializeField]
	private UILabel m_CurRank;
	
	[SerializeField]
	private UILabel m_CurScore;
	
	[SerializeField]
	private GameObject[] m_LastStars;
	
	[SerializeField]
	private GameObject[] m_LastMaxStars;
	
	[SerializeField]
	private GameObject[] m_CurStars;
	
	[SerializeField]
	private GameObject[] m_CurMaxStars;
	
	private readonly string[] FlagName =
	{
		"Shenli",
		"Shibai",
		"Pingju",
		"Liansheng",
	};
	
	[SerializeField]
	private float m_Duration = 0.5f;
	
    public void StatisDance(int lastScore, int lastRank, int lastLevel, int lastStar, int currentScore, int currentRank, int currentLevel, int currentStar, byte winFlag)
	{
		// Activates the panel first, since StartCoroutine below can't start on an inactive object.
		gameObject.SetActive(true);
		
		if(currentLevel == lastLevel)
		{
			if(currentLevel < 7)
			{
				var maxStar = Singleton<LadderCSVLevel>.instance[currentLevel].MaxStar;
				
				// On a star gain, stars below lastStar show as already-lit slots, and the stars
				// from lastStar up to currentStar stay active to play; e.g. going from 1 to 3
				// keeps star objects 1 and 2 active.
				if(currentStar > lastStar)
				{
					FormatLeftStarUp(m_CurStars, m_CurMaxStars, lastStar);
					FormatRightStar(m_CurStars, m_CurMaxStars, currentStar, maxStar);
				}
				else if(currentStar < lastStar)
				{
					FormatLeftStarDown(m_CurStars, m_CurMaxStars, currentStar);
					FormatRightStar(m_CurStars, m_CurMaxStars, lastStar, maxStar);
				}
				else
				{
					// With no change, all star objects are hidden, slots below currentStar are lit
					// and slots at or above maxStar are hidden.
					foreach(var star in m_CurStars)
					{
						star.SetActive(false);
					}
					
					for(int i = 0; i != m_CurMaxStars.Length; ++i)
					{
						GameObject maxStarObject = m_CurMaxStars[i];
						if(i < currentStar)
						{
							UISprite sprite = maxStarObject.GetComponent<UISprite>();
							if(sprite != null)
								sprite.spriteName = highlightStar;
						}
						else if(i >= maxStar)
						{
							maxStarObject.SetActive(false);	
						}
					}
				}
			}
			else
			{
				// A rank of -1 is shown as "--".
				m_LastRank.text = lastRank == -1 ? "--" : lastRank.ToString();
				m_CurRank.text = currentRank == -1 ? "--" : currentRank.ToString();
				StartCoroutine(AnimateScore(lastScore, currentScore));
			}
		}
		// win
		else if(currentLevel > lastLevel)
		{
			// On promotion, the old panel keeps every star up to the old level's MaxStar.
			var maxStar = Singleton<LadderCSVLevel>.instance[lastLevel].MaxStar;
			FormatLeftStarUp(m_LastStars, m_LastMaxStars, lastStar);
			FormatRightStar(m_LastStars, m_LastMaxStars, maxStar, maxStar);
			
			if(currentLevel < 7)
			{
				var maxStarCur = Singleton<LadderCSVLevel>.instance[currentLevel].MaxStar;
				FormatRightStar(m_CurStars, m_CurMaxStars, currentStar, maxStarCur);
			}
			else
			{
				m_CurRank.text = currentRank == -1 ? "--" : currentRank.ToString();
				var minScoreCur = Singleton<LadderCSVLevel>.instance[currentLevel].score;
				// The score counts up from the new level's score value in LadderCSVLevel.
				StartCoroutine(AnimateScore(minScoreCur, currentScore));
			}
		}
		// lose
		else
		{
			// On demotion, the old panel keeps stars up to lastStar and the new panel keeps all of
			// the new level's stars active.
			var maxStar = Singleton<LadderCSVLevel>.instance[lastLevel].MaxStar;
			FormatRightStar(m_LastStars, m_LastMaxStars, lastStar ,maxStar);

			var maxStarCur = Singleton<LadderCSVLevel>.instance[currentLevel].MaxStar;
			FormatLeftStarDown(m_CurStars, m_CurMaxStars, currentStar);
			FormatRightStar(m_CurStars, m_CurMaxStars, maxStarCur, maxStarCur);
		}

		m_LastIcon.spriteName = Singleton<LadderCSVLevel>.instance[lastLevel].iconName;
		m_CurIcon.spriteName = Singleton<LadderCSVLevel>.instance[currentLevel].iconName;
        // winFlag indexes FlagName, so it must be 0 to 3.
        m_WinFlag.spriteName = FlagName[winFlag];
    }
	
	/// <summary>
	/// Hides the first leftStar star objects and lights their slots, timing each slot's fade to
	/// start with its star: a star with tween delay 0.2 and Delay 0.5 gives time 0.7, and a slot
	/// whose own Delay is 0.3 gets tween delay 0.4.
	/// </summary>
	private void FormatLeftStarUp(GameObject[] leftStars, GameObject[] leftMaxStars, int leftStar)
	{
		for(int i = 0; i < leftStar; ++i)
		{
			float time = 0f;
			if(i < leftStars.Length)
			{
				TweenAlpha tweenAlpha = leftStars[i].GetComponent<TweenAlpha>();
				if(tweenAlpha != null)
				{
					time += tweenAlpha.delay;
				}
				
				Delay delay = leftStars[i].GetComponent<Delay>();
				if(delay != null)
				{
					time += delay.delayTime;
				}
				
				leftStars[i].SetActive(false);
			}
			
			if(i < leftMaxStars.Length)
			{
				UISprite sprite = leftMaxStars[i].GetComponent<UISprite>();
				if(sprite != null)
				{
					sprite.spriteName = highlightStar;
				}
				
				TweenAlpha tweenAlpha = leftMaxStars[i].GetComponent<TweenAlpha>();
				if(tweenAlpha != null)
				{
					Delay delay = leftMaxStars[i].GetComponent<Delay>();
					if(delay != null)
					{
						time -= delay.delayTime;
					}
					tweenAlpha.delay = time;
				}
			}
		}
	}
	
	/// <summary>
	/// Freezes the first leftStar stars by disabling every tweener on them except TweenPosition,
	/// and hides their max-star slots.
	/// </summary>
	private void FormatLeftStarDown(GameObject[] leftStars, GameObject[] leftMaxStars, int leftStar)
	{
		for(int i = 0; i < leftStar; ++i)
		{
			if(i < leftStars.Length)
			{
				var tweens = leftStars[i].GetComponents<UITweener>();
				foreach(var tween in tweens)
				{
					if(tween is TweenPosition) continue;
					
					tween.enabled = false;
				}
			}
			
			if(i < leftMaxStars.Length)
			{
				leftMaxStars[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Hides star objects from rightStar on and max-star slots from rightMaxStar on; each remaining
	/// slot takes the smaller of its own and its star's Delay. E.g. rightStar 3, rightMaxStar 4,
	/// five of each: stars 3 and 4 hidden, slot 4 hidden, slot 3 retimed.
	/// </summary>
	private void FormatRightStar(GameObject[] rightStars, GameObject[] rightMaxStars, int rightStar, int rightMaxStar)
	{
		for(int i = rightStar; i < rightStars.Length; ++i)
		{
			Delay delay = rightStars[i].GetComponent<Delay>();
			rightStars[i].SetActive(false);
			
			if(i < rightMaxStars.Length)
			{
				if(i >= rightMaxStar)
				{
					rightMaxStars[i].SetActive(false);
					continue;
				}
				if(delay != null)
				{
					Delay delayMax = rightMaxStars[i].GetComponent<Delay>();
					if(delayMax != null)
					{
						delayMax.delayTime = Mathf.Min(delayMax.delayTime, delay.delayTime);
					}
				}
			}
		}
	}
	
	private IEnumerator AnimateScore(int from, int to)
	{
		if(from != to)
		{
			// Pads to the width of the larger value so the left number keeps its column; 998 to
			// 1003 shows " 998".
			int digit = Mathf.Max(from, to).ToString().Length;
			int difference = Mathf.Abs(to - from);
			int digitDiff = difference.ToString().Length;
			string sign = to > from ? "+" : "-";
			
			// Shows the start value and a green-tagged signed difference, e.g. 1200 to 1250 gives
			// "1200 [00FF00]+50".
			m_CurScore.text = from.ToString().PadLeft(digit, ' ') + " [00FF00]" + sign + difference.ToString().PadLeft(digitDiff, ' ');
			
			UITweener tween = m_CurScore.GetComponent<UITweener>();
			// Waits for the label's tweener to finish before counting, so the label needs a
			// UITweener.
			while(tween.enabled)
			{
				yield return 1;
			}
			
			float time = EventControl<DanceControl, int>.instance.realTime;
			float passTime = 0f;
			do
			{
				yield return 1;
				passTime = EventControl<DanceControl, int>.instance.realTime - time;
				float factor = passTime / m_Duration;
				// Lerp clamps the factor at 1, so the last frame lands on to; halfway from 1200 to
				// 1250 it shows 1225 and +25.
				int score = (int)Mathf.Lerp(from, to, factor);
				int curDiff = Mathf.Abs(to - score);
				m_CurScore.text = score.ToString().PadLeft(digit, ' ') + " [00FF00]" + sign + curDiff.ToString().PadLeft(digitDiff, ' ');
			}
            while (passTime < m_Duration);
		}
		
		// Writes the plain final value, which is also the only text set when from equals to.
		m_CurScore.text = to.ToString();
	}
}
