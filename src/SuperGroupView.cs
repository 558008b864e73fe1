/*
 * Shows up to eight members of a super group as 3D characters standing on named pose points of a
 * room scene, with a 2D head node, nickname and title label for each slot, and raises game events
 * for the group, apply and detail clicks. Roles may be created before the scene finishes loading:
 * CreateRole parents them to whatever pose transforms are cached and puts them on the Background
 * layer. OnRefreshSceneEnd later looks up the pose points and moves every existing role onto them
 * and onto the 3D layer. The box colliders gate role clicks: Reset turns them off and
 * OnRefreshClickState turns them back on.
 */
using UnityEngine;

public class SuperGroupView : BaseView
{
	/// <summary>
	/// Number of role slots; the three role arrays below are sized by it, and pose point names run
	/// from 001 to 008 because of it.
	/// </summary>
	private const int MAX_ROLE = 8;
	
	[SerializeField]
	private RoleShowRule m_RoleShowRule;
	[SerializeField]
	private Transform m_HeadNode;
	[SerializeField]
	private Transform[] m_HeadNodes;
	[SerializeField]
	private UILabel[] m_NickNames;
	[SerializeField]
	private UILabel[] m_Appellation;
	[SerializeField]
	private GameObject m_CreateGroup;
	[SerializeField]
	private GameObject m_MyGroup;
	[SerializeField]
	private GameObject m_GroupInfo;
	[SerializeField]
	private UILabel m_GroupTitle;
	[SerializeField]
	private UILabel m_MyGroupName;
	[SerializeField]
	private UISprite m_LastWeekGroupBG;
	[SerializeField]
	private UISprite m_NoHasLastWeekGroup;
	[SerializeField]
	private UISprite m_MyGroupBG;
	[SerializeField]
	private RoomScene m_RoomScene;	
	[SerializeField]
	private Popup m_CurtainAnimPopup;
	[SerializeField]
	private GameObject m_Rank;
	[SerializeField]
	private UISprite m_BGZhuangshi;
	[SerializeField]
	private BoxCollider[] m_BoxCollider;
	[SerializeField]
	private UIChangeButton m_ApplyBtn;
	[SerializeField]
	private UILabel m_ApplyValue;

	/// <summary>
	/// Holds the role for each slot plus the male and female pose transforms found in the loaded
	/// scene; the transforms stay null until OnRefreshSceneEnd runs, and Reset nulls them again.
	/// </summary>
	private RoleGroup[] m_RoleGroups = new RoleGroup[MAX_ROLE];
	private Transform[] m_TransformM = new Transform[MAX_ROLE];
	private Transform[] m_TransformW = new Transform[MAX_ROLE];
	
	void Awake()
	{
		// Announces this view on the event bus, passing itself as the argument; OnDestroy raises
		// the matching close event.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_VIEW_OPEN, this);
	}
	
	void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_VIEW_CLOSE);
	}

	void ReturnToLastScene()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SCENE_BACK_TO_PREVIOUS);
	}
	
	public void Reset()
	{
		// Clears every slot; because the pose transforms are forgotten, roles created afterwards
		// land on the Background layer until the next scene refresh.
		for (int i = 0; i < m_RoleGroups.Length; ++i)
		{
			m_TransformM[i] = null;
			m_TransformW[i] = null;
			RemoveRole(i);
		}
		// With the colliders disabled, OnRoleGroupClick ignores clicks until OnRefreshClickState
		// enables them again.
		for(int i = 0; i < m_BoxCollider.Length; ++i)
		{
			m_BoxCollider[i].enabled = false;
		}
	}
	
	public void RefreshScene(int sceneID)
	{
		// The curtain popup opens before the room refresh starts, and OnRefreshSceneEnd is passed
		// as the completion callback.
		m_CurtainAnimPopup.Open();
		m_RoomScene.RefreshScene(ROOM_TYPE.SUPERGROUP, sceneID, OnRefreshSceneEnd);
	}
	
	void OnRefreshSceneEnd(Transform trans)
	{
		for (int i = 0; i < MAX_ROLE; ++i)
		{
			// Pose names are built from the 1-based slot, so slot 2 looks up pose_man_003 and
			// pose_woman_003; both are cached because the gender of a later role is not yet known.
			m_TransformM[i] = trans.FindChild("pose_man_00" + (i+1));
			m_TransformW[i] = trans.FindChild("pose_woman_00" + (i+1));
			
			// Roles created before the scene existed are moved onto the pose for their main
			// gender, reset to the pose origin and switched to the 3D layer.
			if (m_RoleGroups[i] != null)
			{
				if (m_RoleGroups[i].GetMainGender() == Gender.Female)
				{
					m_RoleGroups[i].transform.parent = m_TransformW[i];
				}
				else
				{
					m_RoleGroups[i].transform.parent = m_TransformM[i];
				}
				m_RoleGroups[i].transform.localPosition = Vector3.zero;
				m_RoleGroups[i].transform.localEulerAngles = Vector3.zero;

				m_RoleGroups[i].ChangeLayer("3D");
			}
		}
		
		HideSceneLoad.ShowScene = true;
	}
	
	public void OnRefreshAppellation(int slot, string appell)
	{
		// A null or empty title falls back to the SUPER_GROUP_APPELL_VALUE1 language string, so
		// this path never leaves the label blank.
		if(string.IsNullOrEmpty(appell))
		{
			appell = UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPELL_VALUE1];
		}
		m_Appellation[slot].text = appell;
	}
	
	public void CreateRole(int slot, RoleInfo roleInfo)
	{
		// Slots past the array end are ignored, and a null roleInfo leaves the slot untouched.
		if (slot >= m_RoleGroups.Length)
		{
			return;
		}
		
		if (roleInfo != null)
		{
			// The nickname is copied into the slot label before the avatar's own name is cleared;
			// OnRoleGroupClick reads it back from this label.
			m_NickNames[slot].text = roleInfo.M_MainAvatar.M_Name;
			roleInfo.M_MainAvatar.ChangeName(string.Empty);
			
			// Any role already in the slot is deleted and its head node reset before the new one
			// is built.
			RemoveRole(slot);
			m_RoleGroups[slot] = RoleFactory.instance.CreateRole(roleInfo, false, m_RoleShowRule);

			// Female roles go to the woman pose point and play the matching woman pose motion, and
			// all others use the man pose; for example, slot 0 plays pose_man_001.
			if (m_RoleGroups[slot].GetMainGender() == Gender.Female)
			{
				
				m_RoleGroups[slot].transform.parent = m_TransformW[slot];
				string poseName = "pose_woman_00" + (slot+1);
				m_RoleGroups[slot].PlaySpecialMotionByName(poseName, "Motion/ChangeMode");
			}
			else
			{
				
				m_RoleGroups[slot].transform.parent = m_TransformM[slot];
				string poseName = "pose_man_00" + (slot+1);
				m_RoleGroups[slot].PlaySpecialMotionByName(poseName, "Motion/ChangeMode");
			}
			m_RoleGroups[slot].transform.localPosition = Vector3.zero;
			m_RoleGroups[slot].transform.localEulerAngles = Vector3.zero;
			m_RoleGroups[slot].transform.localPosition = Vector3.zero;
			m_RoleGroups[slot].transform.localEulerAngles = Vector3.zero;
			// Appending the slot index makes the name end in a single digit from 0 to 7, which
			// OnRoleGroupClick parses to find the nickname label.
			m_RoleGroups[slot].name += slot;
			m_RoleGroups[slot].SetAvatarClickCallback(this.OnRoleGroupClick);
			
			// If the pose transforms are not cached yet, the role is parked on the Background
			// layer, and OnRefreshSceneEnd later moves it to 3D.
			if (m_TransformM[slot] == null || m_TransformW[slot] == null)
			{
				m_RoleGroups[slot].ChangeLayer("Background");
			}
			else
			{
				m_RoleGroups[slot].ChangeLayer("3D");
			}
			
			// The slot's head node is shown, positioned from the role and then attached to it
			// through AddExTrans.
			m_HeadNodes[slot].gameObject.SetActive(true);
			m_RoleGroups[slot].Update2DUIPos(m_HeadNodes[slot]);
			m_RoleGroups[slot].AddExTrans(m_HeadNodes[slot]);
		}
	}
	
	public void RemoveRole(int slot)
	{
		// The head node goes back under the shared parent and is hidden, so that CreateRole can
		// reuse it.
		m_HeadNodes[slot].parent = m_HeadNode;
		m_HeadNodes[slot].gameObject.SetActive(false);
		m_Appellation[slot].text = string.Empty;
		RoleFactory.instance.DeleteRole(m_RoleGroups[slot]);
	}
	
	private void OnRoleGroupClick(RoleGroup roleGroup)
	{
		// The first collider acts as the switch for all role clicks. A role whose name ends in 3
		// resolves to m_NickNames[3], and that text is sent with the detail event.
		if(m_BoxCollider[0].enabled)
		{
			string nickName = m_NickNames[int.Parse(roleGroup.name.Substring(roleGroup.name.Length - 1))].text;
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_USERDETAIL_CLICK, nickName);
		}
	}
	
	private void OnMyGroupClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_MYGROUP_CLICK);
	}
	
	private void OnGroupInfoClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_CREATE);
	}
	
	public void ShowLastWeekWidget(bool hasLastWeekGroup,string LastWeekGroupName)
	{
		HideMyGroupWidget();
		// Showing one widget hides the other by alpha. The no-group sprite is visible only when
		// there is no last-week group, while the background is always shown.
		m_NoHasLastWeekGroup.alpha = hasLastWeekGroup ? 0f : 1f;
		m_LastWeekGroupBG.alpha = 1f;
		m_GroupTitle.text = LastWeekGroupName;
	}
		
	private void HideLastWeekWidget()
	{
		m_NoHasLastWeekGroup.alpha = 0f;
		m_LastWeekGroupBG.alpha = 0f;
		
		m_GroupTitle.text = string.Empty;
	}
		
	public void ShowMyGroupWidget(string myGroupName)
	{
		HideLastWeekWidget();
		
		m_MyGroupBG.alpha = 1f;
		m_MyGroupName.text = myGroupName;
	}
	
	private void HideMyGroupWidget()
	{
		m_MyGroupBG.alpha = 0f;

		m_MyGroupName.text = string.Empty;
	}
	
	public void RefreshGroupState(GroupState state)
	{
		// At most one of the three panels is active; GroupState.NONE leaves all three off and also
		// hides the decoration sprite.
		m_CreateGroup.SetActive((state == GroupState.CreateGroup) ? true : false);
		m_MyGroup.SetActive((state == GroupState.MyGroup) ? true : false);
		m_GroupInfo.SetActive((state == GroupState.GroupInfo) ? true : false);
		m_BGZhuangshi.alpha = (state == GroupState.NONE) ? 0f : 1f;
	}
	
	public void HideRankBtn()
	{
		m_Rank.SetActive(false);	
	}
	public void OnRefreshClickState()
	{
		for(int i = 0; i < m_BoxCollider.Length; ++i)
		{
			m_BoxCollider[i].enabled = true;
		}
	}
	
	private void OnApplyClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_APPLY_CLICK);
	}
	
	/// <summary>
	/// When active is false the button is only hidden. When it is shown, state true enables it with
	/// the not-yet-applied text, and false disables it with the already-applied text.
	/// </summary>
	public void OnRefreshApplyState(bool active, bool state)
	{
		m_ApplyBtn.gameObject.SetActive(active);
		if(active)
		{
			m_ApplyBtn.isEnabled = state;
			m_ApplyValue.text = state ?  UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_NO_APPLY] : UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_ALREADY_APPLY] ;
		}
	}
}
