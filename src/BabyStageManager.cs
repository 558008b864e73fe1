/*
 * Keeps exploration state for each stage, keyed by stage code, and reads the server replies that
 * change it. The start and speed-up replies index the stage table with gk_code, so gk_code must
 * name the requested stage before its reply is handled. Those two replies rewrite gk_lefttime,
 * from which each stage derives its button state, its exploring flag and its tint. The other
 * handlers pop counters into fields or out parameters, and the info reply passes the rest of its
 * message to ParseMessage.
 */
using com.game.module.core;
using com.game.module.Manager;
using UnityEngine;

public class BabyStageManager : CollectionSingleton<BabyStageManager, BabyStageManager.StageInfoData, int>
{
    /// <summary>
    /// The info reply fills ep_times and ep_buytimes; a successful start adds 1 to ep_times.
    /// </summary>
    public int ep_times;
    public int ep_buytimes;
    /// <summary>
    /// Filled by OnStageLefttimesAck, which also returns both through its out parameters.
    /// </summary>
    public int nLeftTimes, nRecoverTime;
    public int gk_code;//请求获得探险时间 请求开始探险时的代号
    public enum StateStage
    {
        item_stage_unlock,//0
        item_stage_lock,
    }
    public class StageInfoData
    {
        public int gkcode;
        public int gk_exptimes;
        public int gk_maxtimes;
        public int gk_lefttime;
        public int gk_buytimes;
        public int gk_lock;
        private int mStButtonState = -1;

        public StateStage LockEnumState
        {
            get { return (StateStage)gk_lock; }
        }

        /// <summary>
        /// Remaining starts over the stage's exptimes from BabyCopyCsvManager: a maximum of 5 with
        /// 2 used gives "3/" followed by that value.
        /// </summary>
        public string exptimeLabel
        {
            get
            {
                return (gk_maxtimes - gk_exptimes) + "/" + Singleton<BabyCopyCsvManager>.instance[gkcode].exptimes;
            }
        }

        /// <summary>
        /// True only when the remaining starts are exactly zero.
        /// </summary>
        public bool IsAddBtn
        {
            get 
            {
                if ((gk_maxtimes - gk_exptimes) == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Derived once from gk_lefttime: -1 gives 1, 0 gives 3 and any other value gives 2. The
        /// result is cached, so a later change to gk_lefttime, such as the speed-up reply setting
        /// it to 0, shows only after the setter stores -1.
        /// </summary>
        public int StButtonState
        {
            get 
            {
                if (mStButtonState == -1)
                {
                    if (gk_lefttime == -1)
                    {
                        mStButtonState = 1;//开始探险
                    }
                    else if (gk_lefttime == 0)
                    {
                        mStButtonState = 3;//探险完成
                    }
                    else
                    {
                        mStButtonState = 2;//加速探险
                    }
                }
                return mStButtonState; 
            }
            set { mStButtonState = value; }
        }

        /// <summary>
        /// 1 for an unlocked stage (gk_lock 0) that still has time left; while it is 1, picColor is
        /// grey.
        /// </summary>
        public int IsExploring
        {
            get 
            {
                return (gk_lock == 0 && gk_lefttime > 0) ? 1 : 0; 
            }
        }

        public Color picColor
        {
            get { return IsExploring == 0 ? Color.white : Color.grey; }
        }
    }
    public void OnStageLefttimesAck(Message message, out int nnRecoverTime, out int nnLeftTimes)
    {
        message.Clear();
        message.Pop<int>(ref nRecoverTime).Pop<int>(ref nLeftTimes);
        nnRecoverTime = nRecoverTime;
        nnLeftTimes = nLeftTimes;
    }
    /// <summary>
    /// The two counters are popped before ParseMessage reads the rest of the message.
    /// </summary>
    public void OnBabyStageInfoAck(Message message)
    {
        message.Clear();
        message.Pop<int>(ref ep_times).Pop<int>(ref ep_buytimes);
        ParseMessage(message);
    }
    public void OnBabyStageSpeedMcashAck(Message message, out int errcode, out int mcash)
    {
        errcode = 0;
        mcash = 0;
        message.Clear();
        message.Pop<int>(ref errcode).Pop<int>(ref mcash);
    }
    /// <summary>
    /// Start reply. Code 0 sets the stage's time left to its table exptime plus nStartDetaTime (600
    /// + 5 = 605) and adds one run to both the stage and ep_times. Code 4 pops the time left from
    /// the message, and other codes change nothing. Returns the code.
    /// </summary>
    public int OnBabyStageExpAck(Message message, int nStartDetaTime)
    {
        message.Clear();
        int errcode = 0;
        message.Pop<int>(ref errcode);
        switch (errcode)
        {
            case 0:
                {
                    _informations[gk_code].gk_lefttime = Singleton<BabyCopyCsvManager>.instance[gk_code].exptime + nStartDetaTime;
                    _informations[gk_code].gk_exptimes += 1;
                    ep_times += 1;
                }
                break;
            case 1:
            case 2:
            case 3:
                break;
            case 4:
                {
                    message.Pop<int>(ref _informations[gk_code].gk_lefttime);
                }
                break;
        }

        return errcode;
    }
    /// <summary>
    /// On success the stage's time left becomes 0; StButtonState keeps any value it has already
    /// cached.
    /// </summary>
    public void OnBabyStageSpeedAck(Message message, out int errcode, out int mcash)
    {
        errcode = 0;
        mcash = 0;
        message.Clear();
        message.Pop<int>(ref errcode).Pop<int>(ref mcash);
        if (errcode == 0)
        {
            _informations[gk_code].gk_lefttime = 0;
        }
    }
    public void OnBabyStageRewardAck(Message message, out int errcode, out int rewarditem, out int nCount, out int lefttime, out int nExpVal, out int bbtype)
    {
        message.Clear();
        errcode = 0;
        rewarditem = 0;
        nCount = 0;
        lefttime = 0;
        nExpVal = 0;
        bbtype = 0;
        message.Pop<int>(ref errcode).Pop<int>(ref rewarditem).Pop<int>(ref nCount).Pop<int>(ref lefttime).Pop<int>(ref nExpVal).Pop<int>(ref bbtype);

    }
    /// <summary>
    /// The three trailing values are popped only on success; otherwise they stay 0.
    /// </summary>
    public void OnBabyStageBuyAck(Message message, out int errcode, out int buytype, out int mcash, out int nAmount)
    {
        message.Clear();
        errcode = 0;
        buytype = 0;
        mcash = 0;
        nAmount = 0;
        message.Pop<int>(ref errcode);
        if (errcode == 0)
        {
            message.Pop<int>(ref buytype).Pop<int>(ref mcash).Pop<int>(ref nAmount);
        }
    }
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
