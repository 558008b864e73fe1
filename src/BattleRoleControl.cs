/*
 * Stages a team dance battle: it seats registered dancers, then plays provoke and end-of-song
 * motions and icons by team result. Dancers register by slot into a sorted map that backs an array
 * indexed by slot. InitData loads motion-name lists from a table row chosen by song difficulty and
 * moves each team onto stage transforms. Team lists and scores are always read back from the
 * shared danceData JSON. CompareTeam picks winner and loser, and the provoke and end handlers
 * branch on a draw. RoleLeave rewrites that JSON, so every later placement and score read sees the
 * reduced teams.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class BattleRoleControl : MonoBehaviour
{
	//姿态
	private enum BattleMotionFlag
	{
		/// <summary>
		/// Enum order is the index into m_MaleMotions and m_FemaleMotions (Win 0, Lose 1, End1 2,
		/// End2 3), so both arrays need at least four entries in that order.
		/// </summary>
		Win,
		Lose,
		End1,
		End2
	}

	//动作列表,按姿态索引
	[SerializeField]
	private string[] m_MaleMotions;
	//动作列表,按姿态索引
	[SerializeField]
	private string[] m_FemaleMotions;
	//输人动作
	private string m_MaleLoseMotion;
	//输人动作
	private string m_FemaleLoseMotion;

	//男索引
	private string[] m_MaleSingleMotions;
	//女索引
	private string[] m_FemaleSingleMotions;
	//男索引
	private string[] m_MaleDoubleMotions;
	//女索引
	private string[] m_FemaleDoubleMotions;
	//男索引
	private string[] m_MaleDoubleMatchMotions;
	//女索引
	private string[] m_FemaleDoubleMatchMotions;

	//表情偏移坐标
	[SerializeField]
	private Vector3 m_IconOffset = new Vector3(0, 0.3f, 0);
	//胜利表情
	[SerializeField]
	private string m_WinIcon;
	//失败表情
	[SerializeField]
	private string m_LoseIcon;

	//参战槽位
	[SerializeField]
	private Transform[] m_DanceSlots;
	//战败槽位
	[SerializeField]
	private Transform[] m_EndSlots;
	//挑衅表演表情
	[SerializeField]
	private UISpriteAnimation[] m_ProvokeIcons;

	//挑衅表演表情等级
	private int battleProvokeExpressLevel;

	//舞者实例池，数量为最大空位。空位有可能是别的玩家
	private SortedDictionary<int, DanceRole> m_DanceRoleGroup
		= new SortedDictionary<int, DanceRole>();
	/// <summary>
	/// Cached array behind m_DanceRoles. RegisterRole nulls it so the next read rebuilds it.
	/// </summary>
	private DanceRole[] _danceRoles;
	private DanceRole[] m_DanceRoles
	{
		get
		{
			// Rebuilds the array when a dancer registers or the dancer count changes; SortedDictionary keeps it in
			// slot order, so an array index matches a slot only while slots run from 0 without
			// gaps.
			if (_danceRoles == null || _danceRoles.Length != m_DanceRoleGroup.Count)
			{
				_danceRoles = new List<DanceRole>(m_DanceRoleGroup.Values).ToArray();
			}
			return _danceRoles;
		}
	}
	//节拍时间
	private float m_OneBeatTime;

	private void Awake()
	{
		// Handlers that index m_DanceRoles by slot assume the dancers for those slots have already
		// registered through SignUp.
		EventControl<DanceControl, int>.instance.AddEventHanlder(RoleEvent.SignUp, RegisterRole);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitData, InitData);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.PushData, PushData);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleLeave, RoleLeave);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndNotes, PlayEndMotion);
		// EndNotes and OnlookerEnd both run the same end sequence.
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.OnlookerEnd, PlayEndMotion);
		EventControl<DanceControl, int>.instance.AddEventHanlder(BattleEvent.ProvokeDance, ProvokeDance);

		// Read once here. It selects how provoke results are shown: 0 shows one large expression
		// for the local player, 1 raises per-slot expression events, and 2 animates the head icons
		// in m_ProvokeIcons.
		battleProvokeExpressLevel = Singleton<GlobalManager>.instance.battleProvokeExpressLevel;
	}

	//共表情图标同步位置
	private void LateUpdate()
	{
		for (int i = 0; i != m_ProvokeIcons.Length; ++i)
		{
			UISpriteAnimation icon = m_ProvokeIcons[i];
			// Icon i tracks the dancer at array index i. Icons faded below 0.01 alpha are skipped,
			// so hidden icons cost nothing.
			if (icon.sprite.alpha > 0.01f)
			{
				DanceRole role = m_DanceRoles[i];
				if (role.enabled && role.head != null)
				{
					// Moves the icon's parent, leaving the icon object itself to the color and
					// alpha tweens.
					icon.transform.parent.position = role.head.position + m_IconOffset;
				}
			}
		}
	}

	//数据绑定
	private void RegisterRole(params object[] args)
	{
		//信道传过来的数据
		string jsonString = (string)args[0];
		JsonData jsonData = JsonMapper.ToObject(jsonString);

		int slot = jsonData["slot"].ToInt();
		DanceRole role = (DanceRole)args[1];

		// Registering a slot again replaces the earlier dancer.
		m_DanceRoleGroup[slot] = role;
		// Forces a rebuild because replacing a slot leaves the count unchanged, which the getter
		// alone would not notice.
		_danceRoles = null;
	}

	//初始化位置
	private void InitData(params object[] args)
	{
		int difficulty = EventControl<DanceControl, int>.instance.GetDanceData("songDifficulty").ToInt();
		//danceType代表显示姿态显组合脚本的参数,4,5
		int danceType = difficulty > 3 ? 5 : 4;
		DanceBattleCSVModel danceBattleData = Singleton<DanceBattleCSVManager>.instance[danceType];
		m_MaleSingleMotions = danceBattleData.defy_m_array;
		m_FemaleSingleMotions = danceBattleData.defy_w_array;
		m_MaleDoubleMotions = danceBattleData.defy_a_array;
		m_FemaleDoubleMotions = danceBattleData.defy_b_array;
		// The match lists are the same defy_a and defy_b arrays as the double lists.
		m_MaleDoubleMatchMotions = danceBattleData.defy_a_array;
		m_FemaleDoubleMatchMotions = danceBattleData.defy_b_array;

		m_MaleLoseMotion = danceBattleData.lose_m;
		m_FemaleLoseMotion = danceBattleData.lose_w;

		//先左边2个,再右2个
		JsonData json = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		JsonData redTeamData = json["red_team"];
		JsonData blueTeamData = json["blue_team"];

		int redCount = redTeamData.Count;
		// Red offset is n(n−1): one red dancer uses dance slot 0, and two red dancers use slots 2
		// and 3.
		int redLeftCount = redCount * (redCount - 1);
		for (int i = 0; i != redCount; ++i)
		{
			int roleSlot = redTeamData[i].ToInt();
			MovoToSlot(roleSlot, m_DanceSlots[i + redLeftCount]);
		}

		int blueCount = blueTeamData.Count;
		// Blue offset is n²: one blue dancer uses slot 1, and two use slots 4 and 5. So 1v1 fills
		// slots 0 and 1 and 2v2 fills slots 2 to 5.
		int blueLeftCount = blueCount * blueCount;
		for (int i = 0; i != blueCount; ++i)
		{
			int roleSlot = blueTeamData[i].ToInt();
			MovoToSlot(roleSlot, m_DanceSlots[i + blueLeftCount]);
		}
	}

	private void PushData(params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData jsonData = JsonMapper.ToObject(jsonString);
		// Beat length sets the icon fade timing in AppearProvokeIcon.
		m_OneBeatTime = jsonData["OneBeatTime"].ToFloat();
	}

	//舞者离开时,维护队伍数据
	private void RoleLeave(params object[] args)
	{
		string jsonString = (string)args[0];
		JsonData jsonData = JsonMapper.ToObject(jsonString);
		int leaveSlot = jsonData["slot"].ToInt();
		JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		JsonData redTeamSlots = danceData["red_team"];
		// Red is searched first. Blue is searched only if the slot was not on red.
		bool found = RemoveTeamRole(redTeamSlots, leaveSlot);
		if (!found)
		{
			JsonData blueTeamSlots = danceData["blue_team"];
			RemoveTeamRole(blueTeamSlots, leaveSlot);
		}
		// Writes the edited teams back so later reads no longer include the leaver. The role's
		// entry under "roles" is kept.
		EventControl<DanceControl, int>.instance.danceData = danceData.ToJson();
	}

	//从战队槽位移出
	private bool RemoveTeamRole(JsonData teamData, int slot)
	{
		// Removes only the first matching slot and reports whether one was found.
		for (int j = 0; j != teamData.Count; ++j)
		{
			int out_slot = teamData[j].ToInt();
			if (out_slot == slot)
			{
				teamData.RemoveAt(j);
				return true;
			}
		}
		return false;
	}

	//挑衅表演
	private void ProvokeDance(params object[] args)
	{
		JsonData winData;
		JsonData loseData;
		// On a score tie red is the "winner" and compare is 0.
		int compare = CompareTeam(out winData, out loseData);

		PlayProvokeLoseMotion(loseData);
		if (compare == 0)
		{
			// On a draw both teams play the lose motion and nobody plays a win motion.
			PlayProvokeLoseMotion(winData);
		}
		else
		{
			PlayProvokeWinMotion(winData);
		}

		if (battleProvokeExpressLevel == 0)
		{
			// The local player's slot decides which single expression is shown: the winner on a
			// draw gets the lose icon, and a slot on neither team gets none.
			byte mySlot = EventControl<DanceControl, int>.instance.GetDanceData("my_slot").ToByte();
			if (winData.Contains(mySlot))
			{
				AppearProvokeExpression(compare == 0 ? m_LoseIcon : m_WinIcon);
			}
			else if (loseData.Contains(mySlot))
			{
				AppearProvokeExpression(m_LoseIcon);
			}
		}
	}

	//显示战胜动作
	private void PlayProvokeWinMotion(JsonData teamData)
	{
		//独角戏
		if (teamData.Count == 1)
		{
			int slot = teamData[0].ToInt();
			PlayProvokeWinMotion(slot, m_MaleSingleMotions, m_FemaleSingleMotions, -1);
		}
		//二人转
		else if (teamData.Count == 2)
		{
			//随机一个相同索引,相同动作
			int index = UnityEngine.Random.Range(0, m_MaleDoubleMotions.Length);
			int slot1 = teamData[0].ToInt();
			int slot2 = teamData[1].ToInt();
			Gender gender1 = PlayProvokeWinMotion(slot1, m_MaleDoubleMotions, m_FemaleDoubleMotions, index);
			if (gender1 == Gender.Male)
			{
				PlayProvokeWinMotion(slot2, m_MaleDoubleMatchMotions, m_FemaleDoubleMotions, index);
			}
			else
			{
				PlayProvokeWinMotion(slot2, m_MaleDoubleMotions, m_FemaleDoubleMatchMotions, index);
			}
		}

		// Head icons are shown for every team size, including sizes that got no win motion.
		if (battleProvokeExpressLevel != 0)
		{
			AppearProvokeIcon(teamData, m_WinIcon);
		}
	}

	//单个战胜动作
	private Gender PlayProvokeWinMotion(int slot, string[] maleMotions, string[] femaleMotions, int index)
	{
		// The slot value is used directly as an index into the slot-ordered dancer array.
		DanceRole role = m_DanceRoles[slot];
		string[] list = role.M_Gender == Gender.Male ? maleMotions : femaleMotions;
		// An index of −1 draws a random entry from the list for this dancer's gender.
		index = index == -1 ? UnityEngine.Random.Range(0, list.Length) : index;
		PlayMotion(slot, list[index]);

		return role.M_Gender;
	}

	//战败动作
	private void PlayProvokeLoseMotion(JsonData teamData)
	{
		for (int i = 0; i != teamData.Count; ++i)
		{
			int slot = teamData[i].ToInt();
			PlayProvokeLoseMotion(slot);
		}

		// At level 0 no per-dancer icon is shown. The single expression in ProvokeDance covers
		// that case.
		if (battleProvokeExpressLevel != 0)
		{
			AppearProvokeIcon(teamData, m_LoseIcon);
		}
	}

	//单个战败
	private void PlayProvokeLoseMotion(int slot)
	{
		DanceRole role = m_DanceRoles[slot];
		string motionName = role.M_Gender == Gender.Male ? m_MaleLoseMotion : m_FemaleLoseMotion;
		PlayMotion(slot, motionName);
	}

	//出现挑衅表情(大表情)
	private void AppearProvokeExpression(string provokeIconName)
	{
		JsonData data = new JsonData();
		data["expression"] = provokeIconName;
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.DanceSendExpression, data.ToJson());
	}

	//出现挑衅表情(头上)
	private void AppearProvokeIcon(JsonData teamData, string provokeIconName)
	{
		for (int i = 0; i != teamData.Count; ++i)
		{
			int slot = teamData[i].ToInt();
			AppearProvokeIcon(slot, provokeIconName);
		}
	}

	//单个表情
	private void AppearProvokeIcon(int slot, string provokeIconName)
	{
		// Level 1 raises one event per slot carrying the slot and icon name. Level 2 plays the
		// local icon instead.
		if (battleProvokeExpressLevel == 1)
		{
			JsonData jsonData = new JsonData();
			jsonData["slot"] = slot;
			jsonData["expression"] = provokeIconName;
			EventControl<DanceControl, int>.instance.TriggerEvent(
				DanceEvent.DanceGetExpression, jsonData.ToJson());
		}
		else if (battleProvokeExpressLevel == 2)
		{
			var icon = m_ProvokeIcons[slot];
			icon.namePrefix = provokeIconName;
			icon.Restart();
			// Fades in over 10% of a beat and starts fading out after 90%. For example, a 0.5 s
			// beat gives a 0.05 s fade-in, then a fade-out beginning at 0.45 s.
			TweenColor.Begin(icon.gameObject,
				m_OneBeatTime * 0.1f, new Color(1f, 1f, 1f, 1f));
			TweenAlpha.Begin(icon.gameObject,
				m_OneBeatTime * 0.1f, 0f).delay
				= m_OneBeatTime * 0.9f;
		}
	}

	private void PlayEndMotion(params object[] args)
	{
		JsonData winData;
		JsonData loseData;
		int compare = CompareTeam(out winData, out loseData);
		PlayWinEndMotion(winData);
		// On a draw both teams play win end motions. Otherwise the loser loops Lose.
		if (compare == 0)
		{
			PlayWinEndMotion(loseData);
		}
		else
		{
			PlayLoseEndMotion(loseData);
		}
		MoveToEndSlot(compare);
	}

	private void PlayWinEndMotion(JsonData teamData)
	{
		//独角戏
		if (teamData.Count == 1)
		{
			// A solo winner loops the Win motion.
			int roleSlot = teamData[0].ToInt();
			PlayMotion(roleSlot, BattleMotionFlag.Win);
		}
		//二人转
		else if (teamData.Count == 2)
		{
			int roleSlot1 = teamData[0].ToInt();
			int roleSlot2 = teamData[1].ToInt();
			DanceRole role1 = m_DanceRoles[roleSlot1];
			DanceRole role2 = m_DanceRoles[roleSlot2];
			PlayMotion(roleSlot1, BattleMotionFlag.End1);
			// The first partner always plays End1. The second also plays End1 for a mixed-gender
			// pair and End2 for a same-gender pair. Teams of three or more get no end motion.
			PlayMotion(roleSlot2, role1.M_Gender != role2.M_Gender
				? BattleMotionFlag.End1 : BattleMotionFlag.End2);
		}
		//没有群体舞
	}

	private void PlayLoseEndMotion(JsonData teamData)
	{
		for (int i = 0; i != teamData.Count; ++i)
		{
			int roleSlot = teamData[i].ToInt();
			PlayMotion(roleSlot, BattleMotionFlag.Lose);
		}
	}

	//转移舞者位置到战后槽位
	//左2
	//左一,右一
	//右2
	private void MoveToEndSlot(int compare)
	{
		JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		JsonData redTeamData = danceData["red_team"];
		JsonData blueTeamData = danceData["blue_team"];
		// Red takes even end slots and blue takes odd ones. A two-member team that did not lose
		// shifts up by 4. For a 2v2 red win, red goes to 4 and 6 and blue to 1 and 3. On a draw,
		// red goes to 4 and 6 and blue to 5 and 7.
		int redOffset = redTeamData.Count == 2 && compare != -1 ? 4 : 0;
		int blueOffset = blueTeamData.Count == 2 && compare != 1 ? 4 : 0;

		for (int i = 0; i != redTeamData.Count; ++i)
		{
			// Red members are placed in reverse, so the last red member takes the lowest red end
			// slot.
			int roleSlot = redTeamData.Count - i - 1;
			int danceRoleSlot = redTeamData[roleSlot].ToInt();
			int my_slot = i * 2 + redOffset;
			MovoToSlot(danceRoleSlot, m_EndSlots[my_slot]);
		}

		for (int i = 0; i != blueTeamData.Count; ++i)
		{
			int danceRoleSlot = blueTeamData[i].ToInt();
			int my_slot = i * 2 + blueOffset + 1;
			MovoToSlot(danceRoleSlot, m_EndSlots[my_slot]);
		}
	}

	//比较战队结果
	private int CompareTeam(out JsonData winData, out JsonData loseData)
	{
		JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		JsonData rolesData = danceData["roles"];
		JsonData redTeamData = danceData["red_team"];
		JsonData blueTeamData = danceData["blue_team"];

		int redTeamScore = GetTeamScore(redTeamData, rolesData);
		int blueTeamScore = GetTeamScore(blueTeamData, rolesData);

		// Ties give red as winner. The returned comparison is what callers test against −1 and 1.
		winData = redTeamScore >= blueTeamScore ? redTeamData : blueTeamData;
		loseData = redTeamScore >= blueTeamScore ? blueTeamData : redTeamData;
		return redTeamScore.CompareTo(blueTeamScore);
	}

	//获取队伍分值
	private int GetTeamScore(JsonData teamData, JsonData rolesData)
	{
		// Same slot-to-role lookup as the score bar. Missing slots add nothing.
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

	//移动
	private void MovoToSlot(int roleSlot, Transform slotTrans)
	{
		Transform trans1 = m_DanceRoles[roleSlot].transform;
		// Copies both position and rotation, so each slot transform also sets the direction the
		// dancer faces.
		trans1.position = slotTrans.position;
		trans1.rotation = slotTrans.rotation;
	}

	//根据舞者性别及姿态播放动作
	private void PlayMotion(int slot, BattleMotionFlag motionFlag)
	{
		string[] motionList = m_DanceRoles[slot].M_Gender == Gender.Male ? m_MaleMotions : m_FemaleMotions;
		string motionName = motionList[(int)motionFlag];
		// Motions picked by flag loop, while name-based provoke motions play once.
		PlayMotion(slot, motionName, 0, true);
	}

	//指定舞者下表及动作名称播放动作
	private void PlayMotion(int slot, string motionName)
	{
		PlayMotion(slot, motionName, 0, false);
	}

	//播放指定关键点动画
	private void PlayMotion(int slot, string motionName, float time, bool loop)
	{
		//若为空，则播放等待动作
		if (string.IsNullOrEmpty(motionName))
		{
			// A null or empty name falls back to the waiting motion rather than trying to load a
			// motion without a name.
			m_DanceRoles[slot].PlayWaitMotion();
		}
		else
		{
			m_DanceRoles[slot].PlayDanceMotion("Motion/BattleDance", motionName, time, 0, loop);
		}
	}
}
