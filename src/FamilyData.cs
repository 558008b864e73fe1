/*
 * Caches family state received elsewhere: chest activity bounds and box indexes, one task reward,
 * reward items merged by ID, the member count and per-task finish counts. It also reaches into the
 * FamilyTaskDataCollection singleton, so callers can read keys, add entries and change task states
 * through one object. ItemContent turns the merged items into one localized line each.
 */
using System.Collections.Generic;
using UnityEngine;

public class FamilyData : BaseData
{
    #region enum
    public enum eBoxRewardFlag
    {
        eBoxReward_NotOpen,
        eBoxReward_Open,
        eBoxReward_Lock,
        eBoxReward_Reward,
    }

    public enum eTaskFlag
    {
        eTaskFlag_Init,
        eTaskFlag_Finish,
        eTaskFlag_Reward,
    }
    #endregion

    #region 家族宝箱数据
    private int m_iMinActivity;
    private int m_iMaxActivity;
    private byte m_byShowBoxIndex;
    private byte m_byGetBoxIndex;

    private Dictionary<int, eBoxRewardFlag> m_dicReward = new Dictionary<int, eBoxRewardFlag>();

    public int M_iMinActivity
    {
        get { return m_iMinActivity; }
        set { m_iMinActivity = value; }
    }

    public int M_iMaxActivity
    {
        get { return m_iMaxActivity; }
    }
    
    /// <summary>
    /// Exposes the same field that AddData stores as showBoxIndex.
    /// </summary>
    public byte M_byFaFangBoxFlag
    {
        get { return m_byShowBoxIndex; }
        set { m_byShowBoxIndex = value; }
    }

    public byte M_byGetBoxIndex
    {
        get { return m_byGetBoxIndex; }
        set { m_byGetBoxIndex = value; }
    }

    public Dictionary<int, eBoxRewardFlag> M_DicReward
    {
        set { m_dicReward = value; }
        get { return m_dicReward; }
    }

    public void Reset()
    {

    }
    #endregion

    #region 数据缓存


    /// <summary>
    /// This is the only place the maximum activity is set, since M_iMaxActivity has no setter.
    /// </summary>
    public void AddData(int minActivity, int maxActivity, byte showBoxIndex, byte getBoxIndex)
    {
        m_iMinActivity = minActivity;
        m_iMaxActivity = maxActivity;
        m_byShowBoxIndex = showBoxIndex;
        m_byGetBoxIndex = getBoxIndex;
    }

    private int m_iAct;
    private int m_iCont;
    private int m_iItemId;
    private int m_iItemCnt;
    public void SetTaskReward(int act,int cout,int itemID,int itemCnt)
    {
        m_iAct = act;
        m_iCont = cout;
        m_iItemId = itemID;
        m_iItemCnt = itemCnt;
    }

    private Dictionary<int, ItemData> m_dicItemData = new Dictionary<int,ItemData>();
    public void ClearDicItemData()
    {
        m_dicItemData.Clear();
    }
    /// <summary>
    /// ItemData is a class, so a repeated ID adds its timeslimit into the first instance passed in.
    /// For example, ID 5 with 2 and then ID 5 with 3 leave one entry holding 5.
    /// </summary>
    public void AddDicItemData(int ItemID, ItemData data)
    {
        if (!m_dicItemData.ContainsKey(ItemID))
        {
            m_dicItemData.Add(ItemID, data);
        }
        else
        {
            m_dicItemData[ItemID].timeslimit += data.timeslimit;
        }
    }

    public int GetAct()
    { return m_iAct; }

    public int GetCont()
    { return m_iCont; }

    public int GetItemID()
    { return m_iItemId; }

    public int GetItemCnt()
    { return m_iItemCnt; }

    /// <summary>
    /// Throws if the key was never added.
    /// </summary>
    public ItemData GetDicItemData(int key)
    {
        return m_dicItemData[key];
    }

    public int DicItemDataCount()
    {
        return m_dicItemData.Count;
    }

    public string ItemContent()
    {
        string content = string.Empty;
        // Each line formats the localized template with the item's name, looked up in
        // ItemInformationManager, and its merged timeslimit, followed by a newline. An empty
        // dictionary yields an empty string.
        foreach (int key in m_dicItemData.Keys)
        {
            content += string.Format(UserMgr.getInstance.languageReader[LanguageKey.FAMILYTASK_BOXREWARD], Singleton<ItemInformationManager>.instance[key].itemName, m_dicItemData[key].timeslimit)+"\n";
        }
        return content;
    }

    public void ChangeFamilyTaskDataCollection()
    {
        Singleton<FamilyTaskDataCollection>.instance.AcceptChanges();
    }

    public List<int> GetFamilyTaskDataCollectionKeys()
    {
        return Singleton<FamilyTaskDataCollection>.instance.keys;
    }

    public void AddFamilyTaskDataCollectionInfo(int index, FamilyTaskDataCollection.FamilyTaskDataInfo dataInfo)
    {
        Singleton<FamilyTaskDataCollection>.instance.AddInformation(index, dataInfo);
    }

    /// <summary>
    /// Sets State on whatever object the collection's indexer returns for this ID.
    /// </summary>
    public void SetTaskDataInfo(int ID,eTaskFlag state)
    {
        FamilyTaskDataCollection.FamilyTaskDataInfo TaskInfo = Singleton<FamilyTaskDataCollection>.instance[ID];
        TaskInfo.State = state;
    }
    #endregion

    #region 家族中人数

    //FamilyNum
    private int m_FamilyNum;

    public void SetFamilyNum(int num)
    {
        m_FamilyNum = num;
    }

    public int GetFamilyNum()
    {
        return m_FamilyNum;
    }

    #endregion

    #region 每个任务已完成次数

    //已完成任务次数
    private Dictionary<int, int> m_dicTaskFinishCurCount = new Dictionary<int, int>();
    public string GetCurFinishCount(int id)
    {
        // Throws if no count was stored for this id.
        return m_dicTaskFinishCurCount[id].ToString();
    }

    public void ClearTaskFinishCurCountDic()
    {
        m_dicTaskFinishCurCount.Clear();
    }

    public void SetTaskFinishCurCount(int key, int value)
    {
        // Add throws on a repeated key, so ClearTaskFinishCurCountDic has to run before a fresh
        // set of counts is stored.
        m_dicTaskFinishCurCount.Add(key, value);
    }

    #endregion


}



/// <summary>
/// Plain holder for a reward item; AddDicItemData and ItemContent treat timeslimit as the amount.
/// </summary>
public class ItemData
{
    public int itemId;
    public int timeslimit;
    public int daylimit;
}
