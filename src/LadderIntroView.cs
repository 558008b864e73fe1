/*
 * Ladder intro screen. Awake and OnDestroy raise the open and close events, the Click methods only
 * raise click events, and the Set methods write labels, sprites and active states. SetBeginTimeTip
 * starts a coroutine that runs every 0.3 seconds. Each run recomputes the seconds left as
 * M_CurSeasonInfo.GetLeftStartTime() minus whole seconds elapsed since the call, and shows them as
 * hh:mm:ss inside a start or end text. On reaching zero it raises LADDER_INTRO_COUNTDOWN_ZERO once
 * and stops. SetBackground and the season-button setters decide which objects are visible.
 */
using UnityEngine;
using System.Collections;

public class LadderIntroView : BaseView 
{
    public GameObject m_rankUI;
    public GameObject m_seasonRewardUI;
    public UILabel m_seasonTitle;
    public UILabel m_seasonTime;
    public UILabel m_endSeasonTime;
    public GameObject m_currentSeasonBtn;
    public GameObject m_nextSeasonBtn;
    public UILabel m_countDown;
    public UISprite GameStateSprite;
    public GameObject currentSeasonBtn;
    public GameObject nextSeasonBtn;

    [SerializeField]
    Animation m_RewardButtonEft;
    public UILabel beginTimeTip;

    public GameObject matchGame;
    public GameObject backGame;
    public GameObject rankBtn;
    [SerializeField]
    UILadderLevel m_LadderLevel;

    [SerializeField]
    GameObject[] m_Background;
    private int _ini_Time;
    private int _curUI_activityTime;
    private bool m_isStart;
    private Coroutine m_countdownRoutine;

    void Awake()
    {
        // Passes this view with the open event, so the handler receives the instance.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_OPEN, this);
    }

    void OnDestroy()
    {
        // Matching close event, raised as the object is destroyed.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_ClOSE, this);
    }

    public void OpenView()
    {
    }

    public void OnCloseView()
    {
    }

    /// <summary>
    /// 设置赛季标题
    /// </summary>
    /// <param name="title">Title.</param>
    public void SetSeasonTitle(string title)
    {
        m_seasonTitle.text = title;
    }

    /// <summary>
    /// 设置赛季时间
    /// </summary>
    /// <param name="startTime">Start time.</param>
    /// <param name="endTime">End time.</param>
    public void SetSeasonDuringTime(string startTime, string endTime)
    {
        m_seasonTime.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Time], startTime, endTime);
    }

    /// <summary>
    /// 重置赛季到结束的时间
    /// </summary>
    /// <param name="endDays">End days.</param>
    public void SetSeasonTime(string endDays)
    {
        // Shows the end-time label again, since HideSeasonTime may have turned it off.
        m_endSeasonTime.gameObject.SetActive(true);
        m_endSeasonTime.text = endDays;
    }

    public void HideSeasonTime()
    {
        m_endSeasonTime.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置当前勋章的图片信息
    /// </summary>
    /// <param name="level">Level.</param>
    public void SetMedalSprite(int level)
    {
        string badgeStr = LadderData.GetDanceBadgePngNameByLevel(level);
    }
    /// <summary>
    /// 设置所进入赛季的游戏模式
    /// </summary>
    public void SetGameStateSprite(LadderData.LadderState ladderState)
    {
        // States other than single and couple leave the current sprite unchanged.
        if (ladderState == LadderData.LadderState.singleGame)
        {
            GameStateSprite.spriteName = "GeRenSai";
        }
        else if (ladderState == LadderData.LadderState.coupleGame)
        {
            GameStateSprite.spriteName = "QingLvSai";
        }
    }

    /// <summary>
    /// Stores the start of the countdown; every call stops the previous countdown coroutine and
    /// starts a new one.
    /// </summary>
    public void SetBeginTimeTip(bool isStart, string tip)
    {
        m_isStart = isStart;
        beginTimeTip.text = tip;
        // Rounded up to match the rounding of Time.time in FormatActivityTime, so elapsed time is
        // counted in whole seconds.
        _ini_Time = Mathf.CeilToInt(Time.time);
        // Seeds the loop check; a value of 0 or less makes the first tick after 0.3 seconds take
        // the zero branch.
        _curUI_activityTime = DataShortcut.M_LadderData.M_CurSeasonInfo.GetLeftStartTime();
        if (m_countdownRoutine != null)
        {
            // Stopping the old coroutine keeps two loops from writing beginTimeTip and raising the
            // zero event twice.
            StopCoroutine(m_countdownRoutine);
        }
        m_countdownRoutine = StartCoroutine(FormatActivityTime());

    }
    IEnumerator FormatActivityTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            if (_curUI_activityTime > 0)
            {

                int currentTime = Mathf.CeilToInt(Time.time);
                // With 3725 seconds left and 5 seconds elapsed this is 3720, shown as 01:02:00.
                _curUI_activityTime = DataShortcut.M_LadderData.M_CurSeasonInfo.GetLeftStartTime() - currentTime + _ini_Time;
                // Hours are not capped: 360000 seconds gives 100 hours, printed with three digits.
                int hour = _curUI_activityTime / 60 / 60;
                int minute = _curUI_activityTime / 60 % 60;
                int second = _curUI_activityTime % 60;
                string minuteTxt = string.Empty;
                string secondTxt = string.Empty;
                string hourTxt = string.Empty;
                // Each part below 10 gets a leading zero.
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
                   

                string activeTime = hourTxt + ":" + minuteTxt + ":" + secondTxt;

                // The end-countdown text is used when isStart was passed true, and the
                // start-countdown text otherwise.
                if (m_isStart)
                {
                    beginTimeTip.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Active_End1], activeTime);
                }
                else
                {
                    beginTimeTip.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.Ladder_Active_Start], activeTime);
                }
               
            }
            else
            {
                // Reached on the first tick that finds the stored remaining time at 0 or below.
                beginTimeTip.text = "00:00:00";
                // Fired once: the view data it asks for starts a new countdown.
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_COUNTDOWN_ZERO);
                yield break;

            }
        }
    }

    public void ClickCreateRoom()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_CREATETRAM);
    }

    public void ClickBackBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_CLOSE);
    }

    public void ClickGetCurSeasonPrize()
    {
        // LadderIntroControl.ClickSeasonPrize decides whether this claims the prize or opens the
        // reward panel.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_SEASONPRIZE);
    }
    /// <summary>
    /// 点击查看排名按钮
    /// </summary>
    public void ClickRankList()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_Rankinglist);
    }

    public void SetCurrentSonBtnState(bool state)
    {
        currentSeasonBtn.SetActive(state);
    }

    public void SetNextSeasonBtnState(bool state)
    {
        nextSeasonBtn.SetActive(state);
    }

    public void SetBackground(string name)
    {
        // The current season's background is read from LadderData, not from name, and is kept
        // active; when it is switched on here its local z is set to 2 first. Every other
        // background is active only if its name equals name, so the next season's image can show
        // alongside the current one.
        string bgName = DataShortcut.M_LadderData.M_CurSeasonState.bg_main;
        for (int i = 0; i < m_Background.Length; i++)
        {
           
            if (bgName == m_Background[i].name)
            {
                if (!m_Background[i].activeSelf)
                {
                    Vector3 v = m_Background[i].transform.localPosition;
                    m_Background[i].transform.localPosition = new Vector3(v.x, v.y, 2);
                    m_Background[i].SetActive(true);
                }
                continue;
            }
                
            m_Background[i].SetActive(m_Background[i].name == name);
        }
    }

    public void ClickCurrentSeasonBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_CURRENT_SEASON_BTN);
    }

    public void ClickNextSeasonBtn()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.LADDER_INTRO_CLICK_NEXT_SEASON_BTN);
    }

    public void SetBtnParticle(bool state)
    {
        if (state)
        {
            m_RewardButtonEft.gameObject.SetActive(true);
        }
        else
        {
            m_RewardButtonEft.gameObject.SetActive(false);
        }
    }

    public void SetNextSeasonUI(bool sNextSeason)
    {
        // true shows the match, rank, back and level controls and the next-season button, and
        // hides the current-season button; false reverses each one.
        matchGame.SetActive(sNextSeason);
        SetNextSeasonBtnState(sNextSeason);
        rankBtn.SetActive(sNextSeason);
        backGame.SetActive(sNextSeason);
        SetCurrentSonBtnState(!sNextSeason);
        m_LadderLevel.gameObject.SetActive(sNextSeason);
    }

    public void SetRankUI(bool state)
    {
        m_rankUI.SetActive(state);
    }

    public void SetSeasonRewardUI(bool state)
    {
        m_seasonRewardUI.SetActive(state);
    }

    public void ShowLevelPad(int score, int rank)
    {
        m_LadderLevel.SetLadderLevel(score, rank);  
    }
}
