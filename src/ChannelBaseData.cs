/*
 * Keeps the planet and channel listing received from the server and feeds one planet's channels to
 * the on-screen list. ChannelData groups ChannelInfo records by planet ID and remembers the order
 * in which planets first appear, so page numbers map to planets. Reset empties it before a new
 * listing, AddChannelInfo is called once per received record, and Show copies one page's channels
 * into ChannelManager slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChannelInfo
{
    public ushort wPlanetID;			// 星球编号, 始于1
	public ushort wChannelID;			// 房间编号, 始于1
	// 房间名称
	public string strChannelName;  
	// 最大游戏人数
	public int nMaxUser;
	// 当前游戏人数
	public int nCurUser;
	// 经验加成
	public int nExpMulti;
	// 财富加成
	public int nGBMulti;

    public void SetInfo(ushort wPlanetID,ushort wChannelID, string strChannelName, int nMaxUser,
        int nCurUser, int nExpMulti, int nGBMulti)
    {
        this.wPlanetID = wPlanetID;
        this.wChannelID = wChannelID;
        this.strChannelName = strChannelName;
        this.nMaxUser = nMaxUser;
        this.nCurUser = nCurUser;
        this.nExpMulti = nExpMulti;
        this.nGBMulti = nGBMulti;
    }
}

public class ChannelData : BaseData
{
    public const int MAX_PLANET = 20;

    private int m_PlantNum;//当前星球数
    /// <summary>
    /// Channels per planet, in the order they were added; lookups by channel ID assume that order
    /// matches the IDs counting up from 1.
    /// </summary>
    private Dictionary<ushort, List<ChannelInfo>> m_DiServer =
        new Dictionary<ushort,List<ChannelInfo>>();
    /// <summary>
    /// Planet IDs in order of first appearance; Show maps page N to entry N-1.
    /// </summary>
    private List<ushort> m_PlantList = new List<ushort>();

    public ChannelData()
    {
    }

    public void Reset()
    {
        m_DiServer.Clear();
        m_PlantList.Clear();
        m_PlantNum = 0;
    }
    
    /// <summary>
    /// 添加某个星系相关信息
    /// </summary>
    public void AddChannelInfo(ushort planetID, ushort channelID, string channelName, int maxUser,
        int curUser, int expMulti, int GBMulti)
    {
        //星球数
        if (!m_DiServer.ContainsKey(planetID)) {
            // A new planet gets its list and its place in m_PlantList together, so the two stay in
            // step and no planet is listed twice.
            m_DiServer.Add(planetID, new List<ChannelInfo>());
            m_PlantList.Add(planetID);
        }
        //星球总数不以此为准，通过上面m_PlantList的数量为准
        //单个星球相关数据--
        ChannelInfo info = new ChannelInfo();
        info.SetInfo(planetID, channelID, channelName, maxUser, curUser, expMulti, GBMulti);
        m_DiServer[planetID].Add(info);
    }

    public string GetChannelName(ushort planetID, ushort channelID)
    {
        // Channel ID 3 reads index 2. A planet not yet listed throws KeyNotFoundException, and a
        // channel past the end throws ArgumentOutOfRangeException.
        return m_DiServer[planetID][channelID - 1].strChannelName;
    }

    /// <summary>
    /// 获取本人的房间名
    /// </summary>
    public string GetMyChannelName()
    {
        UserDetail tmpUserDetail = DataShortcut.GetMyDatail();
        return m_DiServer[tmpUserDetail.GetPlanetID()][tmpUserDetail.GetChannelID() - 1].strChannelName;
    }

    /// <summary>
    /// Counts planets, not channels: three planets with five channels each give 3.
    /// </summary>
    public int ChannelInfoCount()
    {
        return m_DiServer.Count;
    }

    /// <summary>
    /// 显示
    /// </summary>
	public void Show(int page = 1)
	{
        // The slots are emptied first so that slots from a page with more channels do not linger.
        Singleton<ChannelManager>.instance.clear();

        // Page 1 shows the first planet that arrived; pages start at 1.
        List<ChannelInfo> s_info = m_DiServer[this.m_PlantList[page-1]];
        for (int i = 0; i < s_info.Count; i++) {
            ChannelInfo info = s_info[i];
            Singleton<ChannelManager>.instance.AddChannelInfo(i, info.strChannelName, info.nCurUser, info.nMaxUser, info.wPlanetID, info.wChannelID);
        }
	}
}
