/*
 * Holds the client-side state for super groups. SuperGroupData takes member rows, applicant rows
 * and praise values from callers and sends them into two SuperGroupInfo instances, one for last
 * week's group and one for the selected group, plus an applicant collection. Each SuperGroupInfo
 * keeps one GroupUserInfo per slot in a lazily allocated array and maps user indexes to those same
 * objects in a dictionary, so a change made through either path shows in both. The member view,
 * SuperGroupUserInfoColletion, stores only slot numbers and looks each one up through the global
 * SuperGroupData at read time. Slot moves, removals, scene changes and title changes are announced
 * through the game event singleton, and a group must be initialised (id first, then slot array)
 * before members are added to it.
 */
using System;
using System.Collections.Generic;

public class SuperGroupData : BaseData
{
    /// <summary>
    /// Created lazily by OnInitBaseGroupID and set to null by Reset; every last-week accessor
    /// dereferences it, so each one throws a NullReferenceException until OnInitBaseGroupID has
    /// run.
    /// </summary>
    private SuperGroupInfo m_LastWeekSuperGroupInfo;
    /// <summary>
    /// The group being shown: the local user's own group after InitMyGroup or OnInitMyGroupName, or
    /// another group after InitSelectGroupInfo. It is reset with Clear and never replaced, so
    /// references to it stay valid.
    /// </summary>
    private SuperGroupInfo m_SelectGroupInfo = new SuperGroupInfo();
    /// <summary>
    /// Applicant rows, keyed by user index.
    /// </summary>
    private SuperGroupApplyInfoCollection m_ApplyInfoCollection = new SuperGroupApplyInfoCollection();
    /// <summary>
    /// A view of m_SelectGroupInfo's slot array by slot number.
    /// </summary>
    private SuperGroupUserInfoColletion m_MyUserInfoColletion = new SuperGroupUserInfoColletion();
    /// <summary>
    /// -1 means the local user has no group; HasMyGroup tests for 0 or more. Reset leaves it as it
    /// is; only ClearMyGroup and the init methods write it.
    /// </summary>
    private int m_MyGroupID = -1;

    /// <summary>
    /// Clears applicants, the member view, the last-week group and the selected group together. The
    /// own group id is kept, so HasMyGroup can stay true after a Reset, and OnInitBaseGroupID must
    /// run again before any last-week call.
    /// </summary>
    public void Reset()
    {
        m_ApplyInfoCollection.Clear();
        m_MyUserInfoColletion.Clear();
        m_LastWeekSuperGroupInfo = null;
        m_SelectGroupInfo.Clear();
    }

    /// <summary>
    /// Leaves the selected group's data in place; only the own id and the member view are reset.
    /// </summary>
    public void ClearMyGroup()
    {
        m_MyGroupID = -1;
        m_MyUserInfoColletion.Clear();
    }

    /// <summary>
    /// The last-week record is created only once, so on later calls lastGroupID is ignored and the
    /// existing id and members stay. The selected group is always cleared, which nulls its slot
    /// array, so AddCurUserCount (through OnInitMyUserInfo or InitSelectGroupInfo) must run again
    /// before members are added to it.
    /// </summary>
    public void OnInitBaseGroupID(int lastGroupID, int myGroupID)
    {
        if (m_LastWeekSuperGroupInfo == null)
        {
            m_LastWeekSuperGroupInfo = new SuperGroupInfo();
            m_LastWeekSuperGroupInfo.SetGroupID(lastGroupID);
        }

        if (m_MyGroupID != myGroupID)
        {
            m_MyGroupID = myGroupID;
        }
        m_SelectGroupInfo.Clear();

    }

    /// <summary>
    /// Fills in the own group without a member list. The scene is set to 0, which still raises
    /// SUPERGROUP_REFRESH_SCENE, and the local user is recorded as master, so IsMaster returns true
    /// afterwards.
    /// </summary>
    public void OnInitMyGroupName(int groupID, string groupName)
    {
        m_MyGroupID = groupID;
        m_SelectGroupInfo.AddGroupInfo(groupName, 0);
        m_SelectGroupInfo.AddMasterIndex(DataShortcut.GetMyDetail().userIndex);
    }

    /// <summary>
    /// Needs OnInitBaseGroupID first. SetGroupID empties any previous members, AddCurUserCount
    /// allocates the slot array if it is still null, and only then are the name and scene stored,
    /// so AddLastWeekGroupInfo rows can follow.
    /// </summary>
    public void OnInitLastWeekGroupInfo(int lastGroupID, string groupName, int sceneID)
    {
        m_LastWeekSuperGroupInfo.SetGroupID(lastGroupID);
        m_LastWeekSuperGroupInfo.AddCurUserCount();
        m_LastWeekSuperGroupInfo.AddGroupInfo(groupName, sceneID);
    }

    /// <summary>
    /// Resets the selected group to groupID with empty slots and rebuilds the member view, then
    /// stores the name, scene and master. m_MyGroupID is not written here.
    /// </summary>
    public void InitMyGroup(int groupID, string groupName, int sceneID, int masterIndex)
    {
        OnInitMyUserInfo(groupID);
        m_SelectGroupInfo.AddGroupInfo(groupName, sceneID, masterIndex);
    }

    /// <summary>
    /// position and time are raw values that InfoPosition and OnlineTime turn into display text
    /// before storage. The defaults give the position 0 text and the text for zero seconds. slot
    /// must be below the member maximum.
    /// </summary>
    public void AddLastWeekGroupInfo(byte slot, string nickName, int userIndex, byte position = 0, string appellation = "", int praiseCount = 0, int time = 0)
    {
        m_LastWeekSuperGroupInfo.AddUserInfo(slot, nickName, userIndex, InfoPosition(position), appellation, praiseCount, OnlineTime(time));
    }

    /// <summary>
    /// Writes into the selected group, which is the own group only after InitMyGroup or
    /// OnInitMyGroupName; nothing here checks which group is selected.
    /// </summary>
    public void AddMyGroupInfo(byte slot, string nickName, int userIndex, byte position = 0, string appellation = "", int praiseCount = 0, int time = 0)
    {
        m_SelectGroupInfo.AddUserInfo(slot,nickName, userIndex,InfoPosition(position), appellation, praiseCount, OnlineTime(time));
    }

    /// <summary>
    /// Stores the row the same way as AddMyGroupInfo: a user already in the group is updated in
    /// place, and a new user takes the record at slot.
    /// </summary>
    public void UpdateMyGroupInfo(int groupID,byte slot, string nickName, int userIndex, byte position = 0, string appellation = "", int praiseCount = 0, int time = 0)
    {
        m_SelectGroupInfo.AddUserInfo(slot, nickName, userIndex, InfoPosition(position), appellation, praiseCount, OnlineTime(time));
    }

    /// <summary>
    /// Returns 255 when the user is not in last week's group.
    /// </summary>
    public byte GetLastWeekUserSlot(int userIndex)
    {
        return m_LastWeekSuperGroupInfo.GetSlot(userIndex);
    }

    /// <summary>
    /// Raises SUPERGROUP_UPDATE_ROLE once for each stored last-week member, passing that member's
    /// nickname.
    /// </summary>
    public void UpdateLastWeekRole()
    {
        m_LastWeekSuperGroupInfo.UpdateAllRole();
    }

    public int GetLastWeekSceneID()
    {
        return m_LastWeekSuperGroupInfo.GetSceneID();
    }

    /// <summary>
    /// Clears the member's slot record and mapping; the group is left unchanged if the user is
    /// unknown. The view's selection is then reset to -1 before the view is committed.
    /// </summary>
    public void RemoveMyUser(int userIndex)
    {
        m_SelectGroupInfo.RemoveUser(userIndex);
        m_MyUserInfoColletion.selectIndex = -1;
        MyUserInfoChangeAccept();
    }

    public void ChangeAppellation(int userIndex, string appell)
    {
        m_SelectGroupInfo.ChangeAppellation(userIndex, appell);
        MyUserInfoChangeAccept();
    }

    /// <summary>
    /// The old master receives the position text for position 0, and the user receives the old
    /// master's previous text. The user then becomes master and the two slots swap. Example: master
    /// in slot 0, user in slot 3; afterwards the user is in slot 0 and the old master in slot 3.
    /// Both must be mapped, or the dictionary lookup throws.
    /// </summary>
    public void TransferMaster(int userIndex)
    {
        m_SelectGroupInfo.ExchangePosition(userIndex,InfoPosition(0));
        MyUserInfoChangeAccept();
    }

    /// <summary>
    /// Swaps the records in the two slots whether or not either slot is occupied. The view's
    /// selection is moved to moveSlot so it stays on the moved entry.
    /// </summary>
    public void Move(byte curSlot, byte moveSlot)
    {
        m_SelectGroupInfo.ExChangeUser(curSlot,moveSlot);
        m_MyUserInfoColletion.selectIndex = moveSlot;
        MyUserInfoChangeAccept();
    }

    /// <summary>
    /// SetGroupID empties the selected group's members, and AddCurUserCount then allocates slots if
    /// the array is null. OnInit refills the view with slot numbers 0 to max-1.
    /// </summary>
    public void OnInitMyUserInfo(int value)
    {
        m_SelectGroupInfo.SetGroupID(value);
        m_SelectGroupInfo.AddCurUserCount();
        m_MyUserInfoColletion.Clear();
        m_MyUserInfoColletion.OnInit();
    }

    public int GetMyGroupID()
    {
        return m_MyGroupID;
    }

    public bool IsMaster()
    {
        return m_SelectGroupInfo.IsMaster();
    }

    public bool HasMyGroup()
    {
        return m_MyGroupID >= 0;
    }

    //上周星团的数据
    public string GetLastGroupName()
    {
        return m_LastWeekSuperGroupInfo.M_GroupName;
    }

    /// <summary>
    /// Last week's group counts as present when its id is 0 or more; -1 is the default of a new
    /// SuperGroupInfo. Needs OnInitBaseGroupID first.
    /// </summary>
    public bool HasLastWeekGroup()
    {
        return m_LastWeekSuperGroupInfo.GetGroupID() >= 0;
    }

    //我的星团
    public string GetMyGroupName()
    {
        return m_SelectGroupInfo.M_GroupName;
    }

    /// <summary>
    /// True when the selected group's user mapping holds at least the member maximum. Records that
    /// SetSelectUserIndex added for non-members are counted too.
    /// </summary>
    public bool IsApplyFullInfo()
    {
        return m_SelectGroupInfo.IsFullInfo();
    }

    public bool HasApply()
    {
        return m_ApplyInfoCollection.count > 0;
    }

    /// <summary>
    /// Returns 255 when the user is not a member.
    /// </summary>
    public byte GetUserSlot(int userIndex)
    {
        return m_SelectGroupInfo.GetSlot(userIndex);
    }

    public void SetSelectUserIndex(int selectUserIndex)
    {
        m_SelectGroupInfo.SetSelectUserIndex(selectUserIndex);
    }

    /// <summary>
    /// Selecting first guarantees a mapping for userIndex, creating a detached record for a
    /// non-member, so GetUserInfo cannot return null on the following line. The group-wide praise
    /// value goes to the group, and the rest goes to that user's record.
    /// </summary>
    public void SetSelectUserInfo(int groupID, int userIndex, int groupPraiseValue, int praisedValue, int parsedValue1Cnt, int parsedValue10Cnt, int groupRank, string appellation, byte canPraise)
    {
        SetSelectUserIndex(userIndex);
        m_SelectGroupInfo.SetGroupPraise(groupPraiseValue);
        m_SelectGroupInfo.GetUserInfo().UpdateUserInfo(groupID, userIndex, praisedValue, parsedValue1Cnt, parsedValue10Cnt, groupRank, appellation, canPraise);
    }

    /// <summary>
    /// The Update methods need a selected user: GetUserInfo returns null otherwise, and the call
    /// throws.
    /// </summary>
    public void UpdatePraiseValue(int praiseValue)
    {
        m_SelectGroupInfo.GetUserInfo().UpdatePraiseValue(praiseValue);
    }

    public void UpdatePraisedValue1Cnt(int parsedValue1Cnt)
    {
        // Fixed at 1, so after this update CanPraise returns false (it is true only for 0) until
        // SetSelectUserInfo supplies a new flag.
        byte canPraise = 1;
        m_SelectGroupInfo.GetUserInfo().UpdatePraiseValue1Cnt(parsedValue1Cnt, canPraise);
    }

    public void UpdatePraisedValue10Cnt(int parsedValue10Cnt)
    {
        m_SelectGroupInfo.GetUserInfo().UpdatePraiseValue10Cnt(parsedValue10Cnt);
    }

    /// <summary>
    /// Returns -1 when nothing is selected. A selected record that was never given a group id
    /// reports 0, so HasSelectSuperGroup treats it as having a group.
    /// </summary>
    public int GetSelectSuperGroupID()
    {
        GroupUserInfo info = m_SelectGroupInfo.GetUserInfo();
        return info != null ? info.GetSuperGroupID() : -1;
    }

    public string GetSelectAppellation()
    {
        GroupUserInfo info = m_SelectGroupInfo.GetUserInfo();
        return info != null ? info.GetAppellation() : string.Empty;
    }

    public bool HasSelectSuperGroup()
    {
        return GetSelectSuperGroupID() >= 0;
    }

    public int GetSelectUserIndex()
    {
        return m_SelectGroupInfo.GetSelectUserIndex();
    }

    public int GetSelectGroupPraiseValue()
    {
        return m_SelectGroupInfo.GetGroupPraise();
    }

    public int GetSelectPraiseCount()
    {
        GroupUserInfo info = m_SelectGroupInfo.GetUserInfo();
        return info != null ? info.GetPraiseCount() : 0;
    }

    public string GetNickname(int userIndex)
    {
        return m_SelectGroupInfo.GetUserName(userIndex);
    }

    public void SetApplyDotState(byte state)
    {
        m_SelectGroupInfo.SetApplyDotState(state);
    }

    public bool ShowApplyDot()
    {
        return m_SelectGroupInfo.ShowApplyDot();
    }

    /// <summary>
    /// Builds the language key by appending the number; for example, position 2 reads
    /// SUPER_GROUP_INFO_POSITION2.
    /// </summary>
    private string InfoPosition(byte position)
    {
        return UserMgr.getInstance.languageReader["SUPER_GROUP_INFO_POSITION" + position];
    }

    /// <summary>
    /// Maps a duration in seconds to a text bucket. The span is rebuilt from two reads of
    /// DateTime.Now, so it equals second plus the moment between the reads. Examples: 3599 s has 0
    /// hours and gives ONEHOURSIN; 7200 s gives TWOHOURSIN; 10800 s gives THREEHOURSIN; 14400 s
    /// gives THREEHOURSOUT. Exactly 3 days is not over 3, so it gives ONEDAYSOUT, and 4 days gives
    /// OTHERDAYSOUT. Zero or negative input falls through to ONEHOURSIN.
    /// </summary>
    private string OnlineTime(int second)
    {
        DateTime dateTime = DateTime.Now.AddSeconds(-second);
        TimeSpan ts = DateTime.Now - dateTime;
        if (ts.Days > 3)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_OTHERDAYSOUT];
        }
        // Any span of one day or more takes this branch, whatever its hour part.
        if (ts.Days >= 1)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEDAYSOUT];
        }
        if (ts.Hours > 3)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_THREEHOURSOUT];
        }
        if (ts.Hours > 2)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_THREEHOURSIN];
        }
        if (ts.Hours > 1)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_TWOHOURSIN];
        }
        return UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_ONEHOURSIN];
    }
    
    /// <summary>
    /// Applicants are stored by user index with only nickname, level and fashion value filled.
    /// </summary>
    public void AddApplyDataInfo(int userIndex, string nickName, int level, int fashionValue)
    {
        GroupUserInfo info = new GroupUserInfo();
        info.AddApplyInfo(userIndex, nickName, level, fashionValue);
        m_ApplyInfoCollection.AddInformation(userIndex,info);
    }

    /// <summary>
    /// The nickname has to be read from the applicant entry before RemoveApplyDataInfo drops it.
    /// The new member gets position 0, an empty title, zero praise and the zero-seconds time text.
    /// </summary>
    public void AddApplyMyGroupInfo(byte slot,int userIndex)
    {
        AddMyGroupInfo(slot, m_ApplyInfoCollection[userIndex].M_NickName, userIndex);
        RemoveApplyDataInfo(userIndex);
    }

    public void RemoveApplyDataInfo(int userIndex)
    {
        m_ApplyInfoCollection.Remove(userIndex);
        m_ApplyInfoCollection.AcceptChanges();
    }

    public void RemoveAllApplyDataInfo()
    {
        m_ApplyInfoCollection.Clear();
        m_ApplyInfoCollection.AcceptChanges();
    }

    /// <summary>
    /// index is a position in the applicant collection, not a user index.
    /// </summary>
    public int GetUserIndex(int index)
    {
        return m_ApplyInfoCollection.GetDataValueAt(index).GetUserIndex();
    }

    /// <summary>
    /// Unlike RemoveAllApplyDataInfo, this does not call AcceptChanges.
    /// </summary>
    public void GroupApplyClear()
    {
        m_ApplyInfoCollection.Clear();
    }

    /// <summary>
    /// index is a position in the member view, which equals the slot number after OnInit. An empty
    /// slot returns user index 0.
    /// </summary>
    public int GetMyUserIndex(int index)
    {
        return m_MyUserInfoColletion.GetDataValueAt(index).GetUserIndex();
    }

    public string GetMyUserName(int index)
    {
        return m_MyUserInfoColletion.GetDataValueAt(index).M_NickName;
    }

    public byte GetMyUserSlot(int index)
    {
        return m_MyUserInfoColletion.GetDataValueAt(index).GetSlot();
    }

    public string GetAppellation(int index)
    {
        return m_MyUserInfoColletion.GetDataValueAt(index).GetAppellation();
    }

    /// <summary>
    /// slot indexes the slot array directly, so this throws if slot is out of range or the array is
    /// not allocated.
    /// </summary>
    public string GetLastWeekAppellation(int slot)
    {
        return m_LastWeekSuperGroupInfo.GetUserInfo(slot).GetAppellation();
    }

    public string GetSelectAppellation(int slot)
    {
        return m_SelectGroupInfo.GetUserInfo(slot).GetAppellation();
    }

    /// <summary>
    /// Returns the live view itself, so callers see later changes.
    /// </summary>
    public SuperGroupUserInfoColletion GetGroupData()
    {
        return m_MyUserInfoColletion;
    }

    public void MyUserInfoChangeAccept()
    {
        m_MyUserInfoColletion.AcceptChanges();
    }

    /// <summary>
    /// Compares the applicant count with the free places. Example: a maximum of 8 with 6 mapped
    /// users leaves 2 places, so 3 applicants gives true.
    /// </summary>
    public bool ApplyListExceedMyUser()
    {
        return m_ApplyInfoCollection.count > m_SelectGroupInfo.GetSurplusUserCount();
    }
    
    public SuperGroupApplyInfoCollection GetApplyData()
    {
        return m_ApplyInfoCollection;
    }

    public void ApplyChangeAccept()
    {
        m_ApplyInfoCollection.AcceptChanges();
    }

    //星团
    public bool HasFreeTimes()
    {
        return m_SelectGroupInfo.HasSuperGroupFreeTimes();
    }

    public bool HasDiamondTimes()
    {
        return m_SelectGroupInfo.HasSuperGroupSDiamondTimes();
    }

    public bool CanPraise()
    {
        return m_SelectGroupInfo.CanPraise();
    }

    public GroupUserInfo GetMyUserInfo(int slot)
    {
        return m_SelectGroupInfo.GetUserInfo(slot);
    }

    /// <summary>
    /// Unlike InitMyGroup, this does not clear existing members. It allocates slots only if they
    /// are missing and sets the id directly, so members of a previously selected group remain
    /// unless the group was cleared first, as OnInitBaseGroupID does.
    /// </summary>
    public void InitSelectGroupInfo(int groupID, string groupName, int sceneID, int masterIndex)
    {
        m_SelectGroupInfo.AddCurUserCount();
        m_SelectGroupInfo.AddGroupInfo(groupID, groupName, sceneID, masterIndex);
    }

    public void AddSelectUserInfo(byte slot, string nickName,int userIndex, byte position = 0, string appellation = "", int praiseCount = 0, int time = 0)
    {
        m_SelectGroupInfo.AddUserInfo(slot,nickName, userIndex, InfoPosition(position), appellation, praiseCount, OnlineTime(time));
    }

    public bool IsSameSelectSuperGroupID(int groupID)
    {
        return m_SelectGroupInfo.GetGroupID() == groupID;
    }

    public int GetSelectGroupID()
    {
        return m_SelectGroupInfo.GetGroupID();
    }

    public string GetSelectSuperGroupName()
    {
        return m_SelectGroupInfo.M_GroupName;
    }

    public int GetSelectSuperGroupSceneID()
    {
        return m_SelectGroupInfo.GetSceneID();
    }
}

/// <summary>
/// A member view whose keys are slot numbers. Each read goes through the global SuperGroupData to
/// the selected group's slot array, so the view holds no GroupUserInfo objects and always shows the
/// current slot contents.
/// </summary>
public class SuperGroupUserInfoColletion : DataCollection<GroupUserInfo>
{
    private List<int> m_Keys = new List<int>();
    private int m_SelectIndex = -1;

    /// <summary>
    /// Clears the keys only; the selection index is kept.
    /// </summary>
    public void Clear()
    {
        m_Keys.Clear();
    }

    /// <summary>
    /// After OnInit this equals the member maximum, with empty slots counted too.
    /// </summary>
    public override int count
    {
        get { return m_Keys.Count; }
    }

    /// <summary>
    /// Resolves through DataShortcut.M_SuperGroupData rather than through an owner reference.
    /// </summary>
    public override GroupUserInfo GetDataValueAt(int index)
    {
        GroupUserInfo info = DataShortcut.M_SuperGroupData.GetMyUserInfo(m_Keys[index]);
        return info;
    }

    public void OnInit()
    {
        m_Keys.Clear();
        // Adds one key per slot, 0 to max-1, whether the slot is occupied or not.
        int maxMemberCount = Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
        for (int i = 0; i < maxMemberCount; i++)
        {
            m_Keys.Add(i);
        }
    }

    public override int selectIndex
    {
        get
        {
            return m_SelectIndex;
        }
        set
        {
            m_SelectIndex = value;
        }
    }
}

public class SuperGroupApplyInfoCollection:DataCollection<GroupUserInfo,int>
{
}

/// <summary>
/// A singleton table of SuperGroupSceneInfo rows keyed by int.
/// </summary>
public class SuperGroupSceneTable : CollectionSingleton<SuperGroupSceneTable, SuperGroupSceneInfo, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}

/// <summary>
/// One record type serves slot members, applicants and a selected user's praise data. Each role
/// fills only its own fields, through the slot overload of UpdateUserInfo, AddApplyInfo or the
/// group overload of UpdateUserInfo, and the other fields keep their last values.
/// </summary>
public class GroupUserInfo
{
    private byte m_Slot;
    private string m_Nickname;
    private string m_Appellation;
    private int m_PraiseCount;
    private int m_UserIndex;
    private string m_Position;
    private string m_Time;

    private int m_Level;
    private int m_FashionValue;

    private int m_GroupID;
    private int m_PraisedValue1Cnt;
    private int m_PraisedValue10Cnt;
    private int m_GroupRank;
    private byte m_CanPraise;

    /// <summary>
    /// Resets everything except m_Slot, so a cleared slot record still knows its position. The
    /// nickname becomes empty, which makes HasRole false.
    /// </summary>
    public void Clear()
    {
        m_Nickname = string.Empty;
        m_Appellation = string.Empty;
        m_PraiseCount = 0;
        m_UserIndex = 0;
        m_Position = string.Empty;
        m_Time = string.Empty;
        m_Level = 0;
        m_FashionValue = 0;
        m_GroupID = 0;
        m_PraisedValue1Cnt = 0;
        m_PraisedValue10Cnt = 0;
        m_GroupRank = 0;
        m_CanPraise = 0;
    }

    /// <summary>
    /// Occupancy is judged by the nickname alone.
    /// </summary>
    public bool HasRole
    {
        get { return !string.IsNullOrEmpty(m_Nickname); }
    }

    public bool NoHasRole
    {
        get { return !HasRole; }
    }

    public void SetSlot(byte slot)
    {
        m_Slot = slot;
    }

    public byte GetSlot()
    {
        return m_Slot;
    }

    /// <summary>
    /// One-based display text: slot 0 shows "1".
    /// </summary>
    public string M_Slot
    {
        get
        {
            return (m_Slot + 1).ToString();
        }
    }

    public string M_NickName
    {
        get
        {
            return m_Nickname;
        }
    }

    public string GetAppellation()
    {
        return m_Appellation;
    }

    /// <summary>
    /// Falls back to the localized default title when none is set; GetAppellation returns the raw
    /// value.
    /// </summary>
    public string M_Appellation
    {
        get
        {
            if (string.IsNullOrEmpty(m_Appellation))
            {
                return UserMgr.getInstance.languageReader[LanguageKey.SUPER_GROUP_APPELL_VALUE];
            }
            return m_Appellation;
        }
    }

    public string M_Position
    {
        get
        {
            return m_Position;
        }
    }

    public string M_PraiseCount
    {
        get
        {
            return m_PraiseCount.ToString();
        }
    }

    public int GetPraiseCount()
    {
        return m_PraiseCount;
    }

    public string M_Time
    {
        get
        {
            return m_Time;
        }
    }

    public string M_FashionValue
    {
        get
        {
            return m_FashionValue.ToString();
        }
    }

    /// <summary>
    /// Example: level 12 shows "Lv.12".
    /// </summary>
    public string M_Level
    {
        get
        {
            return "Lv." + m_Level;
        }
    }

    public int GetUserIndex()
    {
        return m_UserIndex;
    }

    public void InitData(byte slot)
    {
        m_Slot = slot;
    }

    /// <summary>
    /// Member overload; the group id and praise counters are left as they were.
    /// </summary>
    public void UpdateUserInfo(byte slot, string nickName, int userIndex, string position, string appellation, int praiseCount, string strTime)
    {
        m_Slot = slot;
        m_Nickname = nickName;
        m_Appellation = appellation;
        m_PraiseCount = praiseCount;
        m_UserIndex = userIndex;
        m_Position = position;
        m_Time = strTime;
    }

    public void AddApplyInfo(int userIndex,string nickName,int level,int fashionValue)
    {
        m_UserIndex = userIndex;
        m_Nickname = nickName;
        m_Level = level;
        m_FashionValue = fashionValue;
    }

    /// <summary>
    /// Praise overload; the slot, nickname, position and time are left as they were.
    /// </summary>
    public void UpdateUserInfo(int groupID, int userIndex, int praiseValue, int parsedValue1Cnt, int parsedValue10Cnt, int groupRank, string appellation, byte canPraise)
    {
        m_GroupID = groupID;
        m_UserIndex = userIndex;
        m_PraiseCount = praiseValue;
        m_GroupRank = groupRank;
        m_PraisedValue1Cnt = parsedValue1Cnt;
        m_PraisedValue10Cnt = parsedValue10Cnt;
        m_Appellation = appellation;
        m_CanPraise = canPraise;
    }

    public void UpdatePraiseValue(int praiseValue)
    {
        m_PraiseCount = praiseValue;
    }

    public void UpdatePraiseValue1Cnt(int praisedValue1Cnt, byte canPraise)
    {
        m_PraisedValue1Cnt = praisedValue1Cnt;
        m_CanPraise = canPraise;
    }

    public void UpdatePraiseValue10Cnt(int praisedValue10Cnt)
    {
        m_PraisedValue10Cnt = praisedValue10Cnt;
    }

    public void ExchangeUserInfo(string position)
    {
        m_Position = position;
    }

    /// <summary>
    /// Also raises SUPERGROUPINFO_CHANGE_APPELLATION with this record's slot and the new title.
    /// </summary>
    public void ChangeAppellation(string appellation)
    {
        m_Appellation = appellation;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUPINFO_CHANGE_APPELLATION, m_Slot, appellation);
    }

    public int GetSuperGroupID()
    {
        return m_GroupID;
    }

    public bool HasSuperGroup()
    {
        return m_GroupID >= 0;
    }

    /// <summary>
    /// Free praise remains while the one-count tally is below the global free maximum.
    /// </summary>
    public bool HasSuperGroupFreeTimes()
    {
        return m_PraisedValue1Cnt < Singleton<GlobalManager>.instance.M_SuperGroupPraiseFreeMaxTimes;
    }

    /// <summary>
    /// Likewise compares the ten-count tally with its own global maximum.
    /// </summary>
    public bool HasSuperGroupSDiamondTimes()
    {
        return m_PraisedValue10Cnt < Singleton<GlobalManager>.instance.M_SuperGroupPraiseSMaxTimes;
    }

    /// <summary>
    /// 0 means praise is allowed; any other value blocks it.
    /// </summary>
    public bool CanPraise()
    {
        return m_CanPraise == 0;
    }
}

/// <summary>
/// One group. m_ArrUserInfo owns one record per slot, and m_DicUserInfo maps user indexes to those
/// same record objects, so moving records in the array leaves the mapping valid and GetSlot reads
/// each record's own slot number.
/// </summary>
public class SuperGroupInfo
{
    /// <summary>
    /// Null until AddCurUserCount runs; Clear sets it back to null.
    /// </summary>
    private GroupUserInfo[] m_ArrUserInfo;
    /// <summary>
    /// Besides slot records, this can hold detached records created by SetSelectUserIndex.
    /// </summary>
    private Dictionary<int, GroupUserInfo> m_DicUserInfo = new Dictionary<int, GroupUserInfo>();
    /// <summary>
    /// -1 means no group.
    /// </summary>
    private int m_GroupID = -1;
    private string m_GroupName = string.Empty;
    private int m_MasterIndex;
    private int m_SceneID;
    
    private int m_Ranking;
    private string m_MasterName;
    private int m_CurMemberCount;
    private int m_PraiseValue;
    private byte m_Apply;
    private int m_SelectUserIndex;
    private byte m_ApplyDotState;

    /// <summary>
    /// The scene id and the apply-dot state are kept through Clear.
    /// </summary>
    public void Clear()
    {
        m_DicUserInfo.Clear();
        m_ArrUserInfo = null;
        m_GroupID = -1;
        m_GroupName = string.Empty;
        m_MasterIndex = 0;
        m_Ranking = 0;
        m_MasterName = string.Empty;
        m_CurMemberCount = 0;
        m_PraiseValue = 0;
        m_Apply = 0;
        m_SelectUserIndex = -1;
    }

    public int GetRanking()
    {
        return m_Ranking;
    }

    public string M_RankingText
    {
        get
        {
            return m_Ranking.ToString();
        }
    }

    /// <summary>
    /// Example: ranking 2 gives G_icon_no2.
    /// </summary>
    public string M_RankingIconName
    {
        get
        {
            return "G_icon_no" + m_Ranking;
        }
    }

    /// <summary>
    /// Every ranking up to 3 counts, including 0 and negative values.
    /// </summary>
    public bool M_IsFormerThree
    {
        get
        {
            return m_Ranking <= 3;
        }
    }

    public bool M_NoFormerThree
    {
        get
        {
            return !M_IsFormerThree;
        }
    }

    public string M_GroupName
    {
        get
        {
            return m_GroupName;
        }
    }

    public string M_MasterName
    {
        get
        {
            return m_MasterName;
        }
    }

    /// <summary>
    /// Example: 5 members with a maximum of 8 reads "5/8".
    /// </summary>
    public string M_MemberCount
    {
        get
        {
            return m_CurMemberCount + "/" + Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
        }
    }

    /// <summary>
    /// Reads the global SuperGroupData: true only while the local user has no group and this group
    /// is below the member maximum.
    /// </summary>
    public bool M_CanApply
    {
        get
        {
            bool b = !DataShortcut.M_SuperGroupData.HasMyGroup()&& m_CurMemberCount < Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
            return b;
        }
    }

    /// <summary>
    /// True while no application has been made; SetApplied makes it false.
    /// </summary>
    public bool M_Apply
    {
        get { return m_Apply == 0; }
    }

    public string M_ApplyText
    {
        get
        {
            return m_Apply == 0 ? UserMgr.getInstance.languageReader["SUPER_GROUP_JOIN_APPLY"] : UserMgr.getInstance.languageReader["SUPER_GROUP_APPLIED"];
        }
    }

    public void AddGroupInfo(string groupName, int sceneID)
    {
        m_GroupName = groupName;
        SetSceneID(sceneID);
    }

    public void AddMasterIndex(int masterIndex)
    {
        m_MasterIndex = masterIndex;
    }

    public void AddGroupInfo(string groupName,int sceneID, int masterIndex)
    {
        m_GroupName = groupName;
        SetSceneID(sceneID);
        m_MasterIndex = masterIndex;
    }

    /// <summary>
    /// Sets the id directly without clearing members, unlike SetGroupID.
    /// </summary>
    public void AddGroupInfo(int groupID, string groupName, int sceneID, int masterIndex)
    {
        m_GroupID = groupID;
        m_GroupName = groupName;
        m_MasterIndex = masterIndex;
        SetSceneID(sceneID);
    }

    /// <summary>
    /// Every scene assignment raises SUPERGROUP_REFRESH_SCENE, including when the same id is set
    /// again.
    /// </summary>
    private void SetSceneID(int sceneID)
    {
        m_SceneID = sceneID;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REFRESH_SCENE, m_SceneID);
    }

    /// <summary>
    /// Allocates the slot records only while the array is null, giving each record its slot number;
    /// later calls do nothing. The byte counter means the member maximum must stay below 256.
    /// </summary>
    public void AddCurUserCount()
    {
        int maxMemberCount = Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
        if (m_ArrUserInfo == null)
        {
            m_ArrUserInfo = new GroupUserInfo[maxMemberCount];
            for (byte i = 0; i < maxMemberCount; i++)
            {
                m_ArrUserInfo[i] = new GroupUserInfo();
                m_ArrUserInfo[i].InitData(i);
            }
        }
    }

    /// <summary>
    /// A new user index is bound to the record currently at slot, while a known one updates its
    /// existing record wherever that record sits. Needs an allocated array and a slot below its
    /// length. Raises SUPERGROUP_UPDATE_ROLE with the nickname.
    /// </summary>
    public void AddUserInfo(byte slot, string nickName, int userIndex, string position, string appellation, int praiseCount, string strTime)
    {
        GroupUserInfo info = null;
        if (!m_DicUserInfo.ContainsKey(userIndex))
        {
            info = m_ArrUserInfo[slot];
            m_DicUserInfo.Add(userIndex, info);
        }
        else
        {
            info = m_DicUserInfo[userIndex];
        }
        info.UpdateUserInfo(slot, nickName, userIndex, position, appellation, praiseCount, strTime);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, nickName);
    }

    /// <summary>
    /// For a user not in the group, this creates a detached record outside the slot array, so
    /// GetUserInfo returns a record for any selected user. That record then counts in IsFullInfo
    /// and GetSurplusUserCount.
    /// </summary>
    public void SetSelectUserIndex(int selectUserIndex)
    {
        m_SelectUserIndex = selectUserIndex;
        GroupUserInfo info = null;
        if (!m_DicUserInfo.ContainsKey(selectUserIndex))
        {
            info = new GroupUserInfo();
            m_DicUserInfo.Add(selectUserIndex, info);
        }
    }

    public int GetSelectUserIndex()
    {
        return m_SelectUserIndex;
    }

    /// <summary>
    /// Raised for every mapping, including detached records whose nickname may be null.
    /// </summary>
    public void UpdateAllRole()
    {
        foreach (var item in m_DicUserInfo)
        {
            string roleName = item.Value.M_NickName;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, roleName);
        }
    }

    /// <summary>
    /// Always empties the mapping and clears each slot record, even when the id is unchanged. Slot
    /// numbers survive because GroupUserInfo.Clear keeps them.
    /// </summary>
    public void SetGroupID(int groupID)
    {
        if (m_GroupID != groupID)
        {
            m_GroupID = groupID;
        }
        m_DicUserInfo.Clear();
        if (m_ArrUserInfo != null)
        {
            for (int i = 0; i < m_ArrUserInfo.Length; i++)
            {
                m_ArrUserInfo[i].Clear();
            }
        }
    }

    public void SetGroupPraise(int praise)
    {
        m_PraiseValue = praise;
    }

    public int GetGroupPraise()
    {
        return m_PraiseValue;
    }

    public int GetSceneID()
    {
        return m_SceneID;
    }

    public void SetApplied()
    {
        m_Apply = 1;
    }

    /// <summary>
    /// Unknown users are ignored and raise no event. Otherwise the slot record is cleared but stays
    /// in the array, the mapping is dropped, and SUPERGROUP_REMOVE_ROLE carries the freed slot.
    /// </summary>
    public void RemoveUser(int userIndex)
    {
        if (!m_DicUserInfo.ContainsKey(userIndex))
        {
            return;
        }
        byte slot = GetSlot(userIndex);
        if (m_ArrUserInfo[slot] != null)
        {
            m_ArrUserInfo[slot].Clear();
        }
        
        if (m_DicUserInfo.ContainsKey(userIndex))
        {
            m_DicUserInfo.Remove(userIndex);
        }

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REMOVE_ROLE, slot);
    }

    /// <summary>
    /// Throws KeyNotFoundException when the user is not mapped.
    /// </summary>
    public void ChangeAppellation(int userIndex, string appell)
    {
        m_DicUserInfo[userIndex].ChangeAppellation(appell);
    }

    public int GetGroupID()
    {
        return m_GroupID;
    }

    public bool IsMaster()
    {
        return m_MasterIndex == DataShortcut.GetMyDetail().userIndex;
    }

    public int GetMasterIndex()
    {
        return m_MasterIndex;
    }

    public string GetUserName(int userIndex)
    {
        if (m_DicUserInfo.ContainsKey(userIndex))
        {
            return m_DicUserInfo[userIndex].M_NickName;
        }
       return string.Empty;
    }

    public bool IsFullInfo()
    {
        return m_DicUserInfo.Count >= Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount;
    }

    public int GetSurplusUserCount()
    {
        return Singleton<GlobalManager>.instance.M_SuperGroupMemberMaxCount - m_DicUserInfo.Count;
    }

    public bool HasRole()
    {
        return m_DicUserInfo.Count > 0;
    }

    /// <summary>
    /// 255 is the not-found value and lies outside any slot index.
    /// </summary>
    public byte GetSlot(int userIndex)
    {
        if (m_DicUserInfo.ContainsKey(userIndex))
        {
            return m_DicUserInfo[userIndex].GetSlot();
        }
        return 255;
    }

    public void SetApplyDotState(byte applyDotState)
    {
        m_ApplyDotState = applyDotState;
    }

    /// <summary>
    /// State 0 shows the dot; the state is kept through Clear.
    /// </summary>
    public bool ShowApplyDot()
    {
        return m_ApplyDotState == 0;
    }

    /// <summary>
    /// Direct array access with no bounds or null check.
    /// </summary>
    public GroupUserInfo GetUserInfo(int slot)
    {
        return m_ArrUserInfo[slot];
    }

    /// <summary>
    /// Returns null when nothing is selected or the selection was removed.
    /// </summary>
    public GroupUserInfo GetUserInfo()
    {
        if (m_DicUserInfo.ContainsKey(m_SelectUserIndex))
        {
            return m_DicUserInfo[m_SelectUserIndex];
        }
        return null;
    }

    public bool HasSuperGroupFreeTimes()
    {
        if (m_DicUserInfo.ContainsKey(m_SelectUserIndex))
        {
            return m_DicUserInfo[m_SelectUserIndex].HasSuperGroupFreeTimes();
        }
        return false;
    }

    public bool HasSuperGroupSDiamondTimes()
    {
        if (m_DicUserInfo.ContainsKey(m_SelectUserIndex))
        {
            return m_DicUserInfo[m_SelectUserIndex].HasSuperGroupSDiamondTimes();
        }
        return false;
    }

    public bool CanPraise()
    {
        if (m_DicUserInfo.ContainsKey(m_SelectUserIndex))
        {
            return m_DicUserInfo[m_SelectUserIndex].CanPraise();
        }
        return false;
    }

    /// <summary>
    /// Both the current master and userIndex must be mapped. Both slots are read before anything
    /// changes. The old master receives position and the user receives the old master's text, and
    /// the master index moves before the slot swap, which uses the slots read at the start.
    /// </summary>
    public void ExchangePosition(int userIndex,string position)
    {
        byte slot =GetSlot(m_MasterIndex);
        byte changeSlot = GetSlot(userIndex);
        
        string curPosition = m_DicUserInfo[m_MasterIndex].M_Position;
        m_DicUserInfo[m_MasterIndex].ExchangeUserInfo(position);
        m_DicUserInfo[userIndex].ExchangeUserInfo(curPosition);
        AddMasterIndex(userIndex);
        ExChangeUser(slot,changeSlot);
    }

    /// <summary>
    /// Swaps the record references and then renumbers each record with its new slot, so GetSlot
    /// stays correct through the dictionary. For each of the two slots it raises
    /// SUPERGROUP_UPDATE_ROLE with the nickname if the slot is occupied, otherwise
    /// SUPERGROUP_REMOVE_ROLE with the slot number.
    /// </summary>
    public void ExChangeUser(byte curSlot, byte changeSlot)
    {
        GroupUserInfo tempUser = m_ArrUserInfo[curSlot];
        m_ArrUserInfo[curSlot] = m_ArrUserInfo[changeSlot];
        m_ArrUserInfo[curSlot].SetSlot(curSlot);
        m_ArrUserInfo[changeSlot] = tempUser;
        m_ArrUserInfo[changeSlot].SetSlot(changeSlot);
        if (!string.IsNullOrEmpty(m_ArrUserInfo[curSlot].M_NickName))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, m_ArrUserInfo[curSlot].M_NickName);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REMOVE_ROLE, curSlot);
        }
        if (!string.IsNullOrEmpty(m_ArrUserInfo[changeSlot].M_NickName))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_UPDATE_ROLE, m_ArrUserInfo[changeSlot].M_NickName);
        }
        else
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_REMOVE_ROLE, changeSlot);
        }
    }
}

/// <summary>
/// A scene table row: a vector and a motion string for each of slots 0 to 7, plus camera vector and
/// rotation strings, all kept as raw text.
/// </summary>
public class SuperGroupSceneInfo
{
    public byte m_ID = 0;

    public string m_Slot0_Vector;
    public string m_Slot0_Motion;
    public string m_Slot1_Vector;
    public string m_Slot1_Motion;
    public string m_Slot2_Vector;
    public string m_Slot2_Motion;
    public string m_Slot3_Vector;
    public string m_Slot3_Motion;
    public string m_Slot4_Vector;
    public string m_Slot4_Motion;
    public string m_Slot5_Vector;
    public string m_Slot5_Motion;
    public string m_Slot6_Vector;
    public string m_Slot6_Motion;
    public string m_Slot7_Vector;
    public string m_Slot7_Motion;

    public string m_Camera_Vector;
    public string m_Camera_Rotate;
}
