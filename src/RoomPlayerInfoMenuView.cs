/*
 * Drives a per-player context menu in a room. SetPos records the chosen slot, moves the menu panel
 * and caches that slot's nickname from the room data captured in OnEnable. Each button handler
 * then acts on that cached nickname or slot, by raising a game event, opening a chat dialog or
 * popup, or sending a family invite, and then hides the whole view. OnEnable must have run before
 * SetPos, because SetPos reads roomdata.
 */
using UnityEngine.Events;

public class RoomPlayerInfoMenuView : BaseView
{
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnLeave;
	public UnityEngine.GameObject menu;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnAddFriend;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_DeleteFriend;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnPrivateChat;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnWatch;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnSendFlow;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnReqMarry;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnKick;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnFamily;
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject btnTransfiguration;
	[UnityEngine.SerializeField]
	private Popup m_PlayerPopup;
	[UnityEngine.SerializeField]
	private Popup m_PopupChangeModel;
	/// <summary>
	/// Re-read from DataShortcut on every OnEnable, so it reflects the room at the moment the menu
	/// is shown.
	/// </summary>
	private RoomData roomdata;
	private string currentnickname = string.Empty;
	/// <summary>
	/// Stays -1 until SetPos picks a slot; Kick narrows it to byte, so it is meant to hold 0 to
	/// 255.
	/// </summary>
	private int currentSelectSlot = -1;
	/// <summary>
	/// Menu positions indexed by slot for the one-argument SetPos; only slots 0 to 3 have an entry,
	/// and any other slot throws IndexOutOfRangeException.
	/// </summary>
	private UnityEngine.Vector3[] playerinfomenuPos = new UnityEngine.Vector3[]
	{
		new UnityEngine.Vector3(90f, 0f, -20f),
		new UnityEngine.Vector3(-90f, 0f, -20f),
		new UnityEngine.Vector3(250f, 0f, -20f),
		new UnityEngine.Vector3(-250f, 0f, -20f)
	};
	private void Start()
	{
	}
	/// <summary>
	/// The leave button shows only in a wedding room when the local player is the room master;
	/// every other case hides it.
	/// </summary>
	private void OnEnable()
	{
		this.roomdata = DataShortcut.M_RoomData;
		if (this.roomdata.M_RoomType == ROOM_TYPE.WEDDING)
		{
			if (this.roomdata.SelfIsRoomMaster())
			{
				this.btnLeave.SetActive(true);
			}
			else
			{
				this.btnLeave.SetActive(false);
			}
		}
		else
		{
			this.btnLeave.SetActive(false);
		}
	}
	/// <summary>
	/// Unlike the other overload, this one uses the caller's position and never changes the leave
	/// button.
	/// </summary>
	public void SetPos(int slot, UnityEngine.Vector3 SetPos)
	{
		this.currentSelectSlot = slot;
		this.menu.transform.localPosition = SetPos;
		this.currentnickname = this.roomdata.GetNickName(slot);
	}
	public void RefreshMenuWidget(PlayerMenuState state)
	{
		// Exactly one of the two buttons shows for AddFriend or DeleteFriend; any other state
		// hides both.
		this.btnAddFriend.SetActive(state == PlayerMenuState.AddFriend);
		this.m_DeleteFriend.SetActive(state == PlayerMenuState.DeleteFriend);
	}
	public void SetPos(int slot)
	{
		this.currentSelectSlot = slot;
		this.menu.transform.localPosition = this.playerinfomenuPos[slot];
		this.currentnickname = this.roomdata.GetNickName(slot);
		// Only hides the button and never re-shows it, so it stays hidden until the next OnEnable
		// recomputes it.
		if (this.roomdata.isConsort(slot))
		{
			this.btnLeave.SetActive(false);
		}
	}
	private void HideView()
	{
		base.gameObject.SetActive(false);
	}
	private void KickToWatchList(UnityEngine.GameObject go)
	{
		Singleton<LogManager>.instance.DebugLogError(this.currentnickname);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_PULLOUT, new object[]
		{
			99,
			this.currentnickname
		});
		this.HideView();
	}
	private void PrivateChat()
	{
		Singleton<ChatManager>.instance.OpenChatDialog(this.currentnickname);
		this.HideView();
	}
	private void AddFriend()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, new object[]
		{
			this.currentnickname
		});
		this.HideView();
	}
	private void DelFriend()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_DELETEFRIEND, new object[]
		{
			this.currentnickname
		});
		this.HideView();
	}
	private void ShowPlayerInfo()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_OPEN, new object[]
		{
			CommonData.ShowPanelType.Player,
			this.currentnickname
		});
		this.m_PlayerPopup.Open();
		this.HideView();
	}
	private void Transfiguration()
	{
		this.m_PopupChangeModel.Open();
		this.HideView();
	}
	private void ShowFamily()
	{
		FamilyMessage.FAMILY_INVITE_REQ(this.currentnickname);
		this.HideView();
	}
	private void ReqMarry()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, new object[]
		{
			this.currentnickname
		});
		this.HideView();
	}
	private void SendFlower()
	{
		Singleton<ChatManager>.instance.OpenChatFlowerDialog(this.currentnickname);
		this.HideView();
	}
	private void Kick()
	{
		// Kick identifies the player by slot, not nickname, and sends the slot as a byte.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SLOT_REMOVE_PLAYER, new object[]
		{
			(byte)this.currentSelectSlot
		});
		this.HideView();
	}
}
