/*
 * Holds monthly sign-in reward data and the state of each day for display. Assigning streamReader
 * parses a packet of day records into DayInfo objects, resolves the reward code for each gender,
 * and files them by month and day in _dtSign_info_All. Setting nCurMonth picks the month that the
 * indexer and nNowDays read, and resets that month's day states to 0; states are then written
 * through the indexer. DayInfo properties turn a day's state, the current day and the player's
 * membership into sprite names and reward text.
 */
using System;
using System.Collections.Generic;
public class CheckmonthManger : StateManager<CheckmonthManger>, ICollectionSingleton
{
    public byte bVIPLevel;
    public Int32 nCurYear = 1;
    public Int32 _nCurMonth = 1;
    public Int32 nCurDay = 1;
    private List<DayInfo> MonthInfo = new List<DayInfo>();
    public Dictionary<Int32, DayInfo> _dtSign_info_Month = new Dictionary<Int32, DayInfo>();
    public Dictionary<Int32, Dictionary<Int32, DayInfo>> _dtSign_info_All = new Dictionary<Int32, Dictionary<Int32, DayInfo>>();
    public byte[] streamReader
    {
        set
        {
            byte[] recv_data = value;
            int position = 0;
            // Packet layout: a record count, a frame length, that many frame bytes describing the
            // fields, then the records read with that frame.
            int byLength = BytesReader.ReadInt32(recv_data, ref position);
            int len = BytesReader.ReadInt32(recv_data, ref position);
            byte[] frame_list = new byte[len];
            for (int i = 0; i < len; i++) { frame_list[i] = BytesReader.ReadUInt8(recv_data, ref position); }

            for (int i = 0; i < byLength; i++)
            {
                ReadHelper r = new ReadHelper();
                // A record that fails to read is skipped, and the loop still runs the full count.
                if (BytesReader.readFields<ReadHelper>(r, recv_data, ref position, frame_list, len))
                {
                    DayInfo di = new DayInfo();
                    di.nID = r.nID;
                    di.nMonth = r.nMonth;
                    di.nDays = r.nDays;
                    di.nItemTimes = r.nItemTimes;
                    di.nItemDays = r.nItemDays;
                    di.isVIP = r.isVIP;
                    di.byState = 0;
                    string[] sp = r.reward.Split(';');
                    // A single code serves both genders.
                    if (1 == sp.Length)
                    {
                        di.nItemCodeMale = di.nItemCodeFeMale = int.Parse(sp[0]);
                    }
                    else if (2 == sp.Length)
                    {
                        // With two codes, if the first code's item has a smallType of 100 or more,
                        // the first code is the female reward; otherwise the first is the male
                        // one. Example: for "A;B" where A has smallType 120, the female reward is
                        // A and the male reward is B.
                        if (Singleton<ItemInformationManager>.instance[int.Parse(sp[0])].smallType >= 100)
                        {
                            di.nItemCodeFeMale = int.Parse(sp[0]);
                            di.nItemCodeMale = int.Parse(sp[1]);
                        }
                        else
                        {
                            di.nItemCodeFeMale = int.Parse(sp[1]);
                            di.nItemCodeMale = int.Parse(sp[0]);
                        }
                    }
                    else
                    {
                        // Any other count, including a three-part string, falls back to one fixed
                        // code for both genders.
                        di.nItemCodeMale = di.nItemCodeFeMale = 900001;
                    }
                    Add_Sign_info_Month(di);
                }
            }
        }
    }
    private class ReadHelper
    {
        public int nID = 0;
        public int nMonth = 0;
        public int nDays;
        public int nItemTimes = 0;
        public int nItemDays = 0;
        public bool isVIP = false;
        public string reward = "";
    }
    public void Add_Sign_info_Month(DayInfo di)
    {
        if (!_dtSign_info_All.ContainsKey(di.nMonth))
        {
            _dtSign_info_All[di.nMonth] = new Dictionary<int, DayInfo>();
        }
        if (!_dtSign_info_All[di.nMonth].ContainsKey(di.nDays))
        {
            _dtSign_info_All[di.nMonth][di.nDays] = new DayInfo();
        }
        // A later record for the same month and day replaces the earlier one.
        _dtSign_info_All[di.nMonth][di.nDays] = di;
    }
    public class DayInfo
    {
        public int nID = 0;
        public int nMonth = 0;
        public int nDays = 0;
        public int nItemCodeMale = 0;
        public int nItemCodeFeMale = 0;
        public int nItemTimes = 0;
        public int nItemDays = 0;
        public bool isVIP = false;

        /// <summary>
        /// Set to 0 on parse and by nCurMonth; states 1 and 2 draw the signed mask and tick.
        /// </summary>
        public int byState = -1;// 0 can getnn
        public string strChecked
        {
            get
            {
                if (CheckmonthManger.instance.nCurDay == this.nDays)
                {
                    // On today's day, a claimable entry shows no mask. Claimable means state 0, or
                    // a VIP day in the VIP reward state for a player with a membership.
                    if (this.byState == 0 || (isVIP && this.byState == (int)CHECKMONTH_REWARD_TYPE.CHECKMONTH_REWARD_VIP && DataShortcut.GetMyDetail().M_Membership != 0))
                    {
                        return "Empty";
                    }
                }

                if ((this.byState == 1 || this.byState == 2))
                {
                    return "签到已签遮罩";
                }
                return "Empty";
            }
        }
        public string strChecking
        {
            get
            {
                // Lays a checkerboard over rows of six days. The row is (nDays - 1) / 6, and a day
                // gets ItemBack1 when its parity matches the row's. Days 2 and 7 give ItemBack1;
                // days 1 and 8 give ItemBack2.
                if (
                    ((this.nDays % 2 == 0) && ((this.nDays - 1) / 6 % 2 == 0)) ||
                    ((this.nDays % 2 == 1) && ((this.nDays - 1) / 6 % 2 == 1))
                    )
                {
                    return "ItemBack1";
                }
                else
                {
                    return "ItemBack2";
                }
            }
        }

        public string canCheck
        {
            get
            {
                // Highlights only today's day, and only when it is claimable under the same rule
                // as strChecked.
                if (CheckmonthManger.instance.nCurDay == this.nDays)
                {
                    if (this.byState == 0 || (isVIP && this.byState == (int)CHECKMONTH_REWARD_TYPE.CHECKMONTH_REWARD_VIP && DataShortcut.GetMyDetail().M_Membership != 0))
                    {
                        return "xuanzhong1";
                    }
                }
                return "Empty";
            }
        }
        public bool isChecked
        {
            get
            {
                if (this.byState == 1)
                {
                    return true;
                }
                return false;
            }
        }
        public string isCheckedTick
        {
            get
            {
                if ((this.byState == 1 || this.byState == 2))
                {
                    return "勾";
                }
                return "Empty";
            }
        }

        public int nItemCode
        {
            get
            {
                if (DataShortcut.GetMyDatail().M_Gender == Gender.Female)
                {
                    return this.nItemCodeFeMale;
                }
                return this.nItemCodeMale;
            }
        }
        public string RewardTime
        {
            get
            {
                // When both counts are -1, the first tip text is shown; a count of times takes
                // precedence over a count of days.
                if (this.nItemTimes == -1 && this.nItemDays == -1)
                {
                    return UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_MANAGER_REWARD_TIME_TIP1];
                }
                else if (this.nItemTimes != -1)
                {
                    // The count is doubled for a player with a membership on a VIP day still in
                    // the common reward state: 3 times shows " ×6".
                    return " ×" + (this.nItemTimes + ((isVIP && DataShortcut.GetMyDetail().M_Membership != 0 && byState == (int)CHECKMONTH_REWARD_TYPE.CHECKMONTH_REWARD_COMMON) ? this.nItemTimes : 0 )).ToString();
                }
                else if (this.nItemDays != -1)
                {
                    return " ×" + (this.nItemDays + ((isVIP && DataShortcut.GetMyDetail().M_Membership != 0 && byState == (int)CHECKMONTH_REWARD_TYPE.CHECKMONTH_REWARD_COMMON) ? this.nItemDays : 0)).ToString() + UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_MANAGER_REWARD_TIME_TIP2];
                }
                return string.Empty;
            }
        }
        public string RewardTimeDlg
        {
            get
            {
                if (this.nItemTimes == -1 && this.nItemDays == -1)
                {
                    return UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_MANAGER_REWARD_TIME_TIP1];
                }
                else if (this.nItemTimes != -1)
                {
                    // Plain counts, with no VIP doubling.
                    return " ×" + this.nItemTimes.ToString();
                }
                else if (this.nItemDays != -1)
                {
                    return " ×" + this.nItemDays.ToString() + UserMgr.getInstance.languageReader[LanguageKey.CHECK_MONTH_MANAGER_REWARD_TIME_TIP2];
                }
                return string.Empty;
            }
        }

        public bool isNormal
        {
            get
            {
                // nItemCode depends on the player's gender, so the answer can differ between
                // genders.
                if (this.nItemCode != 2)
                {
                    return true;
                }
                return false;
            }
        }
        public bool isMB
        {
            get
            {
                if (!this.isNormal)
                {
                    return true;
                }
                return false;
            }
        }
    }
    public Int32 nNowDays
    {
        get
        {
            if (_dtSign_info_All.ContainsKey(nCurMonth))
            {
                // Counts the days loaded for the current month, not calendar days.
                return _dtSign_info_All[nCurMonth].Count;
            }
            else
            {
                return 0;
            }
        }
    }
    public Int32 nCurMonth
    {
        get
        {
            return _nCurMonth;
        }
        set
        {
            // Setting the month resets every loaded day in it to state 0, so states must be
            // applied through the indexer after the month is chosen.
            _nCurMonth = value;
            if (!_dtSign_info_All.ContainsKey(nCurMonth))
            {
                return;
            }
            foreach (int k in _dtSign_info_All[nCurMonth].Keys)
            {
                _dtSign_info_All[nCurMonth][k].byState = 0;
            }
        }
    }

    /// <summary>
    /// bySlot is the day number within the current month.
    /// </summary>
    public DayInfo this[Int32 bySlot]
    {
        get
        {
            if (_dtSign_info_All.ContainsKey(nCurMonth))
            {
                if (_dtSign_info_All[nCurMonth].ContainsKey(bySlot))
                {
                    // Returns null if the month or the day was never loaded.
                    return _dtSign_info_All[nCurMonth][bySlot];
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
        set
        {
            // Requires the current month to be loaded, because the outer lookup is unchecked. Only
            // byState is copied, and unknown days are ignored.
            if (_dtSign_info_All[nCurMonth].ContainsKey(bySlot))
            {
                _dtSign_info_All[nCurMonth][bySlot].byState = value.byState;
            }
        }
    }
}
