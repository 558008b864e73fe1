/*
 * Drives a wish-tree screen on which a baby grows. It registers callbacks on the BabyTreeManager
 * singleton, sends that manager's requests, and redraws labels, sliders, grids, tree models and
 * the baby model whenever a callback fires. Start wires the callbacks and starts two endless
 * coroutines: one ticks the harvest countdown every 0.3 s, the other sets the pet animator state
 * every second. Network acks arrive in the public ACK methods, which hand the message to the
 * manager, and the manager fires the matching Refresh callback. Own-tree and visit modes share one
 * set of widgets, told apart by babyWishTree.isVisit, while m_selectNickName names whose tree and
 * baby are shown.
 */
using UnityEngine;
using System.Collections;

public class StateBabyTreeView : EventBehaviour {
    /// <summary>
    /// Keeps the level-up popup once it has been found, so popupLevelUp calls GetComponent only on
    /// first use.
    /// </summary>
    private class BabyData {
        public Popup popupLevelUp;
    }

    [SerializeField]
    private RoleShowRule roleShowRule;
    /// <summary>
    /// Slots 0-2 are the tree models, one per 20-level band; slots 3-5 are anchors whose world
    /// positions ShowBabyTree uses to place showCenter for the same band.
    /// </summary>
    public GameObject[] babyTreeModel;
    /// <summary>
    /// Indexed by casting ItemUI values, so the inspector order of this array must match the enum
    /// order.
    /// </summary>
    public GameObject[] item;
    enum ItemUI
    {
        GCash, MCash, LevelUp, ShowCenter, OnceWaterCashLabel, HavestTimeLabel, HavestSlider, FriendIconNew, WaterCount
    }
    /// <summary>
    /// Slots 0-2 are the friend, visitor and fragment drag panels, slots 3-5 the water-other,
    /// water-self and harvest objects, and slot 6 holds the mask sprite for watering another tree.
    /// </summary>
    public GameObject[] activeState;
    /// <summary>
    /// Slot 0 must hold a GridIntContents for fragments, and slots 1 and 2 must hold
    /// GridStringContents for friends and visitors; the properties below cast with as, so a
    /// mismatch yields null.
    /// </summary>
    public ResourceGridContents[] resouceGridContents;
    /// <summary>
    /// Slots 0-2 are the pray, friend and visit tab checkboxes.
    /// </summary>
    public UICheckbox[] button;
    public UILabel[] label;
    public ResourceLoad[] avatar;
    public UIButtonTween buttonPlayTreeExp;
    public UILabel labelTreeExp;
    public UIButtonTween buttonPlayWater;
    public UIButtonTween buttonPlayHarvestBackGround;
    public GameObject[] wishTree;
    /// <summary>
    /// Slot 0 is the right-hand layout and slot 1 the money panel; VisitActive hides both while
    /// visiting and shows them again on the way back.
    /// </summary>
    public GameObject[] m_visitObj;
    public TweenPosition m_jingyanTweenPos;
    private BabyData data = new BabyData();
    enum PlayerPet
    {
        Pet,
    }
    /// <summary>
    /// The baby model currently shown; OnBabyAvatarInfoAck destroys and replaces it, and
    /// babyAnimator is read from it.
    /// </summary>
    RoleGroup roleGroup;
    /// <summary>
    /// Owner of the tree being visited; an empty or null value means the player's own, which
    /// OnBabyAvatarInfoAck falls back to.
    /// </summary>
    private string m_selectNickName;
    /// <summary>
    /// Set by RefreshLevelUp and consumed by TweenHarvestFinish, so the popup opens only after the
    /// harvest tween ends.
    /// </summary>
    private bool m_isLevelUp = false;
    /// <summary>
    /// Last level passed to ShowBabyTree; -1 lets the first call through.
    /// </summary>
    private int levelTemp = -1;
    BabyTreeManager.WishTree _babyWishTree;

    /// <summary>
    /// Fetched from the manager on first read and then kept, so every reader in this class shares
    /// one object.
    /// </summary>
    private BabyTreeManager.WishTree babyWishTree
    {
        get
        {
            if (_babyWishTree == null)
            {
                _babyWishTree = Singleton<BabyTreeManager>.instance.wishTree;
            }
            return _babyWishTree;
        }
    }
    private GameObject m_panelWaiting;
    /// <summary>
    /// Uses the first child of the object tagged Waiting; stays null while no such object exists
    /// and is looked up again on each read until one is found.
    /// </summary>
    private GameObject M_panelWaiting
    {
        get
        {
            if (m_panelWaiting == null)
            {
                GameObject waiting = GameObject.FindWithTag("Waiting");
                m_panelWaiting = waiting == null ? null : waiting.transform.GetChild(0).gameObject;
            }
            return m_panelWaiting;
        }
    }

    GridIntContents IntContents
    {
        get { return resouceGridContents[0] as GridIntContents; }
    }



    GridStringContents StringContents1
    {
        get { return resouceGridContents[1] as GridStringContents; }
    }

    GridStringContents StringContents2
    {
        get { return resouceGridContents[2] as GridStringContents; }
    }

    Popup popupLevelUp
    {
        get
        {
            if (data.popupLevelUp == null)
            {
                data.popupLevelUp = item[(int)ItemUI.LevelUp].GetComponent<Popup>();
            }
            return data.popupLevelUp;
        }
    }

    /// <summary>
    /// Fragment id selected in the grid, or -1 when slot 0 is not a GridIntContents.
    /// </summary>
    int selectId
    {
        get
        {
            return IntContents == null ? -1 : (int)IntContents.selection;
        }
    }
    /// <summary>
    /// Empty string when no friend row is selected.
    /// </summary>
    string selectFriendName
    {
        get
        {
            return StringContents1.selectedItem == null ? string.Empty : (string)StringContents1.selectedItem;
        }
    }
    string selectVisitName
    {
        get
        {
            return StringContents2.selectedItem == null ? string.Empty : (string)StringContents2.selectedItem;
        }
    }



    UILabel gCash { get { return item[(int)ItemUI.GCash].GetComponent<UILabel>(); } }
    UILabel mCash { get { return item[(int)ItemUI.MCash].GetComponent<UILabel>(); } }
    GameObject showCenter { get { return item[(int)ItemUI.ShowCenter]; } }
    UISprite friendIconNew { get { return item[(int)ItemUI.FriendIconNew].GetComponent<UISprite>(); } }

    UILabel m_friendWaterTimes
    {
        get { return label[0]; }
    }

    GameObject m_rightLayout;
    GameObject m_rightLayout2
    {
        get
        {
            if (m_rightLayout == null)
                m_rightLayout = m_visitObj[0];
            return m_rightLayout;
        }
    }
    GameObject m_money;
    GameObject m_money2
    {
        get
        {
            if (m_money == null)
                m_money = m_visitObj[1];
            return m_money;
        }
    }

    UICheckbox m_selectPray;
    UICheckbox M_selectPray
    {
        get
        {
            if (m_selectPray == null)
                m_selectPray = button[0];
            return m_selectPray;
        }
    }
    UICheckbox m_selectFriend;
    UICheckbox M_selectFriend
    {
        get
        {
            if (m_selectFriend == null)
                m_selectFriend = button[1];
            return m_selectFriend;
        }
    }
    UICheckbox m_selectVisit;
    UICheckbox M_selectVisit
    {
        get
        {
            if (m_selectVisit == null)
                m_selectVisit = button[2];
            return m_selectVisit;
        }
    }

    UILabel waterCountLabel
    {
        get { return item[(int)ItemUI.WaterCount].GetComponent<UILabel>(); }
    }
    UILabel havestLabel
    {
        get { return item[(int)ItemUI.HavestTimeLabel].GetComponent<UILabel>(); }
    }
    UISlider havestSlider
    {
        get { return item[(int)ItemUI.HavestSlider].GetComponent<UISlider>(); }
    }



    Animator _babyAnimator;

    /// <summary>
    /// Cached from the current roleGroup; once DestroyImmediate removes the old model, Unity's
    /// overloaded == makes the cached Animator compare equal to null, so the next read finds the
    /// new one.
    /// </summary>
    Animator babyAnimator
    {
        get
        {
            if (_babyAnimator == null)
            {
                _babyAnimator = roleGroup.GetComponentInChildren<Animator>();
            }
            return _babyAnimator;
        }
    }



    /// <summary>
    /// Looked up again by the current grid selection on every read.
    /// </summary>
    BabyTreeFragmentManager.FragmentInfo fragmentInfo
    {
        get { return Singleton<BabyTreeFragmentManager>.instance[selectId]; }
    }
    UILabel onceWaterCashLabel
    {
        get { return item[(int)ItemUI.OnceWaterCashLabel].GetComponent<UILabel>(); }
    }
    UISprite wishTreeLevel0 { get { return wishTree[0].GetComponent<UISprite>(); } }
    UISprite wishTreeLevel1 { get { return wishTree[1].GetComponent<UISprite>(); } }
    UISprite wishTreeLevel2 { get { return wishTree[2].GetComponent<UISprite>(); } }
    UILabel wishTreeExp { get { return wishTree[3].GetComponent<UILabel>(); } }
    UISlider wishTreeSlider { get { return wishTree[4].GetComponent<UISlider>(); } }
    ResourceLoad HavestWaterAvatar { get { return avatar[0]; } }
    GameObject friendDragPanel { get { return activeState[0]; } }
    GameObject visitorDragPanel { get { return activeState[1]; } }
    GameObject fragmentDragPanel { get { return activeState[2]; } }
    GameObject waterOther { get { return activeState[3]; } }
    GameObject waterSelf { get { return activeState[4]; } }
    GameObject havest { get { return activeState[5]; } }

    UISprite _waterOtherMask;
    UISprite m_waterOtherMask
    {
        get
        {
            if (_waterOtherMask == null)
            {
                _waterOtherMask = activeState[6].GetComponent<UISprite>();
            }
            return _waterOtherMask;
        }
    }
    GameObject babyTreeLevel1 { get { return babyTreeModel[0]; } }
    GameObject babyTreeLevel2 { get { return babyTreeModel[1]; } }
    GameObject babyTreeLevel3 { get { return babyTreeModel[2]; } }
    GameObject show2D_Lv1 { get { return babyTreeModel[3]; } }
    GameObject show2D_Lv2 { get { return babyTreeModel[4]; } }
    GameObject show2D_Lv3 { get { return babyTreeModel[5]; } }

    /// <summary>
    /// Growth time of the fragment being grown, from its table entry; itemCode 0 gives 1, so the
    /// countdown's division has a nonzero divisor.
    /// </summary>
    float mature
    {
        get
        {
            float temp = 1.0f;
            if (babyWishTree.itemCode != 0)
            {
                temp = Singleton<BabyTreeFragmentManager>.instance[babyWishTree.itemCode].time;
            }
            return temp;
        }
    }

    /// <summary>
    /// Animator state played by RefreshPetAnimation.
    /// </summary>
    string animStateQingzhu = "qingzhu";
    bool m_bIsPetAnim = false; //是否触发宠物动作
    /// <summary>
    /// Set by the water, harvest and level-up callbacks and cleared by EndWaterAnim,
    /// TweenHarvestFinish or TreeLevelUp; while it is true, OnClickFragment ignores clicks.
    /// </summary>
    bool m_bDoingUIAnim = false;
    /// <summary>
    /// Band index (level-1)/20 last drawn; -1 makes the first UpdatGlobel call ShowBabyTree.
    /// </summary>
    private int _LastDisplayLevel = -1;
    void Start()
    {
        levelTemp = -1;
        // Callbacks are assigned before the requests below are sent, so replies to RedPointReq and
        // EnterReq find handlers in place.
        Singleton<BabyTreeManager>.instance.eventStarting = RefreshStarting;
        Singleton<BabyTreeManager>.instance.eventWatering = RefreshWatering;
        Singleton<BabyTreeManager>.instance.eventHavesting = RefreshHavesting;
        Singleton<BabyTreeManager>.instance.eventFriending = RefreshFriending;
        Singleton<BabyTreeManager>.instance.eventVisitoring = RefreshVisitoring;
        Singleton<BabyTreeManager>.instance.eventPetAnimation = RefreshPetAnimation;
        Singleton<BabyTreeManager>.instance.eventUpdateFragment = RefreshUpdateFragment;
        Singleton<BabyTreeManager>.instance.eventWaterAnimtion = RefreshWaterAnimtion;
        Singleton<BabyTreeManager>.instance.eventHavestAnimtion = RefreshHavestAnimtion;
        Singleton<BabyTreeManager>.instance.eventLevelUp = RefreshLevelUp;
        Singleton<BabyTreeManager>.instance.RedPointReq();
        Singleton<BabyTreeManager>.instance.EnterReq();
        // Asks for the player's own baby; m_selectNickName is still null here, so the ack falls
        // back to the player's nickname.
        OnBabyAvatarInfo(DataShortcut.GetMyDatail().M_NickName);
        StartCoroutine(CountdownTimes());
        StartCoroutine(UpdateAnim());
        // Both water panels stay hidden until OnWatering chooses one.
        waterOther.SetActive(false);
        waterSelf.SetActive(false);
    }
    System.Collections.IEnumerator UpdateAnim()
    {
        while (true)
        {
            // Random.Range with int bounds excludes the upper one, so the State parameter is set
            // to 0 or 1.
            yield return new WaitForSeconds(1);
            if (m_bIsPetAnim && babyAnimator != null)
            {
                babyAnimator.SetInteger("State", Random.Range(0, 2));
            }
        }
    }
    void OnDestroy()
    {
        // Resets the scene-shown flag that BABY_TREE_ENTER_ACK set, clears the manager and removes
        // the avatar handler added in Awake.
        HideSceneLoad.ShowScene = false;
        Singleton<BabyTreeManager>.instance.Clear();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MSG_BABYAVATARINFO_ACK, OnBabyAvatarInfoAck);
    }
    void UpdateMoney()
    {
        gCash.text = DataShortcut.GetMyDatail().M_GoldCash.ToString();
        mCash.text = DataShortcut.GetMyDatail().M_DiamondCash.ToString();
    }

    void LateUpdate()
    {
        // Passes the waiting panel to the socket every frame; the panel can be null when no
        // Waiting object exists.
        Singleton<ClientSocket>.instance.SwitchWaiting(M_panelWaiting);
    }

    void CreatePet()
    {
    }

    void OnClickBack()
    {
        // While visiting, returns to the own tree: restores the layout, reloads the tree, rechecks
        // the tab that matches babyWishTree.state and requests the own baby. The waiting panel
        // stays up until MSG_Baby_Avarar_Ack hides it.
        if (babyWishTree.isVisit)
        {
            VisitActive(true);
            Singleton<BabyTreeManager>.instance.EnterReq();
            if (babyWishTree.state == BabyTreeManager.State.FRIEND)
            {
                M_selectFriend.isChecked = true;
            }
            else if (babyWishTree.state == BabyTreeManager.State.VISIT)
            {
                M_selectVisit.isChecked = true;
            }
            else
            {
                M_selectPray.isChecked = true;
            }
            // Cleared before the request, so OnBabyAvatarInfoAck builds the player's own baby.
            m_selectNickName = string.Empty;
            OnBabyAvatarInfo(DataShortcut.GetMyDatail().M_NickName);
            M_panelWaiting.SetActive(true);
        }
        else
        {
            // Not visiting: drops the tree data and leaves the scene.
            Singleton<BabyTreeManager>.instance.ClearWishTree();
            Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
        }
    }
    /// <summary>
    /// True shows the layout and money panel; the tween is always played with the opposite flag.
    /// </summary>
    void VisitActive(bool b)
    {
        m_rightLayout2.SetActive(b);
        m_jingyanTweenPos.Play(!b);
        m_money2.SetActive(b);
    }
    IEnumerator CountdownTimes()
    {
        // Every 0.3 s, while the own or the visited watering state is WATERING, compares Time.time
        // with ripedate, so ripedate is a timestamp on the Time.time clock.
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            if (babyWishTree != null)
            {
                if (babyWishTree.waterState == BabyTreeManager.State.WATERING || babyWishTree.otherState == BabyTreeManager.State.WATERING)
                {
                    // Ripe: ripedate is zeroed and OnHavesting swaps the slider for the harvest
                    // object; on the own tree EnterReq fetches fresh state. With ripedate at 0
                    // this branch is taken again on each tick while the state stays WATERING.
                    if (Time.time >= babyWishTree.ripedate)
                    {
                        //回调最后一次倒计时为0的时候，在OnHavesting()
                        babyWishTree.ripedate = 0;
                        OnHavesting();
                        if (!babyWishTree.isVisit)
                        {
                            Singleton<BabyTreeManager>.instance.EnterReq();
                        }
                    }
                    else
                    {
                        float remainTime = babyWishTree.ripedate - Time.time;
                        // Progress is 1 minus remaining over mature; for example, mature 600 with
                        // 150 s left gives 0.75.
                        havestSlider.sliderValue = (float)((float)1 - remainTime / mature);
                        // Rounded up, so 59.2 s left becomes 60 and shows 00:01:00.
                        int i_remainTime = Mathf.CeilToInt(remainTime);
                        // For example, 3725 s gives 3725/3600 = 1 h, 3725/60%60 = 2 min and
                        // 3725%60 = 5 s, shown as 01:02:05.
                        int hour = (i_remainTime) / 3600;
                        int minute = (i_remainTime) / 60 % 60;
                        int second = (i_remainTime) % 60;
                        string minuteTxt = string.Empty;
                        string secondTxt = string.Empty;
                        string hourTxt = string.Empty;
                        // Each part is padded to two digits; a count of 100 hours or more prints
                        // in full.
                        if (second < 10)
                        {
                            secondTxt = "0" + second;
                        }
                        else
                        {
                            secondTxt = second.ToString();
                        }
                        if (minute < 10)
                        {
                            minuteTxt = "0" + minute;
                        }
                        else
                        {
                            minuteTxt = minute.ToString();
                        }
                        if (hour < 10)
                        {
                            hourTxt = "0" + hour;
                        }
                        else
                        {
                            hourTxt = hour.ToString();
                        }
                        // The self-water price is recomputed only when the float remainder is an
                        // exact multiple of 60; at other ticks the label keeps its last value.
                        if (remainTime % 60 == 0)
                        {
                            babyWishTree.waterSelfPrice = Singleton<BabyTreeManager>.instance.WaterSelfPrice(i_remainTime);
                            onceWaterCashLabel.text = babyWishTree.waterSelfPrice.ToString();
                        }
                        havestLabel.text = hourTxt + ":" + minuteTxt + ":" + secondTxt;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reached from TweenHarvestFinish after the harvest tween; opens the popup over a lowered
    /// mask, refreshes the fragment cells and ends the busy state.
    /// </summary>
    void TreeLevelUp()
    {
        popupLevelUp.Open();
        PopupMask.instance.localDepth = -10;
        UpdateFragResourceGrid();
        m_bDoingUIAnim = false;
    }
    void OnWatering()
    {
        // Own tree: waterSelf shows only while praying and WATERING; it is hidden at HAVEST or
        // when not praying. Visiting: waterOther shows only while the visited tree is WATERING.
        if (!babyWishTree.isVisit)
        {
            if (Singleton<BabyTreeManager>.instance.IsPray)
            {
                //浇水
                if (babyWishTree.waterState == BabyTreeManager.State.WATERING)
                {
                    // Localized text, a newline, then helpTimes over the fragment's help count,
                    // such as 2/5; a whole float prints without decimals.
                    m_friendWaterTimes.text = UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_WATERLEFT] + "\n"
                        + babyWishTree.helpTimes + "/" + (float)Singleton<BabyTreeFragmentManager>.instance[babyWishTree.itemCode].help;
                    onceWaterCashLabel.text = babyWishTree.waterSelfPrice.ToString();
                    waterOther.SetActive(false);
                    waterSelf.SetActive(true);
                }
                else if(babyWishTree.waterState == BabyTreeManager.State.HAVEST) //可收获或者收获
                {
                    waterOther.SetActive(false);
                    waterSelf.SetActive(false);
                }
            }
            else
            {
                m_friendWaterTimes.text = string.Empty;
                waterOther.SetActive(false);
                waterSelf.SetActive(false);
            }
            // The mask is made fully transparent in both modes.
            m_waterOtherMask.alpha = 0;
        }
        else
        {
            if (babyWishTree.otherState == BabyTreeManager.State.WATERING)
            {
                waterSelf.SetActive(false);
                waterOther.SetActive(true);
            }
            else
            {
                waterOther.SetActive(false);
                waterSelf.SetActive(false);
            }
            m_waterOtherMask.alpha = 0;
        }
    }
    void OnHavesting()
    {
        // Own tree while praying: the slider shows during WATERING and the harvest object
        // otherwise, with the item's avatar and the background tween on. Without a prayer, or when
        // visiting a tree that is not WATERING, the avatar, label and slider are cleared.
        if (!babyWishTree.isVisit)
        {
            if (Singleton<BabyTreeManager>.instance.IsPray)
            {
                if (babyWishTree.waterState == BabyTreeManager.State.WATERING)
                {
                    havestSlider.gameObject.SetActive(true);
                    havest.SetActive(false);
                }
                else
                {
                    havestLabel.text = string.Empty;
                    havestSlider.sliderValue = 0;
                    havestSlider.gameObject.SetActive(false);
                    havest.SetActive(true);
                }
                // itemCode, as text, is the resource name the avatar loads.
                HavestWaterAvatar.resourceName = babyWishTree.itemCode.ToString();
                buttonPlayHarvestBackGround.Play(true);
            }
            else
            {
                HavestWaterAvatar.resourceName = string.Empty;
                buttonPlayHarvestBackGround.Play(false);
                havestLabel.text = string.Empty;
                havestSlider.sliderValue = 0;
                havestSlider.gameObject.SetActive(false);
                havest.SetActive(false);
            }
        }
        else
        {
            if (babyWishTree.otherState == BabyTreeManager.State.WATERING)
            {
                buttonPlayHarvestBackGround.Play(true);
                havestSlider.gameObject.SetActive(true);
                HavestWaterAvatar.resourceName = babyWishTree.itemCode.ToString();
            }
            else
            {
                HavestWaterAvatar.resourceName = string.Empty;
                buttonPlayHarvestBackGround.Play(false);
                havestLabel.text = string.Empty;
                havestSlider.sliderValue = 0;
                havestSlider.gameObject.SetActive(false);
            }
            // The harvest object never shows while visiting another tree.
            havest.SetActive(false);
        }
    }

    /// <summary>
    /// Checkbox handlers act only on check, so unchecking the previous tab does nothing.
    /// </summary>
    void OnClickActiveWishTree(bool isCheck)
    {
        if (isCheck)
        {
            StateWishTreed();
        }
    }

    void OnClickActiveFriend(bool isCheck)
    {
        if (isCheck)
        {
            StateFriended();
            Singleton<BabyTreeManager>.instance.FriendListReq(1, 10);
        }
    }

    void OnClickActiveVisitor(bool isCheck)
    {
        if (isCheck)
        {
            StateVisitored();
            Singleton<BabyTreeManager>.instance.VisitorListReq(1, 10);
        }
    }

    void OnClickVisitor() {
        // Visits the player stored in m_selectNickName by the name handlers.
        Singleton<BabyTreeManager>.instance.VisitorReq(m_selectNickName);
    }
    void OnClickWatering()
    {
        // Waters the visited tree's current fragment on behalf of m_selectNickName.
        Singleton<BabyTreeManager>.instance.WaterReq(m_selectNickName, babyWishTree.itemCode);
    }

    void OnClickWaterSelf()
    {
        // Formats onceTimes and the current price into a confirmation; WaterSelfReq is passed as
        // the handler the dialog runs on confirmation.
        string title = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_WATERSELFTIPS],
            babyWishTree.onceTimes, babyWishTree.waterSelfPrice);
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(
            string.Empty, title
        , WaterSelfReq, null, false);
    }
    void WaterSelfReq()
    {
        Singleton<BabyTreeManager>.instance.WaterSelfReq(babyWishTree.itemCode);
    }

    void OnClickGain()
    {
        Singleton<BabyTreeManager>.instance.GainReq(babyWishTree.itemCode);
    }

    void OnBabyAvatarInfo(string name)
    {
        Singleton<BabyTreeManager>.instance.BabyAvatarInfoReq(name);
    }
    void OnClickFriendName()
    {
        // Stored first, so both the visit request and the later avatar ack use this name.
        m_selectNickName = selectFriendName;
        Singleton<BabyTreeManager>.instance.VisitorReq(m_selectNickName);
        OnBabyAvatarInfo(m_selectNickName);
        M_panelWaiting.SetActive(true);
    }

    void OnClickVisitorName()
    {
        // Same flow as OnClickFriendName, with the name taken from the visitor grid.
        m_selectNickName = selectVisitName;
        Singleton<BabyTreeManager>.instance.VisitorReq(m_selectNickName);
        OnBabyAvatarInfo(m_selectNickName);
        M_panelWaiting.SetActive(true);
    }

    void OnClickFragment()
    {
        // A fragment is prayed for only while it is unlocked and no water or harvest animation is
        // running. Only one prayer may be active at a time, and the gold check here runs on the
        // client before the request is sent.
        if (fragmentInfo.unlocked && !m_bDoingUIAnim)
        {
            if (!Singleton<BabyTreeManager>.instance.IsPray)
            {
                // Gold equal to the selected fragment's price is enough to pray.
                if (DataShortcut.GetMyDatail().M_GoldCash >= Singleton<BabyTreeFragmentManager>.instance[selectId].price)
                {
                    Singleton<BabyTreeManager>.instance.PrayReq(selectId);
                }
                else
                {
                    PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_347, -250);
                }
            }
            else
            {
                PromptDlg.getInstance.initSimple(LanguageKey.SCENE_BABYTREE_PRAYINGDOING, -250);
            }
        }
    }
    protected void RefreshStarting(params object[] args)
    {
        // Rebuilds the fragment grid only when its item count differs from the table. It then
        // redraws level, exp, money and tree, shows the fragment panel with row 0 selected, and
        // updates the water and harvest widgets.
        if (IntContents.intContents.Count != Singleton<BabyTreeFragmentManager>.instance.count)
        {
            // Reset runs before the new count and keys are set, so the grid rebuilds from them.
            IntContents.resourceGrid.Reset();
            IntContents.resourceGrid.refreshCount = Singleton<BabyTreeFragmentManager>.instance.count;
            IntContents.intContents = Singleton<BabyTreeFragmentManager>.instance.keys;
        }
        UpdatGlobel(args);
        StateWishTreed();
        OnWateringHarvest();
    }
    protected void RefreshWatering(params object[] args)
    {
        // Same as RefreshStarting, except that StateWateringed keeps the current fragment
        // selection.
        if (IntContents.intContents.Count != Singleton<BabyTreeFragmentManager>.instance.count)
        {
            IntContents.resourceGrid.Reset();
            IntContents.resourceGrid.refreshCount = Singleton<BabyTreeFragmentManager>.instance.count;
            IntContents.intContents = Singleton<BabyTreeFragmentManager>.instance.keys;
        }
        UpdatGlobel(args);
        StateWateringed();
        OnWateringHarvest();
    }

    protected void RefreshHavesting(params object[] args)
    {
        // Same as RefreshWatering, for the harvest reply.
        if (IntContents.intContents.Count != Singleton<BabyTreeFragmentManager>.instance.count)
        {
            IntContents.resourceGrid.Reset();
            IntContents.resourceGrid.refreshCount = Singleton<BabyTreeFragmentManager>.instance.count;
            IntContents.intContents = Singleton<BabyTreeFragmentManager>.instance.keys;
        }
        UpdatGlobel(args);
        StateHavested();
        OnWateringHarvest();
    }

    protected void RefreshFriending(params object[] args)
    {
        // Rebuilds the friend grid only when the name count changes and then refreshes its cells;
        // while visiting, the own-tree layout is hidden.
        if (StringContents1.stringContents.Count != Singleton<BabyTreeManager>.instance.friendName().Count)
        {
            StringContents1.resourceGrid.Reset();
            StringContents1.resourceGrid.refreshCount = Singleton<BabyTreeManager>.instance.friendName().Count;
            StringContents1.stringContents = Singleton<BabyTreeManager>.instance.friendName();
        }
        UpdatGlobel(args);
        UpdateFriendsResGrid();
        OnWateringHarvest();
        if (babyWishTree.isVisit)
        {
            VisitActive(false);
        }
    }
    protected void RefreshVisitoring(params object[] args)
    {
        // Unlike the other grids, the visitor grid is rebuilt on every call.
        StringContents2.resourceGrid.Reset();
        StringContents2.resourceGrid.refreshCount = Singleton<BabyTreeManager>.instance.visitorName().Count;
        StringContents2.stringContents = Singleton<BabyTreeManager>.instance.visitorName();
        UpdatGlobel(args);
        OnWateringHarvest();
        if (babyWishTree.isVisit)
        {
            VisitActive(false);
        }
    }
    protected void OnWateringHarvest()
    {
        // Water widgets are set first, then harvest widgets, both from the current tree state.
        OnWatering();
        OnHavesting();
    }
    protected void RefreshPetAnimation(params object[] args)
    {
        // Any non-empty args play the animStateQingzhu state; the argument values are not read.
        if (args != null && args.Length > 0)
        {
            babyAnimator.Play(animStateQingzhu);
        }
    }
    protected void RefreshUpdateFragment(params object[] args)
    {
        if (args != null && args.Length > 0)
        {
            UpdateFragResourceGrid();
        }
    }
    protected void RefreshWaterAnimtion(params object[] args)
    {
        // The busy flag is set even when args is empty; EndWaterAnim clears it.
        m_bDoingUIAnim = true; //浇水完成
        if (args != null && args.Length > 0)
        {
            buttonPlayWater.Play(true);
        }
    }

    protected void RefreshHavestAnimtion(params object[] args)
    {
        m_bDoingUIAnim = true; //树树经验UI动画又几率升级成功
        if (args != null && args.Length > 0)
        {
            // args[1] must be an int, the exp gain formatted into the localized label; args[0] is
            // not read here.
            string expTxt = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_EXPADD], (int)args[1]);
            labelTreeExp.text = expTxt;
            buttonPlayTreeExp.Play(true);
        }
    }

    protected void RefreshLevelUp(params object[] args)
    {
        // Only records the level-up; TweenHarvestFinish opens the popup after the harvest tween
        // ends.
        m_bDoingUIAnim = true;
        if (args != null && args.Length > 0)
        {
            m_isLevelUp = true;
        }
    }

    protected void EndWaterAnim()
    {
        m_bDoingUIAnim = false;
    }

    private void UpdateFragResourceGrid()
    {
        IntContents.resourceGrid.RefreshCells();
    }
    private void UpdateFriendsResGrid()
    {
        StringContents1.resourceGrid.RefreshCells();
    }
    protected void UpdatGlobel(params object[] args)
    {
        // Exp needed at the current level, looked up by the level cast to byte.
        int levelupExp = (int)Singleton<BabyTreeExpManager>.instance[(byte)babyWishTree.level].exp;
        // Levels below 10 use one digit sprite; from 10 on, the first two characters of the level
        // text are used, so 37 shows the sprites 3 and 7.
        if (babyWishTree.level < 10)
        {
            wishTreeLevel0.alpha = 1;
            wishTreeLevel1.alpha = 0;
            wishTreeLevel2.alpha = 0;
            wishTreeLevel0.spriteName = babyWishTree.level.ToString();
        }
        else
        {
            wishTreeLevel0.alpha = 0;
            wishTreeLevel1.alpha = 1;
            wishTreeLevel2.alpha = 1;
            string level_1 = babyWishTree.level.ToString().Substring(0,1);
            string level_2 = babyWishTree.level.ToString().Substring(1, 1);
            wishTreeLevel1.spriteName = level_1;
            wishTreeLevel2.spriteName = level_2;
        }
        // Shows FULL when exp equals the manager's max level exp; otherwise, for example, 120/300
        // with the slider at 0.4.
        if (babyWishTree.exp == Singleton<BabyTreeManager>.instance.GetMaxLevelExp())
        {
            wishTreeExp.text = "FULL";
        }
        else
        {
            wishTreeExp.text = babyWishTree.exp + "/" + levelupExp;
        }
        wishTreeSlider.sliderValue = (float)babyWishTree.exp / (float)levelupExp;
        UpdateMoney();
        // Band index: levels 1-20 give 0, 21-40 give 1 and 41-60 give 2; ShowBabyTree runs only on
        // the first call or when the band changes.
        int _DisplayLevel = (babyWishTree.level - 1) / 20;
        if (_LastDisplayLevel == -1 || _DisplayLevel != _LastDisplayLevel)
        {
            _LastDisplayLevel = _DisplayLevel;
            ShowBabyTree(babyWishTree.level);
        }
        // The friend tab's new-marker sprite follows the server's red-point flag.
        if (babyWishTree.showRedPoint)
        {
            friendIconNew.alpha = 1;
        }
        else
        {
            friendIconNew.alpha = 0;
        }
    }

    /// <summary>
    /// Tween-end handler: opens the pending level-up popup, which clears the busy flag itself, or
    /// clears the flag directly.
    /// </summary>
    private void TweenHarvestFinish()
    {
        if (m_isLevelUp)
        {//升级动画这边由这个控制了，
         //注意升级动画不能放在TreeLevelUp里面设置false 得放在他播放完后
         //不能在OnWatering(); 设置false 因为会升2级
            TreeLevelUp();
            m_isLevelUp = false;
        }
        else
        {
            m_bDoingUIAnim = false;
        }
    }

    private void ShowBabyTree(int level)
    {
        // A repeat of the same level changes nothing.
        if (level == levelTemp)
        {
            return;
        }

        levelTemp = level;
        double leaderX = 0;
        double leaderY = 0;
        float leaderZ = 0;
        // Bands match UpdatGlobel: up to 20, up to 40, then everything above.
        if (level <= 20)
        {
            babyTreeLevel1.SetActive(true);
            babyTreeLevel2.SetActive(false);
            babyTreeLevel3.SetActive(false);
            leaderX = show2D_Lv1.transform.position.x;
            leaderY = show2D_Lv1.transform.position.y;
            leaderZ = show2D_Lv1.transform.position.z;
        }
        else if (level <= 40)
        {
            babyTreeLevel1.SetActive(false);
            babyTreeLevel2.SetActive(true);
            babyTreeLevel3.SetActive(false);
            leaderX = show2D_Lv2.transform.position.x;
            leaderY = show2D_Lv2.transform.position.y;
            leaderZ = show2D_Lv2.transform.position.z;
        }
        else
        {
            babyTreeLevel1.SetActive(false);
            babyTreeLevel2.SetActive(false);
            babyTreeLevel3.SetActive(true);
            leaderX = show2D_Lv3.transform.position.x;
            leaderY = show2D_Lv3.transform.position.y;
            leaderZ = show2D_Lv3.transform.position.z;
        }

        // Both cameras are found by the layers named 2D and 3D, so each layer needs a camera.
        Camera cam2D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D"));
        Camera cam3D = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("3D"));
        // The band's anchor, raised 0.05 on y, is projected to screen space through the 3D camera
        // and back into the 2D world, so showCenter sits over the tree model; z is set to 0.
        Vector3 screenChar = cam3D.WorldToScreenPoint(new Vector3((float)leaderX, (float)leaderY + 0.05f, leaderZ));
        Vector3 uiForward = cam2D.ScreenToWorldPoint(screenChar);

        showCenter.transform.position = new Vector3(uiForward.x, uiForward.y, 0);
    }

    private void StateFriended()
    {
        // Shows only the friend panel and moves the selection to its first row.
        friendDragPanel.SetActive(true);
        visitorDragPanel.SetActive(false);
        fragmentDragPanel.SetActive(false);
        if (StringContents1.resourceGrid.selectionIndex != 0)
        {
            StringContents1.resourceGrid.selectionIndex = 0;
        }
    }

    private void StateVisitored()
    {
        // Shows only the visitor panel and moves the selection to its first row.
        friendDragPanel.SetActive(false);
        visitorDragPanel.SetActive(true);
        fragmentDragPanel.SetActive(false);
        if (StringContents2.resourceGrid.selectionIndex != 0)
        {
            StringContents2.resourceGrid.selectionIndex = 0;
        }
    }

    private void StateWishTreed()
    {
        // Shows only the fragment panel and moves the selection to its first row.
        friendDragPanel.SetActive(false);
        visitorDragPanel.SetActive(false);
        fragmentDragPanel.SetActive(true);
        if (IntContents.resourceGrid.selectionIndex != 0)
        {
            IntContents.resourceGrid.selectionIndex = 0;
        }
    }

    private void StateHavested()
    {
        // Like StateWishTreed, but keeps the current fragment selection.
        friendDragPanel.SetActive(false);
        visitorDragPanel.SetActive(false);
        fragmentDragPanel.SetActive(true);
    }

    private void StateWateringed()
    {
        friendDragPanel.SetActive(false);
        visitorDragPanel.SetActive(false);
        fragmentDragPanel.SetActive(true);
    }


    private void TweenBackGroundFinish()
    {

    }

    public void MSG_Baby_Avarar_Ack(Message msg)
    {
        // Hides the waiting panel that the name clicks and OnClickBack show.
        M_panelWaiting.SetActive(false);
    }

    public void BABY_TREE_ENTER_ACK(Message msg)
    {
        // Passes the message on, then marks the scene as shown; OnDestroy sets the flag back to
        // false.
        Singleton<BabyTreeManager>.instance.BABY_TREE_ENTER_ACK(msg);
        if (!HideSceneLoad.ShowScene)
        {
            HideSceneLoad.ShowScene = true;
        }
    }

    public void BABY_TREE_PRAY_ACK(Message msg)
    {
        Singleton<BabyTreeManager>.instance.BABY_TREE_PRAY_ACK(msg);
    }

    public void BABY_TREE_GAIN_ACK(Message msg)
    {
        // Only result 2 sends a new EnterReq to refresh the harvestable state; other codes do
        // nothing more here.
        int result = Singleton<BabyTreeManager>.instance.BABY_TREE_GAIN_ACK(msg);
        switch (result)
        {
            case 2: //result == 2 刷新树树可收获状态
                Singleton<BabyTreeManager>.instance.EnterReq();
                break;
        }
    }

    public void BABY_TREE_WATERMYSELF_ACK(Message msg)
    {
        Singleton<BabyTreeManager>.instance.BABY_TREE_WATERMYSELF_ACK(msg);
    }

    public void BABY_TREE_VISITORLIST_ACK(Message msg)
    {
        Singleton<BabyTreeManager>.instance.BABY_TREE_VISITORLIST_ACK(msg);
    }

    public void BABY_TREE_FRIENDLIST_ACK(Message msg)
    {
        Singleton<BabyTreeManager>.instance.BABY_TREE_FRIENDLIST_ACK(msg);
    }

    public void BABY_TREE_VISIT_ACK(Message msg)
    {
        Singleton<BabyTreeManager>.instance.BABY_TREE_VISIT_ACK(msg);
    }

    public void BABY_TREE_WATER_ACK(Message msg)
    {
        Singleton<BabyTreeManager>.instance.BABY_TREE_WATER_ACK(msg);
    }
    
    public void BABY_TREE_RED_POINT_ACK(Message msg)
    {
        Singleton<BabyTreeManager>.instance.BABY_TREE_RED_POINT_ACK(msg);
    }

    void Awake()
    {
        // Registered in Awake, before Start sends its first avatar request, and removed again in
        // OnDestroy.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler((object)GameEvent.MSG_BABYAVATARINFO_ACK, OnBabyAvatarInfoAck);
    }

    private void OnBabyAvatarInfoAck(params object[] objs)
    {
        // objs[0] is a result code where 0 means success. The event carries no owner, so the baby
        // shown is the one last asked for: the visited player's, or the own one. Any other result
        // leaves the current model in place.
        int result = (int)objs[0];
        string btName = string.IsNullOrEmpty(m_selectNickName) ? DataShortcut.GetMyDatail().M_NickName : m_selectNickName;
        if (result == 0)
        {
            BabyDetail otherBaby = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().GetBabyDetail(btName);
            if (roleGroup != null)
            {
                // DestroyImmediate removes the old model at once, before the new one is created.
                DestroyImmediate(roleGroup.gameObject);
            }
            AvatarInfo myAvatar = otherBaby.GetAvatarInfo();

            roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateBaby(myAvatar, 1, roleShowRule);
            // Moved to the 3D layer, which the camera used in ShowBabyTree's projection belongs
            // to.
            roleGroup.ChangeLayer("3D");
            // The baby always appears at this fixed world position.
            roleGroup.transform.position = new Vector3(0.5f, 0.185f, -0.239f);
        }
    }
}
