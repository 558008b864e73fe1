/*
 * Holds the client-side state of one room. The state has a slot array of RoomSlotDetail, indexed
 * by slot number, and a dictionary of RoomUserDetail keyed by nickname. Both point at the same
 * user objects, and AddRoomUserData, ChangeSlot and RemoveRole keep them in step. Slots below
 * m_RoomSlotNum are playing slots; higher slots are look-on slots, mirrored into the
 * WacthDataCollection singleton, and many changes raise GameEvent notifications. SetRoomLimit or
 * InitMyRoomCreateLimit must allocate the slot array before any slot-indexed method runs. The
 * class also keeps song star and reward lists, team numbers, change-model data and mega-server
 * codes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoomData : BaseData
{
	/// <summary>
	/// SetChangeModelType(byte, byte) casts the raw byte straight to this enum, so 0, 1 and 2
	/// become ChangeAll, ChangePart and NoChange. Any value other than NoChange counts as a change
	/// in HasChangeMode and CreateRoleInfoBySlot.
	/// </summary>
	public enum ChangeModelType
	{
		ChangeAll = 0,
		ChangePart = 1,
		NoChange = 2
	}

	/// <summary>
	/// Total slots, look-on slots included. It matches the literal 9 that InitMyRoomCreateLimit
	/// allocates for non-wedding rooms, and DefaultWacthList fills watch slots 4 through 8 below
	/// it.
	/// </summary>
	public const int CONST_ROOM_TOTALNUM = 9;

	private const int CONST_WEDDING_SLOT_COUNT = 4;

	/// <summary>
	/// Playing slots per room. SetRoomType assigns this count to m_RoomSlotNum, and the team loops
	/// walk slots 0 to 3.
	/// </summary>
	public const int CONST_ROOM_SLOT_COUNT = 4;

	public const int SCENE_MAX_INDEX = 8;

	/// <summary>
	/// Indexed by slot number. It stays null until SetRoomLimit runs and Reset sets it back to
	/// null, so any slot-indexed call in between throws a NullReferenceException.
	/// </summary>
	private RoomSlotDetail[] m_RoomSlotDetail;

	/// <summary>
	/// Keyed by nickname. Values are the same objects held by the slot entries, plus any
	/// placeholder entries that SetRevertData creates for users not yet placed in a slot.
	/// </summary>
	private Dictionary<string, RoomUserDetail> m_RoomUserDetails = new Dictionary<string, RoomUserDetail>();

	private string m_RoomName;

	/// <summary>
	/// -1 means no room number; IsRoomNumState tests for a value of 0 or more.
	/// </summary>
	private int m_RoomNum = -1;

	private ROOM_TYPE m_RoomType = ROOM_TYPE.UNKNOW;

	private DANCE_MODE m_DanceMode;

	private int m_currentUserCount;

	/// <summary>
	/// -1 means no master. This value is compared against slot numbers in isMaster, isConsort,
	/// SelfIsRoomMaster and AddRoomUserData.
	/// </summary>
	private int m_RoomMasterSlot = -1;

	private bool isWeddingFinished;

	private int m_nMapID = -1;

	private bool m_bMapIsRand;

	private int m_nSongTitle = -1;

	private byte m_nSongRandType;

	private int m_nSongStarLevel = -1;

	/// <summary>
	/// Boundary between playing and look-on slots: any slot at or above this value is look-on.
	/// Reset sets it to -1, which makes every slot of 0 or more count as look-on until SetRoomType
	/// runs again.
	/// </summary>
	private int m_RoomSlotNum;

	private bool m_IsStartGame;

	/// <summary>
	/// Set when AddRoomUserData or ChangeSlot places the local player's nickname. -1 means the
	/// player holds no slot, which is what M_HasRoom tests.
	/// </summary>
	private int m_iMySlot = -1;

	private bool m_Ban;

	private IFakeRoleDataSource m_FakeRoleData;

	private int m_RoomLimit;

	private int m_SlotSelected = -1;

	/// <summary>
	/// Raised by SetLevelInfo and cleared only by ResetLevelUp; Reset leaves it alone.
	/// </summary>
	private bool m_bLevelUp;

	/// <summary>
	/// Raised by SetCharmInfo and cleared only by ResetCharm; Reset leaves it alone.
	/// </summary>
	private bool m_bCharm;

	/// <summary>
	/// Modes that IsMegaServerMode accepts; the group holds battle mode alone.
	/// </summary>
	private DANCE_MODE[] MEGA_MODE_GROUP = new DANCE_MODE[1] { DANCE_MODE.DANCEMODE_BATTLE };

	private int m_songStarTotalNum;

	/// <summary>
	/// SortSongStarInfo rebuilds this dictionary by clearing it and re-adding entries in descending
	/// weight, so that m_songIDs reads the keys in that order.
	/// </summary>
	private Dictionary<int, SongStarInfo> m_songStarInfos = new Dictionary<int, SongStarInfo>();

	/// <summary>
	/// Each pair is a reward value and its received flag, read back by position through
	/// GetSongRewardInfo.
	/// </summary>
	private List<KeyValuePair<int, byte>> m_songRewardInfos = new List<KeyValuePair<int, byte>>();

	private string m_BSCode;

	private int m_GSCode;

	/// <summary>
	/// Builds a new list on every read, so changing the returned list does not touch the
	/// dictionary.
	/// </summary>
	public List<int> m_songIDs => new List<int>(m_songStarInfos.Keys);

	public bool M_IsStartGame => m_IsStartGame;

	public int M_RoomSlotNum => m_RoomSlotNum;

	/// <summary>
	/// Being in a room is judged by having an own slot, not by the room number.
	/// </summary>
	public bool M_HasRoom => m_iMySlot >= 0;

	public ROOM_TYPE M_RoomType => m_RoomType;

	public DANCE_MODE M_DanceMode => m_DanceMode;

	public int M_RoomLimit => m_RoomLimit;

	/// <summary>
	/// Looks the title up on every read; after Reset the id is -1.
	/// </summary>
	public string M_SongName => Singleton<MusicInfoManager>.instance.GetSongTitleByID(m_nSongTitle);

	public int M_SongTitle => m_nSongTitle;

	public byte M_SongRandType => m_nSongRandType;

	public int M_RoomMapID => m_nMapID;

	public bool MapIsRand => m_bMapIsRand;

	public IFakeRoleDataSource M_FakeRoleData
	{
		get
		{
			return m_FakeRoleData;
		}
		set
		{
			m_FakeRoleData = value;
		}
	}

	public int M_SlotSelected => m_SlotSelected;

	/// <summary>
	/// Clears room identity, membership and the watch collection, and drops the slot array, so
	/// SetRoomLimit must run again before slot-indexed calls. Song star data, charm and level
	/// flags, the room limit, the selected slot, fake role data and the mega codes are left
	/// untouched.
	/// </summary>
	public void Reset()
	{
		m_IsStartGame = false;
		m_RoomNum = -1;
		m_RoomSlotDetail = null;
		m_RoomName = null;
		m_RoomType = ROOM_TYPE.UNKNOW;
		m_DanceMode = DANCE_MODE.DANCEMODE_FREE;
		m_currentUserCount = 0;
		m_RoomMasterSlot = -1;
		isWeddingFinished = false;
		m_nMapID = -1;
		m_bMapIsRand = false;
		m_nSongTitle = -1;
		m_nSongRandType = 0;
		m_nSongStarLevel = -1;
		m_RoomSlotNum = -1;
		m_iMySlot = -1;
		m_Ban = false;
		m_RoomUserDetails.Clear();
		Singleton<WacthDataCollection>.instance.Clear();
	}

	public void StartGame()
	{
		m_IsStartGame = true;
	}

	public void ResetToGeneralType()
	{
		m_RoomType = ROOM_TYPE.GENERAL;
	}

	/// <summary>
	/// The master slot is stored even when that slot is empty; the IsMaster state is applied only
	/// if a user is present. The previous master's state is not changed here.
	/// </summary>
	public void SetMasterSlot(byte masterSlot)
	{
		m_RoomMasterSlot = masterSlot;
		if (HasSlotUserData(masterSlot))
		{
			m_RoomSlotDetail[masterSlot].m_RoomUserDetail.SetUserState(RoomUserState.IsMaster);
		}
	}

	/// <summary>
	/// Unlike SetRoomMode, this casts the mode without reassigning default teams.
	/// </summary>
	public void SetRoomBaseInfo(byte roomType, byte roomNum, string roomName, byte mode)
	{
		SetRoomType(roomType);
		m_RoomNum = roomNum;
		m_RoomName = roomName;
		m_DanceMode = (DANCE_MODE)mode;
	}

	/// <summary>
	/// Either room type gets 4 playing slots, the same count as CONST_ROOM_SLOT_COUNT.
	/// </summary>
	private void SetRoomType(byte roomType)
	{
		m_RoomType = (ROOM_TYPE)roomType;
		if (m_RoomType != ROOM_TYPE.WEDDING)
		{
			m_RoomSlotNum = 4;
		}
		else
		{
			m_RoomSlotNum = 4;
		}
	}

	/// <summary>
	/// Changing the mode resets default teams. Battle mode splits slots by parity into teams 0 and
	/// 1, and any other mode gives team -1.
	/// </summary>
	public void SetRoomMode(byte mode)
	{
		m_DanceMode = (DANCE_MODE)mode;
		SetDefalutTeamData(m_DanceMode == DANCE_MODE.DANCEMODE_BATTLE);
	}

	public void SetRoomName(string roomName)
	{
		m_RoomName = roomName;
	}

	/// <summary>
	/// Non-wedding rooms get 9 slot entries and a room limit of 9. Wedding rooms size the array
	/// from GlobalManager.Marry_limit_number and leave m_RoomLimit as it was.
	/// </summary>
	public void InitMyRoomCreateLimit()
	{
		if (m_RoomType != ROOM_TYPE.WEDDING)
		{
			SetRoomLimit(9);
			SetCurrentRoomLimit(9);
		}
		else
		{
			SetRoomLimit(Singleton<GlobalManager>.instance.Marry_limit_number);
		}
	}

	/// <summary>
	/// Replaces the whole array, discarding every slot state and user link, while m_RoomUserDetails
	/// is kept. Each entry is a fresh non-null RoomSlotDetail, so the null checks on entries pass
	/// afterwards. A negative length throws when the array is created.
	/// </summary>
	public void SetRoomLimit(int lenght)
	{
		m_RoomSlotDetail = new RoomSlotDetail[lenght];
		for (int i = 0; i < lenght; i++)
		{
			RoomSlotDetail roomSlotDetail = new RoomSlotDetail();
			m_RoomSlotDetail[i] = roomSlotDetail;
		}
	}

	/// <summary>
	/// Only a value of 1 marks the map as random.
	/// </summary>
	public void SetMapInfo(int sceneId, byte isRand)
	{
		m_nMapID = sceneId;
		m_bMapIsRand = (isRand == 1);
	}

	public void SetSongId(int title)
	{
		m_nSongTitle = title;
	}

	public void SetSongInfo(int title, byte isRand, byte level)
	{
		m_nSongTitle = title;
		m_nSongRandType = isRand;
		m_nSongStarLevel = level;
	}

	/// <summary>
	/// Any non-zero byte counts as ready; an empty slot is ignored.
	/// </summary>
	public void SetUserReadyState(byte slot, byte isReady)
	{
		if (HasSlotUserData(slot))
		{
			m_RoomSlotDetail[slot].m_RoomUserDetail.SetUserState((isReady != 0) ? RoomUserState.IsReady : RoomUserState.IsCancel);
		}
	}

	public void SetBan()
	{
		m_Ban = true;
	}

	public void SetSlotSelected(int slot)
	{
		m_SlotSelected = slot;
	}

	public bool CheckSelfisConsort()
	{
		return isConsort(m_iMySlot);
	}

	/// <summary>
	/// A consort is slot 0 or 1 when it is not the master. With the master at 0, slot 1 is a
	/// consort and slot 0 is not. The test is only slot &lt; 2, so -1 also passes unless the master
	/// slot is -1.
	/// </summary>
	public bool isConsort(int slot)
	{
		if (slot != m_RoomMasterSlot && slot < 2)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Accompanying slots are exactly 2 and 3.
	/// </summary>
	public bool isAccompany(int slot)
	{
		if (slot > 1 && slot < 4)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns false only when both slots 2 and 3 hold users. The slot array needs at least 4
	/// entries.
	/// </summary>
	public bool isHasSlot()
	{
		if (GetRoomSlotState(2) == SLOT_STATE.SLOT_USER && GetRoomSlotState(3) == SLOT_STATE.SLOT_USER)
		{
			return false;
		}
		return true;
	}

	public void ReSetWeddingFinish()
	{
		isWeddingFinished = false;
	}

	public void SetWeddingFinish()
	{
		isWeddingFinished = true;
	}

	public bool GetWeddingFininsh()
	{
		return isWeddingFinished;
	}

	/// <summary>
	/// Both couple slots, 0 and 1, must hold a user detail.
	/// </summary>
	public bool CanStartWedding()
	{
		bool result = false;
		if (HasSlotUserData(0) && HasSlotUserData(1))
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// True when the slot holds a user detail.
	/// </summary>
	private bool HasSlotUserData(int slot)
	{
		// No bounds check is made, so the slot must lie within the allocated array.
		if (m_RoomSlotDetail[slot] != null && m_RoomSlotDetail[slot].m_RoomUserDetail != null)
		{
			return true;
		}
		return false;
	}

	public int GetRoomNum()
	{
		return m_RoomNum;
	}

	public bool IsRoomNumState()
	{
		return (m_RoomNum >= 0) ? true : false;
	}

	public string GetRoomName()
	{
		return m_RoomName;
	}

	public bool isMaster(int slot)
	{
		if (slot == m_RoomMasterSlot)
		{
			return true;
		}
		return false;
	}

	public bool SlotHasUser(int slot)
	{
		return GetRoomSlotState(slot) == SLOT_STATE.SLOT_USER;
	}

	public bool PlayerIsInRoom(string nickName)
	{
		return m_RoomUserDetails.ContainsKey(nickName);
	}

	public RoomUserState M_SelfUserState()
	{
		return GetRoomUserStateBySlot(m_iMySlot);
	}

	/// <summary>
	/// An empty slot reports IsCancel.
	/// </summary>
	public RoomUserState GetRoomUserStateBySlot(int slot)
	{
		if (HasSlotUserData(slot))
		{
			return m_RoomSlotDetail[slot].m_RoomUserDetail.M_RoomUserState;
		}
		return RoomUserState.IsCancel;
	}

	public bool SelfIsRoomMaster()
	{
		return m_iMySlot == m_RoomMasterSlot;
	}

	/// <summary>
	/// Looks up by the local nickname in the dictionary rather than by m_iMySlot, so a placeholder
	/// entry from SetRevertData is also consulted.
	/// </summary>
	public bool SelfIsReady()
	{
		string mK_NickName = DataShortcut.GetMyDatail().M_NickName;
		if (m_RoomUserDetails.ContainsKey(mK_NickName))
		{
			return m_RoomUserDetails[mK_NickName].M_RoomUserState == RoomUserState.IsReady;
		}
		return false;
	}

	/// <summary>
	/// With 4 playing slots, own slot 5 is look-on while -1 is not.
	/// </summary>
	public bool SelfIsLootOn()
	{
		return m_iMySlot >= m_RoomSlotNum;
	}

	public bool SlotIsLootOn(int slot)
	{
		return slot >= m_RoomSlotNum;
	}

	public bool IsSelfSlot(int slot)
	{
		return m_iMySlot == slot;
	}

	public int GetMySlot()
	{
		return m_iMySlot;
	}

	/// <summary>
	/// SLOT_ERROR appears only for a null entry, and entries created by SetRoomLimit are never
	/// null.
	/// </summary>
	public SLOT_STATE GetRoomSlotState(int slot)
	{
		if (m_RoomSlotDetail[slot] != null)
		{
			return m_RoomSlotDetail[slot].m_SlotState;
		}
		return SLOT_STATE.SLOT_ERROR;
	}

	public bool IsHaveUserBySlot(int slot)
	{
		if (m_RoomSlotDetail[slot] != null)
		{
			return m_RoomSlotDetail[slot].m_SlotState == SLOT_STATE.SLOT_USER;
		}
		return false;
	}

	public int GetMasterSlot()
	{
		return m_RoomMasterSlot;
	}

	public int GetSlotByNickName(string nickName)
	{
		if (m_RoomUserDetails.ContainsKey(nickName))
		{
			return m_RoomUserDetails[nickName].m_Slot;
		}
		return -1;
	}

	/// <summary>
	/// Counts dictionary entries, which include look-on users and any SetRevertData placeholders.
	/// </summary>
	public int GetValidSlotCount()
	{
		return m_RoomUserDetails.Count;
	}

	public bool IsWacthSlotUserEmpty(int slot)
	{
		return string.IsNullOrEmpty(Singleton<WacthDataCollection>.instance[slot].m_SlotContent);
	}

	public UserDetail GetUserDetailBySlot(int slot)
	{
		if (HasSlotUserData(slot))
		{
			return m_RoomSlotDetail[slot].m_RoomUserDetail.m_UserDatails;
		}
		return null;
	}

	/// <summary>
	/// The order follows dictionary enumeration, not slot order.
	/// </summary>
	public List<int> GetVaildSlots()
	{
		List<int> list = new List<int>();
		using (Dictionary<string, RoomUserDetail>.KeyCollection.Enumerator enumerator = m_RoomUserDetails.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				list.Add(m_RoomUserDetails[current].m_Slot);
			}
		}
		return list;
	}

	public string GetNickName(int slot)
	{
		if (HasSlotUserData(slot))
		{
			return m_RoomSlotDetail[slot].m_RoomUserDetail.m_UserDatails.M_NickName;
		}
		return string.Empty;
	}

	public bool GetBan()
	{
		return m_Ban;
	}

	/// <summary>
	/// Builds the role from the slot's user. When that user's change model type is not NoChange,
	/// the role's main-part equipment is handed to SetChangePartItem.
	/// </summary>
	public RoleInfo CreateRoleInfoBySlot(int slot)
	{
		RoleInfo roleInfo = null;
		if (HasSlotUserData(slot))
		{
			roleInfo = m_RoomSlotDetail[slot].m_RoomUserDetail.CreateRoleInfo();
		}
		RoomUserDetail roomUserDetail = m_RoomSlotDetail[slot].m_RoomUserDetail;
		if (roomUserDetail.M_ChangeModelType != ChangeModelType.NoChange)
		{
			roomUserDetail.SetChangePartItem(roleInfo.EquipMainRolePart);
		}
		return roleInfo;
	}

	public bool HasChangeMode(int slot)
	{
		RoomUserDetail roomUserDetail = m_RoomSlotDetail[slot].m_RoomUserDetail;
		return roomUserDetail.M_ChangeModelType != ChangeModelType.NoChange;
	}

	public int GetDirectId(int slot)
	{
		RoomUserDetail roomUserDetail = m_RoomSlotDetail[slot].m_RoomUserDetail;
		return roomUserDetail.GetDirectId();
	}

	public void ChangeBabyDetail(string userName, int itemcode, bool isEquip)
	{
		if (m_RoomUserDetails.ContainsKey(userName))
		{
			m_RoomUserDetails[userName].UpdateBabyEquipInfo(itemcode, isEquip);
		}
	}

	public void AddBabyDetail(BabyDetail babyDetail)
	{
		if (babyDetail != null && m_RoomUserDetails.ContainsKey(babyDetail.M_UserName))
		{
			m_RoomUserDetails[babyDetail.M_UserName].UpdateBabyInfo(babyDetail);
		}
	}

	/// <summary>
	/// Clears the slot and removes the user's nickname entry. RemoveSlot then clears the watch
	/// entry, reopens the slot and raises ROOM_USER_LEAVE.
	/// </summary>
	public void RemoveRole(int slot)
	{
		string text = string.Empty;
		if (HasSlotUserData(slot))
		{
			text = m_RoomSlotDetail[slot].m_RoomUserDetail.m_UserDatails.M_NickName;
			m_RoomSlotDetail[slot].m_SlotState = SLOT_STATE.SLOT_OPEN;
			m_RoomSlotDetail[slot].m_RoomUserDetail = null;
		}
		if (m_RoomUserDetails.ContainsKey(text))
		{
			m_RoomUserDetails.Remove(text);
		}
		RemoveSlot(slot);
	}

	/// <summary>
	/// The badge event fires even when the slot holds no user. badgeDetail must not be null, since
	/// GetBadgesEquiped is called on it.
	/// </summary>
	public void AddBadgeDetail(int slot, BadgeDetail badgeDetail)
	{
		if (HasSlotUserData(slot))
		{
			m_RoomSlotDetail[slot].m_RoomUserDetail.UpdateBadgeDetail(badgeDetail);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_MSG_SLOT_BADGE_INFO, slot, badgeDetail.GetBadgesEquiped());
	}

	/// <summary>
	/// Marks watch slots 4 to 8 as open; the upper bound of 9 is exclusive.
	/// </summary>
	public void DefaultWacthList()
	{
		for (int i = 4; i < 9; i++)
		{
			Singleton<WacthDataCollection>.instance.AddWacth(i, SLOT_STATE.SLOT_OPEN);
		}
	}

	/// <summary>
	/// Only look-on slots, 4 and above, are mirrored into the watch collection; lower slots are
	/// ignored.
	/// </summary>
	public void AddWacthInfo(int slot, SLOT_STATE slotState)
	{
		if (slot >= 4)
		{
			Singleton<WacthDataCollection>.instance.AddWacth(slot, slotState);
		}
	}

	public void RemoveWacthInfo(int slot)
	{
		if (slot >= 4 && Singleton<WacthDataCollection>.instance.ContainsKey(slot))
		{
			Singleton<WacthDataCollection>.instance.RemoveWacth(slot);
		}
	}

	/// <summary>
	/// Rebuilds the watch collection as a blessing ranking. Users are sorted by blessing, largest
	/// first, and ranked from 1. The master, the other couple slot and slots 2 and 3 are then moved
	/// to the front in that order, and master and couple get ranking 0. Example: slot 0 master with
	/// 5, slot 1 with 20, slot 5 with 50, slot 2 with 10 sort to ranks 5→1, 1→2, 2→3, 0→4. The
	/// final order is 0, 1, 2, 5, with rankings 0, 0, 3, 1.
	/// </summary>
	public void ChangeUserDetailToWatchPlayerData()
	{
		Singleton<WacthDataCollection>.instance.Clear();
		List<WacthPlayerInfo> list = new List<WacthPlayerInfo>();
		WacthPlayerInfo[] array = new WacthPlayerInfo[4];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = null;
		}
		using (Dictionary<string, RoomUserDetail>.KeyCollection.Enumerator enumerator = m_RoomUserDetails.Keys.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				string current = enumerator.Current;
				UserDetail userDatails = m_RoomUserDetails[current].m_UserDatails;
				WacthPlayerInfo wacthPlayerInfo = new WacthPlayerInfo();
				wacthPlayerInfo.m_Slot = m_RoomUserDetails[current].m_Slot;
				wacthPlayerInfo.m_Sex = (byte)userDatails.M_Gender;
				wacthPlayerInfo.m_SlotContent = userDatails.M_NickName;
				wacthPlayerInfo.m_Blessing = m_RoomUserDetails[current].GetUserSpendBlessing();
				list.Add(wacthPlayerInfo);
			}
		}
		// Returns -1 when item1 has more blessing, 1 when it has less and 0 on a tie, which gives
		// descending order.
		list.Sort((WacthPlayerInfo item1, WacthPlayerInfo item2) => (item1.m_Blessing <= item2.m_Blessing) ? ((item1.m_Blessing < item2.m_Blessing) ? 1 : 0) : (-1));
		int j = 0;
		for (int num = list.Count; j < num; j++)
		{
			WacthPlayerInfo wacthPlayerInfo2 = list[j];
			Singleton<LogManager>.instance.DebugLogError(wacthPlayerInfo2.m_Blessing);
			wacthPlayerInfo2.m_Ranking = j + 1;
			if (isMaster(wacthPlayerInfo2.m_Slot))
			{
				wacthPlayerInfo2.m_Ranking = 0;
				array[0] = wacthPlayerInfo2;
			}
			else if (IsCouple((byte)wacthPlayerInfo2.m_Slot))
			{
				wacthPlayerInfo2.m_Ranking = 0;
				array[1] = wacthPlayerInfo2;
			}
			else if (wacthPlayerInfo2.m_Slot == 2)
			{
				array[2] = wacthPlayerInfo2;
			}
			else if (wacthPlayerInfo2.m_Slot == 3)
			{
				array[3] = wacthPlayerInfo2;
			}
		}
		for (int k = 0; k < array.Length; k++)
		{
			if (array[k] != null)
			{
				list.Remove(array[k]);
			}
		}
		// Inserting at index 0 from the last array element backwards leaves master, couple, slot 2
		// and slot 3 at the front in array order.
		for (int num2 = array.Length - 1; num2 >= 0; num2--)
		{
			if (array[num2] != null)
			{
				list.Insert(0, array[num2]);
			}
		}
		for (int l = 0; l < list.Count; l++)
		{
			WacthPlayerInfo wacthPlayerInfo3 = list[l];
			Singleton<WacthDataCollection>.instance.AddInformation(wacthPlayerInfo3.m_Slot, wacthPlayerInfo3);
		}
		Singleton<WacthDataCollection>.instance.AcceptChanges();
	}

	/// <summary>
	/// State priority is master, then look-on (slot at or above m_RoomSlotNum), then ready (ready
	/// == 1), otherwise cancel. With the master at 0 and 4 playing slots, slot 6 with ready 1
	/// becomes IsLookOn.
	/// </summary>
	public void AddRoomUserData(byte slot, UserDetail userDetail, byte ready, int blessing = 0)
	{
		string mK_NickName = userDetail.M_NickName;
		RoomUserDetail roomUserDetail = new RoomUserDetail();
		roomUserDetail.m_Slot = slot;
		roomUserDetail.m_UserDatails = userDetail;
		RoomUserState state = RoomUserState.IsCancel;
		if (slot == m_RoomMasterSlot)
		{
			state = RoomUserState.IsMaster;
		}
		else if (slot >= m_RoomSlotNum)
		{
			state = RoomUserState.IsLookOn;
		}
		else if (ready == 1)
		{
			state = RoomUserState.IsReady;
		}
		roomUserDetail.SetUserState(state);
		// An entry already under this nickname, such as a placeholder created earlier by
		// SetRevertData, is replaced here and its revert data is kept.
		if (m_RoomUserDetails.ContainsKey(mK_NickName))
		{
			roomUserDetail.m_RevertData = m_RoomUserDetails[mK_NickName].m_RevertData;
		}
		m_RoomUserDetails[mK_NickName] = roomUserDetail;
		// Creates the slot entry if it is null. The slot still has to lie within the allocated
		// array.
		if (m_RoomSlotDetail[(int)slot] == null)
		{
			m_RoomSlotDetail[(int)slot] = new RoomSlotDetail();
		}
		m_RoomSlotDetail[(int)slot].m_SlotState = SLOT_STATE.SLOT_USER;
		m_RoomSlotDetail[(int)slot].m_RoomUserDetail = roomUserDetail;
		if (mK_NickName == DataShortcut.GetMyDatail().M_NickName)
		{
			m_iMySlot = slot;
		}
		AddWacthInfo(slot, SLOT_STATE.SLOT_USER);
		roomUserDetail.SetUserSpendBlessing(blessing);
		// Both events fire after the slot and the dictionary are updated, so handlers that read
		// this object see the new user.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATEROOMUSERINFO, slot, userDetail);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CREATE_ROLE, slot, userDetail);
	}

	/// <summary>
	/// Moves the user object to the new slot and reopens the old one. Moving into a look-on slot
	/// sets IsLookOn, adds a watch entry and clears change-model data. Moving into a playing slot
	/// sets IsCancel and removes the old slot's watch entry; RemoveWacthInfo ignores slots below 4.
	/// </summary>
	public void ChangeSlot(byte oldSlot, byte newSlot)
	{
		RoomUserDetail roomUserDetail = m_RoomSlotDetail[(int)oldSlot].m_RoomUserDetail;
		// The early return happens when the old slot is empty or the new slot is occupied.
		if (roomUserDetail == null || m_RoomSlotDetail[(int)newSlot].m_RoomUserDetail != null)
		{
			Singleton<LogManager>.instance.DebugLogError("m_RoomSlotDetail[" + newSlot + "].m_RoomUserDetail != null");
			return;
		}
		roomUserDetail.m_Slot = newSlot;
		m_RoomSlotDetail[(int)newSlot].m_SlotState = SLOT_STATE.SLOT_USER;
		m_RoomSlotDetail[(int)newSlot].m_RoomUserDetail = roomUserDetail;
		m_RoomSlotDetail[(int)oldSlot].m_SlotState = SLOT_STATE.SLOT_OPEN;
		m_RoomSlotDetail[(int)oldSlot].m_RoomUserDetail = null;
		if (roomUserDetail.m_UserDatails.M_NickName == DataShortcut.GetMyDatail().M_NickName)
		{
			m_iMySlot = newSlot;
		}
		if (newSlot >= m_RoomSlotNum)
		{
			roomUserDetail.SetUserState(RoomUserState.IsLookOn);
			AddWacthInfo(newSlot, SLOT_STATE.SLOT_USER);
			roomUserDetail.ClearChangeModelData();
		}
		else
		{
			roomUserDetail.SetUserState(RoomUserState.IsCancel);
			RemoveWacthInfo(oldSlot);
		}
		UpdateRevert(roomUserDetail.m_UserDatails.M_NickName, roomUserDetail.m_RevertData.slotRevert);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_CHANGE, oldSlot, newSlot);
	}

	/// <summary>
	/// In wedding rooms the watch entry is removed directly whatever the slot number. Otherwise
	/// RemoveWacthInfo removes it only for slots 4 and above. The slot entry must already exist,
	/// because it is reopened without a null check.
	/// </summary>
	public void RemoveSlot(int slot)
	{
		if (Singleton<WacthDataCollection>.instance.ContainsKey(slot))
		{
			if (DataShortcut.M_RoomData.M_RoomType == ROOM_TYPE.WEDDING)
			{
				Singleton<WacthDataCollection>.instance.Remove(slot);
			}
			else
			{
				RemoveWacthInfo(slot);
			}
		}
		RoomSlotDetail roomSlotDetail = m_RoomSlotDetail[slot];
		roomSlotDetail.m_SlotState = SLOT_STATE.SLOT_OPEN;
		roomSlotDetail.m_RoomUserDetail = null;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_LEAVE, (byte)slot);
	}

	/// <summary>
	/// Watch data is updated only for slots 4 and above, and the state-change event fires only for
	/// slots below 4.
	/// </summary>
	public void UpdateSlotState(int slot, SLOT_STATE slotState)
	{
		m_RoomSlotDetail[slot].m_SlotState = slotState;
		AddWacthInfo(slot, slotState);
		if (slot < 4 || slot < 4)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_SLOT_STATE_CHANGE, slot, m_RoomSlotDetail[slot].m_SlotState);
		}
	}

	/// <summary>
	/// Hands each pair to the action in dictionary order. The action must not add or remove
	/// entries, because changing a Dictionary during enumeration throws InvalidOperationException.
	/// </summary>
	public void ForeachRoomDataDetail(Action<KeyValuePair<string, RoomUserDetail>> action)
	{
		using (Dictionary<string, RoomUserDetail>.Enumerator enumerator = m_RoomUserDetails.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<string, RoomUserDetail> current = enumerator.Current;
				action(current);
			}
		}
	}

	/// <summary>
	/// The charm flag and event need three things: a slot, a changed charm level and a playing slot
	/// (not look-on).
	/// </summary>
	public void SetCharmInfo(byte orignalCharmLev, byte nowCharmLev)
	{
		if (M_HasRoom && orignalCharmLev != nowCharmLev && !SelfIsLootOn())
		{
			m_bCharm = true;
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_CHARMISCHANGE);
		}
	}

	/// <summary>
	/// Unlike SetCharmInfo, this also fires for look-on players. The event carries the local slot.
	/// </summary>
	public void SetLevelInfo(short byOrignalLev, short byNowLev)
	{
		if (M_HasRoom && byOrignalLev != byNowLev)
		{
			DataShortcut.GetMyDatail().SetLevel((ushort)byNowLev);
			m_bLevelUp = true;
			Singleton<SystemOpenManager>.instance.SystemOpenPopType = 0;
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_LEVELISCHANGE, m_iMySlot);
		}
	}

	public bool IsCharm()
	{
		return m_bCharm;
	}

	public void ResetCharm()
	{
		m_bCharm = false;
	}

	public bool IsLevelUp()
	{
		return m_bLevelUp;
	}

	public void ResetLevelUp()
	{
		m_bLevelUp = false;
	}

	/// <summary>
	/// With no existing entry, adds a placeholder that holds only revert data. Until
	/// AddRoomUserData replaces it, it counts in GetValidSlotCount and appears in
	/// ForeachRoomDataDetail.
	/// </summary>
	public void SetRevertData(string nickName, int revertDif)
	{
		if (m_RoomUserDetails.ContainsKey(nickName))
		{
			m_RoomUserDetails[nickName].m_RevertData.slotRevert = revertDif;
			return;
		}
		RevertData revertData = new RevertData();
		revertData.slotRevert = revertDif;
		RoomUserDetail roomUserDetail = new RoomUserDetail();
		roomUserDetail.m_RevertData = revertData;
		m_RoomUserDetails.Add(nickName, roomUserDetail);
	}

	/// <summary>
	/// Returns -1 when the slot has no user.
	/// </summary>
	public int GetRevertDiff(int slot)
	{
		if (HasSlotUserData(slot))
		{
			return m_RoomSlotDetail[slot].m_RoomUserDetail.m_RevertData.slotRevert;
		}
		return -1;
	}

	private void UpdateRevert(string nickName, int revert)
	{
		if (m_RoomUserDetails.ContainsKey(nickName))
		{
			m_RoomUserDetails[nickName].m_RevertData.slotRevert = revert;
		}
	}

	/// <summary>
	/// Array.IndexOf returns -1 when the mode is absent from the group.
	/// </summary>
	public bool IsMegaServerMode(DANCE_MODE danceMode)
	{
		return Array.IndexOf(MEGA_MODE_GROUP, danceMode) != -1;
	}

	public void SetMegaServerData(string BSCode, int GSCode)
	{
		m_BSCode = BSCode;
		m_GSCode = GSCode;
	}

	public string GetBSCode()
	{
		return m_BSCode;
	}

	public int GetGSCode()
	{
		return m_GSCode;
	}

	public int GetMegaUserIndex()
	{
		return m_GSCode + DataShortcut.GetMyDatail().userIndex;
	}

	public void OnSongInfoInit()
	{
		m_songStarTotalNum = 0;
		m_songStarInfos.Clear();
		m_songRewardInfos.Clear();
	}

	public int GetSongStarTotalNum()
	{
		return m_songStarTotalNum;
	}

	public void SetSongStarTotalNum(int songStarTotalNum)
	{
		m_songStarTotalNum = songStarTotalNum;
	}

	/// <summary>
	/// Play count text: 0 gives TIP2; 1 to 6 gives TIP3 plus the plays left to 7; 7 to 23 gives
	/// TIP3 plus the plays left to 24; 24 or more gives TIP4. Example: 10 plays gives TIP3 followed
	/// by 14. A repeated songID makes Dictionary.Add throw ArgumentException.
	/// </summary>
	public void AddSongStarInfo(int songID, byte starNum, int playCount)
	{
		SongStarInfo songStarInfo = new SongStarInfo();
		songStarInfo.m_songID = songID;
		songStarInfo.m_starNum = starNum;
		songStarInfo.m_playCount = playCount;
		songStarInfo.m_Weight = Singleton<MusicInfoManager>.instance.GetWeight(songID);
		if (playCount == 0)
		{
			songStarInfo.m_playCountText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_GX_SONG_STAR_INFO_ACK_TIP2];
		}
		else if (playCount < 7)
		{
			songStarInfo.m_playCountText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_GX_SONG_STAR_INFO_ACK_TIP3] + (7 - playCount);
		}
		else if (playCount < 24)
		{
			songStarInfo.m_playCountText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_GX_SONG_STAR_INFO_ACK_TIP3] + (24 - playCount);
		}
		else
		{
			songStarInfo.m_playCountText = UserMgr.getInstance.languageReader[LanguageKey.STATE_ROOM_GX_SONG_STAR_INFO_ACK_TIP4];
		}
		m_songStarInfos.Add(songID, songStarInfo);
	}

	public SongStarInfo GetSongStarInfo(int songID)
	{
		return (!m_songStarInfos.ContainsKey(songID)) ? null : m_songStarInfos[songID];
	}

	public void AddSongRewardInfo(int reward, byte received)
	{
		m_songRewardInfos.Add(new KeyValuePair<int, byte>(reward, received));
	}

	/// <summary>
	/// An index at or past the end returns (-1, 255); a negative index throws from the List
	/// indexer.
	/// </summary>
	public KeyValuePair<int, byte> GetSongRewardInfo(int index)
	{
		return (index >= m_songRewardInfos.Count) ? new KeyValuePair<int, byte>(-1, byte.MaxValue) : m_songRewardInfos[index];
	}

	/// <summary>
	/// Sorts by weight, largest first. List.Sort is not stable, so songs with equal weight may
	/// change order.
	/// </summary>
	public void SortSongStarInfo()
	{
		List<KeyValuePair<int, SongStarInfo>> list = new List<KeyValuePair<int, SongStarInfo>>(m_songStarInfos);
		list.Sort((KeyValuePair<int, SongStarInfo> s1, KeyValuePair<int, SongStarInfo> s2) => s2.Value.m_Weight.CompareTo(s1.Value.m_Weight));
		m_songStarInfos.Clear();
		foreach (KeyValuePair<int, SongStarInfo> item in list)
		{
			m_songStarInfos.Add(item.Key, item.Value);
		}
	}

	/// <summary>
	/// In team mode, slots 0 and 2 get team 0 and slots 1 and 3 get team 1. Only playing slots 0 to
	/// 3 are touched, and empty ones are skipped.
	/// </summary>
	public void SetDefalutTeamData(bool isTeam)
	{
		for (int i = 0; i < 4; i++)
		{
			int team = (!isTeam) ? (-1) : (i % 2);
			if (HasSlotUserData(i))
			{
				m_RoomSlotDetail[i].m_RoomUserDetail.m_Team = team;
			}
		}
	}

	public void SetTeamData(string nickName, int team)
	{
		if (m_RoomUserDetails.ContainsKey(nickName))
		{
			m_RoomUserDetails[nickName].m_Team = team;
		}
	}

	/// <summary>
	/// Calls func once for each of the four playing slots, passing team -1 for an empty or missing
	/// slot.
	/// </summary>
	public void TeamAction(Action<int, int> func)
	{
		for (int i = 0; i < 4; i++)
		{
			bool flag = false;
			int arg = -1;
			if (m_RoomSlotDetail[i] != null && m_RoomSlotDetail[i].m_RoomUserDetail != null)
			{
				flag = m_RoomSlotDetail[i].m_RoomUserDetail != null;
				arg = (flag ? m_RoomSlotDetail[i].m_RoomUserDetail.m_Team : (-1));
			}
			func(i, arg);
		}
	}

	/// <summary>
	/// Returns -1 when the own slot holds no user.
	/// </summary>
	public int GetMyTeam()
	{
		if (HasSlotUserData(m_iMySlot))
		{
			return m_RoomSlotDetail[m_iMySlot].m_RoomUserDetail.m_Team;
		}
		return -1;
	}

	public bool SelfHasTeam()
	{
		if (HasSlotUserData(m_iMySlot))
		{
			return m_RoomSlotDetail[m_iMySlot].m_RoomUserDetail.m_Team != -1;
		}
		return false;
	}

	public int GetTeam(int slot)
	{
		if (HasSlotUserData(slot))
		{
			return m_RoomSlotDetail[slot].m_RoomUserDetail.m_Team;
		}
		return -1;
	}

	/// <summary>
	/// The slot must hold a user, because its detail is dereferenced without a check.
	/// </summary>
	public ChangeModelType GetChangeModelType(int slot)
	{
		return m_RoomSlotDetail[slot].m_RoomUserDetail.M_ChangeModelType;
	}

	public void SetChangeModelType(byte slot, byte type)
	{
		SetChangeModelType(slot, (ChangeModelType)type);
	}

	/// <summary>
	/// As in GetChangeModelType, the slot must already hold a user.
	/// </summary>
	public void SetChangeModelType(byte slot, ChangeModelType type)
	{
		m_RoomSlotDetail[slot].m_RoomUserDetail.SetChangeModelType(type);
	}

	/// <summary>
	/// As in GetChangeModelType, the slot must already hold a user.
	/// </summary>
	public void AddChangeModelItem(byte slot, int itemCode, int quality)
	{
		m_RoomSlotDetail[slot].m_RoomUserDetail.AddChangePartItem(itemCode, quality);
	}

	/// <summary>
	/// As in GetChangeModelType, the slot must already hold a user.
	/// </summary>
	public void ClearChangeModelData(int slot)
	{
		m_RoomSlotDetail[slot].m_RoomUserDetail.ClearChangeModelData();
	}

	/// <summary>
	/// Every entry must be non-null, which holds for arrays built by SetRoomLimit; empty slots are
	/// skipped.
	/// </summary>
	public void ClearAllChangemodelData()
	{
		RoomSlotDetail[] roomSlotDetail = m_RoomSlotDetail;
		foreach (RoomSlotDetail roomSlotDetail2 in roomSlotDetail)
		{
			if (roomSlotDetail2.m_RoomUserDetail != null)
			{
				roomSlotDetail2.m_RoomUserDetail.ClearChangeModelData();
			}
		}
	}

	/// <summary>
	/// The nickname must be present, because the dictionary indexer throws KeyNotFoundException
	/// otherwise.
	/// </summary>
	public void AddUserBlessing(string nickaname, int blessing)
	{
		m_RoomUserDetails[nickaname].AddUserSpendBlessing(blessing);
	}

	/// <summary>
	/// Unlike isConsort, this counts the master's slot too. ChangeUserDetailToWatchPlayerData
	/// checks isMaster first, so there it catches only the other slot of 0 and 1.
	/// </summary>
	public bool IsCouple(byte slot)
	{
		if (slot < 2)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only stores the limit; resizing the slot array is done by SetRoomLimit.
	/// </summary>
	public void SetCurrentRoomLimit(int limit)
	{
		m_RoomLimit = limit;
	}
}
