/*
 * Holds one bag entry as filled by Init and formats its display name. A count of -1 marks an entry
 * without a use count. Such an entry shows its date, or a fixed text when the date is shorter than
 * ten characters; M_IsForever uses the same test. When AddTimes or SetTimes leave the count at
 * exactly zero, the entry is removed from the bag data.
 */
using UnityEngine;
using System;


public class BagInformation
{
	private int m_ItemCode;
	private byte m_BigType;
	private byte m_SmallType;
	
	private int m_Times;
	public bool M_IsForever
	{
		get{return m_Times == -1 && m_Date.Length < 10;}
	}
	
	private byte m_Expired;
	private string m_Date;
	private string m_ItemName;
	private short m_MinLevel;
	private byte m_Equiped;
	
	private int m_Quality;
	
	public void Init(int itemcode, byte bitType, byte smallType, int times, byte expried, string date, string itemName, short minLevel, byte equiped, int quality)
	{
		this.m_ItemCode = itemcode;
		this.m_BigType = bitType;
		this.m_SmallType = smallType;
		this.m_Times = times;
		this.m_Expired = expried;
		this.m_Date = date;
		this.m_MinLevel = minLevel;
		m_Quality = quality;
		m_ItemName = itemName;
		m_Equiped = equiped;
		
		// A counted entry is stored unequipped whatever equiped says, unless its code is one of
		// the three listed.
		if(times != -1)
		{
			if(this.m_ItemCode == 900002 || m_ItemCode == 900003 || m_ItemCode == 900018)
			{
			}
			else
			{
				this.m_Equiped = 0;
			}
		}
		else
		{
			this.m_Equiped = equiped;
		}
	}
	
	private string UpdateDisplayName()
	{
		String displayName = string.Empty;
		displayName = m_ItemName;
		if(m_Times == -1)
		{
			// Only the first ten characters of the date are shown.
			displayName = displayName + "\n" + (m_Date.Length < 10 ? UserMgr.getInstance.languageReader[LanguageKey.TASK_MANAGER_REWARD_TIP5] : m_Date.Substring(0,10));
		}
		else
		{
			displayName = displayName + (m_Times == -1 ? string.Empty : "\n×") + m_Times.ToString();
		}
		return displayName;
	}
	
	public string GetDisplayName()
	{
		return UpdateDisplayName();
	}
	
	public void SetEquiped(byte equiped)
	{
		this.m_Equiped = equiped;
	}

	public byte GetEquiped()
	{
		return m_Equiped;
	}

	public bool GetEquipedState()
	{
		return m_Equiped == 1;
	}

	public void AddTimes(int value)
	{
		m_Times += value;
		// The count is floored at 0, so an oversized decrement still removes the entry: 3 + (-5)
		// gives 0.
		if(m_Times < 0)
		{
			m_Times = 0;
		}
		UpdateTimeEvent();
	}

	public void SetTimes(int value)
	{
		m_Times = value;
		UpdateTimeEvent();
	}

	private void UpdateTimeEvent()
	{
		if(m_Times == 0)
		{
			DataShortcut.M_BagData.RemoveItem(m_ItemCode);
		}
	}

	public int GetTimes()
	{
		return m_Times;
	}
	
	public int GetQuality()
	{
		return m_Quality;
	}
	
	public string GetDate()
	{
		return m_Date;
	}
}
