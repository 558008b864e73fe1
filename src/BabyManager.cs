/*
 * Holds baby records keyed by int and filled from the baby info ack. It also holds the level
 * threshold table and the selected baby's exp and level used by the progress bar. Requests go out
 * through ClientSocket with major 16000 and a BABY_BASE minor. Ack handlers pop fields in wire
 * order, update the user data and raise game events or prompts. The select_* fields are set by
 * OnBB_BABY_INFO_ACK and must be set before getExpSlider or expString is read.
 */
using UnityEngine;
using System;


public class BabyManager : CollectionSingleton<BabyManager, BabyManager.BabyInfoData, int>
{
    public class BabyInfoData
    {
        public byte baby_type;           /**宝宝类型 **/
        public byte baby_sex;            /**宝宝 性别  0 女宝宝 1 男宝宝 **/
        public int baby_exp;            /**宝宝  经验值 **/
        public byte baby_exptimes;       /**宝宝 赠送经验次数**/  
        public byte buy_times;           /**购买经验值次数 **/
        
        /// <summary>
        /// Counts down from the table length until exp reaches a threshold. Exp 200 stops at
        /// BabyLevel[2] = 180, giving level 3. Exp 0 gives level 1, and 256400 or more gives 50.
        /// </summary>
        public int baby_level
        { 
            get
            {
                int level = Singleton<BabyManager>.instance.BabyLevel.Length;
                while (level != 0 && baby_exp < Singleton<BabyManager>.instance.BabyLevel[level - 1])
                {
                    --level;
                }
                return level;
            }
        }
    }

    /// <summary>
    /// BabyLevel[i] is the minimum exp for level i + 1. With 50 entries, the top level is 50.
    /// </summary>
    public int[] BabyLevel = new int[] { 
            0, 60, 180, 360, 600, 950, 1400, 1950, 2600, 3350, 
            4200, 5150, 6250, 7500 ,8900, 10500, 12300,14300,16500,18900,
            21500,24300,27300,30500,33900,37500,41300,45300,49500,53900,
            58500,63400,68650,74300,80400,87000,94150,101900,110300,119400,
            129250,139900,151400,163800,177150,191500,206900,223400,239900,256400};

    public int babySex;
    /**当前查看的宝宝类型**/
    public int select_baby_type;
    public int select_baby_exp;
    public int select_baby_level;
    /// <summary>
    /// Major code for baby messages. The same 16000 appears as a literal in Baby_ChangeName_Req and
    /// BabyMessage.
    /// </summary>
    int major = 16000;

    private int[] m_petAvatar = new int[23];

    protected override int indexerFieldID
    {
        get { return 1; }
    }

#region 常规函数

    public void SendMessage(BABY_BASE minor, params object[] args)
    {
        SendMessage((int)minor, args);
    }

    public void SendMessage(int minor, params object[] args)
    {
        Singleton<ClientSocket>.instance.SendMessage(major, minor, args);
    }
#endregion

#region  SendMessage
    /*
    dwNickName              STRING      请求修改的宝宝主人昵称
    byBabyType              BYTE        宝宝类型
    dwOldItemCode           DWORD       如果是选择穿戴装备，那么此字段是穿戴前的装备code
    dwNewItemCode           DWORD       如果是选择脱掉装备，那么此字段是脱掉的装备code
*/
    public void OnBabyAvatarChangeReq(int itemCode)
    {
         AvatarInfo avatarInfo = DataShortcut.M_UserData.GetMyBabyDetail().GetAvatarInfo();
        int oldItemCode;
        int newItemCode;
        // Clicking a worn item takes it off (old = item, new = 0). Otherwise the item is put on,
        // replacing whatever sits in its slot, where the slot is smallType % 100.
        bool isEquip = avatarInfo.IsEquip(itemCode);
        if (isEquip) //点中脱掉装备
        {
            oldItemCode = itemCode;
            newItemCode = 0;
        }
        else
        {
            int itemType = (int)Singleton<ItemInformationManager>.instance[itemCode].smallType % 100;
            oldItemCode = avatarInfo.GetOldItemcode(itemType);
            newItemCode = itemCode;
        }
        OnBabyAvatarChangeReq(oldItemCode, newItemCode);
    }

    public void OnBabyAvatarChangeReq(int oldItemCode, int newItemCode)
    {
        // Fields go out in the order listed in the protocol comment: owner nickname, baby type
        // byte, old code, new code.
        SendMessage(BABY_BASE.BB_AVATAR_CHANGE_REQ, DataShortcut.GetMyDatail().M_NickName,
            (byte)DataShortcut.M_UserData.GetMyBabyDetail().GetType(), oldItemCode, newItemCode);
    }

    /// <summary>
    /// Exp gained inside the current level. At level 3 with 200 exp this is 200 - 180 = 20.
    /// </summary>
    private int UpExp
    {
        get
        {
            return select_baby_exp - BabyLevel[select_baby_level - 1];
        }
    }


    /// <summary>
    /// Width of the current level. At level 3 this is BabyLevel[3] - BabyLevel[2] = 360 - 180 =
    /// 180, so the slider reads about 0.11 and the text reads "20/180".
    /// </summary>
    private int DownExp
    {
        get
        {
            return BabyLevel[select_baby_level] - BabyLevel[select_baby_level - 1];
        }
    }


    /*
     当前经验/当前等级的升级经验，满级是100.00%
     */

    public float getExpSlider
    {
        get
        {
            // At the top level the Full branch is taken; lower levels must be at least 1 for the
            // indexing in UpExp and DownExp.
            if (select_baby_level == BabyLevel.Length)
            {
                return 1f;
            }
            else
            {
                float a = UpExp * 1f / DownExp;
                return a;
            }
        }
    }
    public string expString
    {
        get
        {
            if (select_baby_level == BabyLevel.Length)
            {
                return "Full";
            }
            else
            {
                return UpExp + "/" + DownExp;
            }
        }
    }
    /*
    byRet   BYTE    
    paramlen    INT 
    list:
    byBabyType  BYTE
    bySex   BYTE
    dwExp   DWORD
    byExpTimes  BYTE    赠送经验次数
    byLuckTimes BYTE    付费次数
     */
    public int OnBB_BABY_INFO_ACK(Message message)
    {
        message.Clear();
        Byte ret = 0;
        message.Pop(ref ret);

        // The number of records in _informations after parsing is returned as the baby count.
        ParseMessage(message);

        int count = _informations.Count;
        if (count>0)
        {
            // Whenever any record has arrived, the record under key 1 becomes the selected baby.
            select_baby_type = 1;
            select_baby_exp = _informations[select_baby_type].baby_exp;
            select_baby_level = _informations[select_baby_type].baby_level;
            babySex = _informations[select_baby_type].baby_sex;
        }
        return count;
    }
    public void OnBB_BABY_ADOPT_ACK(Message message, out int errcode, out int baby_exp, out int baby_level)
    {
        message.Clear();
        errcode = 0;
        baby_exp = 0;
        baby_level = 0;
        Byte byShow = 0;
        // Only errcode and the show byte always arrive. Exp, level and sex follow only on success.
        message.Pop(ref errcode).Pop(ref byShow);

        if (errcode == 0)
        {
            int petSex = 0;
            message.Pop(ref baby_exp).Pop(ref baby_level).Pop(ref petSex);

            string strDate = string.Empty;
            BabyDetail babyDetail = new BabyDetail();
            // The new detail is created with type 1 and an empty date, and is stored both in the
            // per-name table and as the current baby.
            babyDetail.Init(1, DataShortcut.M_UserData.M_MyNickName, (Byte)petSex, baby_exp, strDate, 0, byShow);
            DataShortcut.M_UserData.AddBabyDetails(DataShortcut.M_UserData.M_MyNickName, babyDetail);
            // 更新当前宝宝详情
            DataShortcut.M_UserData.SetBabyDetail(babyDetail);
            
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_ADOPTION_ANIMATION, true);
        }
    }
    /**改变宝宝昵称**/
    public void Baby_ChangeName_Req(params object[] objects)
    {
        // Sends change-name minor 34 with the caller's arguments passed through unchanged.
        Singleton<ClientSocket>.instance.SendMessage(16000, 34, objects);
    }

    public int MSG_Baby_ChangeName_Ack(Message msg)
    {
        msg.Clear();
        byte ret = 0;
        msg.Pop(ref ret);
        // On success the reply carries a price flag and the new name. Codes 1–6 each show a
        // prompt. Any other code shows nothing but is still returned.
        if (ret == 0)
        {
            int needRmb = 0;
            string strOtherName = string.Empty;
            msg.Pop(ref needRmb).Pop(ref strOtherName);
            
            BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();
            if (needRmb > 0)
            {
                // When a fee applies, the local diamond balance drops by the configured rename
                // price, not by an amount read from the reply.
                DataShortcut.GetMyDatail().AddDiamondCash(-(int)Singleton<GlobalManager>.instance.babyChangeNamePrice);
            }
            // One more rename done, so the next one is priced (BabyChangeName reads the count).
            babyDetail.ChangeName(strOtherName, babyDetail.GetChangeNameTimes() + 1);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_REFRESH_NAME, strOtherName);
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_DONE, -250);
        }
        else if (ret == 1)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_NOUSER, -250);
        }
        else if (ret == 2)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_NOTHAVE, -250);
        }
        else if (ret == 3)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_ITERATIVE, -250);
        }
        else if (ret == 4)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.BABYNAME_NONE, -250);
        }
        else if (ret == 5)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.STATE_NEW_PLAYER_CHAR_CREAT_ACK_TIP2, -250);
        }
        else if (ret == 6)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_329, -250);
        }
        return ret;
    }
    #endregion
}
