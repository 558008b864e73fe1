/*
 * Runs the prize-wheel screen. It shows the wheel type (common or gold), the prize grid built from
 * the bonus table, a progress bar toward the next wheel type, the diamond balance, exchange-item
 * counts, a free-spin countdown and an event-end countdown. The public Refresh methods read the
 * shared CasinoData and redraw; the spin buttons only raise request events. A single spin runs
 * CartoonOnePreView, the roll animation, TurnOneOver, then either the win dialog or
 * ClickOverOneCartoon. A ten spin runs StartTen, the roll animation, then a timed LocateTenLight /
 * lightCartoonOver loop over the result list, ending in the ten-result dialog. A switch to the
 * gold wheel in either flow inserts the PlayParticleStar effect, and the timed steps are chained
 * with Invoke by method name, so those names must stay as they are.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Protocol;

public class StateCasino : BaseView
{
    public GameObject tenWordTip;

    public StateCasinoTurnRoll rollOne;

    public StateCasinoTurnRoll rollTen;

    public GameObject exchangeOneObject;

    public GameObject exchangeTenObject;

    public UILabel exchangeCountLabel;

    public GameObject rollTableSkin;

    public GameObject starLight;

    public Animation starLightAnimation;

    public UISprite startLight_Sprite;

    public TweenAlpha startLight_TweenAlpha;

    public TweenRoll turnOneCost;

    public TweenRoll turnTenCost;

    public UISprite turnOneFree;

    public GameObject turnOneFreeBg;

    public GameObject turnTenCountObject;

    public GameObject[] rewardsArray;

    public UILabel[] rewardsLabelArray;

    public GameObject[] rewardLightsArray;

    /// <summary>
    /// Prize grid cells. rollTableIcon, rollTableGridBg, rewardsLabelArray, rewardLightsArray,
    /// Rank2LightArray, Rank3LightArray, winnerGridTweenArray, winnerGridButtonTween and
    /// dropIconTween are all indexed by the same grid number, so each must be at least as long as
    /// rollTableIcon.
    /// </summary>
    public ResourceLoad[] rollTableIcon;

    public UISprite[] rollTableGridBg;

    public GameObject lightObject;

    public GameObject[] Rank2LightArray;

    public GameObject[] Rank3LightArray;

    public TweenPosition[] winnerGridTweenArray;

    public UIButtonTween[] winnerGridButtonTween;

    public TweenScale[] dropIconTween;

    public UIButtonTween turnLight;

    public TweenPosition blinkTween;

    public GameObject particleStar;

    /// <summary>
    /// Position in the bonus model's itemDiffrentBetween list during the item-drop sequence. It is
    /// reset to 0 only when that sequence finishes.
    /// </summary>
    public int dropIconIndex;

    public UITexture bgRight;

    public UITexture bgLeft;

    public UITexture bgRight_Gold;

    public UITexture bgLeft_Gold;

    public UISprite frontCircle;

    public UISprite backCircle;

    public UISprite rectBgRight;

    public UISprite rectBgLeft;

    public UISprite centerStar;

    public UISprite bg2;

    public BoxCollider rankDetailBtn;

    public BoxCollider imageButtonOne;

    public BoxCollider imageButtonTen;

    public BoxCollider addBtn;

    public BoxCollider returnButton;

    public AnimationCurve roolTableCurve;

    public bool steeperCurves;

    private int cur_gridIndex;

    public float timeDelta;

    public float offset;

    private int tatalGrid;

    public GameObject winOneDialog;

    public GameObject winTenDialog;

    public GameObject rankDetailDialog;

    public StateCasinoWinOne winOneScript;

    public StateCasinoWinTen winTenScript;

    public UISlider sliderBar;

    public UILabel mCash;

    public UILabel barWordTip;

    public UILabel myRanking;

    public UILabel myNickName;

    public UILabel myCount;

    public UILabel remindTime;

    public UILabel activeRemideTime;

    /// <summary>
    /// Last formatted free-spin countdown, or "0" once the countdown has run out.
    /// </summary>
    public string remindTimeString;

    private int _commonTableTimes;

    private int _GoldTableTimes;

    /// <summary>
    /// Seconds left on the free-spin timer as last computed. A value of 0 or less makes
    /// FormatDiamondUpdateTime show the free-spin state.
    /// </summary>
    private int _curUI_remainTime;

    private int _curUI_activityTime;

    /// <summary>
    /// Whole-second Time.time captured when the free-spin countdown was last refreshed. The
    /// remaining time is measured from this baseline.
    /// </summary>
    private int _ini_Time;

    private int _ini_ActivityTime;

    /// <summary>
    /// Selects which result entry WaitAndPrint uses for the bar and whether the item-drop tween
    /// runs afterwards. True means the gold switch came from a single spin, false means it came
    /// from the ten-spin loop.
    /// </summary>
    private bool _isTurnOneParticle = true;

    /// <summary>
    /// Looks the object up by tag on every access, which happens every frame from LateUpdate. An
    /// object tagged "Waiting" with at least one child must exist, or the property throws.
    /// </summary>
    private GameObject PanelWaitting
    {
        get
        {
            return GameObject.FindWithTag("Waiting").transform.GetChild(0).gameObject;
        }
    }

    /// <summary>
    /// Delay in seconds between highlighting successive ten-spin results. It is also the delay
    /// before the first highlight is scheduled.
    /// </summary>
    public float lightTenGapTime = 1.0f;

    public float lightOneSpecialGapTime = 1.0f;

    /// <summary>
    /// Total length of the gold-switch effect. WaitAndPrint swaps the visuals after
    /// turnToGold_ShiftTime and hides the effect after the remainder; with the defaults that is 1.5
    /// s, then 2.5 s.
    /// </summary>
    public float particleWaitTime = 4.0f;

    public float turnToGold_ShiftTime = 1.5f;

    public int laps = 11;

    private bool isPause = true;

    public float factor = 0.5f;

    public float totalTime = 7f;

    /// <summary>
    /// Cursor into turnInfoList during the ten-spin loop. The entry at this index supplies bar
    /// progress, and the entry after it supplies the grid to light.
    /// </summary>
    private int ten_RollIndex = 1;

    /// <summary>
    /// Shared by CartoonOnePreView and LocateTenLight. Only the first bar update uses the entry's
    /// current tableType; later ones use next_tableType.
    /// </summary>
    private bool isFirstClick = true;

    /// <summary>
    /// Announces the view with itself as the argument, so listeners can hold this instance before
    /// Start runs.
    /// </summary>
    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_VIEW_OPEN, new object[1] { (object)this });
    }

    private void Start()
    {
        // Cached once. SetRightBar divides by these, so the bar total does not follow later
        // changes in GlobalManager.
        _commonTableTimes = Singleton<GlobalManager>.instance.commonTableTimes;
        _GoldTableTimes = Singleton<GlobalManager>.instance.goldTableTimes;


        turnOneCost.changeTo = Singleton<GlobalManager>.instance.casinoZhuanpanPrice;
        turnTenCost.changeTo = Singleton<GlobalManager>.instance.casinoZhuanpanConprice;

        // Animation-end hooks that continue the single and ten spin flows. OnDestroy removes the
        // same four handlers.
        rollOne.turnCartoonOver += TurnOneOver;
        rollTen.turnCartoonOver += CartoonTenOver;

        winOneScript.ClickWinOneCartoon += ClickOverOneCartoon;
        winTenScript.ClickTenCartoonOver += ClickCartoonTenHandle;

    }

    /// <summary>
    /// Raises the close event before unsubscribing, while the instance is still intact for
    /// listeners.
    /// </summary>
    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_VIEW_CLOSE, new object[1] { (object)this });

        rollOne.turnCartoonOver -= TurnOneOver;
        rollTen.turnCartoonOver -= CartoonTenOver;

        winOneScript.ClickWinOneCartoon -= ClickOverOneCartoon;
        winTenScript.ClickTenCartoonOver -= ClickCartoonTenHandle;

    }

    void LateUpdate()
    {
        Singleton<ClientSocket>.instance.SwitchWaiting(PanelWaitting);
    }

    public void RefreshHideScene(params object[] objs)
    {
        HideSceneLoad.ShowScene = true;
    }

    /// <summary>
    /// Builds the screen from entry 0 of the result list: wheel look, grid, progress bar, balance
    /// and exchange counts. The list must hold at least one entry.
    /// </summary>
    public void RefreshEnterPanel(params object[] objs)
    {
        CasinoData.TrunTableInfo m_curTurnTableInfo = GetCasinoData().turnInfoList[0];
        RefreshTurnTableType(m_curTurnTableInfo.tableType);
        SetAllRoolTableIcon(m_curTurnTableInfo.tableType);
        SetRightBar(m_curTurnTableInfo.spendsTimes, m_curTurnTableInfo.tableType);
        RefreshCash(DataShortcut.GetMyDatail().M_DiamondCash);
        RefreshExchangeItemCount();
    }

    public void RefreshMyRankSelf(params object[] objs)
    {
        SetMyRankInfo(GetCasinoData().rank_self_ranking, GetCasinoData().rank_self_nickName, GetCasinoData().rank_self_cost);
    }

    /// <summary>
    /// Updates the bar, balance and buttons ahead of the roll, then starts the roll. TurnOneOver
    /// continues the flow when the roll animation ends.
    /// </summary>
    public void RefreshTurnOne(params object[] objs)
    {
        CartoonOnePreView();
        rollOne.StartOnce();
    }

    /// <summary>
    /// Disables the buttons before the roll starts; CartoonTenOver continues the flow when the roll
    /// animation ends.
    /// </summary>
    public void RefreshTurnTen(params object[] objs)
    {
        StartTen();
        rollTen.StartOnce();
    }

    public void RefreshCash(int m)
    {
        mCash.text = m.ToString();
    }

    /// <summary>
    /// Only a positive updateTime switches the single-spin button to its cooldown look. In every
    /// case the baseline is captured and a new countdown coroutine is started; each call adds one
    /// more running loop.
    /// </summary>
    public void RefreshTurnTableTime(params object[] objs)
    {
        _curUI_remainTime = GetCasinoData().updateTime;
        if (_curUI_remainTime > 0)
        {
            if (!remindTime.gameObject.activeSelf)
            {
                remindTime.gameObject.SetActive(true);
            }

            if (turnOneFree.gameObject.activeSelf)
            {
                turnOneFree.transform.gameObject.SetActive(false);
            }

            if (!turnOneFreeBg.gameObject.activeSelf)
            {
                turnOneFreeBg.transform.gameObject.SetActive(true);
            }

            // With at least one exchange item, the exchange badge replaces the diamond price
            // during the cooldown.
            if (SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData().exchangeItemCount >= 1)
            {
                exchangeOneObject.SetActive(true);
                turnOneCost.transform.gameObject.SetActive(false);
            }
            else
            {
                if (!turnOneCost.gameObject.activeSelf)
                {
                    turnOneCost.transform.gameObject.SetActive(true);
                }
            }
        }
        _ini_Time = Mathf.CeilToInt(Time.time);

        StartCoroutine(FormatDiamondUpdateTime());
    }

    /// <summary>
    /// Switches between the two wheel skins by fading one pair of background textures in and the
    /// other out and renaming the sprites. Any other table type leaves the skin unchanged.
    /// </summary>
    private void RefreshTurnTableType(CasinoData.TurnTableType type)
    {
        if (type == CasinoData.TurnTableType.Common)
        {
            bgRight.alpha = 1f;
            bgLeft.alpha = 1f;
            bgRight_Gold.alpha = 0f;
            bgLeft_Gold.alpha = 0f;
            frontCircle.spriteName = "qianjing";
            backCircle.spriteName = "houjing";
            rectBgRight.spriteName = "jdtdiban";
            rectBgLeft.spriteName = "jdtdiban";
            bg2.spriteName = "bg2";
        }
        else if (type == CasinoData.TurnTableType.Gold)
        {
            bgRight.alpha = 0f;
            bgLeft.alpha = 0f;
            bgRight_Gold.alpha = 1f;
            bgLeft_Gold.alpha = 1f;
            frontCircle.spriteName = "qianjing_Gold";
            backCircle.spriteName = "houjing_Gold";
            rectBgRight.spriteName = "jdtdiban_Gold";
            rectBgLeft.spriteName = "jdtdiban_Gold";
            bg2.spriteName = "bg2_Gold";
        }
    }

    /// <summary>
    /// Toggles every clickable collider together. It is turned off at the start of a spin and back
    /// on when a flow ends (BeginLightTen, ClickCartoonTenHandle, itemDropHabdle).
    /// </summary>
    private void SetButtonColliderState(bool state)
    {
        rankDetailBtn.enabled = state;
        imageButtonOne.enabled = state;
        imageButtonTen.enabled = state;
        addBtn.enabled = state;
        returnButton.enabled = state;
    }





    /// <summary>
    /// Returns the localized progress text filled with the current and total counts. Any table type
    /// other than Common or Gold yields an empty string.
    /// </summary>
    private string RefreshTableTip(CasinoData.TurnTableType curTableType,int curTimes,int totalTimes)
    {
        string content = string.Empty;

        if (curTableType == CasinoData.TurnTableType.Common)
        {
            content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_NORMAL], curTimes, totalTimes);
        }
        else if (curTableType == CasinoData.TurnTableType.Gold)
        {
            content = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_GOLD], curTimes, totalTimes);
        }
        return content;
    }

    /// <summary>
    /// The dialog has only an OK button, and it returns to the previous main scene.
    /// </summary>
    public void ShowOutDialog(params object[] objs)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
            UserMgr.getInstance.languageReader[LanguageKey.CASINO_ENDNOTICE], NoticeDlgState.STATE_OK_ONLY,
                                                                                        OnClickBackStateCommunityHall, false);
    }

    private CasinoData GetCasinoData()
    {
        return SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
    }

    public void RefreshActiveRemindTime(params object[] objs)
    {
        _curUI_activityTime = GetCasinoData().activeRemindTime;
        _ini_ActivityTime = Mathf.CeilToInt(Time.time);
        StartCoroutine(FormatActivityTime());
    }

    /// <summary>
    /// The outcome depends on visibility set earlier, not only on the count. With at least one
    /// item, the single-spin exchange badge appears only if the diamond price was hidden at the
    /// time of the call. A count of 9 or more swaps the ten-spin price for the exchange badge. With
    /// no items, the single spin shows the price while the cooldown label is visible and the free
    /// sprite otherwise.
    /// </summary>
    public void RefreshExchangeItemCount()
    {
        exchangeCountLabel.text = GetCasinoData().exchangeItemCount.ToString();
        if (GetCasinoData().exchangeItemCount >= 1)
        {
            if (turnOneCost.gameObject.activeSelf)
            {
                exchangeOneObject.SetActive(false);
                turnOneCost.gameObject.SetActive(false);
            }
            else
            {
                exchangeOneObject.SetActive(true);
                turnOneCost.gameObject.SetActive(false);
            }

            if (GetCasinoData().exchangeItemCount >= 9)
            {
                exchangeTenObject.SetActive(true);
                turnTenCountObject.SetActive(false);
            }
            else
            {
                exchangeTenObject.SetActive(false);
                turnTenCountObject.SetActive(true);
            }
        }
        else
        {
            exchangeOneObject.SetActive(false);
            exchangeTenObject.SetActive(false);
            turnTenCountObject.SetActive(true);

            if (remindTime.gameObject.activeSelf)
            {
                turnOneCost.gameObject.SetActive(true);
                turnOneFree.gameObject.SetActive(false);
            }
            else
            {
                turnOneFree.gameObject.SetActive(true);
                turnOneCost.gameObject.SetActive(false);
            }
        }
    }

    public void OnClickRankDetail()
    {
        rankDetailDialog.SetActive(true);
    }

    public void OnClickOnceTable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_REQUEST_TURN_ONE, new object[0]);
    }

    public void OnClickTenTable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_REQUEST_TURN_TEN, new object[0]);
    }

    public void OnAddGoldClick()
    {

    }

    /// <summary>
    /// Event-end countdown, using the same arithmetic as the free-spin timer but its own baseline. Once it
    /// reaches zero, the end notice is raised once and the loop ends.
    /// </summary>
    private IEnumerator FormatActivityTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            if (_curUI_activityTime > 0)
            {
                int currentTime = Mathf.CeilToInt(Time.time);
                _curUI_activityTime = GetCasinoData().activeRemindTime - currentTime + _ini_ActivityTime;

                // Example: 3725 seconds gives hour 1, minute 62 % 60 = 2, second 5, shown as
                // "01:02:05". More than 99 hours simply prints more hour digits.
                int hour = _curUI_activityTime / 3600;
                int minute = _curUI_activityTime / 60 % 60;
                int second = _curUI_activityTime % 60;

                string minuteTxt = string.Empty;
                string secondTxt = string.Empty;
                string hourTxt = string.Empty;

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
                activeRemideTime.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_ENDWARNING], activeTime);
            }
            else
            {
                activeRemideTime.text = "00:00:00";
                // Shown once: its OK leaves the wheel.
                ShowOutDialog();
                yield break;
            }
        }
    }

    /// <summary>
    /// Polls every 0.3 s and never exits on its own. After reaching zero it keeps reapplying the
    /// free-spin look until the coroutine is stopped; only RefreshTurnTableTime sets a new positive
    /// value.
    /// </summary>
    private IEnumerator FormatDiamondUpdateTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);
            if (_curUI_remainTime > 0)
            {
                int currentTime = Mathf.CeilToInt(Time.time);
                // _ini_Time is captured in RefreshTurnTableTime, so this countdown is measured from
                // that moment.
                _curUI_remainTime = GetCasinoData().updateTime - currentTime + _ini_Time;

                // Example: updateTime 125 with a baseline of 11 and Time.time 40.5 gives 125 - 41
                // + 11 = 95, shown as "00:01:35".
                int hour = _curUI_remainTime / 3600;
                int minute = _curUI_remainTime / 60 % 60;
                int second = _curUI_remainTime % 60;

                string minuteTxt = string.Empty;
                string secondTxt = string.Empty;
                string hourTxt = string.Empty;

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

                remindTimeString = hourTxt + ":" + minuteTxt + ":" + secondTxt;
                remindTime.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_FREECD], remindTimeString);
            }
            else
            {
                remindTimeString = "0";
                remindTime.gameObject.SetActive(false);
                turnOneFree.transform.gameObject.SetActive(true);
                turnOneFreeBg.SetActive(false);
                turnOneCost.transform.gameObject.SetActive(false);
                exchangeOneObject.transform.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Pulls the wheel skin forward to z -16 while drop icons animate and back to 0 afterwards.
    /// </summary>
    private void setRollTableZ(bool isUp)
    {
        if (isUp)
        {
            rollTableSkin.transform.localPosition = new Vector3(rollTableSkin.transform.localPosition.x, rollTableSkin.transform.localPosition.y, -16f);
        }
        else
        {
            rollTableSkin.transform.localPosition = new Vector3(rollTableSkin.transform.localPosition.x, rollTableSkin.transform.localPosition.y, 0f);
        }
    }

    /// <summary>
    /// Applies the alpha to every grid listed in itemDiffrentBetween, not just the one at
    /// dropIconIndex. The int is cast directly, so only 0 and 1 give fully hidden or fully opaque
    /// icons.
    /// </summary>
    public void SetRollTableDiffIconAlpha(int alpha)
    {
        int gridIndex = Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween[dropIconIndex];

        foreach (int index in Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween)
        {
            rollTableIcon[index].GetComponentInChildren<UISprite>().alpha = (float)alpha;
        }
    }

    /// <summary>
    /// Common rows come first in the bonus model's key order and gold rows follow. Gold grid i
    /// therefore reads keys[i + rollTableIcon.Length]; with 12 icons, gold grid 0 uses keys[12].
    /// The key list must hold at least twice as many entries as there are icons.
    /// </summary>
    public void SetAllRoolTableIcon(CasinoData.TurnTableType tableType)
    {
        if (tableType == CasinoData.TurnTableType.Common)
        {
            for (int i = 0; i < rollTableIcon.Length; i++)
            {
                StateCasinoBonusCSV casinoBonusCSV = Singleton<StateCasinoBonusCSVModel>.instance[Singleton<StateCasinoBonusCSVModel>.instance.keys[i]];
                rollTableIcon[i].resourceName = casinoBonusCSV.myItemCode.ToString();
                rollTableGridBg[i].spriteName = casinoBonusCSV.rank.ToString();

                UILabel rewardLabel = rewardsLabelArray[i];
                string name = Singleton<ItemInformationManager>.instance[casinoBonusCSV.myItemCode].itemName;

                // Label rule: a shop-linked prize with no purchase-count limit (timesLimit -1)
                // shows the unlimited-duration text when productDaysLimit is -1, otherwise the day
                // count plus a suffix. Every other prize shows "*" and its quantity, such as "*5".
                if (casinoBonusCSV.productID != -1)
                {
                    ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance[casinoBonusCSV.productID];
                    if (shopInformation.timesLimit == -1)
                    {
                        if (casinoBonusCSV.productDaysLimit == -1)
                        {
                            rewardLabel.text = UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
                        }
                        else
                        {
                            rewardLabel.text = casinoBonusCSV.productDaysLimit + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
                        }
                    }
                    else
                    {
                        rewardLabel.text = "*" + casinoBonusCSV.number.ToString();
                    }
                }
                else
                {
                    rewardLabel.text = "*" + casinoBonusCSV.number.ToString();
                }
            }
        }
        else if (tableType == CasinoData.TurnTableType.Gold)
        {
            for (int i = 0; i < rollTableIcon.Length; i++)
            {
                StateCasinoBonusCSV casinoBonusCSV = Singleton<StateCasinoBonusCSVModel>.instance[Singleton<StateCasinoBonusCSVModel>.instance.keys[i + rollTableIcon.Length]];
                rollTableIcon[i].resourceName = casinoBonusCSV.myItemCode.ToString();
                rollTableGridBg[i].spriteName = casinoBonusCSV.rank.ToString();

                UILabel rewardLabel = rewardsLabelArray[i];
                string name = Singleton<ItemInformationManager>.instance[casinoBonusCSV.myItemCode].itemName;

                if (casinoBonusCSV.productID != -1)
                {
                    ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance[casinoBonusCSV.productID];
                    if (shopInformation.timesLimit == -1)
                    {
                        if (casinoBonusCSV.productDaysLimit == -1)
                        {
                            rewardLabel.text = UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP5];
                        }
                        else
                        {
                            rewardLabel.text = casinoBonusCSV.productDaysLimit + UserMgr.getInstance.languageReader[LanguageKey.NIU_DAN_LOGIC_REQUEST_AGAIN_CALL_BACK_TIP6];
                        }
                    }
                    else
                    {
                        rewardLabel.text = "*" + casinoBonusCSV.number.ToString();
                    }
                }
                else
                {
                    rewardLabel.text = "*" + casinoBonusCSV.number.ToString();
                }
            }
        }
    }

    public void SetOneRollTableIcon(int iconIndex, string iconName)
    {
        rollTableIcon[iconIndex].resourceName = iconName;
    }

    /// <summary>
    /// Restarts the gold-switch effect from full alpha and a fixed scale. WaitAndPrint then decides
    /// what follows, based on _isTurnOneParticle and isTurnOneAck.
    /// </summary>
    private void PlayParticleStar()
    {
        particleStar.SetActive(true);
        starLight.SetActive(true);
        starLight.transform.localScale = new Vector3(448, 436, 1);
        startLight_Sprite.alpha = 1f;

        startLight_TweenAlpha.Reset();
        startLight_TweenAlpha.Play(true);
        starLightAnimation.Play();

        StartCoroutine(WaitAndPrint(particleWaitTime));
    }

    /// <summary>
    /// Two-phase wait. Partway through, it redraws the bar from the entry that triggered the switch
    /// and applies the gold skin and grid; after the rest of particleWaitTime it hides the effect.
    /// The waitTime argument is not read; the field is used directly.
    /// </summary>
    private IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(turnToGold_ShiftTime);
        CasinoData casinoData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
        if (_isTurnOneParticle)
        {
            SetRightBar(casinoData.turnInfoList[0].spendsTimes, casinoData.turnInfoList[0].next_tableType);
        }
        else
        {
            SetRightBar(casinoData.turnInfoList[ten_RollIndex].spendsTimes, casinoData.turnInfoList[ten_RollIndex].next_tableType);
        }
        RefreshTurnTableType(CasinoData.TurnTableType.Gold);
        SetAllRoolTableIcon(CasinoData.TurnTableType.Gold);
        yield return new WaitForSeconds(particleWaitTime - turnToGold_ShiftTime);
        particleStar.SetActive(false);
        starLight.SetActive(false);
        starLightAnimation.Stop();

        // Resumes the ten-spin highlight loop after the effect, in the same way BeginLightTen
        // would.
        if (!casinoData.isTurnOneAck)
        {
            Invoke("LocateTenLight", lightTenGapTime);
        }

        // Only the single-spin path goes on to the item-drop animation, which re-enables the
        // buttons when it finishes.
        if (_isTurnOneParticle)
        {
            StartItemDropTween();
        }
    }


    /// <summary>
    /// Example: 3 of 10 gives a fill of 0.3. A total of 0, from a table type that is neither Common
    /// nor Gold, is a float division and does not throw. The text always uses entry 0's
    /// next_tableType, whatever type chose the total.
    /// </summary>
    public void SetRightBarInfo(int hasTimes,int totalTimes)
    {
        sliderBar.sliderValue = (float)hasTimes / (float)totalTimes;
        barWordTip.text = RefreshTableTip(GetCasinoData().turnInfoList[0].next_tableType, hasTimes, totalTimes);
    }

    public void SetRightBar(int hasTimes, CasinoData.TurnTableType turnTableType)
    {
        int totalTimes = 0;
        if (turnTableType == CasinoData.TurnTableType.Common)
        {
            totalTimes = _commonTableTimes;
        }
        else if(turnTableType == CasinoData.TurnTableType.Gold)
        {
            totalTimes = _GoldTableTimes;
        }
        SetRightBarInfo(hasTimes, totalTimes);
    }

    public void OnClickBackStateCommunityHall()
    {
        Singleton<SwitchSceneManager>.instance.BackToLastMainScene();
    }


    /// <summary>
    /// Shows the bar one step ahead, as spendsTimes + 1, before the roll plays. Example:
    /// spendsTimes 2 on the first click of a common wheel shows 3 of the common total. After the
    /// first call, next_tableType picks the total.
    /// </summary>
    private void CartoonOnePreView()
    {
        CasinoData casinoData = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetCasinoData();
        CasinoData.TrunTableInfo curTurnTableInfo = casinoData.turnInfoList[0];

        if (curTurnTableInfo.spendsTimes == 0 || curTurnTableInfo.spendsTimes == 1 || curTurnTableInfo.spendsTimes == 2)
        {
            if (isFirstClick)
            {
                SetRightBar(curTurnTableInfo.spendsTimes + 1, curTurnTableInfo.tableType);
            }
            else
            {
                SetRightBar(curTurnTableInfo.spendsTimes + 1, curTurnTableInfo.next_tableType);
            }
        }
        else
        {
            SetRightBar(curTurnTableInfo.spendsTimes + 1, curTurnTableInfo.next_tableType);
        }
        isFirstClick = false;
        RefreshCash(GetCasinoData().cur_Diamond_num);

        RefreshExchangeItemCount();
        SetButtonColliderState(false);
    }

    /// <summary>
    /// Reads the single-spin result from entry 1, so the list needs at least two entries. Rank 1 or
    /// lower plays the blink tween. Ranks 2 and 3 light their grid, and any rank above 1 schedules
    /// TurnOneRankLightOver by name after lightOneSpecialGapTime.
    /// </summary>
    private void TurnOneOver()
    {
        CasinoData.TrunTableInfo curTurnTableInfo = GetCasinoData().turnInfoList[1];
        int curItemCode = curTurnTableInfo.itemCode;
        int curIndex = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(curTurnTableInfo.winnerGrid, curTurnTableInfo.tableType);
        int cur_winnerGrid = GetCasinoData().turnInfoList[1].winnerGrid;

        turnLight.resetOnPlay = true;
        turnLight.Play(true);

        if (curIndex <= 1)
        {
            blinkTween.Reset();
            blinkTween.Play(true);
        }
        else
        {
            if (curIndex == 2)
            {
                Rank2LightArray[cur_winnerGrid].gameObject.SetActive(true);
            }
            else if (curIndex == 3)
            {
                Rank3LightArray[cur_winnerGrid].gameObject.SetActive(true);
            }

            Invoke("TurnOneRankLightOver", lightOneSpecialGapTime);
        }
    }

    /// <summary>
    /// Recomputes the rank from entry 1 to turn off the light that TurnOneOver switched on, then
    /// continues the single-spin flow.
    /// </summary>
    private void TurnOneRankLightOver()
    {
        CasinoData.TrunTableInfo curTurnTableInfo = GetCasinoData().turnInfoList[1];
        int curItemCode = curTurnTableInfo.itemCode;
        int curIndex = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(curTurnTableInfo.winnerGrid, curTurnTableInfo.tableType);
        int cur_winnerGrid = GetCasinoData().turnInfoList[1].winnerGrid;

        if (curIndex == 2)
        {
            Rank2LightArray[cur_winnerGrid].gameObject.SetActive(false);
        }
        else if (curIndex == 3)
        {
            Rank3LightArray[cur_winnerGrid].gameObject.SetActive(false);
        }

        OneCartoonBlinkOver();
    }


    public void OneCartoonLightOver()
    {
        Singleton<LogManager>.instance.DebugLog("OneCartoonLightOver");
    }

    /// <summary>
    /// When isTurnOneAck is true the win dialog opens, and its click event calls
    /// ClickOverOneCartoon later. Otherwise the flow continues at once.
    /// </summary>
    public void OneCartoonBlinkOver()
    {
        if (GetCasinoData().isTurnOneAck)
        {
            winOneDialog.SetActive(true);
        }
        else
        {
            ClickOverOneCartoon();
        }
    }

    /// <summary>
    /// Applies any wheel-type change from entry 0. A change to gold goes through the particle
    /// effect; a change to common redraws directly. The server-data request is raised immediately,
    /// without waiting for these animations.
    /// </summary>
    public void ClickOverOneCartoon()
    {
        CasinoData.TrunTableInfo curTurnTableInfo = GetCasinoData().turnInfoList[0];

        #region -------------Recover the Sequence of Item by switch Value
        if (curTurnTableInfo.tableType != curTurnTableInfo.next_tableType)
        {
            if (curTurnTableInfo.next_tableType == CasinoData.TurnTableType.Gold)
            {
                _isTurnOneParticle = true;
                PlayParticleStar();
            }
            else
            {
                RefreshTurnTableType(curTurnTableInfo.next_tableType);
                SetAllRoolTableIcon(curTurnTableInfo.next_tableType);
                SetRightBar(curTurnTableInfo.spendsTimes, curTurnTableInfo.next_tableType);

                BeginLightTen();
            }
        }
        else
        {
            BeginLightTen();
        }
        #endregion

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_REQUEST_SERVERDATA, new object[0]);
    }

    /// <summary>
    /// Sets the cursor to the first entry before the roll so that later reads start from the
    /// pre-spin state.
    /// </summary>
    private void StartTen()
    {
        ten_RollIndex = 0;
        SetButtonColliderState(false);
        RefreshCash(GetCasinoData().cur_Diamond_num);

        RefreshExchangeItemCount();
    }

    /// <summary>
    /// Turns the roll light off, shows the skip hint and listens for a screen tap before starting
    /// the highlight loop at entry 0.
    /// </summary>
    private void CartoonTenOver()
    {
        ten_RollIndex = 0;
        turnLight.gameObject.SetActive(false);
        tenWordTip.SetActive(true);
        UICamera.meetScreen += MyClickTenCartoonHandle;
        LocateTenLight();
    }

    /// <summary>
    /// Skips the rest of the ten-spin animation. It cancels both pending Invokes, clears rank
    /// lights and effects, and jumps the cursor to the end. StopAllCoroutines also ends the
    /// countdown coroutines and any running WaitAndPrint on this component.
    /// </summary>
    private void MyClickTenCartoonHandle()
    {
        CancelInvoke("LocateTenLight");
        CancelInvoke("lightCartoonOver");

        foreach (GameObject rankLight in Rank2LightArray) rankLight.SetActive(false);
        foreach (GameObject rankLight in Rank3LightArray) rankLight.SetActive(false);

        particleStar.SetActive(false);
        starLight.SetActive(false);

        StopAllCoroutines();

        ten_RollIndex = GetCasinoData().turnInfoList.Count - 2;

        turnTenLightOver();
    }

    /// <summary>
    /// With isTurnOneAck false, the ten-result highlight loop is scheduled after lightTenGapTime.
    /// Otherwise the single-spin flow ends here and the buttons are re-enabled.
    /// </summary>
    private void BeginLightTen()
    {
        if (!GetCasinoData().isTurnOneAck)
        {
            Invoke("LocateTenLight", lightTenGapTime);
        }
        else
        {
            SetButtonColliderState(true);
        }
    }

    /// <summary>
    /// One step of the ten-spin loop. It draws the bar from the entry at the cursor, advances the
    /// cursor, lights that next entry's winning grid and plays its tween, then schedules
    /// lightCartoonOver. Example: with 11 entries, grids from entries 1 to 10 are lit in turn.
    /// </summary>
    private void LocateTenLight()
    {
        CasinoData.TrunTableInfo curTurnTableInfo = GetCasinoData().turnInfoList[ten_RollIndex];

        if (curTurnTableInfo.spendsTimes == 0 || curTurnTableInfo.spendsTimes == 1 || curTurnTableInfo.spendsTimes == 2)
        {
            if (isFirstClick)
            {
                SetRightBar(curTurnTableInfo.spendsTimes + 1, curTurnTableInfo.tableType);
            }
            else
            {
                SetRightBar(curTurnTableInfo.spendsTimes + 1, curTurnTableInfo.next_tableType);
            }
        }
        else
        {
            SetRightBar(curTurnTableInfo.spendsTimes + 1, curTurnTableInfo.next_tableType);
        }
        isFirstClick = false;
        ten_RollIndex++;
        int cur_winnerGrid = GetCasinoData().turnInfoList[ten_RollIndex].winnerGrid;

        // The rank is looked up with the previous entry's next_tableType, which is the wheel
        // currently displayed.
        int curIndex = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(cur_winnerGrid, curTurnTableInfo.next_tableType);
        GameObject resultRewardLightObject = rewardLightsArray[cur_winnerGrid].gameObject;

        if (!resultRewardLightObject.activeSelf)
        {
            resultRewardLightObject.SetActive(true);
            winnerGridButtonTween[cur_winnerGrid].resetOnPlay = true;
            winnerGridButtonTween[cur_winnerGrid].Play(true);
        }
        else
        {
            winnerGridButtonTween[cur_winnerGrid].resetOnPlay = true;
            winnerGridButtonTween[cur_winnerGrid].Play(true);
        }
        // Rank 1 plays a position tween; ranks 2 and 3 light a dedicated overlay that
        // lightCartoonOver turns off.
        if (curIndex == 1)
        {
            winnerGridTweenArray[cur_winnerGrid].Reset();
            winnerGridTweenArray[cur_winnerGrid].Play(true);
        }
        else if (curIndex == 2)
        {
            Rank2LightArray[cur_winnerGrid].gameObject.SetActive(true);
        }
        else if (curIndex == 3)
        {
            Rank3LightArray[cur_winnerGrid].gameObject.SetActive(true);
        }
        Invoke("lightCartoonOver", lightTenGapTime);
    }

    /// <summary>
    /// Finishes one ten-spin step and picks the next. If more entries remain and this one changes
    /// the wheel type, it runs the gold effect or, for common, ResetRollTableInfo. With no type
    /// change it lights the next result. At the last entry it finishes the sequence.
    /// </summary>
    public void lightCartoonOver()
    {
        CasinoData casinoData = GetCasinoData();
        CasinoData.TrunTableInfo curTurnTableInfo = casinoData.turnInfoList[ten_RollIndex];
        int cur_winnerGrid = GetCasinoData().turnInfoList[ten_RollIndex].winnerGrid;
        int curIndex = Singleton<StateCasinoBonusCSVModel>.instance.getRankFromRollIndex(cur_winnerGrid, curTurnTableInfo.tableType);

        if (curIndex == 2)
        {
            Rank2LightArray[cur_winnerGrid].gameObject.SetActive(false);
        }
        else if (curIndex == 3)
        {
            Rank3LightArray[cur_winnerGrid].gameObject.SetActive(false);
        }
        SetRightBar(curTurnTableInfo.spendsTimes, curTurnTableInfo.next_tableType);
        Singleton<LogManager>.instance.DebugLog("lightCartoonOver index:  " + ten_RollIndex);
        if (ten_RollIndex < casinoData.turnInfoList.Count - 1)
        {
            if (casinoData.turnInfoList[ten_RollIndex].tableType !=
                 casinoData.turnInfoList[ten_RollIndex].next_tableType)
            {
                // The gold path only continues through WaitAndPrint, which reschedules
                // LocateTenLight when isTurnOneAck is false.
                if (curTurnTableInfo.next_tableType == CasinoData.TurnTableType.Gold)
                {
                    _isTurnOneParticle = false;
                    PlayParticleStar();
                }
                else
                {
                    ResetRollTableInfo();
                }
            }
            else
            {
                LocateTenLight();
            }
        }
        else
        {
            turnTenLightOver();
        }
    }

    /// <summary>
    /// Redraws the wheel for the new type and clears every reward highlight, since grid positions
    /// now show different prizes, then resumes the loop.
    /// </summary>
    private void ResetRollTableInfo()
    {
        RefreshTurnTableType(GetCasinoData().turnInfoList[ten_RollIndex].next_tableType);
        SetAllRoolTableIcon(GetCasinoData().turnInfoList[ten_RollIndex].next_tableType);
        foreach (GameObject reward in rewardLightsArray)
        {
            reward.SetActive(false);
        }
        LocateTenLight();
    }


    /// <summary>
    /// Ends the ten-spin animation, whether it completed or was skipped. It removes the tap
    /// handler, clears highlights and opens the ten-result dialog; that dialog's click event leads
    /// to ClickCartoonTenHandle.
    /// </summary>
    private void turnTenLightOver()
    {
        UICamera.meetScreen -= MyClickTenCartoonHandle;
        tenWordTip.SetActive(false);
        foreach (GameObject reward in rewardLightsArray)
        {
            reward.SetActive(false);
        }
        lightObject.gameObject.SetActive(true);
        
        winTenDialog.gameObject.SetActive(true);

    }

    /// <summary>
    /// Final redraw after the ten-result dialog, from entry 0's next type, then re-enables the
    /// buttons and requests fresh server data.
    /// </summary>
    public void ClickCartoonTenHandle()
    {
        CasinoData.TrunTableInfo curTurnTableInfo = GetCasinoData().turnInfoList[0];
        RefreshTurnTableType(curTurnTableInfo.next_tableType);
        SetAllRoolTableIcon(curTurnTableInfo.next_tableType);
        SetRightBar(curTurnTableInfo.spendsTimes, curTurnTableInfo.next_tableType);
        SetButtonColliderState(true);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.CASINO_REQUEST_SERVERDATA, new object[0]);
    }

    #region --------------Item Drop after TurnOverAnimation 

    /// <summary>
    /// Starts the drop tween for the grid at dropIconIndex. It nudges that icon 1 unit toward the
    /// camera so it draws above its neighbours.
    /// </summary>
    private void StartItemDropTween()
    {
        setRollTableZ(true);
        int gridIndex = Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween[dropIconIndex];
        TweenScale cur_Tween = dropIconTween[gridIndex];
        cur_Tween.transform.localPosition = new Vector3(cur_Tween.transform.localPosition.x, cur_Tween.transform.localPosition.y, cur_Tween.transform.localPosition.z - 1f);
        cur_Tween.Reset();
        cur_Tween.Play(true);
    }

    /// <summary>
    /// Must be called once per StartItemDropTween. It undoes the z nudge for the current grid
    /// before advancing. When the list is used up, it lowers the wheel, re-enables the buttons and
    /// resets the index for the next run.
    /// </summary>
    public void itemDropHabdle()
    {
        int gridIndex = Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween[dropIconIndex];
        TweenScale cur_Tween = dropIconTween[gridIndex];
        cur_Tween.transform.localPosition = new Vector3(cur_Tween.transform.localPosition.x, cur_Tween.transform.localPosition.y, cur_Tween.transform.localPosition.z + 1f);
        dropIconIndex++;
        if (dropIconIndex < Singleton<StateCasinoBonusCSVModel>.instance.itemDiffrentBetween.Count)
        {
            StartItemDropTween();
        }
        else
        {
            setRollTableZ(false);
            SetButtonColliderState(true);
            dropIconIndex = 0;
            Singleton<LogManager>.instance.DebugLog("ItemDropTween over !!!!!!");
        }
    }

    #endregion

    public void SetMyRankInfo(int myRankingValue, string myNickNameValue, int myCountValue)
    {
        // Rankings of 50 or below, including 0 or negative values, are shown as a number; anything
        // higher shows the unranked text.
        if (myRankingValue <= 50)
        {
            myRanking.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_MYRANK], myRankingValue);
        }
        else
        {
            myRanking.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.CASINO_ZHUANGPAN_NORANK]);
        }
        myNickName.text = myNickNameValue.ToString();
        myCount.text = myCountValue.ToString();
    }
}
