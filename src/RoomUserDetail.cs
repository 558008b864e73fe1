/*
 * Holds one room participant's data: user details, optional baby and badge details, slot, team, a
 * spent-blessing tally and the record of changed model parts. Part item codes and their qualities
 * live in two parallel lists that AddChangePartItem fills together and ClearChangeModelData
 * empties together, so that SetChangePartItem and GetDirectId can read both at the same index.
 * SetUserState and the baby updates raise game events that carry m_Slot, so the slot should be
 * assigned before they are called. CreateRoleInfo builds a RoleInfo from the main avatar, adding
 * the baby and badge when they are present.
 */
using System;
using System.Collections.Generic;

public class RoomUserDetail
{
	private RoomUserState m_CurUserState;

	public UserDetail m_UserDatails = new UserDetail();

	public RevertData m_RevertData = new RevertData();

	private BabyDetail m_BabyDetail;

	/// <summary>
	/// Stays -1 until assigned; SetUserState casts it to byte, which turns -1 into 255.
	/// </summary>
	public int m_Slot = -1;

	public int m_Team = -1;

	private BadgeDetail m_BadgeDetail;

	private int m_blessing;

	private RoomData.ChangeModelType m_ChangeModelType = RoomData.ChangeModelType.NoChange;

	private List<int> m_ChangePartItemCodes = new List<int>();

	private List<int> m_changePartQuality = new List<int>();

	public RoomData.ChangeModelType M_ChangeModelType
	{
		get
		{
			return m_ChangeModelType;
		}
	}

	public RoomUserState M_RoomUserState
	{
		get
		{
			return m_CurUserState;
		}
	}

	public void SetChangeModelType(RoomData.ChangeModelType type)
	{
		m_ChangeModelType = type;
	}

	public void SetChangePartItem(Action<int, int> method)
	{
		for (int i = 0; i < m_ChangePartItemCodes.Count; i++)
		{
			// Relies on both lists having the same length, which AddChangePartItem keeps true.
			method(m_ChangePartItemCodes[i], m_changePartQuality[i]);
		}
	}

	public int GetDirectId()
	{
		// Only ChangePart mode can yield an id; every other mode returns 0.
		if (M_ChangeModelType == RoomData.ChangeModelType.ChangePart)
		{
			// Walks from the most recently added part backwards, so the latest matching part wins.
			for (int num = m_ChangePartItemCodes.Count - 1; num >= 0; num--)
			{
				int key = m_ChangePartItemCodes[num];
				ItemInformationManager.ItemInformation itemData = Singleton<ItemInformationManager>.instance[key];
				// Entries must be integers: an empty entry, as from "5;" splitting into "5" and
				// "", makes int.Parse throw.
				string[] array = itemData.directIds.Split(';');
				for (int i = 0; i < array.Length; i++)
				{
					int key2 = int.Parse(array[i]);
					// Zero entries are skipped; the first id whose direct type is 2 is returned.
					if (key2 != 0 && Singleton<DirectModel>.instance[key2].directType == 2)
					{
						return key2;
					}
				}
			}
		}
		return 0;
	}

	public void AddChangePartItem(int itemCode, int quality)
	{
		m_ChangePartItemCodes.Add(itemCode);
		m_changePartQuality.Add(quality);
	}

	/// <summary>
	/// Unequips every changed part before clearing; the quality list is cleared with the item codes,
	/// so both lists stay in step.
	/// </summary>
	public void ClearChangeModelData()
	{
		foreach (int changePartItemCode in m_ChangePartItemCodes)
		{
			m_UserDatails.UnEquipItem(changePartItemCode);
		}
		m_ChangeModelType = RoomData.ChangeModelType.NoChange;
		m_ChangePartItemCodes.Clear();
		m_changePartQuality.Clear();
	}

	public void SetUserState(RoomUserState value)
	{
		m_CurUserState = value;
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_USER_STATE, (byte)m_Slot, m_CurUserState);
	}

	public RoleInfo CreateRoleInfo()
	{
		RoleInfo roleInfo = new RoleInfo();
		roleInfo.InitMainRoleInfo(m_UserDatails.GetAvatarInfo());
		if (m_BabyDetail != null && m_BabyDetail.M_IsShow)
		{
			roleInfo.InitBabyInfo(m_BabyDetail.GetAvatarInfo());
		}
		if (m_BadgeDetail != null)
		{
			roleInfo.InitBadgeInfo(m_BadgeDetail);
		}
		return roleInfo;
	}

	public void UpdateBadgeDetail(BadgeDetail badgeDetail)
	{
		m_BadgeDetail = badgeDetail;
	}

	public void UpdateBabyEquipInfo(int itemcode, bool isEquip)
	{
		// A zero item code changes nothing, but the event still fires; m_BabyDetail must be set
		// for a nonzero code.
		if (isEquip && itemcode != 0)
		{
			m_BabyDetail.AddItem(itemcode);
		}
		if (!isEquip && itemcode != 0)
		{
			m_BabyDetail.RemoveItem(itemcode);
		}
		TriggerBabyAvatarChange();
	}

	public void UpdateBabyInfo(BabyDetail babyDetail)
	{
		m_BabyDetail = babyDetail;
		TriggerBabyAvatarChange();
	}

	public BadgeDetail GetBadgeDetail()
	{
		return m_BadgeDetail;
	}

	public BabyDetail GetBabyDetail()
	{
		return m_BabyDetail;
	}

	public void TriggerBabyAvatarChange()
	{
		// Only slots below 4 raise the event; an unassigned slot of -1 also passes.
		if (m_Slot < 4)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_UPDATE_ROOM_BABY_INFO, m_Slot, m_BabyDetail);
		}
	}

	public void SetUserSpendBlessing(int blessing)
	{
		m_blessing = blessing;
	}

	public void AddUserSpendBlessing(int blessing)
	{
		// Accumulates onto the current total, whereas SetUserSpendBlessing replaces it.
		m_blessing += blessing;
	}

	public int GetUserSpendBlessing()
	{
		return m_blessing;
	}
}
