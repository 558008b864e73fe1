/*
 * On each StatisDance event, selects a results panel by role count, (count−1)/2, so 2 players use
 * panel 0 and 4 use panel 1. It then hands the roles list to that panel.
 */
using UnityEngine;
using LitJson;

public class BattleStatis : MonoBehaviour
{
	[SerializeField]
	private BattleScoreStatis[] m_BattleScoreStatis;

	private void Awake()
	{
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StatisDance, StatisDance);
	}

	private void StatisDance(params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData jsonData = JsonMapper.ToObject(jsonString);
		JsonData rolesData = jsonData["roles"];
		m_BattleScoreStatis[(rolesData.Count - 1) / 2].StatisDance(rolesData);
	}
}
