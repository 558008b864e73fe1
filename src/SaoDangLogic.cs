/// <summary>
/// 2014.09.15
/// 扫荡界面的逻辑
/// </summary>
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs the SaoDang panel. Start requests the count, CLEAN_NUMBER_ACK fills the confirm panel and
/// StartSaoDang sends the start request. CLEAN_START_ACK reads the per-run rewards into result.
/// Update then adds one record row each time the spring scroll stops, until rewardList is empty,
/// and finally reveals LastRecord.
/// </summary>
public class SaoDangLogic : EventBehaviour
{
    /// <summary>
    /// Value of the first int in the CLEAN_NUMBER_ACK reply. When it is above zero, StartSaoDang
    /// sends isGold 0 and charges no diamonds.
    /// </summary>
    private int countQuan;
    /// <summary>
    /// Energy per run. For example, byEnergy / 10 turns 37 energy into 3 runs, and CLEAN_START_ACK
    /// subtracts 10 for each run the server reports.
    /// </summary>
    private int SaoDangEnergy = 10;
    /// <summary>
    /// Diamond price per run, parsed from the sweep_cost global in CLEAN_NUMBER_ACK; it stays -1
    /// until that reply arrives.
    /// </summary>
    private int money = -1;
    private int SaoDangQuan = 900015;

    public GameObject Panel_SaoDangBan;

    public GameObject RecordParent;

    public GameObject Record;

    public GameObject LastRecord;

    public Animation GuangXiao;

    public UILabel SaoDang_label1;
    public UILabel SaoDang_label2;

    public GameObject QuanSprite;
    public GameObject ZuanshiIcon;

    public GameObject slc_inner;

    public GameObject saoDangButton;
    public GameObject Panel_Sure;

    public GameObject vipButton;

    public GameObject xunwenneirong;

    /// <summary>
    /// isStartAnim stays true while rows remain to be added. isEndAnim is set once the last row is
    /// in, so Update can show LastRecord after the final spring stops.
    /// </summary>
    private bool isStartAnim = false;
    private bool isEndAnim = false;

    /// <summary>
    /// Spring tween on RecordParent. Update adds the next row only when this is null or disabled.
    /// </summary>
    private SpringPosition RecordAnim;

    /// <summary>
    /// Set by OnSkipSaoDang. It makes Update add all remaining rows in a single frame.
    /// </summary>
    private bool isSkipAnim = false;

    [SerializeField]
    private UIEventListener m_ButtonSkip;
    [SerializeField]
    private UILabel m_LabelSkip;

    /// <summary>
    /// Record clones created by AddNewRecordToList and destroyed by OnSaoDangReturn.
    /// </summary>
    List<GameObject> tempAnimObject = new List<GameObject>();

    /// <summary>
    /// One-based run number of the row being added.
    /// </summary>
    private int saoDangNum = 0;
    /// <summary>
    /// Bounds of the Record template. Its height is the row spacing for clone placement and for
    /// every scroll.
    /// </summary>
    private Bounds recordBounds;

    /// <summary>
    /// Ten localized strings read when the component is created; generateNum indexes them by digit
    /// value.
    /// </summary>
    private string[] SaoDangNum = 
    { 
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_1],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_2],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_3],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_4],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_5],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_6],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_7],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_8],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_9],
        UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_NUM_10]
    };

    /// <summary>
    /// Coin and experience of one run, stored in the order the runs are received.
    /// </summary>
    class RewardModel
    {
        public int coin;
        public int exp;
    }
    Result result = new Result();
    
    /// <summary>
    /// 扫荡结果类
    /// </summary>
    class Result
    {
        public int nRet; //0: 扫荡成功， 1： 体力不足， 2：扫荡券不足， 3：剩余挑战次数已经为0， 4: 没有进入关卡
        public int saoDangCount; //扫荡次数
        public int coin;

        /// <summary>
        /// One item list per run. AddNewRecordToList takes the last entry and removes it each time,
        /// so Count is the number of rows still to show.
        /// </summary>
        public List<List<ItemModel>> rewardList = new List<List<ItemModel>>();
        public List<RewardModel> expList = new List<RewardModel>();

        public int exp;
    }

    /// <summary>
    /// An nDays of -1 shows a count as × nTimes; any other value shows the days followed by the
    /// TIP3 text.
    /// </summary>
    class ItemModel
    {
        public int itemcode;
        public int nTimes;
        public int nDays;
    }

    //初始化
    private void Start()
    {
        // The result panel stays hidden until CLEAN_START_ACK succeeds.
        Panel_SaoDangBan.SetActive(false);

        vipButton.SetActive(false);

        try
        {
            
                // The server answers this request through CLEAN_NUMBER_ACK, which fills countQuan.
                // A send failure is only logged.
                Singleton<ClientSocket>.instance.SendMessage((int)MSGID.MSID_DEMO_DUNGEON, (int)SDPROTOCOL.SDMSG_CLEAN_NUMBER_REQ);
            
            
        }
        catch (System.Exception ex)
        {
            Singleton<LogManager>.instance.DebugLogException(ex);
        }

        
    }

    private void OnEnable()
    {
        // The handler is added on enable and removed in OnDisable, so re-enabling never adds it
        // twice.
        m_ButtonSkip.onClick += OnSkipSaoDang;
    }

    private void OnDisable()
    {
        m_ButtonSkip.onClick -= OnSkipSaoDang;
    }

    private void Update()
    {
        // The skip label is visible only while more than three rows remain, the same threshold
        // OnSkipSaoDang checks.
        if (result.rewardList.Count > 3)
        {
            m_LabelSkip.alpha = 1;
        }
        else
        {
            m_LabelSkip.alpha = 0;
        }

        try
        {
            // A row is added only when no spring is running, so the rows appear one at a time.
            if (isStartAnim && result.rewardList.Count >= 1)
            {
                if (RecordAnim == null || RecordAnim.enabled == false)
                {
                    int n = 0;
                    // On the skip path every remaining row is added now. n counts the rows added
                    // and is then reduced by one, for example 5 rows give n = 4.
                    if (isSkipAnim)
                    {
                        while (result.rewardList.Count >= 1)
                        {
                            AddNewRecordToList();
                            n++;
                        }
                        n--;
                    }
                    else
                    {
                        AddNewRecordToList();
                        // Scrolls RecordParent up by one row height for the row just added.
                        ShowRecordAnim(1);
                    }

                    // After the last row, RecordParent scrolls by (2 + n) row heights. On the
                    // normal path n is 0, so the scroll is 2 rows; after skipping 5 rows it is 6.
                    if (result.rewardList.Count <= 0)
                    {
                        //显示总结果
                        RecordAnim = SpringPosition.Begin(RecordParent, new Vector3(RecordParent.transform.localPosition.x, RecordParent.transform.localPosition.y + recordBounds.size.y * (2 + n), RecordParent.transform.localPosition.z), 10);

                        isStartAnim = false;

                        isEndAnim = true;
                    }
                }
            }

            // The end phase waits for the final spring to stop. It then shows the summary row,
            // plays the effect and hides the skip label. RecordAnim was set when the end phase
            // began.
            if (isEndAnim && RecordAnim.enabled == false)
            {
                LastRecord.SetActive(true);
                GuangXiao.Play();
                isEndAnim = false;
                m_LabelSkip.alpha = 0;
            }
        }
        catch (System.Exception ex)
        {
            Singleton<LogManager>.instance.DebugLogException(ex);
        }
    }

    void AddNewRecordToList()
    {
        // The template is activated so it can be cloned and measured, and is deactivated again at
        // the end of the method.
        Record.SetActive(true);

        GameObject go = Instantiate(Record) as GameObject;

        // Measured on every call; the height becomes the step used in this method and in
        // ShowRecordAnim.
        recordBounds = NGUIMath.CalculateRelativeWidgetBounds(Record.transform.parent, Record.transform);

        go.transform.parent = Record.transform.parent;

        // The run number comes from the rows remaining. For example, with saoDangCount 5, 5 rows
        // left gives 1 and 1 row left gives 5. Minus one, it indexes expList.
        saoDangNum = result.saoDangCount - result.rewardList.Count + 1;

        // Each clone sits saoDangNum row heights below the template.
        go.transform.localPosition = new Vector3(Record.transform.localPosition.x, Record.transform.localPosition.y - recordBounds.size.y * saoDangNum, Record.transform.localPosition.z);
        go.transform.localEulerAngles = Record.transform.localEulerAngles;
        go.transform.localScale = Record.transform.localScale;

        tempAnimObject.Add(go);

        go.SetActive(true);

        //"第一场" 第N场
        Transform tf = go.transform.FindChild("label_diyichang");

        // If a named child is missing, tf is null and this line throws. When the call comes from
        // Update, its catch logs the exception.
        UILabel label0 = tf.gameObject.GetComponentInChildren<UILabel>();

        label0.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_TIP1], saoDangNum);

        //"金币" +xx
        Transform tf1 = go.transform.FindChild("label_coin_val");

        UILabel label1 = tf1.gameObject.GetComponentInChildren<UILabel>();

        label1.text = "+" + result.expList[saoDangNum - 1].coin;

        //EXP +xx
        Transform tf2 = go.transform.FindChild("label_EXP_val");

        UILabel label2 = tf2.gameObject.GetComponentInChildren<UILabel>();

        label2.text = "+" + result.expList[saoDangNum - 1].exp;

        // Items come from the last list, which this method removes at its end.
        List<ItemModel> list = result.rewardList[result.rewardList.Count - 1];

        // An empty item list shows the TIP2 text and hides PropsBorder.
        if (list.Count == 0)
        {
            Transform tf0 = go.transform.FindChild("label_tip");

            UILabel label = tf0.gameObject.GetComponentInChildren<UILabel>();

            label.text = UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_TIP2];

            Transform PropsBorder = go.transform.FindChild("PropsBorder");

            PropsBorder.gameObject.SetActive(false);
        }

        // Each pass fills one slot and copies it. The copy receives the name the next pass looks
        // up: Sprite_item becomes Sprite_item(Clone), then Sprite_item(Clone)(Clone). The break
        // below ends the loop at i == 2, so tf3 is always found.
        for (int i = 0; i < list.Count; i++)
        {
            Transform tf3 = null;

            if (i == 0)
            {
                tf3 = go.transform.FindChild("Sprite_item");
                tf3.FindChild("PropsBorder").localScale = Vector3.one;
            }
            else if (i == 1)
            {
                tf3 = go.transform.FindChild("Sprite_item(Clone)");
                tf3.FindChild("PropsBorder").localScale = Vector3.one;
            }
            else if (i == 2)
            {
                tf3 = go.transform.FindChild("Sprite_item(Clone)(Clone)");
                tf3.FindChild("PropsBorder").localScale = Vector3.one;
            }

            GameObject go1 = Instantiate(tf3.gameObject) as GameObject;

            go1.transform.parent = tf3.parent;

            go1.transform.localPosition = tf3.localPosition;

            go1.transform.localEulerAngles = tf3.localEulerAngles;

            go1.transform.localScale = tf3.localScale;

            ResourceLoad icon = tf3.gameObject.GetComponentInChildren<ResourceLoad>();

            UILabel num = tf3.gameObject.GetComponentInChildren<UILabel>();
            
            // The item code, written as a string, becomes the resource name to load.
            icon.resourceName = list[i].itemcode + string.Empty;
            if (list[i].nDays == -1)
            {
                num.text = "× " + list[i].nTimes;
            }
            else
            {
                num.text = list[i].nDays + UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_TIP3];
            }

            if (list.Count > 1)
            {
                // The copy moves right by 124 * (i + 1) plus i slot widths. For example, i = 1
                // with an 80-wide slot gives 248 + 80 = 328.
                go1.transform.localPosition = new Vector3(go1.transform.localPosition.x + 124 * (i + 1), go1.transform.localPosition.y, go1.transform.localPosition.z);

                Bounds bs = NGUIMath.CalculateRelativeWidgetBounds(go1.transform.parent, go1.transform);

                go1.transform.localPosition = new Vector3(go1.transform.localPosition.x + bs.size.x * i, go1.transform.localPosition.y, go1.transform.localPosition.z);

                // Stops after the third slot, so at most three items are shown even when more are
                // received.
                if (i >= 2)
                {
                    break;
                }
            }

            // With a single item, the copy made at i = 0 is removed at once.
            if (list.Count == 1)
            {
                DestroyImmediate(go.transform.FindChild("Sprite_item(Clone)").gameObject);
            }
        }



        Record.SetActive(false);
        // Removing the last list lowers Count. That drives the next run number and the end check
        // in Update.
        result.rewardList.RemoveAt(result.rewardList.Count - 1);
    }

    /// <summary>
    /// Starts a spring that moves RecordParent up by count row heights from its current position.
    /// Update polls the spring's enabled flag.
    /// </summary>
    void ShowRecordAnim(int count)
    {
        RecordAnim = SpringPosition.Begin(RecordParent, new Vector3(RecordParent.transform.localPosition.x, RecordParent.transform.localPosition.y + recordBounds.size.y * count,
                RecordParent.transform.localPosition.z), 10);
    }

    void OnSkipSaoDang(GameObject obj)
    {
        // A skip is accepted only while more than three rows remain; other clicks do nothing.
        if (result.rewardList.Count > 3)
        {
            isSkipAnim = true;
        }
    }

    /// <summary>
    /// 生成第N场
    /// 将数字或数字组合中文化
    /// </summary>
    /// <param name="i"></param>
    /// <returns></returns>
    string generateNum(int i)
    {
        // Builds the localized numeral. Values of 0 or less, or above 999, fall back to index 0,
        // and 1 to 9 index the table directly. For 11 to 19 the tens digit is left out: 15 gives
        // GENERATE_NUM_1 then digit 5, while 35 gives digit 3, GENERATE_NUM_1, digit 5. Hundreds
        // add GENERATE_NUM_2, and a zero tens digit uses GENERATE_NUM_3.
        if (i <= 0)
        {
            //一般不会涉及到这个参数，因为一般扫荡次数要大于1
            return SaoDangNum[0];
        }
        else if (i <= 9)
        {
            //小于10的直接返回
            return SaoDangNum[i];
        }
        else if (i == 10)
        {
            return UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_GENERATE_NUM_1];
        }
        else if (i <= 99)
        {
            string result = (i / 10 == 1 ? UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_GENERATE_NUM_1] : SaoDangNum[i / 10] + UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_GENERATE_NUM_1]) + (i % 10 == 0 ? string.Empty : SaoDangNum[i % 10]);

            return result;
        }
        else if (i <= 999)
        {
            string result = SaoDangNum[i / 100] + UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_GENERATE_NUM_2] + ((i / 10) % 10 == 0 ? UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_GENERATE_NUM_3] : SaoDangNum[i / 10 % 10] + UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_GENERATE_NUM_1]) + (i % 10 == 0 ? string.Empty : SaoDangNum[i % 10]);

            return result;
        }

        return SaoDangNum[0];
    }

    /// <summary>
    /// 开始扫荡
    /// </summary>
    void StartSaoDang()
    {
        // Run count from energy, for example 25 energy gives 2. It is used only to price the
        // diamond path.
        int cishu = UserMgr.getInstance.byEnergy / SaoDangEnergy;

        byte[] isGold = new byte[1];

        // With a positive countQuan, isGold is 0 and nothing is charged. Otherwise isGold is 1 and
        // cishu * money diamonds are needed, for example 3 runs at 20 cost 60.
        if (countQuan > 0)
        {
            isGold[0] = 0;
        }
        else
        {
            isGold[0] = 1;

            // When the balance is too low, a prompt is shown and no request is sent.
            if (DataShortcut.GetMyDatail().M_DiamondCash < cishu * money)
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_START_TIP], -250);
                return;
            }


            // The diamonds are deducted locally before the request goes out.
            DataShortcut.GetMyDatail().AddDiamondCash(-cishu * money);
        }

        Panel_Sure.SetActive(false);

        //设置免疫数据
        Singleton<ClientSocket>.instance.SendMessage((int)MSGID.MSID_PVE_DUNGEON, (int)PDMSGID.PDMSG_SETIMMUNISE_REQ);
        // Sent after the immunity request. It carries the single isGold byte, and the reply
        // arrives in CLEAN_START_ACK.
        Singleton<ClientSocket>.instance.SendMessage((int)MSGID.MSID_DEMO_DUNGEON, (int)SDPROTOCOL.SDMSG_CLEAN_START_REQ, isGold[0]);
    }


    void CLEAN_NUMBER_ACK(Message msg)
    {
        msg.Clear();
        msg.Pop<int>(ref countQuan);

        try
        {
            // If sweep_cost fails to parse, the exception is logged and none of the panel changes
            // below are made.
            money = int.Parse(Singleton<GlobalManager>.instance["sweep_cost"].value);

            xunwenneirong.SetActive(true);
            ZuanshiIcon.SetActive(false);
            // The count path needs both a positive countQuan and enough energy for at least one
            // run.
            if (countQuan > 0 && UserMgr.getInstance.byEnergy >= SaoDangEnergy)
            {
                int quan = countQuan;
                int tili = UserMgr.getInstance.byEnergy / SaoDangEnergy;

                int saodangMax = Singleton<GlobalManager>.instance.M_SweepMax;

                // Takes the smaller of countQuan and the energy runs, then caps it by M_SweepMax
                // when that is positive. For example, count 8 and 55 energy (5 runs) with a cap of
                // 3 gives 3.
                int saodangCount = quan > tili ? tili : quan;

                if (saodangMax > 0)
                {
                    saodangCount = saodangMax < saodangCount ? saodangMax : saodangCount;
                }

                SaoDang_label1.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_NUMBER_ACK_TIP1], saodangCount);
                
                SaoDang_label2.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_NUMBER_ACK_TIP2], saodangCount);

                saoDangButton.SetActive(true);

                vipButton.SetActive(false);
            }
            else
            {
                // The count sprite and the second label are hidden, and the first label moves to
                // slc_inner's x.
                QuanSprite.SetActive(false);

                SaoDang_label2.gameObject.SetActive(false);
                
                // With too little energy for one run, only a message is shown and the start button
                // stays as it was.
                if (UserMgr.getInstance.byEnergy < SaoDangEnergy)
                {
                    SaoDang_label1.text = UserMgr.getInstance.languageReader[LanguageKey.ENERGY_NOT_ENOUGH_CAN_NOT_CLEAN];
                    SaoDang_label1.transform.localPosition = new Vector3(slc_inner.transform.localPosition.x, SaoDang_label1.transform.localPosition.y, SaoDang_label1.transform.localPosition.z);
                }
                else
                {
                    // Diamond path: shows the start button, the diamond icon and the VIP button.
                    // The label shows cishu * money, for example 4 runs at 20 gives 80.
                    saoDangButton.SetActive(true);

                    ZuanshiIcon.SetActive(true);

                    vipButton.SetActive(true);

                    saoDangButton.transform.localPosition = new Vector3(100, -90, -3);

                    int cishu = UserMgr.getInstance.byEnergy / SaoDangEnergy;

                    SaoDang_label1.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_NUMBER_ACK_TIP3], cishu * money);
                    SaoDang_label1.transform.localPosition = new Vector3(slc_inner.transform.localPosition.x, SaoDang_label1.transform.localPosition.y, SaoDang_label1.transform.localPosition.z);
                }
            }
        }
        catch (System.Exception ex)
        {
            Singleton<LogManager>.instance.DebugLogException(ex);
        }

    }

    //扫荡结果
    void CLEAN_START_ACK(Message msg)
    {
        msg.Clear();
        // nRet decides what follows; only 0 is followed by more data.
        msg.Pop<int>(ref result.nRet);

        if (result.nRet == 0)
        {
            // On success the reply holds saoDangCount, then a coin and exp pair for each run, then
            // for each run an item count followed by that many code, times and days triples.
            msg.Pop<int>(ref result.saoDangCount);

            result.rewardList.Clear();

            result.expList.Clear();

            List<RewardModel> tempRewardMoudle = new List<RewardModel>();
            for (int i = 0; i < result.saoDangCount; i++)
            {
                RewardModel reward = new RewardModel();
                msg.Pop<int>(ref reward.coin);
                msg.Pop<int>(ref reward.exp);

                // Each reward goes into the local player data as it is read, before any row is
                // shown.
                DataShortcut.GetMyDatail().AddGoldCash(reward.coin);
                DataShortcut.GetMyDatail().AddLvExp(reward.exp);

                result.expList.Add(reward);
            }

            for (int k = 0; k < result.saoDangCount; k++)
            {
                int itemCount = 0;

                msg.Pop<int>(ref itemCount);

                List<ItemModel> items = new List<ItemModel>();

                for (int i = 0; i < itemCount; i++)
                {
                    ItemModel item = new ItemModel();

                    msg.Pop<int>(ref item.itemcode);
                    msg.Pop<int>(ref item.nTimes);
                    msg.Pop<int>(ref item.nDays);

                    items.Add(item);
                }

                result.rewardList.Add(items);
            }

            // Energy drops locally by 10 per run reported, for example 4 runs take 40.
            UserMgr.getInstance.byEnergy -= result.saoDangCount * SaoDangEnergy;

            showAnimation();
        }
        else if (result.nRet == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.ENERGY_NOT_ENOUGH], -250);
        }
        else if (result.nRet == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_START_ACK_TIP1], -250);
        }
        else if (result.nRet == 3)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_START_ACK_TIP2], -250);
        }
        else if (result.nRet == 4)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_CLEAN_START_ACK_TIP3], -250);
        }
        // Reset after every reply, whether it succeeded or reported an error.
        PopupMask.popupCount = 0;
    } 

    //显示扫荡动画
    void showAnimation()
    {
        Panel_SaoDangBan.SetActive(true);
        isStartAnim = true;
    }

    void OnSaoDangReturn(GameObject go)
    {
        // The panel cannot close while rows are still being added.
        if (isStartAnim)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SAO_DANG_LOGIC_SAO_DANG_RETURN_TIP], -250);
            return;
        }


        // The clones are destroyed before closing, so the next result starts with an empty list.
        for (int i = 0; i < tempAnimObject.Count; i++)
        {
            tempAnimObject[i].SetActive(false);
            DestroyImmediate(tempAnimObject[i]);
        }
        tempAnimObject.Clear();

        go.GetComponent<PopupClose>().Close();
    }

    void OnDlgReturn()
    {
        Panel_Sure.SetActive(false);
    }
}
