/*
 * Wraps the shared SocialDataCollection singleton and adds this object's own current page, social
 * type and per-nickname head-info table. Adds ignore nicknames already present, and reads return
 * null for unknown names. Listing, sorting and offline filtering all act on the collection's key
 * order.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialData : BaseData {
	public enum LineState {
		Offline		= 0x00,
		Online		= 0x01,
	}
	
	public enum SocialType {
		All			= 0,	// 全部
		Male		= 1,	// 男生
		Female		= 2,	// 女生
		Friend		= 3,	// 好友
		Attention	= 4,	// 关注
		Recommend	= 5,	// 推荐
		Family		= 6,	// 家族
	}
	
	private SocialType			m_socialType;
	
	/// <summary>
	/// Page numbers start at 1, and Reset restores that.
	/// </summary>
	private int					m_iPage						= 1;

	private Dictionary<string,PlayerHeadInformation> m_playerHeadInformation = new Dictionary<string, PlayerHeadInformation>();


	public void Reset()
	{
		m_iPage = 1;
		m_socialType = SocialType.All;
        m_playerHeadInformation.Clear();
        ClearSocialInformation();
    }
	
	/// <summary>
	/// The first entry for a nickname wins. Only a new nickname calls iconSpriteInit.onlyDown with
	/// its head string and user index before being stored.
	/// </summary>
	public void AddSocialInformation(string nickName, SocialInformation info)
    {
        if (!Singleton<SocialDataCollection>.instance.ContainsKey(nickName))
        {
			iconSpriteInit.onlyDown(info.headString, info.userIndex);
			Singleton<SocialDataCollection>.instance.Add(nickName, info);

		}
    }

	public bool ContainKey(string nickName)
	{
		return Singleton<SocialDataCollection>.instance.ContainsKey(nickName);
	}
	
	public SocialInformation GetSocialInformation(string nickName)
    {
        if (Singleton<SocialDataCollection>.instance.ContainsKey(nickName))
        {
            return Singleton<SocialDataCollection>.instance[nickName];
        }
        return null;
    }

	/// <summary>
	/// Returns the collection's own key list rather than a copy, so a caller changing it changes
	/// the stored order.
	/// </summary>
	public List<string> GetSocialInformationList()
    {
        return Singleton<SocialDataCollection>.instance.keys;
    }
	
	public void RemoveSocialInformation(string nickName)
    {
        if (Singleton<SocialDataCollection>.instance.ContainsKey(nickName))
        {
            Singleton<SocialDataCollection>.instance.Remove(nickName);
        }
    }
	
	public void ClearSocialInformation()
    {
		Singleton<SocialDataCollection>.instance.Clear();
    }

	public void GetSocialInformationFriendSort()
	{
		Singleton<SocialDataCollection>.instance.SortByOnLineNumberVipSex();
	}

	public void GetSocialInformationSortByNumberVip()
	{
		Singleton<SocialDataCollection>.instance.SortByNumberVip();
	}

	/// <summary>
	/// Offline keys are gathered first and removed afterwards, because removing from the key list
	/// inside the foreach would break its enumerator. Entries whose state is neither 0 nor 1 stay.
	/// </summary>
	public void GetSocialInformationOnline()
	{
		List<string> arrOffLine = new List<string> ();

		//将数据中所有离线玩家提取出来
		foreach(string key in Singleton<SocialDataCollection>.instance.keys)
		{
			if (GetSocialInformation(key).state ==(int)LineState.Offline)
			{
				arrOffLine.Add(key);
			}
		}

		//将数据中离线玩家删除
		for (int i = 0; i < arrOffLine.Count; i++)
		{
			if (Singleton<SocialDataCollection>.instance.keys.Contains(arrOffLine[i]))
			{
				Singleton<SocialDataCollection>.instance.Remove(arrOffLine[i]);	
			}
		}
	}
	
	//设置当前页(服务器分页)
	public void SetPage(int page)
	{
		m_iPage = page;
	}
	
	public int GetPage()
	{
		return m_iPage;
	}
	
	//设置当前玩家行为
	public void  SetSocialType(SocialType type)
	{
		m_socialType = type;
	}
	
	public SocialType GetSocialType()
	{
		return m_socialType;
	}

	/// <summary>
	/// True only when the collection holds at least one entry.
	/// </summary>
	public bool SendFriendMsg()
	{
		if (Singleton<SocialDataCollection>.instance.count > 0)
		{
			return true;
		}
		else
			return false;
	}

	/// <summary>
	/// Keeps the first head info stored for a nickname and drops later ones.
	/// </summary>
	public void AddPlayerHeadInfomation(string nickName, PlayerHeadInformation headInfo)
	{
		if(!m_playerHeadInformation.ContainsKey(nickName))
			m_playerHeadInformation.Add(nickName, headInfo);
	}
	public PlayerHeadInformation GetPlayerHeadInfomation(string nickName)
	{
		if( m_playerHeadInformation.ContainsKey(nickName))
			return m_playerHeadInformation[nickName];
		else
			return null;
	}
}
