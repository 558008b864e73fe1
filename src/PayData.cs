/*
 * Holds first-pay reward data: a state byte and reward item labels keyed by item code, with wing
 * items kept apart because they need special display. Wing codes are parsed lazily from a
 * semicolon-separated global setting. AddItemData routes each item to the wing slot or the
 * dictionary, and ForeachItemData walks the dictionary. Reset clears items, state and the cached
 * wing codes so they are parsed again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PayData : BaseData
{
	private byte								m_firstPayState;

	private int									m_wingsCode;
	private string								m_wingsItemName = string.Empty;
	private Dictionary<int, string>				m_dicItemData = new Dictionary<int, string>();

	// 翅膀首冲奖励有动画，需特殊处理
	private List<int> m_wingsGlobalCodes = new List<int>();
	private List<int> M_wingsGlobalCodes
	{
		get
		{
			// Parsed once and cached; e.g. "101;102" gives [101,102]. While the list stays empty
			// it is parsed again on each access.
			if(m_wingsGlobalCodes.Count == 0)
			{
				string[] array = Singleton<GlobalManager>.instance
					.FirstPayWingsItemCode.Split(';');

				if(string.IsNullOrEmpty(array[0])
				   || array.Length <= 0)
					return m_wingsGlobalCodes;

				m_wingsGlobalCodes.Clear();

				for(int i = 0; i < array.Length; ++i)
					m_wingsGlobalCodes.Add(int.Parse(array[i]));
			}

			return m_wingsGlobalCodes;
		}
	}

	public void Reset()
	{
		ClearData();
		
		m_firstPayState = 0;

		m_wingsGlobalCodes.Clear();
	}

	public void AddItemData(int itemCode, int times, int days)
	{
		// A wing item replaces any earlier one; other codes keep their first label and later
		// duplicates are ignored.
		if(M_wingsGlobalCodes.Contains(itemCode))
		{
			m_wingsCode = itemCode;
			m_wingsItemName = GetItemName(itemCode, times, days);
		}
		else if(!m_dicItemData.ContainsKey(itemCode))
		{
			m_dicItemData.Add(itemCode, GetItemName(itemCode, times, days));
		}
	}

	// itemName
	// x1/x2/x15...
	// 7 day開啟
	private string GetItemName(int itemCode, int times, int days)
	{
		string name = Singleton<ItemInformationManager>.instance[itemCode].itemName;

		// -1 means no value: both -1 appends one tip, times -1 appends the days tip, days -1
		// appends a count such as "\nx15" for 15, and with neither the bare name is returned.
		if(times == -1 && days == -1)
		{
			name += UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_CHECK_FIRST_PAY_ACK_TIP1];
		}
		else if(times == -1)
		{
			name += string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_CHECK_FIRST_PAY_ACK_TIP2], days);
		}
		else if(days == -1)
		{
			name += "\nx" + times;
		}

		return name;
	}

	public int GetWingsCode()
	{
		return m_wingsCode;
	}

	public string GetWingsName()
	{
		return m_wingsItemName;
	}

	public void SetFirstPayState(byte state)
	{
		m_firstPayState = state;
	}

	public byte GetFirstPayState()
	{
		return m_firstPayState;
	}

	public void ClearData()
	{
		m_dicItemData.Clear();
	}

	public void ForeachItemData(System.Action<int, string, string> func)
	{
		// Index passed to the callback starts at 1.
		int i = 1;
		foreach(int code in m_dicItemData.Keys)
		{
			func(i++, code.ToString(), m_dicItemData[code]);
		}
	}
}
