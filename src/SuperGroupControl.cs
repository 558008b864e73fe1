/*
 * Drives the group scene. When a room is open it raises ROOM_OUTOF; otherwise it switches to the
 * scene. It then sends either the init request (watch mode) or an info request for the selected
 * group. Acknowledgements switch the display between last week's group, the player's own group and
 * the create state. Role events fetch user details and place each role in its slot.
 * m_LastWeekState chooses whether slots and appellations come from last week's data or from the
 * selected group. m_OnWacthState, set on create and restored by Reset, chooses the group state and
 * apply state shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class SuperGroupControl : BaseViewControl<SuperGroupView>
{
	/// <summary>
	/// True while last week's group is shown; set by OnInitLastWeekAck and cleared by OnSelfInfoAck
	/// and OnResetView.
	/// </summary>
	private bool m_LastWeekState;

	/// <summary>
	/// True in watch mode and false when viewing a selected group; it is read from the first create
	/// argument.
	/// </summary>
	private bool m_OnWacthState = true;

	private float m_StartTime;
	/// <summary>
	/// -1 marks that the expiry has not yet been loaded from GlobalManager.
	/// </summary>
	private int m_ExpireTime = -1;

	protected override void OnInit()
	{

	}
	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.SUPERGROUP_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.SUPERGROUP_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.SUPERGROUP_VIEW_CLOSE);

		AddSingleViewEvent(GameEvent.SUPERGROUP_INIT_ACK, OnInitAck);
		AddSingleViewEvent(GameEvent.SUPERGROUP_LAST_WEEK_ACK, OnInitLastWeekAck);
		AddSingleViewEvent(GameEvent.SUPERGROUP_RESET_VIEW, OnResetView);
		AddSingleViewEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, OnUpdateRole);
		AddSingleViewEvent(GameEvent.SUPERGROUP_REMOVE_ROLE, OnRemoveRole);
		AddSingleViewEvent(GameEvent.SUPERGROUP_MYGROUP_CLICK, OnMyGroupClick);
		AddSingleViewEvent(GameEvent.SUPERGROUPINFO_SELF_ACK, OnSelfInfoAck);
		AddSingleViewEvent(GameEvent.SUPERGROUP_USERDETAIL_CLICK, OnUserDetailClick);
		AddSingleViewEvent(GameEvent.GET_USER_DETAIL_ACK, OnGetUserDetailAck);
		AddSingleViewEvent(GameEvent.SUPERGROUPCREATE_CREATE_ACK, OnCreateGroupAck);
		AddSingleViewEvent(GameEvent.SUPERTEAMRANK_GROUP_INFO_ACK, OnGroupInfoAck);
		AddSingleViewEvent(GameEvent.SUPERGROUP_REFRESH_SCENE, OnRefreshScene);
		AddSingleViewEvent(GameEvent.SUPERGROUPINFO_CHANGE_APPELLATION, OnChangeAppellation);
		AddSingleViewEvent(GameEvent.SUPERGROUP_CURTAINANIM_FINISH, OnCurtainAnimFinish);
		
		AddSingleViewEvent(GameEvent.SUPERGROUP_APPLY_CLICK, OnApplyClick);
		AddSingleViewEvent(GameEvent.SUPERTEAMRANK_APPLY_ACK, OnApplyACK);
	}
	protected override void OnCreateView(params object[] objs)
	{
		m_OnWacthState = (bool)objs[0];
		// While a room is open, ROOM_OUTOF is raised with the target state instead of switching
		// scenes directly.
		if (DataShortcut.M_RoomData.M_HasRoom)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, State.StateSuperGroup);
		}
		else
		{
			GotoSuperGroup();
		}
	}

	private void GotoSuperGroup()
	{
		Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateSuperGroup);
		// Super team data is cleared after the scene switch is requested.
		DataShortcut.M_StateRankData.ClearSuperTeamData();
	}

	protected override void OnInitView(params object[] objs)
	{
		if (kg != null)
		{
			if (!m_OnWacthState)
			{
				int groupID = DataShortcut.M_SuperGroupData.GetSelectSuperGroupID();
				SuperGroupMessage.OnSuperGroupInfoReq(groupID);
				kg.HideRankBtn();
			}
			else
			{
				SuperGroupMessage.OnSuperGroupInitReq();
			}
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("SuperGroup View Missing!");
		}
	}
	/// <summary>
	/// Decides whether last week's data should be requested again. The first call only loads the
	/// expiry and returns true. Later calls compare the fixedTime elapsed since the last request:
	/// with expiry 60, start 100 and now 130, the check 30 &gt; 60 is false, so no new request is
	/// sent.
	/// </summary>
	private bool CheckTimeOut()
	{
		if (m_ExpireTime == -1)
		{
			m_ExpireTime = Singleton<GlobalManager>.instance.M_SuperGroupLastWeekOutTime;
			return true;
		}
		return Time.fixedTime - m_StartTime > m_ExpireTime;
	}
	protected override void OnUpdate()
	{

	}
	public override void Reset()
	{
		m_OnWacthState = true;
	}
	private void OnInitAck(params object[] objs)
	{
		// CheckTimeOut is reached only when a last-week group exists, because && stops early.
		if (DataShortcut.M_SuperGroupData.HasLastWeekGroup() && CheckTimeOut())
		{
			m_StartTime = Time.fixedTime;
			SuperGroupMessage.OnSuperGroupLastWeekReq();
		}
		else
		{
			// The single true argument makes the handler also refresh the scene and last week's
			// roles.
			OnInitLastWeekAck(new object[] { true });
		}
	}
	private void OnInitLastWeekAck(params object[] objs)
	{
		SuperGroupData sgda = DataShortcut.M_SuperGroupData;
		m_LastWeekState = true;
		kg.Reset();
		kg.ShowLastWeekWidget(sgda.HasLastWeekGroup(), sgda.GetLastGroupName());
		kg.RefreshGroupState(sgda.HasMyGroup() ? GroupState.MyGroup : GroupState.CreateGroup);
		// The scene and roles are refreshed only when arguments are passed; a call with no
		// arguments just resets the widgets and state.
		if (objs.Length > 0)
		{
			OnRefreshScene(sgda.GetLastWeekSceneID());
			sgda.UpdateLastWeekRole();
		}
	}
	private void OnRefreshScene(params object[] objs)
	{
		int data = (int)objs[0];
		kg.RefreshScene(data);
	}
	private void OnMyGroupClick(params object[] objs)
	{
		SuperGroupMessage.OnSuperGroupSelfInitReq();
	}
	private void OnSelfInfoAck(params object[] objs)
	{
		m_LastWeekState = false;
		SuperGroupData sgda = DataShortcut.M_SuperGroupData;
		kg.ShowMyGroupWidget(sgda.GetMyGroupName());
		kg.RefreshGroupState(GroupState.GroupInfo);
	}
	private void OnUserDetailClick(params object[] objs)
	{
		string nickname = (string)objs[0];
		List<string> listNum = new List<string>();
		listNum.Add(nickname);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL,
			listNum,
			this, false, true);
	}
	private void OnGetUserDetailAck(params object[] objs)
	{
		List<string> listNickname = (List<string>)objs[0];
		// Replies meant for another requester, or carrying no names, are ignored.
		if (objs[1] != this || listNickname.Count == 0)
		{
			return;
		}
		// openDetail is true only when a third, non-null argument came back with the reply.
		bool openDetail = (objs.Length > 2 ? objs[2] != null : false);
		string nickname = listNickname[0];
		UserDetail user = DataShortcut.M_UserData.GetUserDetail(nickname);
		if (openDetail)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPDETAIL_VIEW_CREATE,
				user.userIndex);
		}
		else
		{
			// The slot comes from last week's data or from the current group, following
			// m_LastWeekState, and the same slot then picks the appellation.
			int slot = (m_LastWeekState ? DataShortcut.M_SuperGroupData.GetLastWeekUserSlot(user.userIndex) :
				DataShortcut.M_SuperGroupData.GetUserSlot(user.userIndex));
			kg.CreateRole(slot, DataShortcut.M_UserData.GetRoleInfoByNickName(nickname));
			kg.OnRefreshAppellation(slot, m_LastWeekState ? DataShortcut.M_SuperGroupData.GetLastWeekAppellation(slot) :
				DataShortcut.M_SuperGroupData.GetSelectAppellation(slot));
		}
	}

	private void OnResetView(params object[] objs)
	{
		kg.Reset();
		m_LastWeekState = false;
	}

	private void OnCreateGroupAck(params object[] objs)
	{
		byte slot = (byte)objs[0];
		string groupName = (string)objs[1];
		SuperGroupData sgda = DataShortcut.M_SuperGroupData;
		UserDetail user = DataShortcut.GetMyDetail();
		// The player's own entry is added locally, with zero values for the remaining fields,
		// before the group widget is shown.
		sgda.OnInitMyUserInfo(sgda.GetMyGroupID());
		sgda.AddMyGroupInfo(slot, user.M_NickName, user.userIndex, 0x00, string.Empty, (byte)0x00, (short)0x00);
		kg.ShowMyGroupWidget(groupName);
		kg.RefreshGroupState(GroupState.GroupInfo);
	}
	private void OnUpdateRole(params object[] objs)
	{
		string nickname = (string)objs[0];
		List<string> listNum = new List<string>();
		listNum.Add(nickname);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GET_USER_DETAIL,
			listNum,
			this);
	}
	private void OnRemoveRole(params object[] objs)
	{
		byte slot = (byte)objs[0];
		kg.RemoveRole(slot);
	}
	private void OnGroupInfoAck(params object[] objs)
	{
		byte code = (byte)objs[0];
		SuperGroupData sgda = DataShortcut.M_SuperGroupData;

		kg.ShowMyGroupWidget(sgda.GetSelectSuperGroupName());
		// Outside watch mode the group info is shown; in watch mode the state is my group or
		// create, depending on whether the player has a group.
		kg.RefreshGroupState(!m_OnWacthState ? GroupState.GroupInfo : (
			sgda.HasMyGroup() ? GroupState.MyGroup : GroupState.CreateGroup));
		// The second flag is true only when the reply code is 0x00.
		kg.OnRefreshApplyState(!m_OnWacthState, code == 0x00);
	}
	private void OnChangeAppellation(params object[] objs)
	{
		byte slot = (byte)objs[0];
		string appellation = (string)objs[1];
		kg.OnRefreshAppellation(slot, appellation);
	}
	private void OnCurtainAnimFinish(params object[] objs)
	{
		kg.OnRefreshClickState();
	}
	private void OnApplyClick(params object[] objs)
	{
		SuperGroupMessage.OnSuperGroupApplyReq(DataShortcut.M_SuperGroupData.GetSelectGroupID());
	}
	private void OnApplyACK(params object[] objs)
	{
		// After an apply acknowledgement the second flag is always false.
		kg.OnRefreshApplyState(!m_OnWacthState, false);
	}
}
