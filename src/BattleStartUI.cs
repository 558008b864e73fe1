/*
 * On enable, fills head and name widgets from danceData, red members on even indices and blue on
 * odd. It adds itself to the popup mask, waits for every child tween to finish, then hides itself.
 * Hiding triggers OnDisable, which removes it from the mask.
 */
using System.Collections;
using UnityEngine;
using LitJson;

public class BattleStartUI : MonoBehaviour
{
	[SerializeField]
	private UIPhoto[] m_Heads;
	[SerializeField]
	private UILabel[] m_Nicknames;

	private void OnEnable()
	{
		JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		JsonData redTeamData = danceData["red_team"];
		JsonData blueTeamData = danceData["blue_team"];
		JsonData rolesData = danceData["roles"];

		for (int i = 0; i != redTeamData.Count; ++i)
		{
			string slot = redTeamData[i].ToString();
			if (rolesData.ContainsKey(slot))
			{
				JsonData roleData = rolesData[slot];
				m_Heads[i * 2].textureName = roleData["head"].ToString();
				m_Nicknames[i * 2].text = roleData["name"].ToString();
			}
		}

		for (int i = 0; i != blueTeamData.Count; ++i)
		{
			string slot = blueTeamData[i].ToString();
			if (rolesData.ContainsKey(slot))
			{
				JsonData roleData = rolesData[slot];
				m_Heads[i * 2 + 1].textureName = roleData["head"].ToString();
				m_Nicknames[i * 2 + 1].text = roleData["name"].ToString();
			}
		}

		PopupMask.instance.Add(transform);

		UITweener[] tweens = GetComponentsInChildren<UITweener>();
		StartCoroutine(WaitForClose(tweens));
	}

	private void OnDisable()
	{
		PopupMask.instance.Remove(transform);
	}

	private IEnumerator WaitForClose(UITweener[] tweens)
	{
		// Tweens are waited on in turn. Ones already finished pass at once, so the total wait
		// equals the longest tween.
		foreach (UITweener tween in tweens)
		{
			while (tween.enabled)
			{
				yield return 1;
			}
		}

		gameObject.SetActive(false);
	}
}
