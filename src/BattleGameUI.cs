/*
 * Drives the battle overlay from dance events: it shows a start panel sized to the player count,
 * shows or hides the tug-of-war bar, and refreshes team scores. On each score event it parses the
 * shared danceData JSON again and sums each team's role scores. The scores go into two labels, and
 * the red share goes into the slider. The labels and the slider are tweened from what they
 * currently show, with elapsed time read from the event controller's realTime, so a refresh that
 * interrupts a tween carries on from the value left part-way.
 */
using System.Collections;
using UnityEngine;
using LitJson;

public class BattleGameUI : MonoBehaviour
{
	[SerializeField]
	private GameObject[] m_StartUI;
	[SerializeField]
	private GameObject m_BloodUI;
	[SerializeField]
	private UISlider m_BloodProgressBar;
	[SerializeField]
	private UILabel m_RedScore;
	[SerializeField]
	private UILabel m_BlueScore;

	//最低血量比例.最低0.1,最高0.9
	[SerializeField]
	private float m_CriticalValue = 0.1f;
	//积分变化时间
	[SerializeField]
	private float m_Duration = 0.3f;
	//进度条变化曲线
	[SerializeField]
	private AnimationCurve m_ProgressCurve
		= new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	//积分变化曲线
	[SerializeField]
	private AnimationCurve m_ScoreCurve
		= new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));

	private void Awake()
	{
		// StartNotes and OnlookerSet both reveal the bar. Three separate events (role state, role
		// leave, explicit refresh) all lead to a full score recount.
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitData, ShowStartUI);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartNotes, ShowBloodUI);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.OnlookerSet, ShowBloodUI);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleState, RefreshScores);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleLeave, RefreshScores);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RefreshScores, RefreshScores);
	}

	private void ShowStartUI(object[] args)
	{
		JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		int roleCount = danceData["roleCount"].ToInt();
		// The panel is chosen by role count: 1–2 roles give index 0 and 3–4 give index 1, so
		// m_StartUI needs an entry for each size class that can occur.
		m_StartUI[(roleCount - 1) / 2].SetActive(true);
	}

	private void ShowBloodUI(object[] args)
	{
		m_BloodUI.SetActive(true);
	}

	private void EndDance(object[] args)
	{
		m_BloodUI.SetActive(false);
	}

	/// <summary>
	/// The team arrays hold slot numbers that key into "roles". A slot missing from "roles" adds
	/// nothing to its team.
	/// </summary>
	private void RefreshScores(object[] args)
	{
		JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		JsonData rolesData = danceData["roles"];
		JsonData redTeamData = danceData["red_team"];
		JsonData blueTeamData = danceData["blue_team"];
		int redTeamScore = GetTeamScore(redTeamData, rolesData);
		int blueTeamScore = GetTeamScore(blueTeamData, rolesData);
		int totalScore = redTeamScore + blueTeamScore;

		// The slider shows the red team's share, for example 30 red and 10 blue gives 0.75. A zero
		// total shows an even 0.5 instead of dividing by zero. The clamp then keeps the bar off
		// either end, for example 5 to 95 gives 0.05, which becomes m_CriticalValue (0.1).
		float value = totalScore == 0 ? 0.5f : redTeamScore * 1f / totalScore;
		value = Mathf.Clamp(value, m_CriticalValue, 1 - m_CriticalValue);

		// Cancels tweens from a previous refresh so two coroutines never write the same label or
		// slider.
		StopAllCoroutines();
		StartCoroutine(NumberChangeTo(m_RedScore, redTeamScore, m_Duration));
		StartCoroutine(NumberChangeTo(m_BlueScore, blueTeamScore, m_Duration));
		StartCoroutine(RatioChangeTo(m_BloodProgressBar, value, m_Duration));
	}

	/// <summary>
	/// Converts each slot to its string form because role entries are keyed by string. Slots with
	/// no role entry are skipped, not treated as zero-score errors.
	/// </summary>
	private int GetTeamScore(JsonData teamData, JsonData rolesData)
	{
		int score = 0;
		for (int i = 0; i != teamData.Count; ++i)
		{
			string slot = teamData[i].ToString();
			if (rolesData.ContainsKey(slot))
			{
				JsonData roleData = rolesData[slot];
				int roleScore = roleData["score"].ToInt();
				score += roleScore;
			}
		}
		return score;
	}

	//label值从当前.text的值缓变到指定值
	private IEnumerator NumberChangeTo(UILabel label, int to, float duration)
	{
		float time = EventControl<DanceControl, int>.instance.realTime;
		// Starts from whatever integer the label shows now, possibly a mid-tween value.
		// Non-numeric label text makes int.Parse throw.
		int from = int.Parse(label.text);
		float passTime = 0;
		do
		{
			// Waits one frame before the first update, so the loop always runs at least once.
			// Frame steps are timed against realTime.
			yield return 1;
			passTime = EventControl<DanceControl, int>.instance.realTime - time;
			float factor = passTime / duration;
			// The cast truncates, so 0 to 10 at 95% shows 9. The final assignment after the loop
			// writes the exact target.
			label.text = ((int)(Mathf.Lerp(from, to, m_ScoreCurve.Evaluate(factor)))).ToString();
		} while (passTime < duration);
		label.text = to.ToString();
	}

	//slider值从当前.sliderValue的值缓变到指定值
	private IEnumerator RatioChangeTo(UISlider progressBar, float to, float duration)
	{
		float time = EventControl<DanceControl, int>.instance.realTime;
		// Starts from the slider's current value so an interrupted tween continues smoothly toward
		// the new ratio.
		float from = progressBar.sliderValue;
		float passTime = 0;
		do
		{
			yield return 1;
			passTime = EventControl<DanceControl, int>.instance.realTime - time;
			float factor = passTime / duration;
			progressBar.sliderValue = Mathf.Lerp(from, to, m_ProgressCurve.Evaluate(factor));
		} while (passTime < duration);
		// Ends on the exact target regardless of how the curve evaluated on the last frame.
		progressBar.sliderValue = to;
	}
}
