/*
 * Caches leaderboard pages received from the server and serves them to the ranking UI.
 * StateRankData keeps one StateRankDataCollection for each combination of total or weekly sort,
 * full list or the player's own row, and list type; most of its methods act on the collection
 * picked by the current list type. Each collection holds RankInfo rows in arrival order and tracks
 * the highest page loaded and the server refresh stamp. A collection drops its contents when that
 * stamp changes or when its data is older than SendLimit seconds. A separate map holds first-place
 * names per list type, and the class also remembers which row is selected.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class StateRankData : BaseData {

    /// <summary>
    /// Number of seconds a collection's contents are kept. HasCurPage clears the collection once
    /// Time.time has moved further than this past the stored local refresh time.
    /// </summary>
    public const int SendLimit = 600;

    #region 排行榜人物排序类型
    /// <summary>
    /// Second key level of m_RankDic. All holds the paged list. Self holds at most one row for the
    /// local player, because ShowSelfData clears it before adding.
    /// </summary>
    private enum ManType {
        All,                    /// 所有人
        Self,                   /// 自己
    }
    #endregion

    #region 排行榜排列查询类型
    public enum RankSort {
        Total,					/// 总榜
        Week,                   /// 周榜
    }

    public RankSort CurRanakSort = RankSort.Total;
    #endregion

    #region 排行榜排行类型
    public enum RankListType {
       LV,          /// 等级
       Charm,      /// 魅力
       Couple,     /// 情侣
       SongStar,    /// 歌星
       Consumption, /// 消费
       Wedding,     /// 婚戒
       Speak,       /// 宣言
       Family,      /// 家族
       SuperTeam,   /// 超级战队
       Star,        /// 明星
    }
    #endregion
    /// <summary>
    /// Chooses which leaf collection most methods read and write. Handlers set it before filling a
    /// list, so it must be set before AddRankData, SetPage and the other current-type calls.
    /// </summary>
    RankListType curRankType;

    #region 四种集合
    /// <summary>
    /// Three-level map from sort to ManType to list type. The constructor fills every level, so a
    /// lookup by any enum value finds a collection.
    /// </summary>
    Dictionary<RankSort, Dictionary<ManType, Dictionary<RankListType, StateRankDataCollection>>> m_RankDic = new Dictionary<RankSort, Dictionary<ManType, Dictionary<RankListType, StateRankDataCollection>>>();

    #endregion

    /// <summary>
    /// First-place names per list type. Each list holds one name, or two when a second non-empty
    /// name was given.
    /// </summary>
    Dictionary<RankListType, List<string>> m_allFirstName = new Dictionary<RankListType, List<string>>();
    /// <summary>
    /// Index in the All list of the last selected row, or -1 before anything is selected. Neither
    /// Reset nor ClearData resets it.
    /// </summary>
    int lastSelectIndex = -1;
    /// <summary>
    /// Page that the chained requests in CheckIsContinueReq should reach. A value of -1 means no
    /// further pages are requested automatically.
    /// </summary>
    int targetPage = -1;

    /// <summary>
    /// Builds every collection up front: 2 sorts × 2 ManType values × 10 list types gives 40
    /// StateRankDataCollection instances.
    /// </summary>
    public StateRankData() {
        /// 实例化数据
        foreach (RankSort sort in Enum.GetValues(typeof(RankSort))) {
            m_RankDic.Add(sort, new Dictionary<ManType, Dictionary<RankListType, StateRankDataCollection>>());
            foreach (ManType person in Enum.GetValues(typeof(ManType))) {
                m_RankDic[sort].Add(person, new Dictionary<RankListType, StateRankDataCollection>());
                foreach (RankListType type in Enum.GetValues(typeof(RankListType))) {
                    m_RankDic[sort][person].Add(type, new StateRankDataCollection());
                }
            }
        }
    }

    Dictionary<RankListType, StateRankDataCollection> GetRankDataCollection(RankSort _rankSort){
        return m_RankDic[_rankSort][ManType.All];
    }

    Dictionary<RankListType, StateRankDataCollection> GetSelfDataCollection(RankSort _rankSort) {
        return m_RankDic[_rankSort][ManType.Self];
    }

    public RankListType CurRankType {
        get { return curRankType; }
        set { curRankType = value; }
    }

    public int TargetPage{
		get{return targetPage;}
		set{targetPage = value;}
	}

	public void ClearFirstName(){
		m_allFirstName.Clear();
	}

	/// <summary>
	/// Replaces, rather than appends to, the names already stored for rankType. Calling it twice
	/// for the same type keeps only the latest call's names.
	/// </summary>
	public void AddFirstName(RankListType rankType, string name1, string name2 = ""){
		List<string> _lstr;
		if(!m_allFirstName.ContainsKey(rankType)){
			_lstr = new List<string>();
			m_allFirstName.Add(rankType, _lstr);
		}else{
			_lstr = m_allFirstName[rankType];
			_lstr.Clear();
		}

		_lstr.Add(name1);

		if(!string.IsNullOrEmpty(name2)){
			_lstr.Add(name2);
		}
	}

	public bool HasFirstName(){
		return m_allFirstName.Count > 0;
	}

	/// <summary>
	/// Passes each list type as its int value, with the first name and either the second name or an
	/// empty string. The first element always exists because AddFirstName adds name1
	/// unconditionally.
	/// </summary>
	public void ForeachFirstName(Action<int, string, string> action){
		foreach(KeyValuePair<RankListType, List<string>> item in m_allFirstName){
			action((int)item.Key, item.Value[0], item.Value.Count > 1 ? item.Value[1] : string.Empty);
		}
	}

    public StateRankDataCollection GetSelfDataCollection(RankSort _rankSort, RankListType _type) {
        return GetSelfDataCollection(_rankSort)[_type] as StateRankDataCollection;
    }

    public StateRankDataCollection GetStateRankDataCollection(RankSort _rankSort, RankListType _type) {
        return GetRankDataCollection(_rankSort)[_type] as StateRankDataCollection;
    }

    public void Reset() {
        ClearData(RankSort.Total);
        ClearData(RankSort.Week);
    }

    /// <summary>
    /// Forwards to the current list type's collection. The collection returns false for a page
    /// lower than the one already loaded; otherwise it records curPage and maxPage.
    /// </summary>
    public bool SetPage(int curPage, int maxPage, RankSort _rankSort) {
        return (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).SetPage(curPage, maxPage);
    }

    /// <summary>
    /// True when the page is at or below the highest page loaded. The collection may first clear
    /// itself because its data is older than SendLimit seconds, which makes this false.
    /// </summary>
    public bool HasCurPage(RankSort _rankSort, int curPage) {
        return (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).HasCurPage(curPage);
    }

    /// <summary>
    /// Converts the numeric value to its decimal string and defers to the string overload.
    /// </summary>
    public void AddRankData(RankSort _rankSort, byte nVip, byte nMember, int nValue, string nPlayer, string nPlayer2 = "", string nValue2 = "", string nValue3 = "", string nId = "", bool isShow = false) {
        AddRankData(_rankSort, nVip, nMember, nValue.ToString(), nPlayer, nPlayer2, nValue2, nValue3, nId, isShow);
    }

    public void AddRankData(RankSort _rankSort, byte nVip, byte nMember, string nValue, string nPlayer, string nPlayer2 = "", string nValue2 = "", string nValue3 = "", string nId = "", bool isShow = false) {
        RankInfo rankInfo = new RankInfo();
        // The rank shown is the list's current length plus one, so rows are numbered in the order
        // they are added: with 20 rows stored, the next becomes rank 21. Pages must therefore
        // arrive in order, onto a list that was cleared before the first page.
        rankInfo.AddRankInfo((GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).count + 1, nVip, nMember, nValue, nPlayer, nPlayer2, nValue2, nValue3, nId, isShow);
        (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).AddInformation(rankInfo);
    }

    /// <summary>
    /// Replaces the player's own row. A negative rankLv leaves the Self collection untouched.
    /// Otherwise the collection is cleared and a single row is added with rank rankLv + 1, so a
    /// server value of 0 displays as rank 1.
    /// </summary>
    public void ShowSelfData(RankSort _rankSort, int rankLv, int vip, int member, string value, string nick, string nick2, string value2, string value3, string nid, bool isShow = false) {
        if (rankLv < 0) {
            return;
        }

        RankInfo info = new RankInfo();
        UserDetail userInfo = DataShortcut.GetMyDatail();
        (GetSelfDataCollection(_rankSort)[curRankType] as StateRankDataCollection).Clear();
        info.AddRankInfo(rankLv + 1, vip, member, value, nick, nick2, value2, value3, nid, isShow);
        (GetSelfDataCollection(_rankSort)[curRankType] as StateRankDataCollection).AddInformation(info);
    }

    /// <summary>
    /// Fills name, couple name, id, VIP and membership from the local player's UserDetail; only the
    /// rank and the displayed value come from the caller.
    /// </summary>
    public void ShowSelfData(StateRankData.RankSort _rankSort, int rankLv, string value) {
        UserDetail userInfo = DataShortcut.GetMyDatail();
        ShowSelfData(_rankSort, rankLv, userInfo.M_VIPLevel, userInfo.M_Membership, value, userInfo.M_NickName, userInfo.coupleName, string.Empty, string.Empty, userInfo.strUserId);
    }

    public void SetRefreshTime(RankSort _rankSort, int refreshTime) {
        (GetRankDataCollection(_rankSort)[CurRankType] as StateRankDataCollection).SetRefreshTime(refreshTime);
    }

    /// <summary>
    /// If the server refresh stamp differs from the stored one, both lists of the current type are
    /// emptied and page 0 is requested again through del. curPage is kept as TargetPage, so later
    /// pages are fetched again up to it, and returning true tells the caller to drop the received
    /// page. On the first check the collection adopts the stamp, so this returns false.
    /// </summary>
    public bool CheckLstNeedRefresh(RankSort _rankSort, int refreshTime, int curPage, Action<int> del) {
        if ((GetRankDataCollection(_rankSort)[CurRankType] as StateRankDataCollection).CheckServiceRefreshTime(refreshTime)) {
			TargetPage = curPage;
            ClearData(_rankSort, curRankType);
            // Must follow ClearData, because Clear resets the stored stamp to 0 and the next check
            // would then just adopt whatever stamp arrives.
            SetRefreshTime(_rankSort, refreshTime);
            del(0);
            return true;
        }
        return false;
    }

    public int GetRankInfoCount(RankSort _rankSort) {
        return (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).count;
    }

    /// <summary>
    /// Clears both the paged list and the player's own row for one sort and list type.
    /// </summary>
    public void ClearData(RankSort _rankSort, RankListType _type) {
        (GetRankDataCollection(_rankSort)[_type] as StateRankDataCollection).Clear();
        (GetSelfDataCollection(_rankSort)[_type] as StateRankDataCollection).Clear();
    }

    public void ClearSuperTeamData() {
        ClearData(RankSort.Week, RankListType.SuperTeam);
        ClearData(RankSort.Total, RankListType.SuperTeam);
    }

    /// <summary>
    /// Iterating Keys is fine here because ClearData only empties collections and never adds or
    /// removes dictionary entries.
    /// </summary>
    public void ClearData(RankSort _rankSort) {
        foreach (RankListType type in GetRankDataCollection(_rankSort).Keys) {
            ClearData(_rankSort, type);
        }
    }

    public void AcceptChange(RankSort _rankSort) {
        (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).AcceptChanges();
    }

    public void SelfAcceptChange(RankSort _rankSort) {
        (GetSelfDataCollection(_rankSort)[curRankType] as StateRankDataCollection).AcceptChanges();
    }

    public bool CanQueryNextPage(RankSort _rankSort, int index) {
        return (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).CanQueryNextPage(index);
    }

    public int GetCurPage(RankSort _rankSort) {
        return (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).GetCurPage();
    }

    public RankInfo GetRankInfoByIndex(RankSort _rankSort, int index) {
		return (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).GetDataValueAt(index);
    }

    public RankInfo GetSelfRankInfoByIndex(RankSort _rankSort, int index) {
		return (GetSelfDataCollection(_rankSort)[curRankType] as StateRankDataCollection).GetDataValueAt(index);
    }

    /// <summary>
    /// Deselects the previously selected row, if there is one. The null check covers an index
    /// beyond a list that has since been cleared or shortened, since GetDataValueAt returns null
    /// past the end. The own row is deselected too, because lastSelectIndex does not record which
    /// list held the selection.
    /// </summary>
    public void SetLastSelectFalse(RankSort _rankSort) {
        if (lastSelectIndex != -1) {
            RankInfo rankInfo = GetRankInfoByIndex(_rankSort, lastSelectIndex);
            if (rankInfo != null) {
                rankInfo.SetSelect(false);
            }
            SetSelfSelect(_rankSort, false);
        }
    }

    /// <summary>
    /// Acts only when an own row exists.
    /// </summary>
    public void SetSelfSelect(RankSort _rankSort, bool isSelect) {
        if ((GetSelfDataCollection(_rankSort)[curRankType] as StateRankDataCollection).count > 0) {
			(GetSelfDataCollection(_rankSort)[curRankType] as StateRankDataCollection).GetDataValueAt(0).SetSelect(isSelect);
        }
    }

    /// <summary>
    /// Clears the previous selection before marking the new one, so selections made through this
    /// method leave one row selected. When isSelf is false, index must refer to an existing row of
    /// the current list. The index is stored even for the own row, and AcceptChanges runs on both
    /// collections because the old and new selection may sit in different lists.
    /// </summary>
    public void SetSelect(RankSort _rankSort, int index, bool isSelf) {
        SetLastSelectFalse(_rankSort);
        if (isSelf){
            SetSelfSelect(_rankSort, true);
        }else{
            GetRankInfoByIndex(_rankSort, index).SetSelect(true);
        }
        lastSelectIndex = index;

        (GetRankDataCollection(_rankSort)[curRankType] as StateRankDataCollection).AcceptChanges();
        (GetSelfDataCollection(_rankSort)[curRankType] as StateRankDataCollection).AcceptChanges();
    }
}

/// <summary>
/// One leaderboard row. The M_ properties turn the stored rank, VIP and membership values into
/// display strings and icon names.
/// </summary>
public class RankInfo {
    public RankInfo() {
    }

    /// <summary>
    /// Overwrites every field; nTop is the 1-based rank supplied by StateRankData.
    /// </summary>
    public void AddRankInfo(int nTop, int nVip, int nMember, string nValue, string nPlayer, string nPlayer2 = "", string nValue2 = "", string nValue3 = "", string nId = "", bool nIsShow = false) {
        m_top = nTop;
        m_id = nId;
        m_member = nMember;
        m_playerName = nPlayer;
        m_playerName2 = nPlayer2;
        m_value = nValue;
        m_value2 = nValue2;
        m_value3 = nValue3;
        m_isShow = nIsShow;
        m_vip = nVip;
    }

    public void SetSelect(bool isSelect) {
        m_isSelect = isSelect;
    }

    string m_id;
    /// <summary>
    /// Ranks 1 to 3 each get their own icon. Any other rank, including the unset -1, gets the
    /// default icon.
    /// </summary>
    public string M_Top_Icon {
        get {
            string topIcon = "G_dengjidi";
            if (m_top == 1) {
                topIcon = "G_icon_no1";
            }else if (m_top == 2) {
                topIcon = "G_icon_no2";
            }else if (m_top == 3) {
                topIcon = "G_icon_no3";
            }
            return topIcon;
        }
    }

    /// <summary>
    /// Also true for the unset rank -1 and for 0. M_No_Top3 is its exact complement for every int.
    /// </summary>
    public bool M_Is_Top3 {
        get {
            return m_top < 4;
        }
    }

    public bool M_No_Top3 {
        get{
            return m_top > 3;
        }
    }

    /// <summary>
    /// Rank 1 gets one bar, ranks 2 and 3 share another, and every other rank gets an empty string.
    /// </summary>
    public string M_Di_Icon {
        get {
            string diIcon = string.Empty;
            if (m_top == 1) {
                diIcon = "Huangtiao";
            } else if (m_top == 2 || m_top == 3) {
                diIcon = "Hongsetiao";
            }
            return diIcon;
        }
    }

    /// <summary>
    /// Empty for ranks below 4, which show an icon instead. Rank 12 returns "12".
    /// </summary>
    public string M_Top {
        get {
            if (m_top < 4) {
                return string.Empty;
            } else {
                return m_top.ToString();
            }
        }
    }

    string m_playerName2;
    public string M_PlayerName {
        get { 
            return m_playerName;
        }
    }

    public string M_PlayerName2{
        get{
            return m_playerName2;
        }
    }

    /// <summary>
    /// Appends the level to a fixed prefix, so level 3 gives "vipnew3". M_Member does the same with
    /// "vip".
    /// </summary>
    public string M_Vip {
        get { return "vipnew" + m_vip; }
    }

    public string M_Member {
        get { return "vip" + m_member; }
    }

    public string M_Value{
        get{
            return m_value;
        }
    }

    public string M_Value2 {
        get { return m_value2; }
    }

    public string M_Value3 {
        get { return m_value3;}
        set { m_value3 = value;}
    }

    public bool M_IsShow {
        get { return m_isShow; }
    }

    /// <summary>
    /// M_CanApply needs m_value3 to equal "0" and M_AlreadyApply needs "1", both only while
    /// M_IsShow is true. Any other m_value3 makes both false.
    /// </summary>
    public bool M_CanApply {
        get { return m_value3 == "0" && m_isShow; }
    }

    public bool M_AlreadyApply {
        get { return m_value3 == "1" && m_isShow; }
    }

    public bool M_IsSelect {
        get { return m_isSelect; }
    }

    public string M_id {
        get { return m_id; }
    }

    bool m_isShow;

    bool m_isSelect;

    /// <summary>
    /// Stays -1 until AddRankInfo sets a rank.
    /// </summary>
    int m_top = -1;
    string m_playerName = string.Empty;
    string m_value;
    string m_value2;
    string m_value3;
    int m_vip;
    int m_member;
}
/// <summary>
/// Paged list of RankInfo rows for one leaderboard slot. Its page bookkeeping and refresh stamps
/// decide when its contents are reused or discarded.
/// </summary>
public class StateRankDataCollection : DataCollection<RankInfo> {
    public StateRankDataCollection() {
        // Page size is read from the global settings at construction and is used only by
        // CanQueryNextPage.
        m_perCnt = Singleton<GlobalManager>.instance.M_SuperGroupPraiseRankPerPageCount;
    }

    List<RankInfo> ranklist = new List<RankInfo>();
    /// <summary>
    /// -1 means no page is loaded yet, so HasCurPage(0) is false until SetPage records a page.
    /// </summary>
    int m_curPage = -1;
    int m_maxPage = 0;
    int m_perCnt = 0;

    /// <summary>
    /// Server stamp of the data held, with 0 meaning none is recorded. m_localRefreshTime is
    /// Time.time, in whole seconds, at the moment that stamp was stored.
    /// </summary>
    int m_lastServiceRefreshTime = 0;
    int m_localRefreshTime = 0;

    public void SetRefreshTime(int serviceTime) {
        m_lastServiceRefreshTime = serviceTime;
        m_localRefreshTime = (int)Time.time;
    }

    /// <summary>
    /// A stored stamp of 0 is first replaced by refreshTime, so the first check after construction
    /// or Clear returns false. After that, any different stamp returns true.
    /// </summary>
    public bool CheckServiceRefreshTime(int refreshTime) {
        if (m_lastServiceRefreshTime == 0) {
            this.SetRefreshTime(refreshTime);
        }
        return m_lastServiceRefreshTime != refreshTime;
    }

    public bool HasCurPage(int page) {
        // After Clear the local time is 0. Once the game has run longer than SendLimit seconds,
        // each call clears again until SetRefreshTime stores a new time.
        if (Time.time - m_localRefreshTime > StateRankData.SendLimit) {
            Clear();
        }
        return page <= m_curPage;
    }

    public int GetCurPage() {
        return m_curPage;
    }

    /// <summary>
    /// An equal page is accepted and recorded again; only a lower page is refused.
    /// </summary>
    public bool SetPage(int curPage, int maxPage) {
        if (curPage < m_curPage) {
            return false;
        }
        m_curPage = curPage;
        m_maxPage = maxPage;
        return true;
    }

    /// <summary>
    /// True once the index passes the middle of the current page while pages remain. With 20 rows
    /// per page and curPage 1, the threshold is 1×20 + 10 = 30, so index 31 returns true while
    /// curPage is below m_maxPage.
    /// </summary>
    public bool CanQueryNextPage(int index) {
        return m_curPage < m_maxPage && index > m_curPage * m_perCnt + (int)(m_perCnt * 0.5f);
    }

    public void AddInformation(RankInfo rankInfo) {
        ranklist.Add(rankInfo);
    }

    /// <summary>
    /// Also resets the page and refresh bookkeeping, which the next response then sets up again.
    /// </summary>
    public void Clear() {
        ranklist.Clear();
        m_curPage = -1;
        m_maxPage = 0;
        m_lastServiceRefreshTime = 0;
        m_localRefreshTime = 0;
    }

    public override int count{
        get{
            return ranklist.Count;
        }
    }

    /// <summary>
    /// Returns null for an index at or beyond the end instead of throwing.
    /// </summary>
    public override RankInfo GetDataValueAt (int index){
        return index < ranklist.Count ? ranklist[index] : null;
    }
}
