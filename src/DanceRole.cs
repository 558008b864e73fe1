/*
 * Ties one stage spot, whose slot number comes from flags[0], to a dancing character model. Awake
 * subscribes to dance events and resets a static count shared by every instance, and Start signs
 * this slot up. When InitData arrives, CreateRole enables the component only if the room data
 * holds a role for this slot. It builds that role's avatar, creates the model and its motion
 * control, and once every role in the data has been created, fires the events that start the role
 * show. Later events that carry a name are checked against this role's name and drive its motions.
 * Judge results turn beat timing received through PushData into pose lengths, and the end of the
 * dance may play a victory motion against an NPC score. The component's enabled flag marks the
 * slot as occupied and gates every motion call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using JsonData = LitJson.JsonData;
using JsonMapper = LitJson.JsonMapper;

public class DanceRole : MonoBehaviour
{
	/// <summary>
	/// Seconds added on top of the beat-based pose length in JudgeResult.
	/// </summary>
	private const float _crossFadeTime = 0.2f;
	
	public string[] flags;
	public string[] extraFields;
	public GameObject[] extraItems;
	

	private RoleInfo roleInfo;
	private RoleGroup roleGroup;

	[SerializeField]
	private RoleShowRule showRule;

	private string m_pasName = string.Empty;
	/// <summary>
	/// Beat length and note start time, both taken from PushData; they stay 0 until that event
	/// arrives.
	/// </summary>
	private float m_oneBeatTime;
	private float m_startNoteTime;

	private DanceMotionControl m_MotionControl;

	/// <summary>
	/// Static, so all instances share it; StartRoleShow compares it with the role total to find the
	/// last creation. Every Awake resets it to 0.
	/// </summary>
	private static int roleCreatedCount = 0;

	private int _slot
	{
		get
		{
			// int.Parse throws if flags[0] is not an integer string.
			return int.Parse(flags[0]);
		}
	}

	public Gender M_Gender
	{	
		get{ return roleInfo.M_MainAvatar.M_Gender;}
	}

	public Transform head
	{
		get
		{
			// Each bone getter returns null before a model exists and after RoleLeave.
			return (roleGroup == null)?null:roleGroup.GetMainRole1().GetBoneByName("Bip01 Head");
				
		}
	}
	
	public Transform leftHand
	{
		get
		{
			return (roleGroup == null)?null:roleGroup.GetMainRole1().GetBoneByName("Bip01 L Hand");
		}
	}
	
	public Transform rightHand
	{
		get
		{
			return (roleGroup == null)?null:roleGroup.GetMainRole1().GetBoneByName("Bip01 R Hand");
		}
	}
	
	public Transform waist
	{
		get
		{
			return (roleGroup == null)?null:roleGroup.GetMainRole1().GetBoneByName("Bip01");
		}
	}

	public bool roleActive
	{
		// True only while CreateRole has found a role for this slot and RoleLeave has not cleared
		// it.
		get{return enabled;}
	}

	private DanceMotionControl MotionControl
	{
		get
		{
			return m_MotionControl;
		}
	}


	void Awake()
	{
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.InitData, CreateRole);
		EventControl<DanceControl,int>.instance.AddEventHanlder(RoleEvent.CreateBadge,CreateBadge);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.StartNotes,ShowPlayerName);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.PlayMotion,PlayDanceMotionEvent);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RoleLeave,RoleLeave);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RoleEffect,PlayEffect);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.BuildNotesDone,OnBuildNotesDone);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.JudgeResult,JudgeResult1);
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.RoleState,JudgeResult2);		
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.PushData, OnPushData);
		EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, PlayWinnerMotion);
		roleCreatedCount = 0;
	}

	void Start()
	{
		JsonData ret = new JsonData();
		// The SignUp event carries {"slot": n} and this component.
		ret["slot"] = _slot;
		EventControl<DanceControl, int>.instance.TriggerEvent(RoleEvent.SignUp, ret.ToJson(), this);
	}

	void OnDisable()
	{
		// Removes the same eleven handlers Awake adds.
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.InitData, CreateRole);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(RoleEvent.CreateBadge,CreateBadge);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.StartNotes,ShowPlayerName);	
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.RoleLeave,RoleLeave);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.PlayMotion, PlayDanceMotionEvent);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.RoleEffect,PlayEffect);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.BuildNotesDone,OnBuildNotesDone);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.JudgeResult,JudgeResult1);
		EventControl<DanceControl,int>.instance.RemoveEventHandler(DanceEvent.RoleState,JudgeResult2);
		EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.PushData, OnPushData);
		EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.EndDance, PlayWinnerMotion);
	}

	void OnDestroy()
	{
		
	}

	private void CreateRole(object[] args)
	{
		string data = (string)args[0];
		JsonData datas = JsonMapper.ToObject(data);
		JsonData roles = datas["roles"];
		// Setting enabled to false makes Unity call OnDisable, so an empty slot also unsubscribes
		// from every dance event here.
		enabled = roles.ContainsKey(_slot.ToString());
		if (!enabled)
		{
			return;
		}

		JsonData role = roles[_slot.ToString()];

		string name = role["name"].ToString(); //获取角色名字

		roleInfo = null;

		// The local player, matched by nickname, reuses its own stored RoleInfo; other players are
		// built from the JSON.
		if (name == DataShortcut.GetMyDatail().M_NickName)
		{
			roleInfo = DataShortcut.M_UserData.GetMyRoleInfo(false);
		}
		else
		{
			JsonData defaultParts = role["defaultParts"];
			JsonData parts = role["parts"];
			JsonData partsEft = role["partsEft"];
			
			roleInfo = new RoleInfo();
			roleInfo.InitMainRoleInfo((int)role["sex"].ToByte(), name);
			roleInfo.M_MainAvatar.VIPLevel = role["diamondvip"].ToInt();
			roleInfo.M_MainAvatar.Membership = role["vip_level"].ToByte();

			// Holds five default part ids; if defaultParts is shorter, the remaining ids stay 0.
			int[] defaultIDs = new int[5];
			for (int i=0; i<defaultParts.Count; ++i)
			{
				defaultIDs[i] = defaultParts[i].ToInt();
			}
			roleInfo.M_MainAvatar.SetDefaultParts(defaultIDs);
			
			// parts and partsEft are read at the same index; an id of 0 means no item is equipped
			// there.
			for (int i=0; i<parts.Count; ++i)
			{
				int id = parts[i].ToInt();
				int effectId = partsEft[i].ToInt();
				if (id != 0)
				{
					roleInfo.M_MainAvatar.EquipItem(id, effectId);
				}
			}
		}
		
		// The model is placed at this object's origin with zero rotation and on its layer, and the
		// name UI stays hidden until StartNotes.
		roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, false, showRule);
		roleGroup.transform.parent = gameObject.transform;
		roleGroup.transform.localPosition = Vector3.zero;
		//主角的朝向需要调整
		roleGroup.transform.localEulerAngles = Vector3.zero;
		roleGroup.ChangeLayer(gameObject.layer);
		m_MotionControl = roleGroup.AddDanceMotionControl();
		m_MotionControl.Init(roleInfo.M_MainAvatar.M_Gender);
		roleGroup.ShowUINode(false);

		roleCreatedCount++;
		StartRoleShow(roles.Count);
	}

	private void CreateBadge(params object[] args)
	{
		// Reads this slot's badgeArray from the shared dance data rather than from the event
		// arguments.
		var data = LitJson.JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
		var ba_returns = data["roles"][_slot.ToString()]["badgeArray"];
		var ret = new List<int>();
		for(int ii = 0; ii != ba_returns.Count; ++ ii)
		{
			var ba_return = ba_returns[ii].ToInt();
			ret.Add(ba_return);
		}
		roleGroup.SetMainRoleBadges(ret);
	}
	
	private void RoleLeave(object[] args)
	{
		string data = (string)args[0];
		JsonData datas = JsonMapper.ToObject(data);
		int slot = datas["slot"].ToInt();
		// Only the matching slot reacts: the component is disabled, which also unsubscribes it,
		// and the model is destroyed at once.
		if (_slot == slot)
		{
			enabled = false;
			roleInfo = null;
			if (roleGroup != null)
			{
				DestroyImmediate(roleGroup.gameObject);
				roleGroup = null;
			}
		}
	}
	
	private void ShowPlayerName(object[] args)
	{
		// Assumes CreateRole has already built roleGroup for this slot.
		roleGroup.SetFootFollow();
		roleGroup.ShowUINode(true);
	}
	
	private void PlayDanceMotionEvent(params object[] args)
	{
		string data = (string)args[0];
		JsonData datas = JsonMapper.ToObject(data);
		// A request with roleName applies only to the matching role; without one, every enabled
		// role plays it.
		if(datas.ContainsKey("roleName"))
		{
			string roleName = datas["roleName"].ToString();
			if(roleName != roleInfo.M_MainAvatar.M_Name)
			{
				return;
			}
		}
		string danceMotionFlag = datas["motionFlag"].ToString();
		bool isLoop = datas.ContainsKey("loop") ? datas["loop"].ToBoolean() : false;
		// motionFlag must name a MotionFlag member or Enum.Parse throws; loop defaults to false.
		MotionFlag danceMotion = (MotionFlag)Enum.Parse(typeof(MotionFlag), danceMotionFlag);
		RolePlayDanceMotion(danceMotion, isLoop);
	}

	public void PlayWaitMotion()
	{
		RolePlayDanceMotion(MotionFlag.ReadyMotion, true);
	}
	
	public void PlayDanceMotion(string path, string danceMotion, float time, float dt, bool isLoop = false)
	{
		if (enabled)
		{
			RolePlayDanceMotion(path, danceMotion, time, dt, isLoop);
		}
	}

	private string GetPasName(string name)
	{
		// Male roles use the "m_" clip variant, e.g. "x" becomes "m_x".
		if (roleInfo.M_MainAvatar.M_Gender == Gender.Male)
		{
			return "m_" + name;
		}

		return name;
	}
		
	private void PlayEffect(params object[] args)
	{
		string data = (string)args[0];
		JsonData datas = JsonMapper.ToObject(data);
		// Matches by roleName the same way as PlayDanceMotionEvent.
		if(datas.ContainsKey("roleName"))
		{
			string roleName = datas["roleName"].ToString();
			if(roleName != roleInfo.M_MainAvatar.M_Name)
			{
				return;
			}
		}
		Vector3 offset = Vector3.zero;
		if(datas.ContainsKey("offset"))
		{
			offset.x = datas["offset"]["x"].ToFloat(); 
			offset.y = datas["offset"]["y"].ToFloat(); 
			offset.z = datas["offset"]["z"].ToFloat(); 
		}
		// Adds "pos" (this object's world position plus any offset) and writes the new JSON back
		// into args[0], so the same array goes on in the PlayEffect event.
		JsonData pos = new JsonData();
		pos["x"] = transform.position.x + offset.x;
		pos["y"] = transform.position.y + offset.y;
		pos["z"] = transform.position.z + offset.z;
		datas["pos"] = pos;
		args[0] = datas.ToJson();
		EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.PlayEffect, args);
	}

	private void JudgeResult1(params object[] args)
	{
		// JudgeResult handles the local player's own judgements.
		JudgeResult(true, args);
	}

	private void JudgeResult2(params object[] args)
	{
		// RoleState handles other players' judgements.
		JudgeResult(false, args);
	}

	private void JudgeResult(bool self, params object[] args)
	{
		string data = (string)args[0];
		JsonData datas = JsonMapper.ToObject(data);
		string name = datas["UserName"].ToString();
		// Both kinds must name this role; the self flag then keeps only the local player (true) or
		// only the others (false).
		if(name != roleInfo.M_MainAvatar.M_Name)
		{
			return;
		}
		if(self)
		{
			if(name != DataShortcut.GetMyDatail().M_NickName)
			{
				return;
			}
		}
		else
		{
			if(name == DataShortcut.GetMyDatail().M_NickName)
			{
				return;
			}
		}

		int grade = datas["grade"].ToInt();
		int notesLevel = datas["notesLevel"].ToInt();
		// Beats per pose: notesLevel below 0 gives 4, 0 to 5 gives 1, 6 and up gives 2. With a 0.5
		// s beat and level 3, time = 0.5 + 0.2 = 0.7 s.
		float num = 0;
		if(notesLevel < 0)
		{
			num = 4;
		}
		else if(notesLevel < 6)
		{
			num = 1;
		}
		else
		{
			num = 2;
		}
		float time = m_oneBeatTime * num + _crossFadeTime;
		string pasName = datas["PasName"].ToString();

		// Offset within the current beat minus three quarters of a beat. With a 0.5 s beat and 1.3
		// s since notes started: 1.3 % 0.5 = 0.3, and 0.3 - 0.375 = -0.075.
		float dt = (EventControl<DanceControl, int>.instance.passTime - m_startNoteTime) % m_oneBeatTime - m_oneBeatTime * 0.75f;
		
		// Grade 4 plays the miss motion instead of a pose.
		if(grade == 4)
		{
			RolePlayDanceMotion(MotionFlag.MissMotion, false);
		}
		else
		{
			RolePlayDanceMotion("Motion/Pas", GetPasName(pasName), time, dt, false);
		}
	}


	private void RolePlayDanceMotion(MotionFlag motionFlag, bool loop = false)
	{
		// Both overloads do nothing while the component is disabled, so a vacated slot ignores
		// motion requests.
		if (enabled)
		{
			MotionControl.PlayDanceMotion(motionFlag, loop);
		}
	}

	private void RolePlayDanceMotion(string path, string danceMotion, float time, float dt, bool isLoop = false)
	{
		if (enabled)
		{
			MotionControl.PlayDanceMotion(path, danceMotion, time, dt, isLoop);
		}
	}

	private void OnBuildNotesDone(params object[] obj)
	{
		string data = (string)obj[0];
		JsonData datas = JsonMapper.ToObject(data);
		m_pasName = datas["pasName"].ToString();
	}


	private void OnPushData(params object[] args)
	{
		string arg = (string)args[0];
		JsonData body = JsonMapper.ToObject(arg);

		if (body.ContainsKey("OneBeatTime"))
		{
			m_oneBeatTime = body["OneBeatTime"].ToFloat();
		}
		if (body.ContainsKey("StartNotesTime"))
		{
			m_startNoteTime = body["StartNotesTime"].ToFloat();
		}
	}


	private void StartRoleShow(int count)
	{
		// Only the instance whose creation brings the count up to the total fires these two
		// events.
		if (roleCreatedCount == count)
		{
			EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RoleShowStart, 0);
			EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.CheckStartTime);
		}
	}

	private void PlayWinnerMotion(params object[] obj)
	{

		var jd = LitJson.JsonMapper.ToObject (EventControl<DanceControl, int>.instance.danceData);
		// Only NPC matches have npc_scores. The role named in slot "0" celebrates if its score
		// beats the first NPC score; any other role celebrates if slot "0" scored lower. A tie
		// plays nothing.
		if (jd.ContainsKey ("npc_scores")) 
		{
			if (jd ["roles"] ["0"] ["name"].ToString ().Equals (this.roleInfo.M_MainAvatar.M_Name)) 
			{
				if (jd ["roles"] ["0"] ["score"].ToInt () > jd ["npc_scores"] [0].ToInt ()) 
				{
					RolePlayDanceMotion (MotionFlag.ShengLiMotion, true);
				}
			} else
			{
				if (jd ["roles"] ["0"] ["score"].ToInt () < jd ["npc_scores"] [0].ToInt ()) 
				{
					RolePlayDanceMotion (MotionFlag.ShengLiMotion, true);
				}
			}
		}
	}
}
