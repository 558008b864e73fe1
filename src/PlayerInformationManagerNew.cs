/*
 * Keeps a nickname-keyed cache of player records, plus per-category nickname lists that include
 * friend applications, family members and recommendations. Records carry VIP levels, a head-icon
 * stamp, location, distance, cityname, xingzuo and couple. Request methods clear a category and
 * send a message through ClientSocket. The matching reply methods read the Message field by field,
 * pick one of three private add methods by wire layout, and append nicknames to the category list.
 * The public playerType field sets which category PlayerCount counts and whether
 * friend-application replies are stored at all. The friend reply asks for its own next page, while
 * the user-list reply returns true once page 0 has arrived.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家信息管理。
/// </summary>
public class PlayerInformationManagerNew : Singleton<PlayerInformationManagerNew>, ICollectionSingleton
{
    /// <summary>
    /// Each value is cast to byte and used as a key of _typeInformations. All has no stored list
    /// and is answered from _playerInformations.
    /// </summary>
    public enum PlayerType : byte
    {
        Friend = 0,
        Near,
        All,
        Room,
        Recently,
        FriendAdd,
        Family,
        Recommend,
        Close
    }

    public enum State : byte
    {
        Offline = 0,
        Online
    }

    /// <summary>
    /// 玩家信息。
    /// </summary>
    public class PlayerInformation
    {
        public string nickname = string.Empty;
        public byte sex;
        public byte byVIP = 0;
        public byte byVIPNew = 0;
        public ushort level;
        public State state = State.Online;
        public bool panelActivity = false;
        public string m_strHeadTime = string.Empty;
        public string cityname = "上海上海";
        public string xingzuo = string.Empty;
        public int userindex = 0;
        public float latitude = 0;
        public float longitude = 0;
        public float distance = 0;
        public byte couple = 0;
        /// <summary>
        /// Leaves byVIPNew, state, location, distance and the head stamp at their initial values.
        /// cityname and xingzuo are always overwritten with the arguments, so leaving out _cityname
        /// stores an empty city instead of the field's initial text. The parameterless constructor
        /// keeps every initializer.
        /// </summary>
        public PlayerInformation(string _nickname, byte _sex, byte _byVIP, ushort _level, int userindex = 0,
                                 string _cityname = "", string _xingzuo = "",byte _couple=0)
        {
            nickname = _nickname;
            sex = _sex;
            byVIP = _byVIP;
            level = _level;
            this.userindex = userindex;
            cityname = _cityname;
            xingzuo = _xingzuo;
            couple = _couple;
        }

        public PlayerInformation()
        {

        }

        public string strHeadTime
        {
            get { return m_strHeadTime; }

            // Null or empty values are ignored, so an existing stamp is never wiped. Each accepted
            // value starts iconSpriteInit.onlyDown with the current userindex, so userindex needs
            // to be set before this property.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    m_strHeadTime = value;
                    iconSpriteInit.onlyDown(m_strHeadTime, userindex);
                }
            }
        }

        /// <summary>
        /// 玩家性别。
        /// </summary>
        public Gender gender
        {
            get { return (Gender)sex; }
        }

        public string nicknameColor
        {
            get
            {
                return nickname;
            }
        }

        /// <summary>
        /// 玩家性别图标名。
        /// </summary>
        public string SexSprite
        {
            get
            {
                if (sex == 0) return "feman";
                else if (sex == 1) return "man";
                else return "love";
            }
        }

        /// <summary>
        /// 玩家性别名。
        /// </summary>
        public string SexName
        {
            // The text comes from the language table: sex 0 uses the first key, 1 the second, and
            // any other value the third.
            get
            {
                if (sex == 0) return UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_SEX_NAME1];
                else if (sex == 1) return UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_SEX_NAME2];
                else return UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_SEX_NAME3];
            }
        }

        /// <summary>
        /// 玩家性别图标名。
        /// </summary>
        public string SexSpriteInfo
        {
            get
            {
                if (sex == 0) return "femanInfo";
                else if (sex == 1) return "manInfo";
                else return "love";
            }
        }

        /// <summary>
        /// 玩家性别名。
        /// </summary>
        public string SexNameInfo
        {
            get
            {
                if (sex == 0) return UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_SEX1];
                else if (sex == 1) return UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_SEX2];
                else return UserMgr.getInstance.languageReader[LanguageKey.PLAYER_INFO_SEX3];
            }
        }

        public string LV
        {
            get
            {
                // A nonzero distance is shown in place of the level.
                if (distance != 0)
                {
                    if (distance == -1)
                    {
                        // A distance of exactly -1 shows the error text from the language table.
                        return UserMgr.getInstance.languageReader[LanguageKey.SOCIAL_INFO_DISTANCE_ERROR1];
                    }
                    else if (Mathf.Abs(distance) < 0.1f)
                    {
                        // The value is written back into distance, so later reads also see 0.1.
                        // For example, a distance of 0.05 shows "0.1km".
                        distance = 0.100000f;
                        return distance + "km";
                    }
                    else
                    {
                        // Shown to one decimal place: 2.34 becomes "2.3km", and -2.34 also becomes
                        // "2.3km" because of Mathf.Abs.
                        return (Mathf.Abs(distance)).ToString("f1") + "km";
                    }
                }
                else
                {
                    // With no distance, a level of 0 shows "0km" and any other level shows, for
                    // example, "LV.5".
                    if (level == 0)
                        return distance + "km";
                    else
                        return "LV." + level;

                }
            }

        }

        /// <summary>
        /// vip图标名。
        /// </summary>
        public string VIPLevel
        {
            get
            {
				// For example, a byVIP of 3 gives "vip3".
				return "vip" + byVIP;
            }
        }

        /// <summary>
        /// 新VIP图标名。
        /// </summary>
        public string VIPLevelNew
        {
            get
            {
                return "vipnew" + byVIPNew;
            }
        }

        /// <summary>
        /// 红边。
        /// </summary>
        public string ListBack
        {
            get
            {
                // isListBack is indexed by byVIP, so byVIP has to be within that array. The add
                // methods in this class store any value above 4 as 0. Online players get vip0 or
                // vip1, and offline players get the gray variant of the same choice.
                if (state == State.Online)
                {
                    if (Singleton<VIPManager>.instance.isListBack[byVIP])
                        return "vip1";
                    return "vip0";
                }
                else
                {
                    if (Singleton<VIPManager>.instance.isListBack[byVIP])
                        return "vip1gray";
                    return "vip0gray";
                }
            }
        }
    }

    /// <summary>
    /// Sets which category PlayerCount reports. XG_FRIEND_APPLY_LIST_ACK stores entries only while
    /// this is FriendAdd.
    /// </summary>
    public PlayerType playerType = PlayerType.All;

    [HideInInspector]
    public int majorProtocol = 700;

    /// <summary>
    /// 玩家列表。
    /// </summary>
    public Dictionary<string, PlayerInformation> _playerInformations = new Dictionary<string, PlayerInformation>();

    /// <summary>
    /// 按类型归档的玩家列表。
    /// </summary>
    private Dictionary<byte, List<string>> _typeInformations = new Dictionary<byte, List<string>>();

    /// <summary>
    /// 返回某类型玩家数量。
    /// </summary>
    public int PlayerCount {
        // Goes through the byte indexer. For All it counts a fresh copy of the record keys, and a
        // category that was never created counts as 0.
        get {  return this[(byte)playerType] == null ? 0 : this[(byte)playerType].Count; }
    }

    private GameObject _parent;
    public GameObject parent {
        get {return _parent;}
        set {_parent = value;}
    }

    /// <summary>
    /// 玩家信息。
    /// </summary>
    public PlayerInformation this[string nickname]
    {
        // Returns null instead of throwing when the nickname has no record.
        get { return _playerInformations.ContainsKey(nickname) ? _playerInformations[nickname] : null; }
    }

    /// <summary>
    /// 某类型玩家。
    /// </summary>
    public List<string> this[byte type]
    {
        get
        {
            if (type == (byte)PlayerType.All)
            {
                // Builds a new list on each call, so edits to the result do not reach the cache.
                return new List<string>(_playerInformations.Keys);
            }

            // Other categories return the stored list itself, or null if it was never created.
            return _typeInformations.ContainsKey(type) ?
                _typeInformations[type] : null;
        }
    }

    /// <summary>
    /// 某类型玩家。
    /// </summary>
    public List<string> this[PlayerType playerType]
    {
        get { return this[(byte)playerType]; }
    }

    /// <summary>
    /// 附近玩家。
    /// </summary>
    public List<string> closePlayers
    {
        get
        {
            // The empty list returned when Close is missing is not stored, so adding to it has no
            // effect on the manager.
            return _typeInformations.ContainsKey((byte)PlayerType.Close) ?
                _typeInformations[(byte)PlayerType.Close] : new List<string>();
        }
    }

    /// <summary>
    /// 添加玩家信息。
    /// </summary>
    public void AddPlayerInformation(PlayerType playerType, string nickname)
    {
        // A name already in the list is ignored.
        if (_typeInformations.ContainsKey((byte)playerType) && _typeInformations[(byte)playerType].Contains(nickname))
        {
            return;
        }

        if (_typeInformations.ContainsKey((byte)playerType) == false)
        {
            _typeInformations[(byte)playerType] = new List<string>();
        }
        else if ((playerType == PlayerType.Recently && _typeInformations[(byte)playerType].Count == 25) ||
                (playerType == PlayerType.Close && _typeInformations[(byte)playerType].Count == 6))
        {
            // Recently keeps at most 25 names and Close at most 6, dropping the oldest at index 0
            // when full. For example, a full Recently list gets a new name at the end and loses
            // its first one.
            _typeInformations[(byte)playerType].RemoveAt(0);
        }
        _typeInformations[(byte)playerType].Add(nickname);
    }

    /// <summary>
    /// 添加玩家信息。
    /// </summary>
    private void AddPlayerInformationRecommend(string nickname, byte sex, int byVIP, int byVIPNew,
                                                        float latitude, float longitude,
                                                        State state = State.Online, int userindex = 0, string strHeadTime = null,
                                                        string cityname = "", string xingzuo = "", byte couple = 0)
    {
        // A byVIP above 4 is stored as 0, so ListBack and VIPLevel see only 0–4 from this path.
        if (byVIP > 4)
            byVIP = 0;

        if (_playerInformations.ContainsKey(nickname) == false)
            _playerInformations[nickname] = new PlayerInformation();

        _playerInformations[nickname].nickname = nickname;
        _playerInformations[nickname].sex = sex;
        // Recommendation entries have no level, so level is set to 0. LV then shows the distance,
        // or "0km" when the distance is 0.
        _playerInformations[nickname].level = (ushort)(0);
        _playerInformations[nickname].state = state;
        _playerInformations[nickname].byVIP = (byte)byVIP;
        _playerInformations[nickname].byVIPNew = (byte)byVIPNew;
        _playerInformations[nickname].userindex = userindex;
        _playerInformations[nickname].latitude = latitude;
        _playerInformations[nickname].longitude = longitude;
        _playerInformations[nickname].cityname = cityname;
        _playerInformations[nickname].xingzuo = xingzuo;
        _playerInformations[nickname].couple = couple;
        // The distance is computed by GPSManager from the given coordinates relative to the local
        // player, and LV displays it.
        _playerInformations[nickname].distance = (float)GPSManager.getInstance.GetDistanceWithMine(latitude, longitude);
        // userindex is assigned above before strHeadTime, so the property setter passes the new
        // index to onlyDown.
        if (!string.IsNullOrEmpty(strHeadTime))
        {
            _playerInformations[nickname].strHeadTime = strHeadTime;
            iconSpriteInit.onlyDown(strHeadTime, userindex);
        }

    }
    /// <summary>
    /// 添加玩家信息。
    /// </summary>
    private void AddPlayerInformationNew(string nickname, byte sex, ushort level, byte byVIP, byte byVIPNew,
                                            State state = State.Online, int userindex = 0, string strHeadTime = null,
                                                        string cityname = "", string xingzuo = "", byte couple = 0)
    {
        // A byVIP above 4 is stored as 0. An existing record is updated in place, and default
        // arguments overwrite userindex, cityname, xingzuo and couple on it.
        if (byVIP > 4)
            byVIP = 0;

        if (_playerInformations.ContainsKey(nickname) == false)
            _playerInformations[nickname] = new PlayerInformation();

        _playerInformations[nickname].nickname = nickname;
        _playerInformations[nickname].sex = sex;
        _playerInformations[nickname].level = level;
        _playerInformations[nickname].state = state;
        _playerInformations[nickname].byVIP = byVIP;
        _playerInformations[nickname].byVIPNew = byVIPNew;
        _playerInformations[nickname].userindex = userindex;
        _playerInformations[nickname].cityname = cityname;
        _playerInformations[nickname].xingzuo = xingzuo;
        _playerInformations[nickname].couple = couple;
        if (!string.IsNullOrEmpty(strHeadTime))
        {
            _playerInformations[nickname].strHeadTime = strHeadTime;
            iconSpriteInit.onlyDown(strHeadTime, userindex);
        }
    }
    /// <summary>
    /// 添加玩家信息。
    /// </summary>
    private void AddPlayerInformation(string nickname, byte sex, ushort level, byte byVIP, byte byVIPNew,
                                        State state = State.Online, int userindex = 0, string strHeadTime = null)
    {
        // Unlike AddPlayerInformationNew, this overload leaves cityname, xingzuo, couple, location
        // and distance as they were on an existing record.
        if (byVIP > 4)
            byVIP = 0;

        if (_playerInformations.ContainsKey(nickname) == false)
            _playerInformations[nickname] = new PlayerInformation();

        _playerInformations[nickname].nickname = nickname;
        _playerInformations[nickname].sex = sex;
        _playerInformations[nickname].level = level;
        _playerInformations[nickname].state = state;
        _playerInformations[nickname].byVIP = byVIP;
        _playerInformations[nickname].byVIPNew = byVIPNew;
        _playerInformations[nickname].userindex = userindex;

        if (!string.IsNullOrEmpty(strHeadTime))
        {
            _playerInformations[nickname].strHeadTime = strHeadTime;
            iconSpriteInit.onlyDown(strHeadTime, userindex);
        }
    }

    /// <summary>
    /// 清空玩家信息。
    /// </summary>
    public void Clear(PlayerType playerType)
    {
        if (_typeInformations.ContainsKey((byte)playerType))
        {
            _typeInformations[(byte)playerType].Clear();
        }
    }

    /// <summary>
    /// 请求获取玩家申请列表。
    /// </summary>
    public void OnXGFriendAddReq()
    {
        // Clears the FriendAdd list before sending, so stale applications do not stay visible
        // while the reply is pending.
        Clear(PlayerType.FriendAdd);
        Singleton<ClientSocket>.instance.SendMessage(5000, 22);
    }

    /// <summary>
    /// 请求获取所有玩家信息。
    /// </summary>
    public void OnXGUserListReq(byte sex)
    {
        // The record table is emptied before the request, so the paged replies rebuild it and the
        // page-0 prune can remove names that have no record.
        _playerInformations.Clear();

        Singleton<ClientSocket>.instance.SendMessage(700, 12, sex);
    }

    /// <summary>
    /// 请求获取玩家家族成员列表信息。
    /// </summary>
    public void OnXGFamilyMemberListReq()
    {
        Clear(PlayerType.Family);
        // The request payload is FamilyManager's myFamily value. The Family list is rebuilt when
        // the reply arrives.
        Singleton<ClientSocket>.instance.SendMessage(5500, 12,
            Singleton<FamilyManager>.instance.myFamily);
    }

    /// <summary>
    /// 请求获取玩家好友列表信息。
    /// </summary>
    public void OnXGFriendListReq()
    {
        Clear(PlayerType.Friend);
        Singleton<ClientSocket>.instance.SendMessage(700, 21,
        (byte)1
        );
    }

    /// <summary>
    /// 请求获取附近玩家信息。
    /// </summary>
    public void OnXGSearchAroundReq()
    {
        Clear(PlayerType.Near);
        Singleton<ClientSocket>.instance.SendMessage(700, 88);
    }

    /// <summary>
    /// 请求获取推荐玩家。
    /// </summary>
    public void OnXGRecommendList()
    {
        Clear(PlayerType.Recommend);
        // Resets the reply counter. The Recommend list then grows with each reply, because
        // AddPlayerInformations does not clear that list.
        m_nRecommendIndex = 0;
        Singleton<ClientSocket>.instance.SendMessage(5000, 44);       
    }

    /// <summary>
    /// 清空推荐玩家。
    /// </summary>
    public void ClearRecommendList()
    {
        Clear(PlayerType.Recommend);        
    }

    public void clearFriendAdd()
    {
        // Resets panelActivity on every cached record, not only those in the FriendAdd list.
        foreach (string key in _playerInformations.Keys)
        {
            _playerInformations[key].panelActivity = false;
        }
    }

    public void XG_FRIEND_APPLY_LIST_ACK(Message message)
    {
        message.Clear();
        int nResult = 0;
        int nCount = 0;
        int userindex = 0;
        string strName = string.Empty;
        byte nSex = 0;
        int nExp = 0;
        byte nImage = 0;
        byte nVIP = 0;
        string strTime = string.Empty;
        string cityname = string.Empty;
        string xingzuo = string.Empty;
        byte couple = 0;
        message.Pop(ref nResult);
        // A nonzero result returns before the FriendAdd list is touched, so the previous
        // applications stay.
        if (nResult != 0)
        {
            return;
        }

        if (_typeInformations.ContainsKey((byte)PlayerType.FriendAdd))
        {
            _typeInformations[(byte)PlayerType.FriendAdd].Clear();
        }
        else
        {
            _typeInformations[(byte)PlayerType.FriendAdd] = new List<string>();
        }
        message.Pop(ref nCount);
        for (int i = 0; i < nCount; i++)
        {
            message.Pop(ref userindex).Pop(ref strName).Pop(ref nSex).Pop(ref nExp).Pop(ref nImage).Pop(ref nVIP).Pop(ref strTime).Pop(ref cityname).Pop(ref xingzuo).Pop(ref couple);
            // All ten fields are popped for every entry, even when the entry is skipped, so the
            // reader stays aligned. Entries are stored only while playerType is FriendAdd.
            if (playerType != PlayerType.FriendAdd)
                continue;
            // The level is derived from nExp through ExpMangager.GetLevel. nImage is stored as
            // byVIP and nVIP as byVIPNew.
            AddPlayerInformationNew(strName, nSex, (ushort)Singleton<ExpMangager>.instance.GetLevel(nExp), nImage, nVIP, State.Online, userindex, strTime,cityname,xingzuo,couple);

            _typeInformations[(byte)PlayerType.FriendAdd].Add(strName);
        }
        // Holds the count the server sent, even when the entries were not stored because
        // playerType was something else.
        m_nApplyCount = nCount;
    }

    /// <summary>
    /// 请求获取所有玩家信息返回。
    /// </summary>	
    public bool OnXGUserListAck(Message message)
    {
        message.Clear();

        int count = 0;
        byte curPage = 0;

        message.Pop(ref count).Pop(ref curPage);

        for (int i = 0; i != count; ++i)
        {
            string nickname = string.Empty;
            byte sex = 0;
            ushort level = 0;
            byte byVIP = 0;
            byte byVIPNew = 0;
            int userindex = 0;
            string strHeadTime = string.Empty;
            string cityname = string.Empty;
            string xingzuo = string.Empty;
            byte couple = 0;
            // Every field must be popped in this order for each entry to keep the following
            // entries aligned.
            message.Pop(ref nickname).Pop(ref level).Pop(ref sex).Pop(ref byVIP).Pop(ref byVIPNew).Pop(ref userindex).Pop(ref strHeadTime)
            .Pop(ref cityname).Pop(ref xingzuo).Pop(ref couple);

            // The local player's own nickname, taken from DataShortcut, is never stored, so it
            // never appears in any list.
            if (nickname != DataShortcut.GetMyDatail().M_NickName)
            {
                AddPlayerInformationNew(nickname, sex, level, byVIP, byVIPNew, State.Online, userindex, strHeadTime, cityname, xingzuo, couple);
            }

        }

        // On page 0, names in every category list that lack a record are removed. The walk goes
        // backwards so RemoveAt does not skip entries.
        if (curPage == 0)
        {
            foreach (List<string> s in _typeInformations.Values)
            {
                for (int i = s.Count - 1; i != -1; --i)
                {
                    if (_playerInformations.ContainsKey(s[i]) == false)
                    {
                        s.RemoveAt(i);
                        continue;
                    }
                }
            }

            //按VIP从大到小排序
            List<KeyValuePair<string, PlayerInformation>> infoList = new List<KeyValuePair<string, PlayerInformation>>(_playerInformations);
            // Sorts by byVIP, highest first, then re-adds the records in that order. List.Sort is
            // not stable, so players with equal VIP can change places.
            infoList.Sort(
            delegate(KeyValuePair<string, PlayerInformation> s1, KeyValuePair<string, PlayerInformation> s2)
            { return s2.Value.byVIP.CompareTo(s1.Value.byVIP); }
            );

            _playerInformations.Clear();
            foreach (KeyValuePair<string, PlayerInformation> values in infoList)
            {
                _playerInformations.Add(values.Key, values.Value);
            }
        }
        return curPage == 0;
    }

    /// <summary>
    /// 获取玩家好友列表信息回复。
    /// </summary>	
    public int OnXGFriendListAck(Message message)
    {
        message.Clear();

        // A nonzero leading byte skips parsing and is returned unchanged. The sort below still
        // runs when a Friend list exists.
        byte count = 0;
        message.Pop(ref count);
        if (count == 0)
        {
            byte curPage = 0;
            int curNum = 0;
            int friendCount = 0;

            message.Pop(ref curPage).Pop(ref curNum).Pop(ref friendCount);
            // Adding a page clears the Friend list, so friends from earlier pages are put back in
            // front of the new ones.
            List<string> earlierFriends = this[PlayerType.Friend] == null ? new List<string>() : new List<string>(this[PlayerType.Friend]);
            AddPlayerInformationFriend(message, (byte)PlayerType.Friend, friendCount);
            // Names on the new page are dropped from the earlier copy, so no name appears twice.
            // For example, earlier [A, B] and a new page [B, C] give [A, B, C].
            earlierFriends.RemoveAll(_typeInformations[(byte)PlayerType.Friend].Contains);
            _typeInformations[(byte)PlayerType.Friend].InsertRange(0, earlierFriends);

            // When curPage is 1, the next request is sent with curNum + 1 as its payload.
            if (curPage == 1)
            {
                Singleton<ClientSocket>.instance.SendMessage(700, 21, curNum + 1);
            }
        }

        // Sorts the Friend list when it exists. The key is sex 2 (+1000), then online (+100), then
        // VIP, highest first; e.g. an online VIP 3 scores 103.
        if (_typeInformations.ContainsKey((byte)PlayerType.Friend))
        _typeInformations[(byte)PlayerType.Friend].Sort(
        (string s1, string s2) =>
        {
            // Every name in the Friend list must have a record, or the dictionary indexer throws.
            int down = _playerInformations[s2].byVIP + (_playerInformations[s2].state == State.Online ? 100 : 0) +
                       (_playerInformations[s2].sex == 2 ? 1000 : 0);
            int up = _playerInformations[s1].byVIP + (_playerInformations[s1].state == State.Online ? 100 : 0) +
                     (_playerInformations[s1].sex == 2 ? 1000 : 0);

            return down.CompareTo(up);
        }
        );

        return count;
    }

    /// <summary>
    /// 搜索附近返回。
    /// </summary>	
    public void OnXGSearchAroundAck(Message message)
    {
        message.Clear();

        int nCount = 0;

        // The count is an int here, not a byte.
        message.Pop(ref nCount);

        AddPlayerInformations(message, (byte)PlayerType.Near, nCount);

        // Sorts the Near list by VIP, highest first.
        _typeInformations[(byte)PlayerType.Near].Sort(
            (string s1, string s2) =>
            {
                // AddPlayerInformations creates the Near list and a record for each name it adds,
                // so the list and the lookups in this comparer exist.
                return _playerInformations[s2].byVIP.CompareTo(_playerInformations[s1].byVIP);
            }
        );
    }

    public void OnXGRecommendListAck(Message message)
    {
        message.Clear();
        int nCount = 0;

        message.Pop(ref nCount);

        // Each reply appends to the Recommend list instead of replacing it.
        AddPlayerInformations(message, (byte)PlayerType.Recommend, nCount);
        // Counts the recommendation replies received since the last OnXGRecommendList.
        ++m_nRecommendIndex;
    }

    /// <summary>
    /// 添加玩家信息列表。
    /// </summary>	
    public void AddPlayerInformations(Message message, byte type, int count)
    {
        if (_typeInformations.ContainsKey(type))
        {
            // Recommend is kept across replies so pages add up. Every other category is cleared
            // before being refilled.
            if (type != (byte)PlayerType.Recommend)
            {
                _typeInformations[type].Clear();
            }
        }
        else
        {
            _typeInformations[type] = new List<string>();
        }
        for (int i = 0; i != count; ++i)
        {
            string nickname = string.Empty;
            byte sex = 0;
            ushort level = 0;
            int CPID = 0;
            int CPTime = 0;
            byte Vipcard = 0;
            byte Fashion = 0;
            int userindex = 0;
            string strHeadTime = string.Empty;
            float latitude = 0;
            float longitude = 0;
            int nVIP = 0;
            int nVIPNew = 0;
            string cityname = string.Empty;
            string xingzuo = string.Empty;
            byte couple = 0;
            // Each category has its own wire layout, and the fields must be popped in exactly this
            // order.
            if (type == (byte)PlayerType.Recommend)
            {
                message.Pop(ref userindex).Pop(ref strHeadTime).Pop(ref nickname).Pop(ref sex).Pop(ref latitude).Pop(ref longitude).Pop(ref nVIP).
                Pop(ref nVIPNew).Pop(ref cityname).Pop(ref xingzuo).Pop(ref couple);
                AddPlayerInformationRecommend(nickname, sex, nVIP, nVIPNew, latitude, longitude, State.Online, userindex, strHeadTime, cityname, xingzuo, couple);
            }
            else if (type == (byte)PlayerType.Near)
            {
                message.Pop(ref nickname).Pop(ref sex).Pop(ref level).Pop(ref CPID).Pop(ref CPTime).Pop(ref Vipcard).Pop(ref Fashion).Pop(ref userindex).Pop(ref strHeadTime);
                // Near entries have no city, xingzuo or couple fields. Vipcard is stored as byVIP
                // and Fashion as byVIPNew.
                AddPlayerInformation(nickname, sex, level, Vipcard, Fashion, State.Online, userindex, strHeadTime);
            }
            else
            {
                message.Pop(ref nickname).Pop(ref sex).Pop(ref level).Pop(ref CPID).Pop(ref CPTime).Pop(ref Vipcard).Pop(ref Fashion)
                .Pop(ref userindex).Pop(ref strHeadTime).Pop(ref cityname).Pop(ref xingzuo).Pop(ref couple);
                AddPlayerInformationNew(nickname, sex, level, Vipcard, Fashion, State.Online, userindex, strHeadTime, cityname, xingzuo, couple);
            }

            // 重复问题
            if (type == (byte)PlayerType.Recommend)
            {
                // A Recommend name already listed is not added again, but its record was still
                // updated above.
                if (_typeInformations[type].Contains(nickname))
                    continue;
            }

            _typeInformations[type].Add(nickname);
        }
    }

    /// <summary>
    /// 添加玩家信息列表。
    /// </summary>	
    public void AddPlayerInformationFriend(Message message, byte type, int count)
    {
        if (_typeInformations.ContainsKey(type))
        {
            _typeInformations[type].Clear();
        }
        else
        {
            _typeInformations[type] = new List<string>();
        }

        for (int i = 0; i != count; ++i)
        {
            int UserAccount = 0;
            string nickname = string.Empty;
            byte sex = 0;
            ushort level = 0;
            byte state = 1;
            byte Vipcard = 0, Fashion = 0;
            string ResultTitle = string.Empty, ResultDetail = string.Empty;
            string cityname = string.Empty;
            string xingzuo = string.Empty;
            byte couple = 0;
            // UserAccount is stored as userindex. The state byte is cast straight to State, so 0
            // is Offline and 1 is Online.
            message.Pop(ref UserAccount).Pop(ref nickname).Pop(ref sex).Pop(ref level).Pop(ref state).Pop(ref Vipcard).Pop(ref Fashion);
            message.Pop(ref ResultTitle).Pop(ref ResultDetail).Pop(ref cityname).Pop(ref xingzuo).Pop(ref couple);
            // Passing null as the head stamp leaves any stamp already on the record.
            AddPlayerInformationNew(nickname, sex, level, Vipcard, Fashion, (State)state, UserAccount, null, cityname, xingzuo, couple);

            _typeInformations[type].Add(nickname);
        }
    }

    /// <summary>
    /// Number of friend applications in the last successful application reply.
    /// </summary>
    public int m_nApplyCount = 0;
    /// <summary>
    /// Reset by OnXGRecommendList and increased by one for each recommendation reply.
    /// </summary>
    public int m_nRecommendIndex = 0;
    /// <summary>
    /// 获取玩家家族成员列表回复。
    /// </summary>
    public void FAMILY_GET_MEMBER_LIST_ACK(Message msg)
    {
        int nResult = 0;
        byte nPage = 0;
        byte nIndex = 0;
        byte nSex0 = 0;
        int nFamilyID = 0;
        string strName0 = string.Empty;
        int nLvl0 = 0;
        byte leader = 0;
        int nArpu0 = 0;
        int nTotal0 = 0;
        byte nIsPlayer0 = 0;
        int nOnlineDay0 = 0;
        int nCurrentPlayerNum = 0;
        int nUserIndex0 = 0;
        byte nArpuXiao0 = 0;

        // The Family list is cleared on every reply, so only the members of the latest reply
        // remain.
        if (_typeInformations.ContainsKey((byte)PlayerType.Family))
        {
            _typeInformations[(byte)PlayerType.Family].Clear();
        }
        else
        {
            _typeInformations[(byte)PlayerType.Family] = new List<string>();
        }

        // The first member arrives inside the header with its own field layout. nCurrentPlayerNum
        // more members follow, each in a different layout.
        msg.Pop(ref nResult).Pop(ref nPage).Pop(ref nIndex).Pop(ref nSex0).Pop(ref nFamilyID)
            .Pop(ref strName0).Pop(ref nLvl0).Pop(ref leader).Pop(ref nArpu0).Pop(ref nTotal0)
            .Pop(ref nIsPlayer0).Pop(ref nOnlineDay0).Pop(ref nCurrentPlayerNum);
        FamilyMemberManager.MemberInformation mi = new FamilyMemberManager.MemberInformation();
        mi.nickname = strName0;
        mi.gender = nSex0;
        mi.power = leader;
        // The level is derived from nLvl0 through ExpMangager.GetLevel and narrowed to byte.
        mi.level = (byte)Singleton<ExpMangager>.instance.GetLevel(nLvl0);
        mi.arpu = nArpu0;
        mi.arpuYTD = nTotal0;
        mi.offlineHours = nOnlineDay0;
        // Family members are stored as Online with VIP 0. The default arguments reset userindex to
        // 0 and cityname and xingzuo to empty on an existing record.
        AddPlayerInformationNew(strName0, nSex0, mi.level, 0, 0, State.Online);
        _typeInformations[(byte)PlayerType.Family].Add(strName0);
        for (int i = 0; i < nCurrentPlayerNum; ++i)
        {
            // nIsPlayer0 and nPage are overwritten with each member's fields. nUserIndex0 is read
            // for each member but not passed to the record.
            msg.Pop(ref nIsPlayer0).Pop(ref nPage).Pop(ref nSex0).Pop(ref nUserIndex0).Pop(ref strName0).Pop(ref nLvl0)
               .Pop(ref leader).Pop(ref nArpu0).Pop(ref nTotal0).Pop(ref nArpuXiao0).Pop(ref nOnlineDay0);
            mi = new FamilyMemberManager.MemberInformation();
            mi.nickname = strName0;
            mi.gender = nSex0;
            mi.userindex = nUserIndex0;
            mi.power = leader;
            mi.level = (byte)Singleton<ExpMangager>.instance.GetLevel(nLvl0);
            mi.arpu = nArpu0;
            mi.arpuYTD = nTotal0;
            mi.offlineHours = nOnlineDay0;
            AddPlayerInformationNew(strName0, nSex0, mi.level, 0, 0, State.Online);
            _typeInformations[(byte)PlayerType.Family].Add(strName0);
        }

    }

    public void MSG_OTHER_GET_HEAD_ACK(Message msg)
    {
    }
}
