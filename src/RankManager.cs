/*
 * Holds the player ranking currently shown. Request methods ask the server for one page of a
 * ranking, and the matching ack handler parses that page into RankInformation rows keyed by
 * nickname, then records which kind is loaded. Page 0 replaces the stored rows, while later pages
 * merge into them; curPage and maxPage track paging. Row properties derive display values, and a
 * row's place comes from its position among the stored nicknames. onTheList and absent check the
 * local player against the stored keys, and for couple and wedding boards also the partner.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankManager : Singleton<RankManager>, ICollectionSingleton
{
    /// <summary>
    /// Each ack handler sets kind to the ranking it parsed. Rank_Couple and Rank_Wedding make
    /// onTheList and absent also accept the partner's name.
    /// </summary>
    public enum Kind : byte
    {
        Rank_Level,        // 等级排行
        Rank_Charm,        // 魅力排行
        Rank_Skill,        //歌神排行
        Rank_Couple,        //亲密度排行
        Rank_Consumption,        //消费排行
        Rank_Wedding
    }
    /// <summary>
    /// One ranking row; each handler fills only the fields its reply carries, and the rest keep
    /// their defaults.
    /// </summary>
    public class RankInformation
    {
        public string nickname = string.Empty;          // 玩家昵称
        /// <summary>
        /// Returns the nickname unchanged, with no colour markup added; couplename_color does the
        /// same for couplename.
        /// </summary>
        public string nickname_color                    // 昵称颜色
        {
            get
            {
                return nickname;
            }
        }
        public ushort level;          // 玩家等级
        public int experience;            // 玩家经验
        public int skills;             // 玩家技能总数
        public int goldFlowers;            // 玩家金花数量
        public int silverFlowers;          // 玩家银花数量
        public int reward = -1;        // 领取排名奖励的排行号
        public string couplename = string.Empty;      // 情侣昵称
        public string couplename_color                  // 昵称颜色
        {
            get
            {
                return couplename;
            }
        }
        public ushort wCouplelev;        // 情侣等级
        public int nConsume;             // 消费排行值
        public byte byVIP;               // vip等级
        public byte byCoupleVIP;           // 情侣vip等级
        public byte byVIPNew;              // vip等级New
        public byte byCoupleVIPNew;        // 情侣vip等级New
        /// <summary>
        /// Builds a name from the byte: byVIP 3 gives vip3, and in strVIPNew a byVIPNew of 3 gives
        /// vipnew3.
        /// </summary>
        public string strVIP {          //vip等级
            get
            {
                return "vip" + byVIP.ToString();
            }
        }
        public string strVIPNew {          //vip等级new
            get
            {
                return "vipnew" + byVIPNew.ToString();
            }
        }
        public string strCoupleVIP {          //情侣vip等级
            get
            {
                return "vip" + byCoupleVIP.ToString();
            }
        }
        public string strCoupleVIPNew {          //情侣vip等级new
            get
            {
                return "vipnew" + byCoupleVIPNew.ToString();
            }
        }
        public string weddingTime = string.Empty;//婚礼时间
        public int blessing;//祝福
        public float experienceProgress                 // 经验进度
        {
            get
            {
                return Singleton<ExpMangager>.instance.GetExpProgress(level, experience);
            }
        }


        public string Per
        {
            get
            {
                // Truncates the progress to a whole percent: 0.456 becomes 45 and shows as 45%.
                return (((int)(Singleton<ExpMangager>.instance.GetExpProgress(level, experience) * 100))).ToString() + "%";
            }
        }

        /// <summary>
        /// Caches the place; 0 means not yet computed, so the lookup reruns while the value stays
        /// 0.
        /// </summary>
        private int _place = 0;
        public int place                                // 玩家名次
        {
            get
            {
                // The place is the 1-based position of the nickname in the nicknames list, so the
                // third key gives 3. A nickname missing from the list gives IndexOf -1, which
                // becomes 0. Once nonzero, the cached value is reused rather than recomputed.
                if (_place == 0)
                    _place = Singleton<RankManager>.instance.nicknames.IndexOf(nickname) + 1;

                return _place;
            }
        }

        public bool firstThree                          // 玩家是否前三名
        {
            get
            {
                return place <= 3;
            }
        }
        public bool notFirstThree                       // 玩家是否未上榜或未到前三名
        {
            get
            {
                return place > 3;
            }
        }

        public string firstThreeName
        {
            get
            {
                // Places 1 to 3 map to medal icon names; any other place gives an empty string.
                switch (place)
                {
                    case 1:
                        return "G_icon_no1";
                    case 2:
                        return "G_icon_no2";
                    case 3:
                        return "G_icon_no3";
                    default:
                        return string.Empty;
                }
            }

        }
    }
    public Kind kind = Kind.Rank_Level;
    /// <summary>
    /// Every ack overwrites curPage and maxPage; a curPage of 0 is what makes a handler discard the
    /// earlier rows.
    /// </summary>
    public int curPage = 0;
    public int maxPage = 0;
    public int pagecount = 50;
    /// <summary>
    /// Keyed by nickname, so a name repeated in a reply or across pages overwrites the earlier row,
    /// and count can be lower than the number of rows received.
    /// </summary>
    private Dictionary<string, RankInformation> _rankInformations = new Dictionary<string, RankInformation>();
    /// <summary>
    /// Returns null for an unknown nickname instead of throwing.
    /// </summary>
    public RankInformation this[string nickname]
    {
        get
        {
            return _rankInformations.ContainsKey(nickname) ? _rankInformations[nickname] : null;
        }
    }
    /// <summary>
    /// Builds a new list on every call, in the dictionary's key order; place lookups depend on that
    /// order.
    /// </summary>
    public List<string> nicknames
    {
        get
        {
            return new List<string>(_rankInformations.Keys);
        }
    }
    /// <summary>
    /// A one-element list holding only the local player's nickname.
    /// </summary>
    public List<string> username
    {
        get
        {
            List<string> temp = new List<string>();
            temp.Add(DataShortcut.GetMyDatail().M_NickName);
            return temp;

        }
    }
    public string myName
    {
        get
        {
            return DataShortcut.GetMyDatail().M_NickName;
        }
    }

    public int count
    {
        get
        {
            return _rankInformations.Count;
        }
    }
    /// <summary>
    /// For couple and wedding boards, a row may be keyed by either partner, so a hit on either name
    /// counts. A null own nickname always gives false.
    /// </summary>
    public bool onTheList
    {
        get
        {
            if ((kind == Kind.Rank_Couple || kind == Kind.Rank_Wedding))
            {
                if (DataShortcut.GetMyDatail().M_NickName == null)
                    return false;
                else
                    return _rankInformations.ContainsKey(DataShortcut.GetMyDatail().M_NickName) || _rankInformations.ContainsKey(DataShortcut.GetMyDatail().coupleName);
            }

            else
            {
                return DataShortcut.GetMyDatail().M_NickName == null ? false : _rankInformations.ContainsKey(DataShortcut.GetMyDatail().M_NickName);
            }

        }
    }                  // 玩家是否已上榜
    /// <summary>
    /// The negation of onTheList for the same kind, except that a null own nickname gives true.
    /// </summary>
    public bool absent                              // 玩家是否未上榜
    {
        get
        {
            if (DataShortcut.GetMyDatail().M_NickName == null)
                return true;
            return !_rankInformations.ContainsKey(DataShortcut.GetMyDatail().M_NickName) && ((kind != Kind.Rank_Couple && kind != Kind.Rank_Wedding) || !_rankInformations.ContainsKey(DataShortcut.GetMyDatail().coupleName));
        }
    }
    // 橙 请求数据
    public void OnRKCoupleValueReq(int index = 0)// 橙 请求亲密度排行
    {
        // Every request sends main id 2000, a sub id for the ranking, and the page index as its
        // only argument; page 0 makes the ack start a fresh list.
        Singleton<ClientSocket>.instance.SendMessage(2000, 10, new object[] { index });
    }
    public void OnRKConsumptionReq(int index = 0)// 橙 请求消费排行
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 12, new object[] { index });
    }
    // 红 请求数据
    public void OnRKLVRankReq(int index = 0)     // 请求等级排行
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 0, new object[] { index });
    }
    public void OnRKFlowerCharmReq(int index = 0) // 请求真花排行
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 4, new object[] { index });
    }
    public void OnRKSongStarReq(int index = 0)  // 请求歌神排行
    {
        Singleton<ClientSocket>.instance.SendMessage(2000, 6, new object[] { index });
    }
    public void OnRankWeddingReq(int index = 0)  // 请求婚礼祝福值排行
    {
        // Sends the same id pair as RankMessage.RKMerryBlessReq.
        Singleton<ClientSocket>.instance.SendMessage(2000, 28, new object[] { index });
    }
    public void OnRKGetPrizeReq()
    {
    }
    // 红 数据请求应答
    public void OnRKLVRankACK(Message message)    // 等级排行
    {
        // Every handler calls Clear first and then pops fields in the exact order of the reply;
        // one pop out of order shifts every later field.
        message.Clear();

        string _myOwnName = string.Empty;
        int size = 0;
        // Only the level reply begins with an extra name, which is read and dropped.
        message.Pop(ref _myOwnName);
        message.Pop(ref curPage);
        message.Pop(ref maxPage);
        message.Pop(ref size);

        // Page 0 starts a new list; later pages add to or overwrite the rows already held.
        if (curPage == 0)
            _rankInformations.Clear();

        for (int i = 0; i != size; ++i)    // add new
        {
            RankInformation newRank = new RankInformation();
            // Each level row is nickname, VIP byte, new-VIP byte, level and experience.
            message.Pop(ref newRank.nickname).Pop(ref newRank.byVIP).Pop(ref newRank.byVIPNew).Pop(ref newRank.level).Pop(ref newRank.experience);

            _rankInformations[newRank.nickname] = newRank;
        }

        ReadRewards(message);


        // kind is set only after parsing, so it tells which row fields are filled.
        kind = Kind.Rank_Level;
    }
    public void OnRKFlowerCharmAck(Message message)
    {
        message.Clear();

        byte _fuckByte = 0;
        int size = 0;
        message.Pop(ref curPage);
        message.Pop(ref maxPage);
        message.Pop(ref size);

        if (curPage == 0)
            _rankInformations.Clear();

        for (int i = 0; i != size; ++i)    // add new
        {
            RankInformation newRank = new RankInformation();
            // After the level comes a byte, kept as silverFlowers, and then the gold flower count.
            message.Pop(ref newRank.nickname).Pop(ref newRank.byVIP).Pop(ref newRank.byVIPNew).Pop(ref newRank.level).Pop(ref _fuckByte).Pop(ref newRank.goldFlowers);

            newRank.silverFlowers = _fuckByte;


            //满级了，把经验转为金花的数量
            if (_fuckByte == Singleton<CharmTableData>.instance.M_MaxCharmLv)
            {
                // At the top charm level, the gold count is replaced by GetCharm of the level
                // below: with a maximum of 10 and a byte of 10, it uses GetCharm(9). The
                // subtraction yields an int, which is why the result is cast back to byte.
                newRank.goldFlowers = Singleton<CharmTableData>.instance.GetCharm((byte)(_fuckByte - 1));
            }

            _rankInformations[newRank.nickname] = newRank;
        }

        ReadRewards(message);


        kind = Kind.Rank_Charm;     // ***************************************       魅力排行
    }

    public void MSG_RK_COUPLE_VALUE_ACK(Message message)
    {
        message.Clear();

        int count = 0;
        message.Pop(ref curPage);
        message.Pop(ref maxPage);
        message.Pop(ref count);

        if (curPage == 0)
            _rankInformations.Clear();

        for (int i = 0; i != count; ++i)    // add new
        {
            RankInformation newRank = new RankInformation();
            // Couple rows carry the partner's name and VIP bytes before the level, and no reward
            // block is read afterwards.
            message.Pop(ref newRank.nickname).Pop(ref newRank.byVIP).Pop(ref newRank.byVIPNew).Pop(ref newRank.couplename).Pop(ref newRank.byCoupleVIP).Pop(ref newRank.byCoupleVIPNew).Pop(ref newRank.level);
            // If the listed player is the local player's partner, the two names swap so the row is
            // keyed by the local player. For example, row (B, A) with partner B is stored as
            // nickname A and couple B.
            if (newRank.nickname == DataShortcut.GetMyDatail().coupleName)
            {
                string tempStr = newRank.couplename;
                newRank.couplename = newRank.nickname;
                newRank.nickname = tempStr;
            }
            _rankInformations[newRank.nickname] = newRank;
        }

        kind = Kind.Rank_Couple; // ***************************************       亲密度排行
    }
    public void MSG_RK_CONSUME_VALUE_ACK(Message message)
    {
        message.Clear();

        int count = 0;
        message.Pop(ref curPage);
        message.Pop(ref maxPage);
        message.Pop(ref count);

        if (curPage == 0)
            _rankInformations.Clear();

        for (int i = 0; i != count; ++i)    // add new
        {
            RankInformation newRank = new RankInformation();
            // Consumption rows end with the spend value in nConsume, and no reward block is read.
            message.Pop(ref newRank.nickname).Pop(ref newRank.byVIP).Pop(ref newRank.byVIPNew).Pop(ref newRank.level).Pop(ref newRank.nConsume);
            _rankInformations[newRank.nickname] = newRank;
        }

        kind = Kind.Rank_Consumption; // ***************************************       消费排行
    }

    public void OnRKSongStarAck(Message message)
    {
        message.Clear();

        int size = 0;
        byte _fuckByte = 0;
        message.Pop(ref curPage);
        message.Pop(ref maxPage);
        message.Pop(ref size);

        if (curPage == 0)
            _rankInformations.Clear();

        for (int i = 0; i != size; ++i)    // add new
        {
            RankInformation newRank = new RankInformation();
            // The byte after the VIP bytes is read and dropped. skills is then copied into level
            // as a ushort, so values above 65535 wrap.
            message.Pop(ref newRank.nickname).Pop(ref newRank.byVIP).Pop(ref newRank.byVIPNew).Pop(ref _fuckByte).Pop(ref newRank.skills);
            newRank.level = (ushort)newRank.skills;
            _rankInformations[newRank.nickname] = newRank;
        }

        ReadRewards(message);

        kind = Kind.Rank_Skill;     // ***************************************       歌神排行
    }

    public void OnRankWeddingAck(Message message)
    {
        message.Clear();

        int nCount = 0;
        message.Pop(ref curPage);
        message.Pop(ref maxPage);
        message.Pop(ref nCount);

        if (curPage == 0)
            _rankInformations.Clear();

        // Uses i < nCount, so a zero or negative count adds no rows.
        for (int i = 0; i < nCount; ++i)    // add new
        {
            RankInformation newRank = new RankInformation();
            // Wedding rows carry no VIP bytes or level, only the two names, the blessing value and
            // the time string.
            message.Pop(ref newRank.nickname).Pop(ref newRank.couplename).Pop(ref newRank.blessing).Pop(ref newRank.weddingTime);
            // The same partner swap as the couple board, so onTheList finds the row under the
            // local player's name.
            if (newRank.nickname == DataShortcut.GetMyDatail().coupleName)
            {
                string tempStr = newRank.couplename;
                newRank.couplename = newRank.nickname;
                newRank.nickname = tempStr;
            }

            _rankInformations[newRank.nickname] = newRank;
        }

        kind = Kind.Rank_Wedding;     // ***************************************       婚礼祝福排行
    }

    public void ReadRewards(Message message)
    {
        int nUD;
        byte nUP;
        int nUV;
        int nUAA;
        int nUAB;
    }
    /// <summary>
    /// Drops all rows; kind, curPage and maxPage keep their values.
    /// </summary>
    public void Clear()
    {
        _rankInformations.Clear();
    }

     

}
