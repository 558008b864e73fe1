/*
 * Drives the ladder-match HUD: it shows the match title, the matching buttons, the two role slots
 * with their invite markers, the level pad and a countdown label. Button handlers only raise
 * GameEvent notifications. The Awake event hands this instance to listeners, which then call the
 * public setters to update the screen. Each slot index selects the matching entry in roleGroup,
 * slotTransform, m_RolePos and m_InviteCouple. SetBeginTimeTip starts a coroutine that rewrites
 * the countdown every 0.3 s until the time runs out, then shows a notice whose OK reloads the
 * ladder panel.
 */
using UnityEngine;
using System.Collections;

public class StateLadder : EventBehaviour
{
    #region 常量变量&预设和组件变量

    public GameObject m_backBtn;
    public UISprite m_gameTitleSprite;
    public GameObject m_pipeiing;
    public GameObject m_startPipei;
    public Animation m_matchGameing;

    public RoleShowRule my_roleShowRole;

    [SerializeField] private UILadderLevel m_LadderLevel;

    public Transform[] slotTransform = new Transform[2];
    [SerializeField] private GameObject m_OtherPipei;
    [SerializeField] private GameObject[] m_InviteCouple;
    [SerializeField] private Vector3[] m_RolePos;
    /// <summary>
    /// Holds one spawned role per slot, so valid slot values are 0 and 1 everywhere in this class.
    /// </summary>
    private RoleGroup[] roleGroup = new RoleGroup[2];

    public UILabel countDownTimeLabel;
    /// <summary>
    /// Whole-second Time.time captured when the countdown is set up; the coroutine subtracts the
    /// time elapsed since then from the season's remaining time.
    /// </summary>
    private int _ini_Time;
    private int _curUI_activityTime;
    /// <summary>
    /// Chooses which language template the countdown is formatted with.
    /// </summary>
    private bool m_isStart = false;

    #endregion

    #region 初始化和销毁相关管理

    private void Awake()
    {
        // Passes this instance with the open event, so listeners can call the HUD setters; it
        // fires in Awake, before this object's Start.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_HUD_OPEN, this);
    }
    private void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_HUD_CLOSE);
    }

    private void Start()
    {
    }

    #endregion

    #region 按钮响應

    private void LadderStateBack()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_STATE_BACK);
    }
    private void ClickStartMatch()
    {
        // Start and cancel share one event; the bool argument tells the listener which of the two
        // was pressed.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_START_MATCHING, true);
    }
    private void OnCancelMatchClicked()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_START_MATCHING, false);
    }
    public void ClickInviteCoupleBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_CLICK_INVITE_COUPLE);
    }
    #endregion

    #region 界面处理

    public void SetHudUI(bool isCouplesGame)
    {
        SetLadderTitle(isCouplesGame);

    }

    public void SetLadderTitle(bool isCouplesGame)
    {
        if (isCouplesGame)
        {
            m_gameTitleSprite.spriteName = "Icon_Qinglvsai";

        }
        else
        {
            m_gameTitleSprite.spriteName = "Icon_Gerensai";
        }
    }

    public void SetInviteState(int slot, bool state)
    {
        m_InviteCouple[slot].SetActive(state);
    }
    public void SetAllInviteFalse()
    {
        for (int i = 0; i < m_InviteCouple.Length; i++)
        {
            SetInviteState(i, false);
        }
    }

    /// <summary>
    /// A master sees either the start button or the m_pipeiing indicator. A non-master never sees
    /// either of those, only m_OtherPipei while showMatching is true.
    /// </summary>
    public void MatchState(bool isMaster, bool showMatching)
    {
        if (isMaster)
        {
            m_startPipei.SetActive(!showMatching);
            m_pipeiing.SetActive(showMatching);

            m_OtherPipei.SetActive(false);
        }
        else
        {
            m_startPipei.SetActive(false);
            m_pipeiing.SetActive(false);

            m_OtherPipei.SetActive(showMatching);
        }
    }

    public void ShowLevelPad(int score, int rank)
    {
        m_LadderLevel.SetLadderLevel(score, rank);
    }

    /// <summary>
    /// Sets the world position from m_RolePos, so the array needs an entry for every slot used.
    /// </summary>
    public void SetPosition(int slot)
    {
        slotTransform[slot].position = m_RolePos[slot];
    }

    #endregion

    #region 人物处理

    public void CreatePlayerInfo(int slot, RoleInfo rInfo)
    {
        // Any role already in the slot is destroyed first, so calling this twice for one slot
        // never leaves two models.
        if (roleGroup[slot] != null) Destroy(roleGroup[slot].gameObject);

        roleGroup[slot] = SingletonBehaviour<RoleFactory>.instance.CreateRoles(rInfo, null, my_roleShowRole, true);
        // Copies the slot transform's local position and rotation rather than its world values.
        roleGroup[slot].transform.localPosition = slotTransform[slot].localPosition;

        roleGroup[slot].transform.localRotation = slotTransform[slot].localRotation;

        /*人物设置为3d层*/
        roleGroup[slot].ChangeLayer("3D");

        /*邀请删除*/
        SetInviteState(slot, false);
    }

    public void DestroyPlayerBySlot(int slot)
    {
        if (roleGroup[slot] != null)
        {
            Destroy(roleGroup[slot].gameObject);
            // The invite marker reappears only when a role was actually removed; an empty slot
            // just logs an error.
            SetInviteState(slot, true);
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("需要删除的人物为空,请联系开发.slot:\t" + slot);
        }
    }

    public void SetRolePosition()
    {
        for (int i = 0; i < slotTransform.Length; i++)
        {
            slotTransform[i].position = m_RolePos[i];
        }
    }

    #endregion

    #region 离开

    public void LeaveCurState()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_LEAVE_TEAM);
    }

    #endregion

    #region 天梯赛倒计时设定

    /// <summary>
    /// Shows the tip text at once; the coroutine overwrites it with a formatted countdown after its
    /// first 0.3 s wait, unless the initial remaining time is already zero or less.
    /// </summary>
    public void SetBeginTimeTip(bool isStart, string tip)
    {
        m_isStart = isStart;
        countDownTimeLabel.text = tip;
        _ini_Time = Mathf.CeilToInt(Time.time);
        _curUI_activityTime = DataShortcut.M_LadderData.M_CurSeasonInfo.GetLeftStartTime();
        StartCoroutine(FormatActivityTime());
    }
    IEnumerator FormatActivityTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            if (_curUI_activityTime > 0)
            {
                int currentTime = Mathf.CeilToInt(Time.time);
                // Remaining time equals the season's left time minus the seconds elapsed since
                // setup. For example, 100 left with 7 seconds elapsed gives 93.
                _curUI_activityTime = DataShortcut.M_LadderData.M_CurSeasonInfo.GetLeftStartTime() - currentTime + _ini_Time;

                // For example, 3725 seconds gives hour 1, minute 62 % 60 = 2 and second 5, which
                // is shown as 01:02:05. Hours are not capped at 99.
                int hour = _curUI_activityTime / 3600;
                int minute = _curUI_activityTime / 60 % 60;
                int second = _curUI_activityTime % 60;

                string minuteTxt = string.Empty;
                string secondTxt = string.Empty;
                string hourTxt = string.Empty;

                //秒
                if (second < 10) { secondTxt = "0" + second; }
                else { secondTxt = second.ToString(); }

                //分
                if (minute < 10) { minuteTxt = "0" + minute; }
                else { minuteTxt = minute.ToString(); }

                //时
                if (hour < 10) { hourTxt = "0" + hour; }
                else { hourTxt = hour.ToString(); }

                string activeTime = hourTxt + ":" + minuteTxt + ":" + secondTxt;

                if (m_isStart)
                {
                    countDownTimeLabel.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Active_End1], activeTime);
                }
                else
                {
                    countDownTimeLabel.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Active_Start], activeTime);
                }

            }
            else
            {
                // This branch is reached on the tick after the value drops to zero or below,
                // because the check uses the value from the previous pass.
                countDownTimeLabel.text = "00:00:00";
                SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().
                    PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.Ladder_Event_End], NoticeDlgState.STATE_OK_ONLY, AcceptTimeOver);
                yield break;
            }
        }
    }
    private void AcceptTimeOver()
    {
        // Confirming the end notice reloads the ladder panel scene.
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLadderPanel);

    }

    #endregion

    #region WardrobeItem

    void OnHoWardrobeItemAck(Message msg)
    {
    }
    #endregion

}
