/*
 * Keeps the client side of the wish tree. Each request method sends a minor code with its
 * arguments under one major number. Each reply handler rewinds the message and reads its fields in
 * wire order into wishTree, the private own-item code, the friend and visitor stores or the
 * player's money, then fires the matching delegate. wishTree serves both the own tree and a
 * visited one, while m_MyItemCode keeps the own prayer apart. FriendListReq and VisitorListReq
 * record which list the player came from, and later visit and water replies use that to choose
 * which list delegate to fire.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 宝宝许愿树: the own tree (prayer, watering, harvest), the friends' and visitors' trees, and the
/// single-cast callbacks StateBabyTreeView sets. Requests go to BABY_TREE_BASE under major 17500.
/// </summary>
public class BabyTreeManager : Singleton<BabyTreeManager>
{
    /// <summary>
    /// Arguments are loose objects fixed only by the Call sites: eventHavestAnimtion gets
    /// (itemCode, addExp), and eventWaterAnimtion gets an item code after self-watering but a
    /// nickname after watering someone else.
    /// </summary>
    public delegate void TreeCallback(params object[] args);

    private const int MAJOR = 17500;

    public enum State
    {
        NONE,
        WATERING,   //正在成长，可浇水
        HAVEST,     //可收获
        FRIEND,     //从好友列表访问
        VISIT,      //从访客列表访问
    }

    /// <summary>
    /// A visit overwrites level, exp, itemCode and ripedate with the visited tree's values; isVisit
    /// tells which tree they describe until the next enter reply resets it.
    /// </summary>
    public class WishTree
    {
        public int level = 1;
        public int exp;
        public int itemCode;        //正在许愿的碎片，0为未许愿
        public bool isVisit;        //正在访问别人的树
        public State state = State.NONE;        //访问来自哪个列表
        public State waterState = State.NONE;   //自己的树
        public State otherState = State.NONE;   //访问的树
        public float ripedate;      //成熟时刻 (Time.time)
        public int helpTimes;
        public int onceTimes;
        public int waterSelfPrice;
        public bool showRedPoint;
    }

    public class Friend
    {
        public string photo = string.Empty;
        public int vipLevel;
        public int vipNew;
        public int level;
        public string name = string.Empty;
        public int sex;             //0 男 1 女
        public int isNeedWater;     //1 不需要浇水
    }

    public class Visitor
    {
        public string time = string.Empty;
        public string name = string.Empty;
    }

    /// <summary>
    /// Public delegate fields, so assigning one replaces any earlier handler; Clear sets all ten to
    /// null.
    /// </summary>
    public TreeCallback eventStarting;
    public TreeCallback eventWatering;
    public TreeCallback eventHavesting;
    public TreeCallback eventFriending;
    public TreeCallback eventVisitoring;
    public TreeCallback eventPetAnimation;
    public TreeCallback eventUpdateFragment;
    public TreeCallback eventWaterAnimtion;
    public TreeCallback eventHavestAnimtion;
    public TreeCallback eventLevelUp;

    public WishTree wishTree = new WishTree();

    private Dictionary<string, Friend> m_Friends = new Dictionary<string, Friend>();
    private List<string> m_FriendNames = new List<string>();
    private Dictionary<string, Visitor> m_Visitors = new Dictionary<string, Visitor>();
    private List<string> m_VisitorNames = new List<string>();

    //自己的树是否在许愿中
    private int m_MyItemCode;

    /// <summary>
    /// Reads the own item, not wishTree.itemCode, so the answer stays right while another player's
    /// tree is shown.
    /// </summary>
    public bool IsPray
    {
        get { return m_MyItemCode != 0; }
    }

    #region 请求
    public void EnterReq()
    {
        Send(BABY_TREE_BASE.BABY_TREE_ENTER_REQ);
    }

    public void RedPointReq()
    {
        Send(BABY_TREE_BASE.BABY_TREE_RED_POINT_REQ);
    }

    public void PrayReq(int itemCode)
    {
        Send(BABY_TREE_BASE.BABY_TREE_PRAY_REQ, itemCode);
    }

    public void GainReq(int itemCode)
    {
        Send(BABY_TREE_BASE.BABY_TREE_GAIN_REQ, itemCode);
    }

    public void WaterSelfReq(int itemCode)
    {
        Send(BABY_TREE_BASE.BABY_TREE_WATERMYSELF_REQ, itemCode);
    }

    public void FriendListReq(int page, int size)
    {
        // Recorded before sending so a later visit or watering refreshes this list (see CallList).
        wishTree.state = State.FRIEND;
        Send(BABY_TREE_BASE.BABY_TREE_FRIENDLIST_REQ, page, size);
    }

    public void VisitorListReq(int page, int size)
    {
        wishTree.state = State.VISIT;
        Send(BABY_TREE_BASE.BABY_TREE_VISITORLIST_REQ, page, size);
    }

    public void VisitorReq(string nickname)
    {
        Send(BABY_TREE_BASE.BABY_TREE_VISIT_REQ, nickname);
    }

    public void WaterReq(string nickname, int itemCode)
    {
        Send(BABY_TREE_BASE.BABY_TREE_WATER_REQ, nickname, itemCode);
    }

    public void BabyAvatarInfoReq(string nickname)
    {
        UserMessage.BB_AVATAR_INFO_REQ(nickname);
    }

    /// <summary>
    /// Arguments go out in the order given, so WaterReq sends the nickname before the item code.
    /// </summary>
    private void Send(BABY_TREE_BASE minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(MAJOR, (int)minor, args);
    }
    #endregion

    #region 回复
    /// <summary>
    /// int result; on 0: short level, int exp, int itemCode, int remain seconds (-1 not praying,
    /// 0 ripe), int helpTimes, int onceTimes, int gold, int diamond.
    /// </summary>
    public void BABY_TREE_ENTER_ACK(Message msg)
    {
        // A nonzero result leaves all state untouched and fires no delegate.
        if (PopResult(msg) != 0)
        {
            return;
        }
        short level = 0;
        int remain = 0;
        int gold = 0;
        int diamond = 0;
        // level is popped into a short local and gold and diamond into int locals, matching the
        // reply's field widths, before being stored.
        msg.Pop(ref level).Pop(ref wishTree.exp).Pop(ref m_MyItemCode).Pop(ref remain)
           .Pop(ref wishTree.helpTimes).Pop(ref wishTree.onceTimes).Pop(ref gold).Pop(ref diamond);
        wishTree.level = level;
        wishTree.isVisit = false;
        wishTree.itemCode = m_MyItemCode;
        wishTree.otherState = State.NONE;
        // Must come after m_MyItemCode is read, since SetGrowState checks it: with no prayer, the
        // -1 remain clears the timer.
        SetGrowState(remain);
        SetMoney(gold, diamond);
        Call(eventStarting, wishTree.level);
    }

    /// <summary>
    /// int result; on 0: int itemCode, int remain seconds, int gold.
    /// </summary>
    public void BABY_TREE_PRAY_ACK(Message msg)
    {
        if (PopResult(msg) != 0)
        {
            return;
        }
        int remain = 0;
        int gold = 0;
        msg.Pop(ref m_MyItemCode).Pop(ref remain).Pop(ref gold);
        wishTree.itemCode = m_MyItemCode;
        // A new prayer starts with no help counted.
        wishTree.helpTimes = 0;
        SetGrowState(remain);
        DataShortcut.GetMyDatail().SetGoldCash(gold);
        Call(eventUpdateFragment, m_MyItemCode);
        Call(eventWatering, wishTree.level);
    }

    /// <summary>
    /// int result (0 gained, 1 nothing prayed, 2 not ripe yet, 3 failed); on 0: int exp gained,
    /// short level, int exp.
    /// </summary>
    public int BABY_TREE_GAIN_ACK(Message msg)
    {
        // The result is returned so the caller can tell the player why nothing was gained; only 0
        // changes any state.
        int result = PopResult(msg);
        if (result == 0)
        {
            int addExp = 0;
            short level = 0;
            // Saved before m_MyItemCode is zeroed so the harvest animation can show which item
            // came out.
            int itemCode = m_MyItemCode;
            msg.Pop(ref addExp).Pop(ref level).Pop(ref wishTree.exp);
            // Compared before the level is overwritten: level 3 before and 4 in the reply fires
            // eventLevelUp(4) between the harvest animation and eventHavesting.
            bool levelUp = level > wishTree.level;
            wishTree.level = level;
            m_MyItemCode = 0;
            wishTree.itemCode = 0;
            wishTree.waterState = State.NONE;
            Call(eventHavestAnimtion, itemCode, addExp);
            if (levelUp)
            {
                Call(eventLevelUp, wishTree.level);
            }
            Call(eventHavesting, wishTree.level);
        }
        return result;
    }

    /// <summary>
    /// int result; on 0: int remain seconds, int diamond.
    /// </summary>
    public void BABY_TREE_WATERMYSELF_ACK(Message msg)
    {
        if (PopResult(msg) != 0)
        {
            return;
        }
        int remain = 0;
        int diamond = 0;
        msg.Pop(ref remain).Pop(ref diamond);
        DataShortcut.GetMyDatail().SetDiamondCash(diamond);
        // remain 0 marks the tree ripe; a positive remain keeps it growing and reprices the quick
        // finish.
        SetGrowState(remain);
        Call(eventWaterAnimtion, wishTree.itemCode);
        Call(eventWatering, wishTree.level);
    }

    /// <summary>
    /// int count, count × (cstring name, cstring time).
    /// </summary>
    public void BABY_TREE_VISITORLIST_ACK(Message msg)
    {
        // Both visitor stores are emptied first, so they hold only this reply's page; a name sent
        // twice keeps the later entry in the map but appears twice in the name list.
        int count = PopList(msg, m_Visitors, m_VisitorNames, delegate
        {
            Visitor visitor = new Visitor();
            msg.Pop(ref visitor.name).Pop(ref visitor.time);
            return new KeyValuePair<string, Visitor>(visitor.name, visitor);
        });
        Call(eventVisitoring, count);
    }

    /// <summary>
    /// int count, count × (cstring name, cstring photo, byte vipLevel, byte vipNew, short level,
    /// byte sex, byte isNeedWater).
    /// </summary>
    public void BABY_TREE_FRIENDLIST_ACK(Message msg)
    {
        // The narrow byte and short fields are popped into matching locals, then widened into the
        // Friend's int fields.
        int count = PopList(msg, m_Friends, m_FriendNames, delegate
        {
            Friend friend = new Friend();
            byte vipLevel = 0;
            byte vipNew = 0;
            short level = 0;
            byte sex = 0;
            byte needWater = 0;
            msg.Pop(ref friend.name).Pop(ref friend.photo).Pop(ref vipLevel).Pop(ref vipNew).Pop(ref level).Pop(ref sex).Pop(ref needWater);
            friend.vipLevel = vipLevel;
            friend.vipNew = vipNew;
            friend.level = level;
            friend.sex = sex;
            friend.isNeedWater = needWater;
            return new KeyValuePair<string, Friend>(friend.name, friend);
        });
        Call(eventFriending, count);
    }

    /// <summary>
    /// int result; on 0: short level, int exp, int itemCode, int remain seconds, byte canWater.
    /// </summary>
    public void BABY_TREE_VISIT_ACK(Message msg)
    {
        if (PopResult(msg) != 0)
        {
            return;
        }
        short level = 0;
        int remain = 0;
        byte canWater = 0;
        msg.Pop(ref level).Pop(ref wishTree.exp).Pop(ref wishTree.itemCode).Pop(ref remain).Pop(ref canWater);
        wishTree.level = level;
        wishTree.isVisit = true;
        // Watering is offered only when the server allows it and time is left: canWater 1 with
        // remain 0 still gives NONE.
        wishTree.otherState = canWater == 1 && remain > 0 ? State.WATERING : State.NONE;
        // Set even for a ripe tree, where remain 0 makes it the current Time.time; the own tree's
        // ripedate is replaced too until the next enter reply sets it again.
        wishTree.ripedate = Time.time + remain;
        CallList();
    }

    /// <summary>
    /// int result; on 0: cstring nickname of the watered tree, int remain seconds.
    /// </summary>
    public void BABY_TREE_WATER_ACK(Message msg)
    {
        if (PopResult(msg) != 0)
        {
            return;
        }
        string nickname = string.Empty;
        int remain = 0;
        msg.Pop(ref nickname).Pop(ref remain);
        // The watered tree offers no more watering, and its ripening time moves to the new remain.
        wishTree.otherState = State.NONE;
        wishTree.ripedate = Time.time + remain;
        // A name that is not in the friend list, such as a visitor, is left alone.
        Friend friend = getFriend(nickname);
        if (friend != null)
        {
            friend.isNeedWater = 1;
        }
        Call(eventWaterAnimtion, nickname);
        Call(eventPetAnimation, nickname);
        CallList();
    }

    /// <summary>
    /// byte show.
    /// </summary>
    public void BABY_TREE_RED_POINT_ACK(Message msg)
    {
        // This reply has no result field, so it is rewound and read directly.
        msg.Clear();
        byte show = 0;
        msg.Pop(ref show);
        wishTree.showRedPoint = show == 1;
    }
    #endregion

    #region 数据
    public List<string> friendName()
    {
        // A copy, so callers cannot change the stored order.
        return new List<string>(m_FriendNames);
    }

    public List<string> visitorName()
    {
        return new List<string>(m_VisitorNames);
    }

    public Friend getFriend(string name)
    {
        return m_Friends.ContainsKey(name) ? m_Friends[name] : null;
    }

    public Visitor getVisitor(string name)
    {
        return m_Visitors.ContainsKey(name) ? m_Visitors[name] : null;
    }

    /// <summary>
    /// Exp at the top level of the tree table.
    /// </summary>
    public int GetMaxLevelExp()
    {
        BabyTreeExpManager table = Singleton<BabyTreeExpManager>.instance;
        // Takes the exp of the table's last row, so the table needs at least one row.
        return (int)table.GetDataValueAt(table.count - 1).exp;
    }

    /// <summary>
    /// Diamonds to finish growing at once: param1 for each started param2 seconds left, at least
    /// param3.
    /// </summary>
    public int WaterSelfPrice(int secondsLeft)
    {
        GlobalManager global = Singleton<GlobalManager>.instance;
        int blocks = Mathf.CeilToInt(secondsLeft / global.babytreeQuickfinishParam2);
        // The price never drops below param3, however few seconds are left.
        return (int)Mathf.Max(global.babytreeQuickfinishParam3, blocks * global.babytreeQuickfinishParam1);
    }

    public void ClearWishTree()
    {
        // Replaces the whole object, so a reference to the old wishTree no longer sees updates;
        // delegates and lists are kept.
        wishTree = new WishTree();
        m_MyItemCode = 0;
    }

    public void Clear()
    {
        // wishTree and m_MyItemCode are kept, so tree state outlives the view; ClearWishTree
        // resets those.
        eventStarting = null;
        eventWatering = null;
        eventHavesting = null;
        eventFriending = null;
        eventVisitoring = null;
        eventPetAnimation = null;
        eventUpdateFragment = null;
        eventWaterAnimtion = null;
        eventHavestAnimtion = null;
        eventLevelUp = null;
        m_Friends.Clear();
        m_FriendNames.Clear();
        m_Visitors.Clear();
        m_VisitorNames.Clear();
    }

    private void SetGrowState(int remain)
    {
        // A negative remain such as -1, or no prayer, means no timer; 0 means ripe. For example,
        // remain 90 gives WATERING, a ripedate 90 seconds ahead and a price for 90 seconds.
        if (m_MyItemCode == 0 || remain < 0)
        {
            wishTree.waterState = State.NONE;
            wishTree.ripedate = 0;
        }
        else if (remain == 0)
        {
            wishTree.waterState = State.HAVEST;
            wishTree.ripedate = 0;
        }
        else
        {
            wishTree.waterState = State.WATERING;
            wishTree.ripedate = Time.time + remain;
            wishTree.waterSelfPrice = WaterSelfPrice(remain);
        }
    }

    private void SetMoney(int gold, int diamond)
    {
        DataShortcut.GetMyDatail().SetGoldCash(gold);
        DataShortcut.GetMyDatail().SetDiamondCash(diamond);
    }

    /// <summary>
    /// Reads a reply's leading int result from the start.
    /// </summary>
    private static int PopResult(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        return result;
    }

    /// <summary>
    /// Reads a reply's int count from the start, then count entries with readEntry into the
    /// emptied map and names, in the reply's order.
    /// </summary>
    private static int PopList<T>(Message msg, Dictionary<string, T> map, List<string> names, System.Func<KeyValuePair<string, T>> readEntry)
    {
        msg.Clear();
        int count = 0;
        msg.Pop(ref count);
        // Emptied before reading, so a count of 0 leaves both stores empty.
        map.Clear();
        names.Clear();
        for (int i = 0; i < count; i++)
        {
            KeyValuePair<string, T> entry = readEntry();
            map[entry.Key] = entry.Value;
            names.Add(entry.Key);
        }
        return count;
    }

    //刷新访问来源的列表
    private void CallList()
    {
        // Any state other than VISIT, including NONE before either list was requested, refreshes
        // the friend list.
        if (wishTree.state == State.VISIT)
        {
            Call(eventVisitoring, wishTree.level);
        }
        else
        {
            Call(eventFriending, wishTree.level);
        }
    }

    private static void Call(TreeCallback callback, params object[] args)
    {
        if (callback != null)
        {
            callback(args);
        }
    }
    #endregion
}
