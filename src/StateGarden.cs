/*
 * Drives the garden screen. It asks the server for the pot count, then for the flowers in pages,
 * and mirrors them into parallel lists of item codes, remaining seconds and countdown text. Each
 * list holds one entry per pot plus a trailing entry with code 800000 that serves as the buy-a-pot
 * cell. Update rewrites every pot's countdown about once per real second by decrementing its
 * stored seconds. Grid clicks open the seed list, harvest a ready flower or offer a pot, and the
 * reply handlers patch the same lists, the flowerinfos dictionary and the flower and empty-pot
 * counts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// 玩家花园状态机
public class StateGarden : EventBehaviour
{
    /// <summary>
    /// Seconds, with fraction, since DateTime's zero tick, reduced modulo 100000, so the value lies
    /// in [0, 100000). Update only compares it with realTimeLate.
    /// </summary>
    private float realTime
    {
        get
        {
            return (float)(DateTime.UtcNow.Ticks / 10000000d % 100000d);
        }
    }


    /// <summary>
    /// One pot's record, kept in flowerinfos by slot: slot number, item code (0 for an empty pot,
    /// 800000 for the buy cell) and harvest time.
    /// </summary>
    public class FlowerInfomation
    {
        public ushort wSlot;
        public int nItemCode;
        public int nHarvestTime;
    }

    //通用CHARM价格
    private readonly string[] CHARM_VALUE = { string.Empty, "10", "20", "60", "120", "300", "60", "120", "300" };

    // 种子界面面板
    public GameObject PanelStudy;
    // 帮助状态面板
    public GameObject PanelHelp;
    // 保持连接
    public GameObject PanelWaiting;
    // 种子搜查
    public GameObject PanelSearch;
    // 花详细面板
    public GameObject PanelInfo;
    // 情感心情的文字
    public UILabel NoticeText;
    /// 家园内按钮数据
    // 家园内道具信息缓冲区
    public GridIntContents backpackContents;
    // 家园内道具的倒计时
    public GridStringContents backpackContentsTime;
    // 家园内道具面板
    private UIResourceGrid _backpackGrid;
    // 家园空花盆数
    public int m_nEmptyNum;
    // 家园花数
    public int m_nFlowerNum;
    // 当前花盆数量
    public ushort m_wNowSlotNum;
    // 家园类型
    private Byte m_byGardenType;

    /// <summary>
    /// Slot index to record. It is rebuilt on each first flower-info page, and the last page adds
    /// one extra key at m_wNowSlotNum for the buy cell.
    /// </summary>
    private Dictionary<int, FlowerInfomation> flowerinfos = new Dictionary<int, FlowerInfomation>();

    /// <summary>
    /// Time.time marks for Update's 300- and 60-second checks.
    /// </summary>
    private float UpdateTime1;
    private float UpdateTime2;
    /// <summary>
    /// Inverted every 60 seconds by Update.
    /// </summary>
    private bool SendUpdateGarden;
    /// <summary>
    /// Read from the end of each flower-info page. A nonzero value means more pages follow, so the
    /// next page is merged into the slots instead of resetting them.
    /// </summary>
    private byte byHasMore;
    /// <summary>
    /// Stays false until the first flower-info reply, and CountDown returns empty text until then.
    /// </summary>
    private bool GetFlowerTime = false;

    // 恋家园入门按钮数据
    public GridIntContents backpackContentsStudy;
    // 恋家园入门材料A按钮数据
    public GridIntContents backpackContentsMaterial0;
    // 恋家园入门材料B按钮数据
    public GridIntContents backpackContentsMaterial1;
    // 恋家园入门材料C按钮数据
    public GridIntContents backpackContentsMaterial2;

    public GridStringContents StudyMaterial0;
    // 恋家园入门按钮材料A信息缓冲区
    public GridStringContents StudyMaterial1;
    // 恋家园入门按钮材料A信息缓冲区
    public GridStringContents StudyMaterial2;
    // 恋家园入门按钮材料A信息缓冲区
    public GridStringContents GCashFlower;
    // 恋家园入门按钮数据面板
    private UIResourceGrid _backpackGridStudy;

    // 某种子材料ID
    public int FlowerMaterial0;
    public int FlowerMaterial1;
    public int FlowerMaterial2;
    public string Material0;
    public string Material1;
    public string Material2;
    public string LabelGCash;
    // 是否可以刷新种子材料
    public bool FlowerCanUpdate;
    public bool FlowerNotUpdate;

    // 倒计时时间
    public UILabel countDown;
    /// <summary>
    /// Scratch values of CountDown. AddHour also reads hour, which holds the last pot whose
    /// countdown was still running when formatted.
    /// </summary>
    private int endTime;
    private int second;
    private int minute;
    private int hour;

    private string printTimeH;
    private string printTimeM;
    private string printTimeS;
    private string stringEndTime;

    /// <summary>
    /// Hour count edited by PlusHour and AddHour; its text must always parse as an integer.
    /// </summary>
    public UILabel AccHour;
    /// 服务器送花用参数
    /// 连环送花临时记录接受行为
    private bool isDressUp = false;

    /// Echat连击系统参数
    // Popup的父类
    public GameObject popupParent;

    /// <summary>
    /// realTime value at the last countdown refresh.
    /// </summary>
    private float realTimeLate;

    #region Singleton

    /// <summary>
    /// Hands this scene's waiting panel to the static fields of both recharge classes, and its
    /// popup parent to Popup.
    /// </summary>
    private void Awake()
    {
        //处理机制有些不同
        RechargeDialog.PanelWaiting = this.PanelWaiting;
        RechargeAppStore.PanelWaiting = this.PanelWaiting;

        Popup.popupParent = this.popupParent;
    }

    private void OnDestroy()
    {

    }

    /// <summary>
    /// Grid component of backpackContents, looked up once and cached; null while backpackContents
    /// is unset.
    /// </summary>
    private UIResourceGrid backpackGrid
    {
        get
        {
            if (backpackContents == null)
            {
                return null;
            }

            if (_backpackGrid == null)
            {
                _backpackGrid = backpackContents.GetComponent<UIResourceGrid>();
            }

            return _backpackGrid;
        }
    }

    /// <summary>
    /// Same lazy lookup as backpackGrid, for the seed-list grid.
    /// </summary>
    private UIResourceGrid backpackGridStudy
    {
        get
        {
            if (backpackContentsStudy == null)
            {
                return null;
            }

            if (_backpackGridStudy == null)
            {
                _backpackGridStudy = backpackContentsStudy.GetComponent<UIResourceGrid>();
            }

            return _backpackGridStudy;
        }
    }

    #endregion

    #region Mono消息映射

    /// <summary>
    /// Parallel per-slot lists of item code, remaining seconds and countdown text. Each has one
    /// entry per pot plus the trailing buy-cell entry.
    /// </summary>
    private List<int> itemCodesFlower = new List<int>();
    private List<int> timeFlower = new List<int>();
    private List<string> sTimeFlower = new List<string>();
    // Use this for initialization
    void Start()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFOMAIN_REFRESH);
        // 恋家园Normal状态机
        Singleton<NormalStateManager>.instance.state = gameObject;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);

        UpdateTime1 = Time.time;
        UpdateTime2 = Time.time;
        SendUpdateGarden = true;
        // 0 marks the next flower-info reply as the first page, which rebuilds the slot lists.
        byHasMore = 0;
        //花盆查详情
        Singleton<ClientSocket>.instance.SendMessage(700, (ushort)XG_BASE.XG_GARDEN_INFO_REQ);
        // 等待连接
        PanelWaiting.SetActive(true);

    }

    void FixedUpdate()
    {

    }

    void LateUpdate()
    {
        // 等待服务器连接
        Singleton<ClientSocket>.instance.SwitchWaiting(PanelWaiting);
    }

    // Update is called once per frame
    void Update()
    {
        if ((Time.time - UpdateTime1) > 300)
        {
            UpdateTime1 = Time.time;
        }

        // Runs at most once per real second, so each CountDown call takes one second off a pot.
        if (realTimeLate + 1 <= realTime)
        {
            // The counts must match: one entry per pot plus the buy cell, which only exists after
            // the last flower-info page. Until then this return also skips the minute toggle and
            // the Android back-key check below.
            if ((timeFlower.Count - 1) != m_wNowSlotNum)
            {
                return;
            }

            for (int i = 0; i < m_wNowSlotNum; ++i)
            {
                backpackContentsTime.stringContents[i] = CountDown(timeFlower[i], i);
            }
            realTimeLate = realTime;
        }

        if ((Time.time - UpdateTime2) > 60)
        {
            if (SendUpdateGarden == true)
            {
                SendUpdateGarden = !SendUpdateGarden;
            }
            else
            {
                SendUpdateGarden = !SendUpdateGarden;
            }
            UpdateTime2 = Time.time;
        }

        // On Android the back key asks for confirmation, and confirming quits through ExitGame.
        if (Application.platform == RuntimePlatform.Android && Singleton<Platform>.instance.isEscapeDown())
        {
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_197], ExitGame, null);
        }
    }

    #endregion

    // 返回社区大厅
    private void GoToCommunityHall()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCommunityHall);
    }

    //打开入门界面
    private void OpenSeedDlg(UnityEngine.GameObject go)
    {
        //得到道具自身信息
        int nItemCode = (int)backpackContents[backpackGrid.IndexOf(go.transform)];
        //空花盆增加功能
        if (nItemCode == 0)
        {
            OpenPanelStudy();
        }
        else
        {
            // The slot is the text after the first ':' in the parent's name, so a name ending in
            // ':4' gives slot 4. A name without ':' or without a number after it throws.
            string str = go.transform.parent.name.Split(':')[1];
            ushort slot = ushort.Parse(str);

            // A pot whose countdown text equals the ready string is harvested on click. The check
            // reads the text Update wrote, not the stored seconds.
            if (backpackContentsTime.stringContents[slot] == UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_79])
            {
                HarvestFlower(slot);
            }

            //加号
            if (nItemCode == 800000)
            {
                // Once there are more than 50 pots, further purchases are refused with a notice.
                if (m_wNowSlotNum > 50)
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_77], -250);
                    return;
                }

                // The price key uses the next pot number, so with 12 pots it reads
                // gardenpot_open_price_13. Confirming the dialog calls SlotBuyReq.
                string cash = Singleton<GlobalManager>.instance["gardenpot_open_price_" + (m_wNowSlotNum + 1).ToString()].value;
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, string.Format(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_78], cash), SlotBuyReq, null);
            }
        }
    }

    // 倒计时
    private string CountDown(int startTime, int i)
    {
        if (true == GetFlowerTime)
        {
            // Each call removes one second, and the result is written back to timeFlower so the
            // next call continues from it.
            endTime = startTime - 1;

            //溢出变成0
            if (endTime >= Int32.MaxValue)
            {
                endTime = 0;
            }

            // At zero or below, the ready text is returned and timeFlower[i] keeps its last value.
            // The pot therefore reads as ready on every later call.
            if (endTime <= 0)
            {
                endTime = 0;
                return UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_79];
            }
            else
            {
                timeFlower[i] = endTime;
            }
            //是时间单位
            second = endTime % 60;
            // Days are dropped by the % 24. An endTime of 3725 gives 1, 2 and 5, formatted as
            // 01:02:05, while 90000 shows 01:00:00.
            minute = endTime / 60 % 60;
            hour = endTime / 3600 % 24;

            if (hour < 10)
            {
                printTimeH = "0";
            }
            else
            {
                printTimeH = string.Empty;
            }
            if (minute < 10)
            {
                printTimeM = ":0";
            }
            else
            {
                printTimeM = ":";
            }
            if (second < 10)
            {
                printTimeS = ":0";
            }
            else
            {
                printTimeS = ":";
            }
            stringEndTime = printTimeH + hour + printTimeM + minute + printTimeS + second;
            return stringEndTime;
        }
        return string.Empty;
    }

    // 时间价格减1
    private void PlusHour()
    {
        // Lowers AccHour by one but never below 0.
        if (int.Parse(AccHour.text) > 0)
        {
            AccHour.text = (int.Parse(AccHour.text) - 1).ToString();
        }
    }

    // 时间价格加1
    private void AddHour()
    {
        BagInformation bagTest = DataShortcut.M_BagData.GetBagInfoByItemcode(800063);
        // Raises AccHour only while it stays below both the bag count of item 800063 and hour + 1.
        // With no such bag entry nothing changes.
        if (bagTest != null
            && int.Parse(AccHour.text) < bagTest.GetTimes()
            && int.Parse(AccHour.text) < (hour + 1))
        {
            AccHour.text = (int.Parse(AccHour.text) + 1).ToString();
        }
    }

    #region 种子界面部分

    //打开购买列表
    private void OpenPanelStudy()
    {
        Singleton<FlowerInfo>.instance.AddFlowerInfomation();
        SetGameObjectActive(PanelStudy, true);
        //读数量
        string tempMaterial;
        string Szone;
        // These locals share names with the fields, so the hand-over at the end reaches the fields
        // through this.
        List<int> backpackContentsStudy = new List<int>();
        List<int> backpackContents0 = new List<int>();
        List<int> backpackContents1 = new List<int>();
        List<int> backpackContents2 = new List<int>();
        List<string> StudyMaterial0 = new List<string>();
        List<string> StudyMaterial1 = new List<string>();
        List<string> StudyMaterial2 = new List<string>();

        // One row per seed from FlowerInfo. Each material line reads name, owned count, '/',
        // required count, e.g. 'X 2/5', and a missing bag entry counts as 0.
        for (int i = 0; i < Singleton<FlowerInfo>.instance.GetFlowerManagerCount(); ++i)
        {
            backpackContentsStudy.Add(Singleton<FlowerInfo>.instance[i].nItemcode);
            backpackContents0.Add(Singleton<FlowerInfo>.instance[i].nMaterialIDA);
            backpackContents1.Add(Singleton<FlowerInfo>.instance[i].nMaterialIDB);
            backpackContents2.Add(Singleton<FlowerInfo>.instance[i].nMaterialIDC);

            Szone = Singleton<ItemInformationManager>.instance[Singleton<FlowerInfo>.instance[i].nMaterialIDA].itemName;

            BagInformation bagTest = DataShortcut.M_BagData.GetBagInfoByItemcode(Singleton<FlowerInfo>.instance[i].nMaterialIDA);
            if (bagTest == null)
            {
                tempMaterial = Szone + " " + 0 + "/" + Singleton<FlowerInfo>.instance[i].byMaterialNumA;
            }
            else
            {
                tempMaterial = Szone + " " + bagTest.GetTimes() + "/" + Singleton<FlowerInfo>.instance[i].byMaterialNumA;
            }

            StudyMaterial0.Add(tempMaterial);

            Szone = Singleton<ItemInformationManager>.instance[Singleton<FlowerInfo>.instance[i].nMaterialIDB].itemName;

            BagInformation bagTest2 = DataShortcut.M_BagData.GetBagInfoByItemcode(Singleton<FlowerInfo>.instance[i].nMaterialIDB);
            if (bagTest2 == null)
            {
                tempMaterial = Szone + " " + 0 + "/" + Singleton<FlowerInfo>.instance[i].byMaterialNumB;
            }
            else
            {
                tempMaterial = Szone + " " + bagTest2.GetTimes() + "/" + Singleton<FlowerInfo>.instance[i].byMaterialNumB;
            }

            StudyMaterial1.Add(tempMaterial);

            BagInformation bagTest3 = DataShortcut.M_BagData.GetBagInfoByItemcode(Singleton<FlowerInfo>.instance[i].nMaterialIDC);
            // Material C is optional; when the item lookup fails, an empty C line is added, so the
            // lines stay at their seeds' indexes.
            if (Singleton<ItemInformationManager>.instance[Singleton<FlowerInfo>.instance[i].nMaterialIDC] != null)
            {
                Szone = Singleton<ItemInformationManager>.instance[Singleton<FlowerInfo>.instance[i].nMaterialIDC].itemName;
                if (bagTest3 == null)
                {
                    tempMaterial = Szone + " " + 0 + "/" + Singleton<FlowerInfo>.instance[i].byMaterialNumC;
                }
                else
                {
                    tempMaterial = Szone + " " + bagTest3.GetTimes() + "/" + Singleton<FlowerInfo>.instance[i].byMaterialNumC;

                }
                StudyMaterial2.Add(tempMaterial);
            }
            else
            {
                StudyMaterial2.Add(string.Empty);
            }
            tempMaterial = "";
            // A seed is marked plantable only when A and B are owned in the required amounts and C
            // is either absent from the item table or owned in its amount. The continue below
            // stops a seed short of C from being added a second time.
            if (bagTest == null || bagTest2 == null
                || bagTest.GetTimes() < Singleton<FlowerInfo>.instance[i].byMaterialNumA
                || bagTest2.GetTimes() < Singleton<FlowerInfo>.instance[i].byMaterialNumB)
            {
                //不够应该灰掉
                Singleton<GardenManager>.instance.AddFlowerInfo(Singleton<FlowerInfo>.instance[i].nItemcode, false, tempMaterial);
            }
            else
            {
                if (Singleton<ItemInformationManager>.instance[Singleton<FlowerInfo>.instance[i].nMaterialIDC] != null)
                {
                    if (bagTest3 == null || bagTest3.GetTimes() < Singleton<FlowerInfo>.instance[i].byMaterialNumC)
                    {
                        Singleton<GardenManager>.instance.AddFlowerInfo(Singleton<FlowerInfo>.instance[i].nItemcode, false, tempMaterial);
                        continue;
                    }
                }
                Singleton<GardenManager>.instance.AddFlowerInfo(Singleton<FlowerInfo>.instance[i].nItemcode, true, tempMaterial);
            }
        }

        //加载进舞台
        this.backpackContentsStudy.intContents = backpackContentsStudy;
        this.backpackContentsMaterial0.intContents = backpackContents0;
        this.backpackContentsMaterial1.intContents = backpackContents1;
        this.backpackContentsMaterial2.intContents = backpackContents2;
        this.StudyMaterial0.stringContents = StudyMaterial0;
        this.StudyMaterial1.stringContents = StudyMaterial1;
        this.StudyMaterial2.stringContents = StudyMaterial2;
        // The seed grid's row count becomes the number of seeds.
        backpackGridStudy.refreshCount = backpackContentsStudy.Count;
    }
    //关闭购买列表
    private void ClosePanelStudy()
    {
        SetGameObjectActive(PanelStudy, false);
    }

    //进入界面，请求信息
    private void MSG_XG_GARDEN_INFO_ACK(Message msg)
    {
        int nErrCode = 0;
        ushort wNowSlotNum = 0;

        msg.Clear();

        // The error code comes first. The slot count follows only when the code is 0, and code 1
        // is ignored.
        msg.Pop<int>(ref nErrCode);

        if (nErrCode == 0)
        {
            msg.Pop<ushort>(ref wNowSlotNum);
            // m_wNowSlotNum must be set before the flower-info reply is handled, because that
            // reply sizes every slot list from it.
            FlowerInfoReq();
            //获取花盆数目
            m_wNowSlotNum = wNowSlotNum;
        }
        else if (nErrCode == 1)
        {
        }
    }

    //花盆查详情
    private void FlowerInfoReq()
    {
        // Resetting byHasMore makes the coming reply count as a first page, which rebuilds all
        // slot lists.
        byHasMore = 0;
        Singleton<ClientSocket>.instance.SendMessage(700, (ushort)XG_BASE.XG_GARDEN_FLOWER_INFO_REQ);
    }

    //花盆信息返回
    private void MSG_XG_GARDEN_FLOWER_INFO_ACK(Message msg)
    {
        // Turns on the countdowns in CountDown from now on.
        GetFlowerTime = true;

        int nFlowerNum = 0;
        ushort wSlot = 0;
        int nItemCode = 0;
        int nHarvestTime = 0;

        msg.Clear();

        msg.Pop<int>(ref nFlowerNum);

        // A later page adds its flowers to those of the pages before it.
        this.m_nFlowerNum = byHasMore == 0 ? nFlowerNum : m_nFlowerNum + nFlowerNum;
        // Pots minus flowers.
        this.m_nEmptyNum = (int)(m_wNowSlotNum - m_nFlowerNum);

        // The first page (no more pages were due) resets every slot to empty; later pages only
        // fill slots.
        if (byHasMore == 0)
        {
            // Any earlier slot data, including the old buy-cell entry, is dropped before the fill.
            flowerinfos.Clear();

            itemCodesFlower = new List<int>();
            timeFlower = new List<int>();
            sTimeFlower = new List<string>();

            for (int i = 0; i < m_wNowSlotNum; ++i)
            {
                itemCodesFlower.Add(0);
                timeFlower.Add(0);
                sTimeFlower.Add(" ");
                flowerinfos.Add(i, new FlowerInfomation());
                flowerinfos[i].wSlot = (ushort)i;
                flowerinfos[i].nItemCode = 0;
                flowerinfos[i].nHarvestTime = 0;
            }
        }

        // Each record is slot, item code and harvest time. Records for slots without a key are
        // still read, which keeps the position for the next record, and are then dropped.
        for (int i = 0; i < nFlowerNum; ++i)
        {
            msg.Pop<ushort>(ref wSlot).
                Pop<int>(ref nItemCode).
                Pop<int>(ref nHarvestTime);

            if (flowerinfos.ContainsKey(wSlot))
            {
                itemCodesFlower[wSlot] = nItemCode;
                timeFlower[wSlot] = nHarvestTime;

                flowerinfos[wSlot].wSlot = wSlot;
                flowerinfos[wSlot].nItemCode = nItemCode;
                flowerinfos[wSlot].nHarvestTime = nHarvestTime;
            }
        }

        msg.Pop<byte>(ref byHasMore);

        // The last page appends the buy cell at index m_wNowSlotNum and hands the lists to the
        // grid. With 3 pots and flowers in slots 0 and 2, the item codes become [a, 0, c, 800000]
        // and m_nEmptyNum is 1.
        if (byHasMore == 0)
        {
            itemCodesFlower.Add(800000);
            timeFlower.Add(0);
            sTimeFlower.Add(" ");

            if (!flowerinfos.ContainsKey(m_wNowSlotNum))
            {
                flowerinfos.Add(m_wNowSlotNum, new FlowerInfomation());
            }
            flowerinfos[m_wNowSlotNum].wSlot = wSlot;
            flowerinfos[m_wNowSlotNum].nItemCode = 800000;
            flowerinfos[m_wNowSlotNum].nHarvestTime = 0;
            backpackContents.intContents = itemCodesFlower;
            backpackContentsTime.stringContents = sTimeFlower;
            // The row count includes the buy cell, giving m_wNowSlotNum + 1 cells.
            backpackGrid.refreshCount = itemCodesFlower.Count;
        }
        // The waiting panel hides and the scene shows after every page, not only the last.
        PanelWaiting.SetActive(false);
        HideSceneLoad.ShowScene = true;
    }

    //种子发送
    private void FlowerPlantReq(UnityEngine.GameObject go)
    {
        // The clicked seed's item code is the only payload of the plant request.
        int itemCode = (int)backpackContentsStudy[backpackGridStudy.IndexOf(go.transform)];
        Singleton<ClientSocket>.instance.SendMessage(700, (ushort)XG_BASE.XG_GARDEN_FLOWER_GET_REQ, itemCode);
        PanelWaiting.SetActive(true);
        ClosePanelStudy();
    }

    //服务器返回是否种子成功
    private void MSG_XG_GARDEN_FLOWER_GET_ACK(Message msg)
    {
        PanelWaiting.SetActive(false);
        int nErrCode = 0;
        ushort wSlot = 0;
        int nItemCode = 0;
        int nHarvestTime = 0;

        msg.Clear();

        msg.Pop<int>(ref nErrCode);

        if (nErrCode == 0)
        {
            msg.Pop<ushort>(ref wSlot).
                Pop<int>(ref nItemCode).
                Pop<int>(ref nHarvestTime);
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_80], -250);

            //刷新这个滚动列表
            this.backpackContents.intContents[wSlot] = nItemCode;
            // Only the grid's item list and the stored seconds change here, and the next countdown
            // refresh formats the new time.
            this.timeFlower[wSlot] = nHarvestTime;
            this.backpackGrid.refreshCount = backpackContents.intContents.Count;

            //玩家种子修改，背包修改，增加倒计时，背包道具减少
            m_nFlowerNum++;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
            // The empty count is recomputed from the pot count after the flower count rises.
            m_nEmptyNum = m_wNowSlotNum - m_nFlowerNum;
            ClosePanelStudy();
        }
        else if (nErrCode > 0 && nErrCode < 5)
        {
            // Errors 1 to 4 map to text keys 81 to 84, so error 2 reads LANGUUAGE_KEY_82. Other
            // codes show nothing.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (80 + nErrCode)], -250);
        }
    }

    //购买花盆请求
    private void SlotBuyReq()
    {
        Singleton<ClientSocket>.instance.SendMessage(700, (ushort)XG_BASE.XG_GARDEN_SLOT_BUY_REQ);
    }

    //购买花盆返回
    private void MSG_XG_GARDEN_SLOT_BUY_ACK(Message msg)
    {
        int nErrCode = 0;
        ushort wNowSlotNum = 0;
        ushort wIndex = 0;

        msg.Clear();

        msg.Pop<int>(ref nErrCode);

        if (nErrCode == 0)
        {
            // The reply gives the new pot count and the index of the old buy cell.
            msg.Pop<ushort>(ref wNowSlotNum).
                Pop<ushort>(ref wIndex);
            GameCommonMessage.XG_GET_NOW_MB_REQ();

            m_wNowSlotNum = wNowSlotNum;

            // The old buy cell becomes an empty pot, and the list grows by one entry that becomes
            // the buy cell. With 3 pots and wIndex 3, [a, b, c, 800000] becomes [a, b, c, 0,
            // 800000].
            backpackContents.intContents[wIndex] = 0;
            backpackContents.intContents.Add((int)wNowSlotNum);

            backpackContents.intContents[wNowSlotNum] = 800000;
            backpackGrid.refreshCount = backpackContents.intContents.Count;

            // timeFlower and sTimeFlower grow by one too, keeping Count - 1 equal to m_wNowSlotNum
            // so Update's countdown check still passes.
            timeFlower.Add(0);
            sTimeFlower.Add(" ");

            backpackContentsTime.stringContents = this.sTimeFlower;

            // Dictionary.Add throws if a record for the new count already exists.
            flowerinfos.Add(wNowSlotNum, new FlowerInfomation());
            flowerinfos[wNowSlotNum].wSlot = wIndex;
            flowerinfos[wNowSlotNum].nItemCode = 800000;
            flowerinfos[wNowSlotNum].nHarvestTime = 0;
            m_nEmptyNum = (int)m_wNowSlotNum - m_nFlowerNum;
        }
        else if (nErrCode == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_85], -250);
        }
        else if (nErrCode == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_86], -250);
        }
    }

    //某种子状态请求
    private void FlowerStateReq(int nItemcode, byte byLev)
    {
        Singleton<ClientSocket>.instance.SendMessage(700, (ushort)XG_BASE.XG_GARDEN_FLOWER_STATE_REQ, nItemcode, byLev);
    }

    //服务器返回某种子状态
    private void MSG_XG_GARDEN_FLOWER_STATE_ACK(Message msg)
    {
        string szItemName;
        int nSelfQuantity;
        int nItemCode = 0;
        byte byLev = 0;
        int nErrCode = 0;
        int nHarvestTime = 0;
        int nCash = 0;
        int nMaterialA = 0;
        byte nMaterialNumA = 0;
        int nMaterialB = 0;
        byte nMaterialNumB = 0;
        int nMaterialC = 0;
        byte nMaterialNumC = 0;
        int nReserved = 0;

        msg.Clear();

        // Item code, level and error code lead the reply. The rest is present only on success and
        // must be read in this order, including the reserved int.
        msg.Pop<int>(ref nItemCode).
            Pop<byte>(ref byLev).
            Pop<int>(ref nErrCode);

        if (nErrCode == 0)
        {
            msg.Pop<int>(ref nHarvestTime).
                Pop<int>(ref nCash).
                Pop<int>(ref nMaterialA).
                Pop<byte>(ref nMaterialNumA).
                Pop<int>(ref nMaterialB).
                Pop<byte>(ref nMaterialNumB).
                Pop<int>(ref nMaterialC).
                Pop<byte>(ref nMaterialNumC).
                Pop<int>(ref nReserved);

            FlowerMaterial0 = nMaterialA;
            FlowerMaterial1 = nMaterialB;
            FlowerMaterial2 = nMaterialC;

            szItemName = Singleton<ItemInformationManager>.instance[nMaterialA].itemName;

            BagInformation bagTest = DataShortcut.M_BagData.GetBagInfoByItemcode(nMaterialA);
            BagInformation bagTest2 = DataShortcut.M_BagData.GetBagInfoByItemcode(nMaterialB);
            BagInformation bagTest3 = DataShortcut.M_BagData.GetBagInfoByItemcode(nMaterialC);
            if (bagTest == null)
            {
                nSelfQuantity = 0;
            }
            else
            {
                nSelfQuantity = bagTest.GetTimes();
            }

            Material0 = szItemName + " " + nSelfQuantity + "/" + nMaterialNumA;

            szItemName = Singleton<ItemInformationManager>.instance[nMaterialB].itemName;
            if (bagTest2 == null)
            {
                nSelfQuantity = 0;
            }
            else
            {
                nSelfQuantity = bagTest2.GetTimes();
            }

            Material1 = szItemName + " " + nSelfQuantity + "/" + nMaterialNumB;

            // Without a C entry in the item table, Material2 keeps its previous text.
            if (Singleton<ItemInformationManager>.instance[nMaterialC] != null)
            {
                szItemName = Singleton<ItemInformationManager>.instance[nMaterialC].itemName;

                if (bagTest3 == null)
                {
                    nSelfQuantity = 0;
                }
                else
                {
                    nSelfQuantity = bagTest3.GetTimes();
                }

                Material2 = szItemName + " " + nSelfQuantity + "/" + nMaterialNumC;
            }

            LabelGCash = nCash.ToString();

            // The two flags are set here as opposites.
            FlowerCanUpdate = true;
            FlowerNotUpdate = !FlowerCanUpdate;
        }
        else if (nErrCode == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_87], -250);
        }
        else if (nErrCode == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_88], -250);
        }
    }

    #endregion

    #region 帮助界面部分

    private void OpenHelpDlg()
    {
        SetGameObjectActive(PanelHelp, true, "Dialog1");
    }

    private void CloseHelpDlg()
    {
        SetGameObjectActive(PanelHelp, false);
    }

    private void ExitGame()
    {
        Application.Quit();
    }
    #endregion


    //点击了自身花盆收花相关函数
    private void HarvestFlower(ushort temp)
    {
        Singleton<ClientSocket>.instance.SendMessage(700, (ushort)XG_BASE.XG_GARDEN_HARVEST_FLOWER_REQ, temp);
    }

    //点击了自身花盆收花相关函数
    private void MSG_XG_GARDEN_HARVEST_FLOWER_ACK(Message msg)
    {
        msg.Clear();
        int nErrCode = 0;
        ushort wSlot = 0;
        int nCash = 0;

        msg.Pop<int>(ref nErrCode);

        if (nErrCode == 0)
        {
            msg.Pop<ushort>(ref wSlot).
                Pop<int>(ref nCash);
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_92], -250);
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);

            // The indexer throws if wSlot has no record.
            flowerinfos[wSlot].wSlot = wSlot;
            flowerinfos[wSlot].nItemCode = 0;
            flowerinfos[wSlot].nHarvestTime = 0;

            // The pot shows as empty in the grid and its countdown text is cleared.
            backpackContents.intContents[wSlot] = 0;
            backpackContentsTime.stringContents[wSlot] = string.Empty;

            backpackGrid.refreshCount = itemCodesFlower.Count;
            // The counts are adjusted by one instead of being recomputed from m_wNowSlotNum.
            m_nEmptyNum++;
            m_nFlowerNum--;
        }
        else if (nErrCode == 1)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_90], -250);
        }
        else if (nErrCode == 2)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_94], -250);
        }
    }

    // 软件送花
    private void MSG_XG_SEND_FLOWER_ACK(Message msg)
    {
        msg.Clear();
        string szTopicCode = string.Empty;
        int nItemCode = 0;
        int nSendFlowerNum = 0;
        int nErrCode = 0;

        // Topic code, item code, count and error code are all read before the result is checked.
        msg.Pop<string>(ref szTopicCode).
            Pop<int>(ref nItemCode).
            Pop<int>(ref nSendFlowerNum).
            Pop<int>(ref nErrCode);

        if (nErrCode == 0)
        {
            if (isDressUp == true)
            {
                // The amount shown is the count times CHARM_VALUE at the item code's last decimal
                // digit. Five flowers of a code ending in 3 give 5 × 60 = 300.
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_GARDEN_XG_SEND_FLOWER_ACK_TIP1] + (nSendFlowerNum * int.Parse(CHARM_VALUE[nItemCode % 10])).ToString(), -250);
            }
            else
            {
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_GARDEN_XG_SEND_FLOWER_ACK_TIP2] + (nSendFlowerNum * int.Parse(CHARM_VALUE[nItemCode % 10])).ToString(), -250);
            }

            BagInformation bagTest = DataShortcut.M_BagData.GetBagInfoByItemcode(nItemCode);
            if (bagTest != null)
            {
                // The local bag entry drops by the number sent.
                bagTest.AddTimes(-(short)nSendFlowerNum);
            }
        }
        else if (nErrCode > 0 && nErrCode < 5)
        {
            // Errors 1 to 4 map to keys 97 to 100.
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (96 + nErrCode)], -250);
        }

        // isDressUp is cleared after every reply, and the backpack refresh event fires whatever
        // the result.
        isDressUp = false;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
    }

    //七日签到奖励信息返回
    private void MSG_XG_EVERYDAY_SIGN_PRIZE_INFO_ACK(Message msg)
    {
    }

    //EChat打开界面
    private void OpenFlowerBag(UnityEngine.GameObject go)
    {
        // The clicked object must carry a Popup, which is passed to the chat manager's flower
        // dialog.
        Popup p = go.GetComponent<Popup>();
        Singleton<ChatManager>.instance.OpenChatFlowerDialog(p);
    }
}
