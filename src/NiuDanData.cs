using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Capsule-draw store: prices, tickets, free draws and their timers (NiuDan info and ticket
/// replies), the draw being made and its rewards.
/// </summary>
public class NiuDanData : BaseData
{
    public enum NiuDanType : byte
    {
        Coin = 0,
        Diamond = 1,
        Vip = 2,
    }

    public enum NiuDanKind : byte
    {
        One = 1,
        Ten = 10,
    }

    public enum HelpType
    {
        Coin,
        Diamond,
        Vip,
    }

    public enum NiuDanBtnAnim
    {
        GOne,
        GTen,
        MOne,
        MTen,
        Vip,
    }

    public enum DoAnim
    {
        BtnAnim,
        EggAnim,
        ShowOneAnim,
        ShowSpecialOneAnim,
        ShowTenAnim,
        SpecialAnim,
    }

    /// <summary>A drawn item: -1 days and -1 times mean permanent.</summary>
    public class ItemInfo
    {
        public int itemcode;
        public int nDays;
        public int nTimes;
    }

    public int CoinQuanNum;
    public int DiamondQuanNum;
    /// <summary>Price of one gold draw (ten cost nine).</summary>
    public int GCash;
    /// <summary>Price of one diamond draw (ten cost nine).</summary>
    public int MCash;
    public int VipCash;
    /// <summary>0: the VIP egg is hidden and the two eggs take the layout.</summary>
    public int VipShow;
    public int M_FreeGTimes;
    public int M_AllFreeGTimes;
    /// <summary>Time.time at which the gold draw is free again (at or below it: free).</summary>
    public float M_EndGTime;
    /// <summary>Time.time at which the diamond draw is free again.</summary>
    public float M_EndMTime;
    public NiuDanType niuDanType;
    public NiuDanKind niuDanKind = NiuDanKind.One;
    public HelpType M_HelpType;
    public List<ItemInfo> RewardItemInfoList = new List<ItemInfo>();

    /// <summary>Sets the free-draw timers from the seconds left.</summary>
    public void SetEndTimes(int goldSeconds, int diamondSeconds)
    {
        M_EndGTime = goldSeconds > 0 ? Time.time + goldSeconds : 0f;
        M_EndMTime = diamondSeconds > 0 ? Time.time + diamondSeconds : 0f;
    }

    public void Reset()
    {
        niuDanType = NiuDanType.Coin;
        niuDanKind = NiuDanKind.One;
        RewardItemInfoList.Clear();
    }
}
