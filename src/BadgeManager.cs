/*
 * Keeps the client-side badge cache (the inherited _informations, keyed by badge id) and the
 * worn-badge layout, and applies badge server replies to that state. badgeCheckAck fills the
 * cache, the quality groups and the owned-adornment list, and stores player stats in public
 * fields. The login, use, unuse and upgrade replies maintain adornBadgeTable, which maps a head
 * slot (the CSV headShowPos minus one) to a badge id. badgeOrderLayout then rebuilds
 * adornBadgeArray from that table in slot order. The comparer classes sort badges by CSV head
 * position, or by quality, state, order and id.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class BadgeSystemManager : CollectionSingleton<BadgeSystemManager, BadgeInfo, int>
{
    #region 勋章协议内容
    //勋章主协议			
    private const int badge_major_protocol = 15000;
    //场景房间显示勋章所最多用户
    public const int MAX_ROOM_USER = 4;

    #endregion
    private int _stateCouple;
    public int badgepPoint;
    public int roleLevel;
    public byte memberLevel;
    public int SameHeartValue;
    public int StarValue;
    public int CharmingPoint;
    public int PlayerPpoint;
    public BadgeProgressState pState;
    public int badgeAdornMaxNum = 7;

    //在线装备的勋章
    public List<int> adornBadgeArray = new List<int>();
    //保存手动装备的勋章
    public Dictionary<int, int> adornBadgeTable = new Dictionary<int, int>();
    //拥有的装饰勋章集合
    public List<int> badgeAdornOwnList = new List<int>();

    /// <summary>
    /// Groups badge ids by their CSV quality level. It is filled by receiveBadgeIdShow and cleared
    /// at the start of each successful badgeCheckAck.
    /// </summary>
    public Dictionary<int, List<int>> BadgeTypes = new Dictionary<int, List<int>>();

    public int selectId { get; set; }

    public int stateCouple
    {
        get { return _stateCouple; }
    }

    public int badgeAdornOwnCount
    {
        get
        {
            return badgeAdornOwnList.Count;
        }
    }

    protected override int indexerFieldID { get { return 1; } }

    #region 勋章系统包处理方法

    /// <summary>
    /// 过滤相同的勋章Id
    /// </summary>
    public bool ContainKey(int Id)
    {
        // Searches the inherited keys list, so the cost grows with the number of cached badges.
        List<int> badgeArray = keys;
        if (badgeArray.Contains(Id))
        {
            return true;
        }
        return false;
    }
    #region 勋章筛选
    /// <summary>
    /// 筛选勋章
    /// </summary>
    /// <param name="id"></param>
    public void receiveBadgeIdShow(int id)
    {
        // Ids without CSV data are ignored. Ids are appended without a duplicate check, so an id
        // reported in both lists of badgeCheckAck appears twice in its group.
        BadgeCSVInfo badgeCSV = Singleton<BadgeCSVData>.instance[id] == null ?
            null : Singleton<BadgeCSVData>.instance[id];

        if (badgeCSV == null){
            return;
        }
        int keyLevel = Singleton<BadgeCSVData>.instance[id].getbadgeQualityLevel;
        if(!BadgeTypes.ContainsKey(keyLevel)) {
            BadgeTypes[keyLevel] = new List<int>();
        }
        BadgeTypes[keyLevel].Add(id);
    }
    #endregion

    /// <summary>
    /// 使用socket发送协议
    /// </summary>
    /// <param name="minor_protocol">Protocals</param>
    public void SendMessage(int minor_protocol, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(
            badge_major_protocol,
            minor_protocol,
            args
            );
    }

    /// <summary>
    /// 勋章佩戴数据整理
    /// </summary>
    /// <param name="message"></param>
    public string badgeFinishLoadingStartDanceAck(Message message, string danceData)
    {
        // Reads a role count, then for each role a position byte and a list of badge ids. The ids
        // are sorted by head position and written into the room JSON, and the updated JSON string
        // is returned. Each id must be in the cache before NickBadgeOrderLayout runs, because the
        // comparison looks badges up through this[id].
        message.Clear();

        byte roleNum = 0;
        message.Pop<byte>(ref roleNum);

        //danceData为streamLoadRoom
        JsonData streamLoadRoom = JsonMapper.ToObject(danceData);
        //player badge analyst
        for (int p = 0; p < roleNum; p++)
        {
            byte playerPos_temp = 0;
            int badgenum_temp = 0;
            message.Pop<byte>(ref playerPos_temp);
            message.Pop<int>(ref badgenum_temp);
            JsonData temp_badgeArray = new JsonData();
            List<int> badgeIdArray = new List<int>();
            for (int b = 0; b < badgenum_temp; b++)
            {
                int badgeID_temp = 0;
                BadgeInfo badgeInfo_temp = new BadgeInfo();
                message.Pop<int>(ref badgeID_temp);
                badgeInfo_temp.BadgeId = badgeID_temp;
                // An id already in the cache keeps its existing record; only unknown ids get a
                // blank one.
                if (!ContainKey(badgeID_temp))
                {
                    _informations[badgeID_temp] = badgeInfo_temp;
                }
                badgeIdArray.Add(badgeID_temp);
            }
            NickBadgeOrderLayout(badgeIdArray);
            for (int i = 0; i < badgenum_temp; i++)
            {
                temp_badgeArray.Add(badgeIdArray[i]);
            }

            // Replaces the whole badgeArray of the role at this position; the role's other fields
            // from danceData are kept.
            streamLoadRoom["roles"][playerPos_temp.ToString()]["badgeArray"] = temp_badgeArray;
        }
        return streamLoadRoom.ToJson();
    }

    /// <summary>
    /// 登录发送勋章数据
    /// </summary>
    /// <param name="message"></param>
    public void badgeLoginAck(Message message)
    {
        // Clears both the slot table and the cache before reading. If two reported ids share a
        // headShowPos, only the later one stays in the table.
        message.Clear();
        int badgeNum = 0;
        adornBadgeTable.Clear();
        message.Pop<int>(ref badgeNum);
        _informations.Clear();
        int badgeID = 0;
        if (badgeNum > 0)
        {
            for (int i = 0; i < badgeNum; i++)
            {
                BadgeInfo badgeInfo = new BadgeInfo();
                message.Pop<int>(ref badgeID);
                badgeInfo.BadgeId = badgeID;
                // For example, a badge with headShowPos 3 is stored under slot key 2.
                int headBadgeOrder = Singleton<BadgeCSVData>.instance[badgeID].headShowPos - 1;
                adornBadgeTable[headBadgeOrder] = badgeID;
                _informations.Add(badgeID, badgeInfo);
            }
        }
        badgeOrderLayout();
    }

    /// <summary>
    /// 勋章激活
    /// </summary>
    /// <param name="message"></param>
    /// <param name="activeId">激活勋章Id</param>
    public int badgeActiveAck(Message message, int activeId)
    {
        // Returns 0 on success and -1 for any nonzero result; the badge must already be cached. A
        // mark byte of zero sets badgeState to 0, and any other value sets it to 1.
        message.Clear();
        byte result = 0;
        message.Pop<byte>(ref result);
        if (result == 0)
        {
            string activeTime = string.Empty;
            message.Pop<string>(ref activeTime);
            _informations[activeId].badgeTime = activeTime;//(勋章到期时间)
            byte markTime = 0;
            message.Pop<byte>(ref markTime);
            if (markTime == 0)
            {
                _informations[activeId].badgeState = 0;
            }
            else
            {
                _informations[activeId].badgeState = 1;
            }
            Singleton<BadgeCSVData>.instance.RefreshBadgeInfoForAll(activeId, activeId);
            return 0;
        }
        return -1;
    }

    /// <summary>
    /// 勋章升级
    /// </summary>
    /// <param name="message"></param>
    /// <param name="upgradeId">升级的勋章Id</param>
    public int badgeUpgrateAck(Message message, int upgradeId)
    {
        message.Clear();
        byte result = 0;
        message.Pop<byte>(ref result);
        if (result == 0)
        {
            // The CSV row of the old badge gives the next-level id. A zero id is logged, but
            // processing continues with it.
            int updataId = Singleton<BadgeCSVData>.instance[upgradeId].updateBadgeId;

            if (updataId == 0)
            {
                Singleton<LogManager>.instance.DebugLogError("upId=0,upgrade is error!!!");
            }
            // The reply continues with the badge points, a state byte and a time string. An empty
            // time is stored as "-1".
            int tempbadgP = 0;
            message.Pop<int>(ref tempbadgP);
            badgepPoint = tempbadgP;
            BadgeInfo badgeInfo = new BadgeInfo();
            badgeInfo.BadgeId = updataId;
            //勋章是否选中状态（0=未激活，1=已激活）
            byte IsUsed = 0;
            message.Pop<byte>(ref IsUsed);
            if (IsUsed == 0)
            {
                badgeInfo.badgeState = 0;
            }
            else
            {
                badgeInfo.badgeState = 1;
            }
            message.Pop<string>(ref badgeInfo.badgeTime);


            if (string.IsNullOrEmpty(badgeInfo.badgeTime))
            {
                badgeInfo.badgeTime = "-1";
            }
            // If the upgraded badge is worn, the new id replaces it at the same index of
            // adornBadgeArray. The old slot key is removed and the new badge is written under its
            // own slot. The return value 20 marks this case; 0 means the badge was not worn, and a
            // failure returns the nonzero result.
            bool isContains = adornBadgeArray.Contains(upgradeId);
            if (isContains)
            {
                int upIndex = adornBadgeArray.IndexOf(upgradeId);
                adornBadgeArray[upIndex] = updataId;
                adornBadgeTable.Remove(Singleton<BadgeCSVData>.instance[upgradeId].headShowPos - 1);
                adornBadgeTable[Singleton<BadgeCSVData>.instance[updataId].headShowPos - 1] = updataId;
                badgeInfo.isUsedBadge = 1;
            }

            // The old record is dropped and a fresh one is stored under the new id, so only the
            // id, state, time and use flag carry over.
            _informations.Remove(upgradeId);
            _informations[updataId] = badgeInfo;
            Singleton<BadgeCSVData>.instance.RefreshBadgeInfoForAll(upgradeId, updataId);
            return isContains ? 20 : 0;
        }
        return result;
    }

    /// <summary>
    /// 勋章装备数据表(2)
    /// </summary>
    /// <param name="message"></param>
    public int badgeUseAck(Message message)
    {
        // Marks the cached badge as worn and writes it into its head slot, overwriting any id
        // already there without clearing that badge's isUsedBadge. It then rebuilds the order and
        // sends minor code 18 with the player's own nickname.
        message.Clear();
        byte result = 0;
        int useId = 0;
        message.Pop<byte>(ref result);
        if (result == 0)
        {
            message.Pop<int>(ref useId);
            _informations[useId].isUsedBadge = 1;

            //整理顺序
            int headBadgeOrder = Singleton<BadgeCSVData>.instance[useId].headShowPos - 1;
            adornBadgeTable[headBadgeOrder] = useId;
            badgeOrderLayout();
            Singleton<ClientSocket>.instance.SendMessage(
                badge_major_protocol,
                18,
                new object[] { 
                    DataShortcut.GetMyDatail().M_NickName
                });
            return 0;
        }
        return result;
    }

    /// <summary>
    /// 勋章卸下数据表(3)
    /// </summary>
    /// <param name="message"></param>
    public int badgeNoUseAck(Message message)
    {
        // The badge is marked unworn before the slot check, so a missing slot key returns -1 with
        // the flag already changed. The slot entry is removed by head position, not by id.
        message.Clear();
        byte result = 0;
        int noUseId = 0;
        message.Pop<byte>(ref result);
        if (result == 0)
        {
            message.Pop<int>(ref noUseId);
            _informations[noUseId].isUsedBadge = 0;
            int headBadgeOrder = Singleton<BadgeCSVData>.instance[noUseId].headShowPos - 1;
            if (!adornBadgeTable.ContainsKey(headBadgeOrder))
            {
                Singleton<LogManager>.instance.DebugLogError("adornBadgeTable没有此键值");
                return -1;
            }
            adornBadgeTable.Remove(headBadgeOrder);
            badgeOrderLayout();
            Singleton<ClientSocket>.instance.SendMessage(
                badge_major_protocol,
                18,
                new object[] { 
                    DataShortcut.GetMyDatail().M_NickName
                });
            return 0;
        }
        return result;
    }

    /// <summary>
    /// 勋章检查数据表(4)
    /// </summary>
    /// <param name="message"></param>
    public int badgeCheckAck(Message message)
    {
        // Returns 0 in every case, and the CSV re-initialisation runs even when the result is
        // nonzero. The cache is not cleared, so records from earlier replies stay in it.
        message.Clear();

        byte result = 0;
        message.Pop<byte>(ref result);

        if (result == 0)
        {
            int id = 0;
            int badgenum = 0;
            BadgeTypes.Clear();
            message.Pop<int>(ref badgepPoint);
            message.Pop<int>(ref roleLevel)
                .Pop<byte>(ref memberLevel)
                .Pop<int>(ref SameHeartValue)
                .Pop<int>(ref StarValue)
                .Pop<int>(ref CharmingPoint)
                .Pop<int>(ref PlayerPpoint);

            // The first list holds bare ids, stored with badgeState 2 and overwriting any cached
            // record. The second list holds full records, which are also added to
            // badgeAdornOwnList.
            message.Pop<int>(ref id);
            for (int i = 0; i < id; i++)
            {
                BadgeInfo badgeinfo = new BadgeInfo();
                message.Pop<int>(ref badgeinfo.BadgeId);
                badgeinfo.badgeState = 2;
                _informations[badgeinfo.BadgeId] = badgeinfo;
                receiveBadgeIdShow(badgeinfo.BadgeId);
            }
            message.Pop<int>(ref badgenum);
            badgeAdornOwnList.Clear();
            for (int i = 0; i < badgenum; i++)
            {
                BadgeInfo badgeinfo = new BadgeInfo();
                message.Pop<int>(ref badgeinfo.BadgeId)
                    .Pop<byte>(ref badgeinfo.badgeState)
                    .Pop<byte>(ref badgeinfo.isUsedBadge)
                    .Pop<string>(ref badgeinfo.badgeTime);
                _informations[badgeinfo.BadgeId] = badgeinfo;
                receiveBadgeIdShow(badgeinfo.BadgeId);
                badgeAdornOwnList.Add(badgeinfo.BadgeId);
            }
        }
        Singleton<BadgeCSVData>.instance.initBadgeCsv();
        Singleton<BadgeCSVData>.instance.isInitOnce = false;
        return 0;
    }

    //勋章排序(佩戴)
    public void badgeOrderLayout()
    {
        // Rebuilds the array in ascending slot order. For example, the table {4:a, 0:b, 2:c} gives
        // [b, c, a]. An empty table leaves the array empty.
        adornBadgeArray.Clear();
        if (adornBadgeTable.Count == 0)
        {
            return;
        }
        List<int> keys = new List<int>(adornBadgeTable.Keys);
        if (keys.Count > 1)
        {
            keys.Sort();
        }
        for (int i = 0; i < keys.Count; i++)
        {
            adornBadgeArray.Add(adornBadgeTable[keys[i]]);
        }
    }
    #endregion

    //勋章id排序
    public void NickBadgeOrderLayout(List<int> badgeAdorn)
    {
        // Sorts the caller's list in place by ascending CSV headShowPos. List.Sort is not stable,
        // so badges with equal positions may come out in any order.
        System.Comparison<int> badge = (int badge1, int badge2) =>
        {
            return BadgeComparsion.Compare(this[badge1], this[badge2]);
        };
        badgeAdorn.Sort(badge);
    }

    //勋章佩戴优先级排序
    public List<int> BadgeNickOrderLayout(List<BadgeInfo> badgeNickList)
    {
        // Sorts the given list in place with ListBadgeCompare and returns its ids in that order.
        List<int> badgeIds = new List<int>();
        if (badgeNickList.Count > 1)
        {
            badgeNickList.Sort(new ListBadgeCompare());
        }
        for (int i = 0; i < badgeNickList.Count; i++)
        {
            badgeIds.Add(badgeNickList[i].BadgeId);
        }
        return badgeIds;
    }
}

//勋章封装包装
public class BadgeInfo : System.IComparable<BadgeInfo>
{
    /// <summary>
    /// 勋章Id
    /// </summary>
    public int BadgeId;
    /// <summary>
    /// 类型
    /// </summary>
    public int badgeAttributeType;
    /// <summary>
    /// 变化值
    /// </summary>
    public int changeValue;
    /// <summary>
    /// 级别
    /// </summary>
    public int roleLevel;
    public byte memberLevel;
    public int SameHeartValue;
    public int StarValue;
    public int CharmingPoint;
    public int PlayerPpoint;
    /// <summary>
    /// 升级Id
    /// </summary>
    public int updateBadgeId;
    /// <summary>
    /// 质量
    /// </summary>
    public int badgeQualityLevel;
    /// <summary>
    /// 提升等级
    /// </summary>
    public int badgeUpLevel;

    /// <summary>
    /// 升级活跃点
    /// </summary>
    public int badgeActivitypoint;
    /// <summary>
    /// 状态
    /// </summary>
    public string badgeTips = string.Empty;
    /// <summary>
    /// 时间
    /// </summary>
    public string badgeTime = string.Empty;
    /// <summary>
    /// 是否已激活（0=未激活，1=已激活）
    /// </summary>
    public byte badgeState = 3;
    private int badgePattern;
    /// <summary>
    /// 是否已装备(0=未佩戴，1=已佩戴)
    /// </summary>
    public byte isUsedBadge;
    #region 构造函数
    public BadgeInfo()
    {
    }
    #endregion

    /// <summary>
    /// 勋章状态
    /// </summary>
    public int cbadgestate
    {
        get
        {
            return badgeState;
        }
    }
    public int _badgePattern
    {
        get
        {
            return badgePattern;
        }
        set
        {
            badgePattern = value;
        }
    }

    /// <summary>
    /// The getter reads the CSV row's headShowPos. The setter writes HeadShowPos on that shared CSV
    /// row, which changes the order every comparer in this file uses.
    /// </summary>
    public int badgeHeadOrder
    {
        get
        {
            return Singleton<BadgeCSVData>.instance[BadgeId].headShowPos;
        }
        set
        {
            Singleton<BadgeCSVData>.instance[BadgeId].HeadShowPos = value;
        }
    }
    #region 勋章排序算法(使用IComparable)
    /// <summary>
    /// Orders ascending by head position, the same rule as BadgeComparsion, but read through
    /// badgeHeadOrder.
    /// </summary>
    public int CompareTo(BadgeInfo badge)
    {
        if (badgeHeadOrder > badge.badgeHeadOrder)
        {
            return 1;
        }
        else if (badgeHeadOrder < badge.badgeHeadOrder)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
    #endregion
}

public class BadgeComparsion
{
    #region 勋章排序算法（使用IComparer)
    public BadgeComparsion()
    {
    }

    /// <summary>
    /// The static comparison used by NickBadgeOrderLayout: ascending CSV headShowPos, with ties
    /// returning 0.
    /// </summary>
    public static int Compare(BadgeInfo badge1, BadgeInfo badge2)
    {

        int badgeIdType1 = badge1.BadgeId;
        int badgeIdType2 = badge2.BadgeId;
        int headBadgeType1 = Singleton<BadgeCSVData>.instance[badgeIdType1].headShowPos;
        int headBadgeType2 = Singleton<BadgeCSVData>.instance[badgeIdType2].headShowPos;


        if (headBadgeType1 < headBadgeType2)
        {
            return -1;
        }
        else if (headBadgeType1 > headBadgeType2)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    #endregion
}

//勋章order排序2
public class ListBadgeCompare : IComparer<BadgeInfo>
{
    #region 勋章排序算法（使用IComparer)
    public ListBadgeCompare()
    {
    }

    /// <summary>
    /// Sorts ascending by quality level, then CSV state, then BadgeOrder, then badge id. Because
    /// the id comes last, two different badges never compare equal. For example, with equal quality
    /// and state, a badge with order 2 sorts before one with order 5.
    /// </summary>
    public int Compare(BadgeInfo badge1, BadgeInfo badge2)
    {
        int badgeIdType1 = badge1.BadgeId;
        int badgeIdType2 = badge2.BadgeId;
        //名牌道具颜色判断
        int badgeQuality1 = Singleton<BadgeCSVData>.instance[badgeIdType1].getbadgeQualityLevel;
        int badgeQuality2 = Singleton<BadgeCSVData>.instance[badgeIdType2].getbadgeQualityLevel;
        if (badgeQuality1 < badgeQuality2)
        {
            return -1;
        }
        else if (badgeQuality1 > badgeQuality2)
        {
            return 1;
        }
        // This compares the CSV row's badgestate, not the cached BadgeInfo.badgeState.
        int badgestate1 = Singleton<BadgeCSVData>.instance[badgeIdType1].badgestate;
        int badgestate2 = Singleton<BadgeCSVData>.instance[badgeIdType2].badgestate;
        if (badgestate1 < badgestate2)
        {
            return -1;
        }
        else if (badgestate1 > badgestate2)
        {
            return 1;
        }
        int badgeOrder1 = Singleton<BadgeCSVData>.instance[badgeIdType1].BadgeOrder;
        int badgeOrder2 = Singleton<BadgeCSVData>.instance[badgeIdType2].BadgeOrder;
        if (badgeOrder1 < badgeOrder2)
        {
            return -1;
        }
        else if (badgeOrder1 > badgeOrder2)
        {
            return 1;
        }
        if (badgeIdType1 < badgeIdType2)
        {
            return -1;
        }
        else if (badgeIdType1 > badgeIdType2)
        {
            return 1;
        }
        return 0;
    }
    #endregion
}
