/*
 * Runs the baby scene: Start makes this object NormalStateManager's current state, announces
 * BABY_STATEBABY_OPEN with itself and subscribes to row selection on the stage grid, which
 * OnDestroy undoes. Clicks send requests through BabyManager. Each reply handler, named after its
 * message, hands the message to BabyManager or BabyStageManager and then updates the panels, the
 * stage grid or the labels. BabyStageManager.gk_code links a request to its reply: OnStageSelected
 * sets it, and the speed, reward and buy-times replies use it to find the stage they change.
 */
using UnityEngine;

/// <summary>
/// 宝宝场景 (State.StateBaby): the entry panel (BabyEntryView, driven by BabyEntryControl), the
/// adoption, and the expeditions (BabyStageManager). Replies reach it by name.
/// </summary>
public class StateBaby : EventBehaviour
{
    [SerializeField]
    private GameObject m_PanelAdopt;
    [SerializeField]
    private GameObject m_PanelStage;
    [SerializeField]
    private GridIntContents m_StageContents;
    [SerializeField]
    private UILabel m_LabelLeftTimes;
    [SerializeField]
    private UILabel m_LabelRecoverTime;

    /// <summary>
    /// Time.time at which the recovery countdown ends; 0 means none runs, so Update leaves the
    /// label alone.
    /// </summary>
    private float m_RecoverEnd;

    void Start()
    {
        Singleton<NormalStateManager>.instance.state = gameObject;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BABY_STATEBABY_OPEN, this);
        // Detached again in OnDestroy, so the grid's event no longer holds this handler once the
        // scene object is destroyed.
        m_StageContents.resourceGrid.ItemSelected += OnStageSelected;
        HideSceneLoad.ShowScene = true;
    }

    void OnDestroy()
    {
        m_StageContents.resourceGrid.ItemSelected -= OnStageSelected;
    }

    void Update()
    {
        if (m_RecoverEnd > 0)
        {
            // Rounds up, so a fraction of a second still counts as one: an end of 100 at time 95.8
            // leaves 4.2, shown as 5; from the end on, left is 0 or below and the label is
            // cleared.
            int left = Mathf.CeilToInt(m_RecoverEnd - Time.time);
            m_LabelRecoverTime.text = left > 0 ? left.ToString() : string.Empty;
        }
    }

    /// <summary>
    /// BabyEntryControl forwards each baby info reply: without a baby the adoption shows, with one
    /// the expeditions are asked for.
    /// </summary>
    public void OnBabyInfoAck(bool hasBaby)
    {
        m_PanelAdopt.SetActive(!hasBaby);
        m_PanelStage.SetActive(hasBaby);
        if (hasBaby)
        {
            // Only with a baby: the stage info reply fills the grid through BB_BABY_GKINFO_ACK,
            // and the tries reply sets the tries label and countdown through
            // BB_STAGE_LEFTTIMES_ACK.
            Singleton<BabyManager>.instance.SendMessage(BABY_BASE.BB_BABY_GKINFO_REQ);
            Singleton<BabyManager>.instance.SendMessage(BABY_BASE.BB_STAGE_LEFTTIMES_REQ);
        }
    }

    #region 按钮
    //领养宝宝 (scene 0)
    void OnClickAdopt()
    {
        Singleton<BabyManager>.instance.SendMessage(BABY_BASE.BB_BABY_ADOPT_REQ, (byte)0);
    }

    void OnClickBabyShop()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateBabyShop);
    }

    void OnClickBabyTree()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateBabyTree);
    }

    void OnClickBack()
    {
        Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
    }

    /// <summary>
    /// A stage row: start it, speed it up, take its reward, or buy more tries when none are left.
    /// </summary>
    void OnStageSelected(object content, Transform cell)
    {
        // The grid's contents are the stage manager's keys (see RefreshStages), so the selected
        // item is a stage code.
        int gkcode = (int)content;
        BabyStageManager stages = Singleton<BabyStageManager>.instance;
        BabyStageManager.StageInfoData info = stages[gkcode];
        // A locked stage only prompts with the level it needs, taken from BabyCopyCsvManager's
        // lesslv, and returns before gk_code changes, so the selection stays on the previous
        // stage.
        if (info.LockEnumState != BabyStageManager.StateStage.item_stage_unlock)
        {
            PromptDlg.getInstance.initSimple(string.Format(UserMgr.getInstance.languageReader[LanguageKey.BABY_KEY_JIESUO],
                Singleton<BabyCopyCsvManager>.instance[gkcode].lesslv), -250f);
            return;
        }
        // Set before any request, since the replies below look up the stage they change by
        // gk_code.
        stages.gk_code = gkcode;
        // 1 buys more tries when IsAddBtn is set and explores otherwise, 2 pays to speed up and 3
        // claims the reward; any other value, such as the -1 ResetStageState writes, sends
        // nothing.
        switch (info.StButtonState)
        {
            case 1:
                if (info.IsAddBtn)
                {
                    Singleton<BabyManager>.instance.SendMessage(BABY_BASE.BB_GK_BUYTIMES_REQ, gkcode);
                }
                else
                {
                    Singleton<BabyManager>.instance.SendMessage(BABY_BASE.BB_GK_EXPLORE_REQ, gkcode);
                }
                break;
            case 2:
                Singleton<BabyManager>.instance.SendMessage(BABY_BASE.BB_GK_SPEED_MCASH_REQ, gkcode);
                break;
            case 3:
                Singleton<BabyManager>.instance.SendMessage(BABY_BASE.BB_GK_REWARD_REQ, gkcode);
                break;
        }
    }
    #endregion

    #region 消息
    void BB_BABY_ADOPT_ACK(Message msg)
    {
        int errcode;
        int exp;
        int level;
        Singleton<BabyManager>.instance.OnBB_BABY_ADOPT_ACK(msg, out errcode, out exp, out level);
        if (errcode == 0)
        {
            OnBabyInfoAck(true);
        }
    }

    void BABY_CHANGE_NAME_ACK(Message msg)
    {
        Singleton<BabyManager>.instance.MSG_Baby_ChangeName_Ack(msg);
    }

    void BB_BABY_GKINFO_ACK(Message msg)
    {
        Singleton<BabyStageManager>.instance.OnBabyStageInfoAck(msg);
        RefreshStages();
    }

    void BB_GK_EXPLORE_ACK(Message msg)
    {
        Singleton<BabyStageManager>.instance.OnBabyStageExpAck(msg, 0);
        ResetStageState();
    }

    void BB_GK_SPEED_ACK(Message msg)
    {
        int errcode;
        int mcash;
        Singleton<BabyStageManager>.instance.OnBabyStageSpeedAck(msg, out errcode, out mcash);
        OnSpeedAck(errcode, mcash);
    }

    void BB_GK_SPEED_MCASH_ACK(Message msg)
    {
        int errcode;
        int mcash;
        Singleton<BabyStageManager>.instance.OnBabyStageSpeedMcashAck(msg, out errcode, out mcash);
        if (errcode == 0)
        {
            // On success the paid speed-up zeroes the stage's time left locally before the shared
            // OnSpeedAck redraws.
            Singleton<BabyStageManager>.instance[Singleton<BabyStageManager>.instance.gk_code].gk_lefttime = 0;
        }
        OnSpeedAck(errcode, mcash);
    }

    void BB_GK_REWARD_ACK(Message msg)
    {
        int errcode, rewarditem, count, lefttime, expVal, bbtype;
        Singleton<BabyStageManager>.instance.OnBabyStageRewardAck(msg, out errcode, out rewarditem, out count, out lefttime, out expVal, out bbtype);
        if (errcode == 0)
        {
            BabyStageManager stages = Singleton<BabyStageManager>.instance;
            stages[stages.gk_code].gk_lefttime = -1;
            ResetStageState();
            //宝宝经验
            UserMessage.BabyInfoReq();
        }
    }

    void BB_GK_BUYTIMES_ACK(Message msg)
    {
        int errcode, buytype, mcash, amount;
        Singleton<BabyStageManager>.instance.OnBabyStageBuyAck(msg, out errcode, out buytype, out mcash, out amount);
        if (errcode == 0)
        {
            BabyStageManager stages = Singleton<BabyStageManager>.instance;
            // mcash is written as the balance; a buy of amount 2 on a stage with gk_maxtimes 3
            // gives 5, and both the stage's and the overall buy counters rise by one.
            DataShortcut.GetMyDatail().SetDiamondCash(mcash);
            stages[stages.gk_code].gk_maxtimes += amount;
            stages[stages.gk_code].gk_buytimes += 1;
            stages.ep_buytimes += 1;
            ResetStageState();
        }
    }

    void BB_STAGE_LEFTTIMES_ACK(Message msg)
    {
        int recover;
        int left;
        Singleton<BabyStageManager>.instance.OnStageLefttimesAck(msg, out recover, out left);
        m_LabelLeftTimes.text = left.ToString();
        // recover is seconds from now: 30 at Time.time 10 gives an end of 40; 0 or less stops the
        // countdown.
        m_RecoverEnd = recover > 0 ? Time.time + recover : 0;
    }
    #endregion

    private void OnSpeedAck(int errcode, int mcash)
    {
        if (errcode == 0)
        {
            DataShortcut.GetMyDatail().SetDiamondCash(mcash);
            ResetStageState();
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250f);
        }
    }

    //按钮状态按剩余时间重新计算
    private void ResetStageState()
    {
        BabyStageManager stages = Singleton<BabyStageManager>.instance;
        // gk_code may name a stage the manager does not hold, and then the reset is skipped; the
        // cells are redrawn either way.
        if (stages.ContainsKey(stages.gk_code))
        {
            stages[stages.gk_code].StButtonState = -1;
        }
        m_StageContents.resourceGrid.RefreshCells();
    }

    private void RefreshStages()
    {
        BabyStageManager stages = Singleton<BabyStageManager>.instance;
        // The grid is reset before it gets the new keys and count, so its rows are rebuilt from
        // the current stage list.
        m_StageContents.resourceGrid.Reset();
        m_StageContents.intContents = stages.keys;
        m_StageContents.resourceGrid.refreshCount = stages.count;
    }
}
