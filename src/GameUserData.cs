/*
 * Keeps the local player's own user, baby and badge details, plus caches of other players' details
 * keyed by nickname and stamped with Time.fixedTime. User details are also indexed by userIndex.
 * Request methods first drop expired entries through CheckDetailsOutOfDate. On a cache hit they
 * raise the matching ack event one frame later; on a miss they send a socket request.
 * GetMyRoleInfo and GetRoleInfoByNickName combine the user, baby and badge parts into a new
 * RoleInfo. Small per-session values sit alongside: ladder state, remaining free praises, gift
 * count and the sign-in fetch flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameUserData : BaseData
{
    /// <summary>
    /// 标记我有没有孩子
    /// </summary>
    bool m_HasBaby = false;

    /// <summary>
    /// IsUserHasBaby returns UNKONW when no entry is cached for the nickname, NO when the entry
    /// holds a null BabyDetail, and YES otherwise.
    /// </summary>
    public enum USER_HAS_BABY_STATE
    {
        UNKONW = 0,         /// 未知
        NO = 1,             /// 没有
        YES = 2             /// 有
    }

    private string m_strUserID;

    /// <summary>
    /// HasLadderGSState counts only the value 1 as open, so 0, 2 or any other byte reads as closed.
    /// </summary>
    private byte m_LadderGSState;//天梯跨服是否开启

    /// <summary>
    /// Holds the number of praises remaining, not the number used, because SetSuperGroupFreePraise
    /// subtracts its argument from the daily allowance.
    /// </summary>
    private int m_SuperGroupFreePraise;

    #region 详情数据（5 allow remove details when timeout reached (and update them with another request when got)）

    private UserDetail m_MyDetail;
    private BabyDetail m_MyBabyDetail;
    private BadgeDetail m_MyBadgeDetail;
    private int m_GetGiftNum;

    /// <summary>用户当前的装备信息</summary>
    private RoleInfo m_UserRoleInfo = new RoleInfo();

    /// <summary>
    /// Each entry pairs the Time.fixedTime at insertion with the detail, and CheckDetailsOutOfDate
    /// compares that stamp with the configured expiry. Re-adding a nickname overwrites the entry
    /// and restarts its clock.
    /// </summary>
    private Dictionary<string/* 昵称 */, KeyValuePair<float/* time */, UserDetail>> dicUserDetails = new Dictionary<string, KeyValuePair<float, UserDetail>>();
    private Dictionary<string/* 昵称 */, KeyValuePair<float/* time */, BabyDetail>> dicBabyDetails = new Dictionary<string, KeyValuePair<float, BabyDetail>>();
    private Dictionary<string/* 昵称 */, KeyValuePair<float/* time */, BadgeDetail>> dicBadgeDetails = new Dictionary<string, KeyValuePair<float, BadgeDetail>>();

    /// <summary>
    /// Second view of the user cache keyed by userIndex. Only AddUserDetail fills it, and only
    /// PurgeUserDetail and Reset empty it.
    /// </summary>
    private Dictionary<int, UserDetail> dicUserIndexDetails = new Dictionary<int, UserDetail>();

    #endregion

    private List<string> m_ToDelList = new List<string>(); //删除队列，以便遍历结束后再删除。

    public GameUserData()
    {

    }

    #region 获取个人信息
    /// <summary>
    /// 获取玩家的用户ID
    /// </summary>
    public string M_UserID
    {
        // Order: the ID from SetUserId if it is non-empty, else the ID inside the detail set by
        // InitMyDetail, else an empty string.
        get
        {
            if (!string.IsNullOrEmpty(m_strUserID))
            {
                return m_strUserID;
            }
            if (m_MyDetail != null)
            {
                return m_MyDetail.strUserId;
            }
            return string.Empty;
        }
    }

    //我有没有孩子
    public bool MyHasBaby()
    {
        // Becomes true once SetBabyDetail stores a non-null detail. GetMyBabyDetail returns a
        // blank object instead, so use this method to tell the two cases apart.
        return m_MyBabyDetail != null;
    }

    /// <summary>
    /// 我的昵称
    /// </summary>
    public string M_MyNickName
    {
        get
        {
            // Reads through M_MyDetail, so before InitMyDetail this returns the name of a fresh
            // UserDetail instead of throwing.
            return M_MyDetail.M_NickName;
        }
    }

    public void SetLadderGSState(byte value)
    {
        m_LadderGSState = value;
    }

    public bool HasLadderGSState()
    {
        return m_LadderGSState == 1;
    }

    public void SetSuperGroupFreePraise(int value)
    {
        // Example: with a daily allowance of 3 and value 1, 2 praises remain and
        // HasSuperGroupFreePraise is true. Value 3 leaves 0 and it turns false. A value above the
        // allowance gives a negative count, which also reads as none.
        m_SuperGroupFreePraise = Singleton<GlobalManager>.instance.M_SuperGroupDayFreeCnt - value;
    }

    public int GetSuperGroupPraiseValue()
    {
        return m_SuperGroupFreePraise;
    }

    public bool HasSuperGroupFreePraise()
    {
        return m_SuperGroupFreePraise > 0;
    }
    #endregion 

    #region 详情.
    /// <summary>
    /// 清空资料.
    /// </summary>
    public void Reset()
    {
        // Empties every cache and the role info and sets the sign-in flag back to true. The
        // player's own details, user ID, ladder state, praise count and gift count are kept.
        m_ToDelList.Clear();

        dicUserDetails.Clear();
        dicUserIndexDetails.Clear();
        dicBabyDetails.Clear();
        dicBadgeDetails.Clear();
        m_UserRoleInfo.Reset();
        m_HasBaby = false;

        m_isGetSignInfoOnce = true;
    }

    /// <summary>
    /// 初始化自己的详细资料
    /// </summary>	
    public void InitMyDetail(UserDetail uDetail)
    {
        // This must run before GetMyRoleInfo, which reads m_MyDetail directly. SetMyFlag makes
        // this instance raise USER_PROPERTY_CHANGE when its currencies or level change.
        m_MyDetail = uDetail;
        m_MyDetail.SetMyFlag();
        m_MyDetail.SetValidFlag(true);
    }

    public void SetUserId(string userID)
    {
        m_strUserID = userID;
    }

    /// <summary>
    /// 加入自己的孩子详情.
    /// </summary>
    public void SetBabyDetail(BabyDetail babyDetail)
    {
        m_MyBabyDetail = babyDetail;
    }

    /// <summary>
    /// 加入自己的星徽信息
    /// </summary>
    public void SeteBadgeDetail(BadgeDetail badgeDetail)
    {
        m_MyBadgeDetail = badgeDetail;
    }
    /// <summary>
    /// 新增星徽详情.
    /// </summary>
    public void AddBadgeDetail(string username, BadgeDetail badgeDetail)
    {
        dicBadgeDetails[username] = new KeyValuePair<float, BadgeDetail>(Time.fixedTime, badgeDetail);
    }

    /// <summary>
    /// 获取当前缓存的星徽数据
    /// </summary>
    public BadgeDetail GetBadgeDetail(string nickname)
    {
        // Returns null for a null or empty nickname and for a miss. Entry age is checked only in
        // the Request methods, not here.
        if (!string.IsNullOrEmpty(nickname))
        {
            if (dicBadgeDetails.ContainsKey(nickname))
            {
                BadgeDetail temp = dicBadgeDetails[nickname].Value;
                return temp;
            }
        }
        return null;
    }

    /// <summary>
    /// 新增用户详情.
    /// </summary>
    public void AddUserDetail(UserDetail userDetail)
    {
        // The key is M_NickName, which comes from the detail's AvatarInfo, so UserDetail.Init must
        // have set the name before the detail is added.
        dicUserDetails[userDetail.M_NickName] = new KeyValuePair<float, UserDetail>(Time.fixedTime, userDetail);
        dicUserIndexDetails[userDetail.userIndex] = userDetail;
    }

    /// <summary>
    /// 获取用户的详细资料.
    /// </summary>
    public UserDetail GetUserDetail(string userName)
    {
        if (!string.IsNullOrEmpty(userName))
        {
            if (dicUserDetails.ContainsKey(userName))
            {
                UserDetail temp = dicUserDetails[userName].Value;
                return temp;
            }
        }

        return null;
    }

    public UserDetail M_MyDetail
    {
        get
        {
            // When no detail is set, each call returns a new blank UserDetail, so changes made to
            // it are not kept.
            if (m_MyDetail == null)
            {
                return new UserDetail();
            }
            return m_MyDetail;
        }
    }

    /// <summary>
    /// 检验昵称为 username 的用户有无孩子
    /// </summary>
    public USER_HAS_BABY_STATE IsUserHasBaby(string username)
    {
        // Unlike GetBabyDetail, this has no empty check, and a null username throws because
        // Dictionary.ContainsKey rejects null keys.
        if (dicBabyDetails.ContainsKey(username))
        {
            return dicBabyDetails[username].Value != null ? USER_HAS_BABY_STATE.YES : USER_HAS_BABY_STATE.NO;
        }

        return USER_HAS_BABY_STATE.UNKONW;
    }

    /// <summary>
    /// 新增孩子的详情.
    /// </summary>
    public void AddBabyDetails(string username, BabyDetail babyDetails, bool isInfinite = false)
    {
        dicBabyDetails[username] = new KeyValuePair<float, BabyDetail>(Time.fixedTime, babyDetails);
    }

    /// <summary>
    /// 获取孩子详情.
    /// </summary>
    public BabyDetail GetBabyDetail(string userName)
    {
        if (!string.IsNullOrEmpty(userName))
        {
            if (dicBabyDetails.ContainsKey(userName))
            {
                BabyDetail temp = dicBabyDetails[userName].Value;

                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// 获取自己孩子详情.
    /// </summary>
    public BabyDetail GetMyBabyDetail()
    {
        if (m_MyBabyDetail != null)
        {
            return m_MyBabyDetail;
        }

        return new BabyDetail();
    }

    /// <summary>
    /// 获取自己的星徽
    /// </summary>
    /// <returns></returns>
    public BadgeDetail GetMyBadgeDetail()
    {
        return m_MyBadgeDetail;
    }

    /// <summary>
    /// 获取自己的角色信息。
    /// </summary>	
    public RoleInfo GetMyRoleInfo(bool isForceShowBaby = false)
    {
        // Passes m_MyDetail rather than M_MyDetail, so InitMyDetail must have run first.
        return GetRoleInfoByDetails(m_MyDetail, m_MyBabyDetail, GetMyBadgeDetail(), isForceShowBaby);
    }

    private RoleInfo GetRoleInfoByDetails(UserDetail curUserDetail, BabyDetail curBabyDetail, BadgeDetail badgeDetail, bool isForceShowBaby = false)
    {
        // Builds a new RoleInfo on each call. The main avatar is always set; curUserDetail must be
        // non-null. The baby is added only if it exists and is forced or shown, and the badge only
        // if it is non-null.
        RoleInfo info = new RoleInfo();

        AvatarInfo userAvatar = new AvatarInfo(curUserDetail.GetAvatarInfo());
        info.InitMainRoleInfo(userAvatar);

        if (curBabyDetail != null)
        {
            if (isForceShowBaby || curBabyDetail.M_IsShow)
            {
                AvatarInfo babyAvatar = new AvatarInfo(curBabyDetail.GetAvatarInfo());
                info.InitBabyInfo(babyAvatar);
            }
        }

        if (badgeDetail != null)
        {
            info.InitBadgeInfo(badgeDetail);
        }

        return info;
    }

    /// <summary>
    /// 下一帧触发事件.
    /// </summary>
    private IEnumerator TriggerEventInNextFrame(GameEvent evt, int param)
    {
        // In a Unity coroutine, yield return 1 waits one frame, so a cached answer reaches
        // listeners after the Request call has returned, as a server reply would.
        yield return 1;
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(evt, new object[] { param });
    }

    /// <summary>
    ///     获取某个玩家的详细资料.
    /// </summary>
    public void RequestUserDetail(string userNickname)
    {
        // Expired entries are pruned first so a stale detail is not taken as a hit. A hit raises
        // the ack event next frame with 0, via a coroutine on GameMainControl. A miss sends the
        // nickname to the server.
        CheckDetailsOutOfDate();
        if (dicUserDetails.ContainsKey(userNickname))
        {
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(TriggerEventInNextFrame(GameEvent.MSG_USERDETAIL_ACK, 0));
            return;
        }
        Singleton<ClientSocket>.instance.SendMessage(700, 9, userNickname);
    }

    /// <summary>
    /// 获取孩子详细信息.
    /// </summary>
    public void RequestBabyDetail(string userNickname)
    {
        CheckDetailsOutOfDate();
        // A cached null baby still counts as a hit here, so no request is sent.
        if (dicBabyDetails.ContainsKey(userNickname))
        {
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(TriggerEventInNextFrame(GameEvent.MSG_BABYAVATARINFO_ACK, 0));
            return;
        }
        Singleton<ClientSocket>.instance.SendMessage(16000, 22, userNickname);
    }

    /// <summary>
    /// 获取星徽详细信息
    /// </summary>
    public void RequestBagdeDetail(string username)
    {
        CheckDetailsOutOfDate();
        if (dicBadgeDetails.ContainsKey(username))
        {
            SingletonBehaviour<GameMainControl>.instance.StartCoroutine(TriggerEventInNextFrame(GameEvent.BADGE_MSG_INUSING_ACK, 0));

            return;
        }
        Singleton<ClientSocket>.instance.SendMessage(15000, 18, username);
    }

    /// <summary>
    /// 检验资料是否过期.
    /// </summary>
    private void CheckDetailsOutOfDate()
    {
        // Keys are gathered first and removed after each loop, because removing from a Dictionary
        // while enumerating it makes the enumerator throw. Example with expiry 60: an entry
        // stamped 100 is kept at 160, since 60 is not greater, and is removed at 161.
        float expireTime = Singleton<GlobalManager>.instance.CacheExpireTime;

        // 检验用户资料.
        m_ToDelList.Clear();
        foreach (KeyValuePair<string, KeyValuePair<float, UserDetail>> pair in dicUserDetails)
        {
            float cachedTime = pair.Value.Key;

            if (Time.fixedTime - cachedTime > expireTime)
            {
                m_ToDelList.Add(pair.Key);
            }
        }

        for (int i = 0; i < m_ToDelList.Count; i++)
        {
            // User entries go through PurgeUserDetail so the userIndex map is cleaned as well;
            // baby and badge entries are removed directly.
            PurgeUserDetail(m_ToDelList[i]);
        }
        m_ToDelList.Clear();

        // 检验孩子资料.
        foreach (KeyValuePair<string, KeyValuePair<float, BabyDetail>> pair in dicBabyDetails)
        {
            float cachedTime = pair.Value.Key;

            if (Time.fixedTime - cachedTime > expireTime)
            {
                m_ToDelList.Add(pair.Key);
            }
        }

        for (int i = 0; i < m_ToDelList.Count; i++)
        {
            dicBabyDetails.Remove(m_ToDelList[i]);
        }
        m_ToDelList.Clear();

        // 检验星徽资料
        foreach (KeyValuePair<string, KeyValuePair<float, BadgeDetail>> pair in dicBadgeDetails)
        {
            float cachedTime = pair.Value.Key;

            if (Time.fixedTime - cachedTime > expireTime)
            {
                m_ToDelList.Add(pair.Key);
            }
        }

        for (int i = 0; i < m_ToDelList.Count; i++)
        {
            dicBadgeDetails.Remove(m_ToDelList[i]);
        }
        m_ToDelList.Clear();
    }

    /// <summary>
    /// 获取已缓存的角色外形.
    /// </summary>
    public RoleInfo GetRoleInfoByNickName(string nickName)
    {
        // Returns null without a cached user detail. The baby and badge are optional, and a hidden
        // baby is left out because isForceShowBaby stays false.
        UserDetail userDetail = GetUserDetail(nickName);

        if (userDetail == null)
        {
            return null;
        }

        BabyDetail babyDetail = GetBabyDetail(nickName);

        BadgeDetail badgeDetail = GetBadgeDetail(nickName);

        return GetRoleInfoByDetails(userDetail, babyDetail, badgeDetail);
    }

    /// <summary>
    /// 从缓存中移除用户资料.
    /// </summary>
    /// <param name="nick"></param>
    public void PurgeUserDetail(string nick)
    {
        if (dicUserDetails.ContainsKey(nick))
        {
            // The index is read from the cached detail before removal so that the matching
            // dicUserIndexDetails entry goes too.
            int userIndex = dicUserDetails[nick].Value.userIndex;

            dicUserIndexDetails.Remove(userIndex);

            dicUserDetails.Remove(nick);
        }
    }

    public void PurgeBabyDetail(string nick)
    {
        if (dicBabyDetails.ContainsKey(nick))
        {
            dicBabyDetails.Remove(nick);
        }
    }

    public void PurgeBadgeDetail(string nick)
    {
        if (dicBadgeDetails.ContainsKey(nick))
        {
            dicBadgeDetails.Remove(nick);
        }
    }
    #endregion

    #region 每日登陆有礼
    /// <summary>
    /// ReSetIsGetSignInfoOnce clears this flag and Reset sets it to true again.
    /// </summary>
    private bool m_isGetSignInfoOnce = true;     //第一次需要拉取信息保证能弹出每日登陆有礼界面

    public bool M_isGetSignInfoOnce
    {
        get
        {
            return m_isGetSignInfoOnce;
        }
    }

    /// <summary>
    /// 重置第一次拉取信息标志
    /// </summary>
    public void ReSetIsGetSignInfoOnce()
    {
        m_isGetSignInfoOnce = false;
    }
    #endregion

    #region 领取未领取的物品数量

    public int M_GetGiftNum
    {
        get
        {
            return m_GetGiftNum;
        }
    }

    public void SetGetGiftNum(int num)
    {
        m_GetGiftNum = num;
    }
    #endregion

    public UserDetail GetUserDetailByUserIndex(int userIndex)
    {
        // Looks only in the index map filled by AddUserDetail; entry age is not checked.
        if (dicUserIndexDetails.ContainsKey(userIndex))
        {
            return dicUserIndexDetails[userIndex];
        }
        return null;
    }
}
