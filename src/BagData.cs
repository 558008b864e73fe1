/*
 * A client-side store of bag contents. It keeps two maps keyed by item code, avatar items (bigType
 * 0) and all others as props, plus a type index from a packed big/small key to item codes and a
 * reward tally. AddItem fills the maps and the index. A BagInformation calls RemoveItem when its
 * count reaches zero. GetCurFilterListByDisplayType builds a tab's list into m_CurFilterList and
 * sorts it. Lookups check avatars before props.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class BagData : BaseData
{
	private Dictionary<int, BagInformation> m_BagAvatarInformations = new Dictionary<int, BagInformation>();
	private Dictionary<int, BagInformation> m_BagPropInformations = new Dictionary<int, BagInformation>();
	/// <summary>
	/// The key is (bigType &lt;&lt; 8) + smallType % 100. For example, bigType 1 with smallType 103
	/// gives 256 + 3 = 259.
	/// </summary>
	private Dictionary<int, List<int>> m_TypeInformations = new Dictionary<int, List<int>>();
	
	/// <summary>
	/// Tallies per item code, kept until ClearRewards.
	/// </summary>
	private Dictionary<int,RewardInfo> m_RewardList = new Dictionary<int, RewardInfo>();
	/// <summary>
	/// The list returned to callers is this same object; the next build replaces the field with a
	/// new list.
	/// </summary>
	private List<int> m_CurFilterList;
	
	public void Reset()
	{
		m_BagAvatarInformations.Clear();
		m_BagPropInformations.Clear();
		m_TypeInformations.Clear();		
	}
	
	/// <summary>
	/// Returns 0 for an item not in the bag. An entry with no use count returns -1.
	/// </summary>
	public int GetItemTimes(int itemcode)
	{
		BagInformation bagInfo = GetBagInfoByItemcode(itemcode);
		if (bagInfo != null) 
		{
			return bagInfo.GetTimes();
		}
		
		return 0;
	}
	
	public BagInformation GetBagInfoByItemcode(int itemcode)
	{
		if (m_BagAvatarInformations.ContainsKey(itemcode))
		{
			return m_BagAvatarInformations[itemcode];
		}
		
		if (m_BagPropInformations.ContainsKey(itemcode))
		{
			return m_BagPropInformations[itemcode];
		}
		
		return null;
	}
	
	private int GetKey(int bigType, int smallType)
	{
		// The % binds before +, so small types 3 and 103 share a key.
		return (bigType << 8) + smallType % 100;
	}
	
	public void RemoveItem(int itemcode)
	{
		if (m_BagAvatarInformations.ContainsKey(itemcode))
		{
			m_BagAvatarInformations.Remove(itemcode);
		}
		
		if (m_BagPropInformations.ContainsKey(itemcode))
		{
			m_BagPropInformations.Remove(itemcode);
		}

        // The item code must be known to ItemInformationManager to rebuild its key.
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemcode];
        int key = GetKey(itemInfo.bigType, itemInfo.smallType);

		if (m_TypeInformations.ContainsKey(key))
		{
			m_TypeInformations[key].Remove(itemcode);
		}
	}

	public List<int> GetItemcodesByType(int bigType, int smallType)
    {
        int key = GetKey(bigType, smallType);
		if (m_TypeInformations.ContainsKey(key))
		{
			// A copy, so callers can change it without touching the index.
			return new List<int>(m_TypeInformations[key]);
		}
		
		return new List<int>();
	}
	
	public void AddItem(int itemCode, byte smallType, int times, byte expired, string date, string itemName, short minLevel, byte equiped, int quality)
	{        
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
		byte bigType = itemInfo.bigType;
		BagInformation bagInfo = GetBagInfoByItemcode(itemCode);
		
		// A new entry is indexed only on first sight. Later calls re-init it in place, so the
		// index never holds duplicates. The name stored comes from item info, not from the
		// itemName argument.
		if(bagInfo == null)
		{
			bagInfo = new BagInformation();
			if(itemInfo.bigType == 0)
			{
				m_BagAvatarInformations.Add(itemCode, bagInfo);
			}
			else
			{
                m_BagPropInformations.Add(itemCode, bagInfo);
			}
			
			// The same packing as GetKey.
			int key = (bigType << 8);
			key += smallType % 100;
			if(!m_TypeInformations.ContainsKey(key))
			{
				m_TypeInformations.Add(key, new List<int>());
			}
			m_TypeInformations[key].Add(itemCode);
		}
		bagInfo.Init(itemCode, bigType, smallType, times, expired, date, itemInfo.itemName, minLevel, equiped, quality);
	}

    private void SortProp(List<int> value)
    {
        // Ranks codes by band: 200000–299999 first, then 900000–999999, then 100000–199999, then
        // the rest, each by code. For example, 950000 becomes 100950000 and 150000 becomes
        // 200150000, so 950000 sorts first.
        value.Sort((s1, s2) =>
        {
            int s = s1 >= 200000 && s1 <= 299999 ? s1 :
                s1 >= 900000 && s1 <= 999999 ? s1 + 100000000 :
                s1 >= 100000 && s1 <= 199999 ? s1 + 200000000 : s1 + 300000000;
            int other = s2 >= 200000 && s2 <= 299999 ? s2 :
                s2 >= 900000 && s2 <= 999999 ? s2 + 100000000 :
                s2 >= 100000 && s2 <= 199999 ? s2 + 200000000 : s2 + 300000000;
            return s.CompareTo(other);
        });
    }
	
	private void RefreshFilterListByType(DisplayType displayType)
	{
		List<int> itemList = null;

		switch (displayType) 
		{
		case DisplayType.Prop:
			{
				itemList = new List<int>();
				foreach(KeyValuePair<int, BagInformation> pair in m_BagPropInformations)
				{
                    // Props with bigType 7 are left out of this tab.
                    if (Singleton<ItemInformationManager>.instance[pair.Key].bigType != 7)
					    itemList.Add(pair.Key);
				}
				SortProp(itemList);
			} break;
		case DisplayType.Hair:
			{
				// Hair through Shoes map to avatar small types 0 to 4.
				itemList = DataShortcut.M_BagData.GetItemcodesByType(0, 0);
			} break;
		case DisplayType.Face:
			{
				itemList = DataShortcut.M_BagData.GetItemcodesByType(0, 1);
			} break;
		case DisplayType.Coat:
			{
				itemList = DataShortcut.M_BagData.GetItemcodesByType(0, 2);
			} break;
		case DisplayType.Pants:
			{
				itemList = DataShortcut.M_BagData.GetItemcodesByType(0, 3);
			} break;
		case DisplayType.Shoes:
			{
				itemList = DataShortcut.M_BagData.GetItemcodesByType(0, 4);
			} break;
		case DisplayType.Decoration:
			{
				itemList = new List<int>();
				// Small types 5 to 21 are gathered, then small type 1 is appended at the end.
				for (int i = 5 ;i < 22; i ++)
				{
					itemList.AddRange(DataShortcut.M_BagData.GetItemcodesByType(0, i));
				}
				itemList.AddRange(DataShortcut.M_BagData.GetItemcodesByType(0, 1));
			} break;
		}
		
		// A display type with no case leaves the list null.
		m_CurFilterList = itemList;
	}
	
	public List<int> GetCurFilterListByDisplayType(DisplayType displayType, bool isQualitySortLow)
	{
		RefreshFilterListByType(displayType);
		
		// Non-prop tabs sort by quality; props keep their band order. With isQualitySortLow true,
		// q1 = 5 against q2 = 3 returns 1, so lower quality comes first. Every listed code must
		// resolve in GetBagInfoByItemcode.
		if (displayType != DisplayType.Prop)
		{
			m_CurFilterList.Sort((s1, s2) => 
			    {
				    int q1 = GetBagInfoByItemcode(s1).GetQuality();
				    int q2 = GetBagInfoByItemcode(s2).GetQuality();
					
					int result = isQualitySortLow ? 1 : -1;

					if(q1 > q2)
					{
						return result;
					}
					else if (q1 < q2)
					{
						return -result;
					}
					
					return 0;
			    });
		}
		
		return m_CurFilterList;
	}

	public void SetItemEquipState(int itemcode, byte equip)
	{
		BagInformation bagInfo = GetBagInfoByItemcode(itemcode);
		if (bagInfo != null) 
		{
			bagInfo.SetEquiped(equip);
		}
	}

	public int GetItemQuality(int itemcode)
	{
		BagInformation bagInfo = GetBagInfoByItemcode(itemcode);
		if (bagInfo != null) 
		{
			return bagInfo.GetQuality();
		}
		
		return 0;
	}

	public void ClearRewards()
	{
		m_RewardList.Clear();
	}
	
	/// <summary>
	/// The first add stores times and days as given. Later adds sum only values that are not -1:
	/// for example, times 2 then 3 gives 5.
	/// </summary>
	public void AddReward(int itemcode, int times, int days)
	{
		RewardInfo reward=null;
		if(m_RewardList.ContainsKey(itemcode))
		{
			reward=m_RewardList[itemcode];	
			if(-1!=times)
			{
				reward.times+=times;
			}
			if(-1!=days)
			{
				reward.days+=days;
			}
		}
		else
		{
			reward=new RewardInfo();
			reward.times=times;
			reward.days=days;
			m_RewardList.Add(itemcode,reward);	
		}
	}
	
	public void ForeachRewardData(Action<int,int,int> action)
	{
		foreach(KeyValuePair<int, RewardInfo> pair in m_RewardList)
		{
			action(pair.Key,pair.Value.times,pair.Value.days);
		}
	}
	
	/// <summary>
	/// An item code not in the bag is ignored.
	/// </summary>
	public void AddItemTimes(int itemcode, int times)
	{
		BagInformation bagInfo = GetBagInfoByItemcode(itemcode);
		if (bagInfo != null) 
		{
			bagInfo.AddTimes(times);
		}
		else
		{
		}
	}

	public int GetSmallDeductionCount()
	{
        int smallDeductionItemcode = ItemHelper.GetSmallDeductionItemcode();
        return GetItemTimes(smallDeductionItemcode);
	}

	public int GetBigDeductionCount()
	{
        int bigDeductionItemcode = ItemHelper.GetBigDeductionItemcode();
        return GetItemTimes(bigDeductionItemcode);
	}

	public void AddSmallDeduction(int delta)
	{
        int smallDeductionItemcode = ItemHelper.GetSmallDeductionItemcode();
        AddItemTimes(smallDeductionItemcode, delta);
	}

	public void AddBigDeduction(int delta)
	{
        int bigDeductionItemcode = ItemHelper.GetBigDeductionItemcode();
        AddItemTimes(bigDeductionItemcode, delta);
	}

	/// <summary>
	/// The type index is cleared here too, so prop entries drop out of it as well.
	/// </summary>
	public void ClearAvatarItems()
	{
        m_BagAvatarInformations.Clear();
        m_TypeInformations.Clear();
	}
    
    public void ClearPropItems()
    {
        m_BagPropInformations.Clear();
    }
}
