/*
 * Runs the chapter-scroll screen of the rift mode. Start sends a refresh request and shows a
 * waiting overlay. The replies arrive through the network ack handlers, which pass each message to
 * RiftManager and react to the returned error code. The screen settles when the last NPC detail
 * reply arrives: the chapter strip scrolls to the current chapter, the overlay closes, and the
 * recorded scroll limits then bound OnDrag. The PK and chest buttons send a start request, and a
 * successful start reply switches to the rift game scene. A chest reply plays the chest animation,
 * then advances RiftManager.chapterIndex and scrolls again. Per-screen state lives in one RiftData
 * instance behind the private properties.
 */
using UnityEngine;
using System.Collections;

public class StateRift : EventBehaviour
{
    /// <summary>
    /// Each value is an index into staticItems, so the inspector array must be ordered the same
    /// way.
    /// </summary>
    private enum StaticItemFlag
    {
        Cloud,
        Help,
        Mission,
        Chest,
        ChapterRoot,
        Background,
        NewPicture,
    }

    private class RiftData
    {
        /// <summary>
        /// True only until the first full set of NPC details arrives, so that first scroll jumps
        /// instead of tweening.
        /// </summary>
        public bool firstRequest = false;
        public int resetTimes = 0;
        /// <summary>
        /// Filled by the refresh reply; zero makes the PK button ask for confirmation before
        /// starting.
        /// </summary>
        public byte state = 0;

        /// <summary>
        /// Leftmost local x of the chapter strip, which is zero or negative. Together with the
        /// background value it bounds dragging.
        /// </summary>
        public float rightPosition = 0;
        public float rigthPositionBG = 0;

        public GameObject waiting = null;

        public Popup popup = null;
    }

    #region 编辑器变量
    public GameObject[] chapters;
    public GameObject[] staticItems;
    public string[] extraFields;
    public GameObject[] extraItems;
    #endregion

    #region 自身界面变量
    private RiftData _riftData = new RiftData();
    public int resetTimes { get { return _riftData.resetTimes; } }
    private byte _state { get { return _riftData.state; } }
    private float _rightPosition { get { return _riftData.rightPosition; } set { _riftData.rightPosition = value; } }
    private float _rightPositionBG { get { return _riftData.rigthPositionBG; } set { _riftData.rigthPositionBG = value; } }
    #endregion

    #region 主界面变量
    /// <summary>
    /// The index is clamped, so a chapterIndex past the end still resolves to the last chapter. For
    /// example, with 8 chapters an index of 8 gives chapters[7].
    /// </summary>
    private Transform currentChapter { get { return chapters[Mathf.Clamp(Singleton<RiftManager>.instance.chapterIndex, 0, chapters.Length - 1)].transform; } }
    private GameObject currentSign { get { return currentChapter.Find("Sign").GetChild(0).gameObject; } }
    #endregion

    #region 静态弹窗变量
    private UITweener cloudClear { get { return staticItems[(int)StaticItemFlag.Cloud].GetComponent<UITweener>(); } }
    private GameObject helpDialog { get { return staticItems[(int)StaticItemFlag.Help]; } }
    private GameObject missionDialog { get { return staticItems[(int)StaticItemFlag.Mission]; } }
    private GameObject chestDialog { get { return staticItems[(int)StaticItemFlag.Chest]; } }
    private Transform chapterRoot { get { return staticItems[(int)StaticItemFlag.ChapterRoot].transform; } }
    private Transform background { get { return staticItems[(int)StaticItemFlag.Background].transform; } }
    #endregion

    #region 私有静态变量
    /// <summary>
    /// Looks up the tagged object on first use and caches its first child. If nothing is tagged, it
    /// stays null and is searched again on the next access.
    /// </summary>
    private GameObject _waiting
    {
        get
        {
            if (_riftData.waiting == null)
            {
                GameObject temp = GameObject.FindWithTag("Waiting");
                _riftData.waiting = temp == null ? null : temp.transform.GetChild(0).gameObject;
            }
            return _riftData.waiting;
        }
    }
    private Popup _popupDialog
    {
        get
        {
            if (_riftData.popup == null)
            {
                _riftData.popup = GetComponent<Popup>();
            }
            return _riftData.popup;
        }
    }
    #endregion

    #region 状态虚拟方法
    private void Start()
    {
        _riftData.firstRequest = true;
        // The waiting overlay stays up until the matching NPC detail reply or an error path calls
        // EndWaiting.
        Singleton<RiftManager>.instance.OnTuiTuRefreshReq();
        StartWaiting();
    }

    private void Update()
    {
        // Closes the mission dialog whenever the popup mask reports a selection while the dialog
        // is showing.
        if (PopupMask.selected && missionDialog.activeInHierarchy)
        {
            OnRiftMissionClose();
        }
    }

    private void OnDestroy()
    {
        Singleton<RewardsManager>.instance.Clear();
    }
    #endregion

    #region  界面内部逻辑
    private void OnDrag(Vector2 delta)
    {
        // Dragging is ignored unless the strip has at least 10 units of scroll range.
        if (-_rightPosition < 10) return;
        // The background moves by the same fraction of its own range as the strip, so both reach
        // their ends together. For example, with limits -1000 and -250, a drag of -40 moves the
        // background -10.
        float bgPosx = Mathf.Clamp(background.localPosition.x + delta.x * _rightPositionBG / _rightPosition, _rightPositionBG, 0);
        background.localPosition = new Vector3(bgPosx, background.localPosition.y, background.localPosition.z);
        float bPosx = Mathf.Clamp(chapterRoot.localPosition.x + delta.x, _rightPosition, 0);
        chapterRoot.localPosition = new Vector3(bPosx, chapterRoot.localPosition.y, chapterRoot.localPosition.z);
    }

    private void OnBackClick()
    {
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
        // The scene switch is requested before the manager's data is cleared.
        Singleton<RiftManager>.instance.Clear();
    }

    private void SwitchStaticDialog(StaticItemFlag flag, bool active)
    {
        SwitchStaticDialog(staticItems[(int)flag], active);
    }

    private void SwitchStaticDialog(int id, bool active)
    {
        SwitchStaticDialog(staticItems[id], active);
    }

    private void SwitchStaticDialog(GameObject staticItem, bool active)
    {
        SetGameObjectActive(staticItem, active, string.Empty);
    }

    private void StartWaiting()
    {
        if (_waiting != null)
        {
            _waiting.SetActive(true);
        }
    }
    private void EndWaiting()
    {
        if (_waiting != null)
        {
            _waiting.SetActive(false);
        }
    }

    private void OnHelpClick()
    {
        SwitchStaticDialog(StaticItemFlag.NewPicture, true);
    }

    private void OnHelpClose()
    {
        SwitchStaticDialog(StaticItemFlag.NewPicture, false);
    }

    private void OnResetClick()
    {
        if (_riftData.resetTimes > 0)
        {
            string desc = UserMgr.getInstance.languageReader[LanguageKey.RIFT_DES_01];
            desc = string.Format(desc, Singleton<RiftManager>.instance.rebornCost);
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, desc, NoticeDlgState.STATE_CHOOSE, ResetResult);
        }
        else
        {
            // No resets remain, so only a prompt is shown and no request is sent.
            PromptDlg.getInstance.initSimpleByTag(LanguageKey.RIFT_ERR_01,-250);
        }
    }

    private void ResetResult()
    {
        // Sends 1 here, while the automatic retry in ShowDataErrorDialog sends 0.
        Singleton<RiftManager>.instance.OnTuiTuResetReq(1);
        StartWaiting();
    }

    private void OnRiftShopClick()
    {
        // The extra message is sent only when the current state is StateRoom, before the shop
        // scene switch.
        if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateRoom)
            Singleton<ClientSocket>.instance.SendMessage(1000, 3, new object[0]);
        ModelLocator.getInstance.ShopType = 2;
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateShopOld);
        Singleton<ClientSocket>.instance.SendMessage(5000, 72, new object[] { 2 });
    }

    private void OnRiftMissionClick(GameObject go)
    {
        SwitchStaticDialog(missionDialog, true);

        // The dialog is opened before its position is computed, because its bounds are measured
        // from the live widgets.
        Camera camera = NGUITools.FindCameraForLayer(go.layer);
        if (camera == null)
        {
            Singleton<LogManager>.instance.DebugLogError("Camera For " + go.name + "Not Find");
            return;
        }

        Vector3 pos = camera.WorldToViewportPoint(go.transform.position);
        Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(missionDialog.transform, false, false);
        Vector3 positon = missionDialog.transform.position;
        // If the clicked object sits in the left half of the viewport, the dialog's left edge is
        // aligned to it; otherwise its right edge is. It is then centered vertically on the
        // object.
        positon.x += go.transform.position.x - (pos.x < 0.5f ? bounds.min.x : bounds.max.x);
        positon.y += go.transform.position.y - bounds.center.y;
        missionDialog.transform.position = positon;
    }

    private void OnRiftMissionClose()
    {
        SwitchStaticDialog(missionDialog, false);
    }

    private void OnRiftPKClick()
    {
        // In state 0 a start needs confirmation. With no resurrect times left, the mission dialog
        // closes and only an OK notice is shown.
        if (_state == 0)
        {
            if (Singleton<RiftManager>.instance.resurrectTimes == 0)
            {
                SwitchStaticDialog(missionDialog, false);
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.RIFT_PK_01], NoticeDlgState.STATE_OK_ONLY);
                return;
            }
            else
            {
                string desc = UserMgr.getInstance.languageReader[LanguageKey.RIFT_PK_00];
                desc = string.Format(desc, Singleton<RiftManager>.instance.rebornCost);
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, desc, NoticeDlgState.STATE_CHOOSE, 
                    delegate()
                    {
                        Singleton<RiftManager>.instance.OnTuiTuStartReq();
                        StartWaiting();
                    });
            }
        }
        else
        {
            // In any nonzero state the start request goes out without confirmation.
            Singleton<RiftManager>.instance.OnTuiTuStartReq();
            StartWaiting();
        }
    }

    private void OnRiftChestClick()
    {
        Singleton<RiftManager>.instance.OnTuiTuStartReq();
        StartWaiting();
    }

    private void OnRiftChestClose()
    {
        SwitchStaticDialog(StaticItemFlag.Chest, false);
        chestDialog.gameObject.SetActive(false);
    }
    #endregion

    #region 卷轴界面工具
    /// <summary>
    /// Works out where the strip's edges would land on screen if the current chapter were centered,
    /// and then chooses how to place it.
    /// </summary>
    private void MoveToCurrentChapter(bool immediate = false)
    {
        Camera camera = NGUITools.FindCameraForLayer(currentChapter.gameObject.layer);
        Bounds rootBound = NGUIMath.CalculateAbsoluteWidgetBounds(chapterRoot, false, false);
        Bounds indexBound = NGUIMath.CalculateAbsoluteWidgetBounds(currentChapter, false, false);
        Vector3 center = camera.ScreenToWorldPoint(new Vector3(Screen.width / 2f, Screen.height / 2f));
        Vector3 minBasePoint = new Vector3(rootBound.min.x + center.x - indexBound.center.x, rootBound.center.y);
        Vector3 maxBasePoint = new Vector3(rootBound.max.x + center.x - indexBound.center.x, rootBound.center.y);
        Vector3 minScreenPoint = camera.WorldToScreenPoint(minBasePoint);
        Vector3 maxScreenPoint = camera.WorldToScreenPoint(maxBasePoint);

        Vector3 intendWorldPoint = chapterRoot.position;

        // The right end would show inside the screen, so the strip's right edge is pinned to the
        // screen's right edge. The cloud tween plays forward and its collider is turned off.
        if (maxScreenPoint.x < Screen.width)
        {
            Vector3 screenPoint = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f));
            intendWorldPoint += new Vector3(screenPoint.x - rootBound.max.x, 0);
            cloudClear.Play(true);
            cloudClear.collider.enabled = false;
        }
        else if (minScreenPoint.x < 0)
        {
            intendWorldPoint += new Vector3(center.x - indexBound.center.x, 0);
        }
        else
        {
            Vector3 screenPoint = camera.ScreenToWorldPoint(new Vector3(0, Screen.height / 2f));
            intendWorldPoint += new Vector3(screenPoint.x - rootBound.min.x, 0);
            cloudClear.Play(false);
            cloudClear.collider.enabled = true;
        }

        Vector3 chapterIntentPos = chapterRoot.parent.InverseTransformPoint(intendWorldPoint);
        // Moves shorter than 10 local units are skipped, and in that case the drag limits keep
        // their previous values.
        if (Mathf.Abs(chapterRoot.localPosition.x - chapterIntentPos.x) > 10f)
        {
            if (immediate)
            {
                chapterRoot.localPosition = chapterIntentPos;
            }
            else
            {
                TweenPosition.Begin(chapterRoot.gameObject, 0.5f, chapterIntentPos).method = UITweener.Method.EaseInOut;
            }
            Bounds bgBound = NGUIMath.CalculateAbsoluteWidgetBounds(background, false, false);
            Vector3 bgWorldPoint = background.position;
            Vector3 bgStart = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height / 2f));
            // The background is always aligned with its right edge at the screen's right edge,
            // whatever case was chosen for the strip.
            bgWorldPoint += new Vector3(bgStart.x - bgBound.max.x, 0);
            Vector3 bgIntentPos = background.parent.InverseTransformPoint(bgWorldPoint);
            if (immediate)
            {
                background.localPosition = bgIntentPos;
            }
            else
            {
                TweenPosition.Begin(background.gameObject, 0.5f, bgIntentPos).method = UITweener.Method.EaseInOut;
            }
            // The target positions become the left limits that OnDrag clamps against.
            _rightPosition = chapterIntentPos.x;
            _rightPositionBG = bgIntentPos.x;
        }

        // The sign and collider are enabled only while chapterIndex points at a real chapter. Past
        // the end, the clamped last chapter stays inactive.
        if (Singleton<RiftManager>.instance.chapterIndex < chapters.Length)
        {
            currentSign.SetActive(true);
            TweenPosition tween = TweenPosition.Begin(currentSign, 0.3f, currentSign.transform.localPosition + new Vector3(0, 5));
            tween.duration = 0.3f;
            tween.method = UITweener.Method.EaseOut;
            tween.style = UITweener.Style.PingPong;
            currentChapter.collider.enabled = true;
        }

        // Ends the animation on every fourth chapter already passed. For example, chapterIndex 9
        // gives 9 / 4 = 2 iterations, touching chapters[3] and chapters[7].
        for (int i = 0; i != Singleton<RiftManager>.instance.chapterIndex / 4; i++)
        {
            UISpriteAnimation stick = chapters[(i + 1) * 4 - 1].GetComponentInChildren<UISpriteAnimation>();
            stick.EndFrame();
        }
    }

    #endregion

    #region 网络应答处理
    private void OnTuiTuRefreshAck(Message message)
    {
        // The sign and collider stay off until MoveToCurrentChapter re-enables them after the
        // details arrive.
        currentSign.SetActive(false);
        currentChapter.collider.enabled = false;
        int errCode = Singleton<RiftManager>.instance.OnTuiTuRefreshAck(message, out _riftData.resetTimes, out _riftData.state);
        // Codes 0 and 2 are both accepted here; any other code goes to the error handling.
        if (errCode != 0 && errCode != 2)
        {
            ShowDataErrorDialog(errCode);
        }
    }

    private void OnTuiTuNPCDetailAck(Message message)
    {
        int total;
        int errCode = Singleton<RiftManager>.instance.OnTuiTuNPCDetailAck(message, out total);
        if (errCode == 0)
        {
            // Only the reply whose total equals missionCount - 1 finishes loading. Earlier replies
            // just feed RiftManager.
            if (total == Singleton<RiftManager>.instance.missionCount - 1)
            {
                MoveToCurrentChapter(_riftData.firstRequest);
                _riftData.firstRequest = false;
                HideSceneLoad.ShowScene = true;
                EndWaiting();
                // A changed role level is stored locally, and the popup is pointed at the
                // system-open panel and opened.
                if (Singleton<RiftManager>.instance.roleLevel != DataShortcut.GetMyDatail().M_Level)
                {
                    DataShortcut.GetMyDatail().SetLevel((ushort)Singleton<RiftManager>.instance.roleLevel);
                    if (_popupDialog != null)
                    {
                        _popupDialog.resource.resourcePath = "SystemOpen/PanelSystemOpen";
                        _popupDialog.OnClick();
                    }
                }
            }
        }
        else
        {
            ShowDataErrorDialog(errCode);
        }
    }

    private void OnTuiTuResetAck(Message message)
    {
        int errCode = Singleton<RiftManager>.instance.OnTuiTuResetAck(message);
        // Only code 2 is routed to the error handling; any other code is ignored here.
        if (errCode == 2)
        {
            ShowDataErrorDialog(errCode);
        }
    }

    private void ShowDataErrorDialog(int errorCode)
    {
        // While resetTimes is not negative, an error triggers a reset request and uses up one
        // count. Starting from 1, the first two errors send requests and the third shows the
        // dialog that leads back.
        if(_riftData.resetTimes < 0)
        {
            Singleton<LogManager>.instance.DebugLogError("Rift Error Code :" + errorCode);
            HideSceneLoad.ShowScene = true;
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.RIFT_ERR_00], NoticeDlgState.STATE_OK_ONLY, DataErrorResult);
            EndWaiting();
        }
        else
        {
            Singleton<RiftManager>.instance.OnTuiTuResetReq(0);
            _riftData.resetTimes--;
        }
    }

    private void DataErrorResult()
    {
        OnBackClick();
    }

    private void OnTuiTuGetChestAck(Message message)
    {
        int errCode = Singleton<RiftManager>.instance.OnTuiTuEndAck(message);
        if (errCode == 0)
        {
            UISpriteAnimation chestOpen = currentChapter.GetComponentInChildren<UISpriteAnimation>();
            if (chestOpen == null)
            {
                ChestOpened();
            }
            else
            {
                // Once the animation finishes, the coroutine runs ChestOpened. Without an
                // animation it runs at once.
                chestOpen.isEnabled = true;
                StartCoroutine(ChestOpenFinish(chestOpen));
            }
        }
        EndWaiting();
    }

    private IEnumerator ChestOpenFinish(UISpriteAnimation chestOpen)
    {
        // Polls every frame until the animation stops playing.
        while (chestOpen.isPlaying)
        {
            yield return 1;
        }
        ChestOpened();
    }

    private void ChestOpened()
    {
        currentSign.SetActive(false);
        currentChapter.collider.enabled = false;
        // The index is advanced before the chest dialog opens and before the scroll, so
        // MoveToCurrentChapter targets the next chapter.
        Singleton<RiftManager>.instance.chapterIndex++;
        SwitchStaticDialog(StaticItemFlag.Chest, true);
        MoveToCurrentChapter();
    }

    private void OnTuiTuStartAck(Message message)
    {
        int errCode = Singleton<RiftManager>.instance.OnTuiTuStartAck(message);
        if (errCode == 0)
        {
            // The socket flag is set before the scene switch, and only when the global rift
            // setting allows it.
            if (Singleton<GlobalManager>.instance.IsRiftStillEnable)
            {
                Singleton<ClientSocket>.instance.still = true;
            }
            Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRiftGame);
        }
        else
        {
            // On failure only the overlay is hidden; the screen stays as it is.
            EndWaiting();
        }
    }

    private void CloseNewPicture()
    {
        OnHelpClose();
    }
    #endregion
}
