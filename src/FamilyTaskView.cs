/*
 * Runs the family task panel. It announces its own opening and closing through the global game
 * event hub and turns task-row clicks and the reward button into further game events. It also
 * repaints the activity bar, the three reward boxes and the reward buttons from the shared family
 * data. RefreshInit is the full repaint: it places the boxes along the slider, sets the buttons by
 * leader status, then sets each box's sprites. Visibility is switched by alpha throughout, not by
 * activating objects. Opening help lowers the popup mask depth and closing it restores the saved
 * value, so the two handlers work as a pair.
 */
using UnityEngine;

public class FamilyTaskView : BaseView
{
    //进度条
    public UISlider M_ActivitySlider;
    public UILabel M_ActivityLabel;

    //按钮
    public UILabel M_SendRewardBtn;
    public UILabel M_GetRewardBtn;
    /// <summary>
    /// Made visible by RefreshRewardBtn only while rewards are unfinished and at least one box is
    /// Open or Lock; M_NoSendBoxCollider is enabled in exactly the same case.
    /// </summary>
    public UISprite M_NoSendGetReward;
    public BoxCollider M_NoSendBoxCollider;
    public UISprite M_RewardFinishBtn;

    //奖励状态
    public UISprite M_RewardBox1Init;
    /// <summary>
    /// Each of the three boxes has five overlapping sprite layers (Init, Guang, CanGet, Lock, Get).
    /// Only their alpha is changed, by SetRewardBox1State to SetRewardBox3State, with one
    /// combination per eBoxRewardFlag value.
    /// </summary>
    public UISprite M_RewardBox1Guang;
    public UISprite M_RewardBox1CanGet;
    public UISprite M_RewardBox1Lock;
    public UISprite M_RewardBox1Get;
    public UISprite M_RewardBox2Init;
    public UISprite M_RewardBox2Guang;
    public UISprite M_RewardBox2CanGet;
    public UISprite M_RewardBox2Lock;
    public UISprite M_RewardBox2Get;
    public UISprite M_RewardBox3Init;
    public UISprite M_RewardBox3Guang;
    public UISprite M_RewardBox3CanGet;
    public UISprite M_RewardBox3Lock;
    public UISprite M_RewardBox3Get;

    //帮助界面
    public GameObject M_TaskHelp;

    /// <summary>
    /// List of task rows. Its ItemClicked event is hooked in Awake and unhooked in OnDestroy.
    /// </summary>
    public UIDataView M_dataView;

    /// <summary>
    /// Entry i is placed using row i+1 of the box table in BoxPos, so the array order must follow
    /// the table rows.
    /// </summary>
    public GameObject[] M_BoxGameObject;
    /// <summary>
    /// Visible whenever the final box is not yet rewarded; hidden once it is.
    /// </summary>
    [SerializeField]
    private UISprite m_rewardGreySprite;

    /// <summary>
    /// Mask depth saved by OnClickTaskHelpOpen and written back by OnClickTaskHelpClose. It holds 0
    /// until help has been opened once.
    /// </summary>
    float m_popupMaskDepth;

    void Awake()
    {
        // The view passes itself as the payload, so listeners can hold it and call the public
        // Refresh methods.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASK_VIEW_OPEN, this);

        this.M_dataView.ItemClicked += OnClickSelectDataView;
    }

    void OnDestroy()
    {
        // Mirrors the subscription in Awake; without it the data view would keep a delegate to
        // this destroyed view.
        this.M_dataView.ItemClicked -= OnClickSelectDataView;

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASK_VIEW_CLOSE, this);
    }

    void OnClickSelectDataView(int cellIndex, int dataIndex, string message)
    {
        // dataIndex is turned into a task ID through the key list of the family task collection,
        // so the row order must follow that key order.
        FamilyData familyData = DataShortcut.M_FamilyData;
        int selectID = familyData.GetFamilyTaskDataCollectionKeys()[dataIndex];
        // Only the "GetTaskReward" message acts; any other message still looks up the key but does
        // nothing.
        if (message.Equals("GetTaskReward"))
        {
            this.OnClickTaskRewardBtn(selectID);
        }

    }

    //领取奖励
    void OnClickGetReward()
    {
        // Sent with no payload, unlike the per-task event, which carries a task ID.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASK_ONCLICK_GET_REWARD);
    }

    //领取每条任务奖励
    void OnClickTaskRewardBtn(int selectID)
    {
        // The payload is the task ID resolved in OnClickSelectDataView.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILYTASK_ONCLICK_TASK_REWARD, selectID);
    }

    //初始化进度条和按钮
    public void RefreshInit()
    {
        // Full repaint: the slider value, box positions, buttons by leader status, then each of
        // the three box states.
        RefreshSlider();
        FamilyData familyTaskData = DataShortcut.M_FamilyData;
        BoxPos(familyTaskData);
        RefreshRewardBtn(Singleton<FamilyManager>.instance.isLeader);
        // Reads keys 0 to 2 of M_DicReward, so the dictionary must hold at least those entries;
        // RefreshRewardBox ignores any other index.
        for (int i = 0; i < 3; i++)
        {
            RefreshRewardBox(i, familyTaskData.M_DicReward[i]);
        }
    }

    //箱子位置
    void BoxPos(FamilyData familyTaskData)
    {
        // The right edge of the slider foreground (x offset plus x scale) serves as the track
        // length that every box position is scaled against.
        float slider = M_ActivitySlider.foreground.localPosition.x + M_ActivitySlider.foreground.localScale.x;
        for (int i = 0; i < M_BoxGameObject.Length; i++)
        {
            int num = familyTaskData.GetFamilyNum() >= 10 ? familyTaskData.GetFamilyNum() : 10; //<10 全部按10人计算
            // full uses the last row of the box table (instance.count) and percent uses row i+1.
            // Both are multiplied by num, so per reduces to actparam[i+1] / actparam[last]. For
            // example, 30 over 100 gives 0.3 whatever the member count.
            int full = Singleton<Family_boxCSVModel>.instance[Singleton<Family_boxCSVModel>.instance.count].actparam * num;
            int percent = Singleton<Family_boxCSVModel>.instance[i + 1].actparam * num;
            float per = (float)percent / (float)full;
            // The box at index 2 is shifted 5 units left. For example, with per 1.0 and slider
            // 400, posX is 395 instead of 400.
            float posX = i == 2 ? slider * per - 5 : slider * per;
            M_BoxGameObject[i].transform.localPosition = new Vector3(posX, M_BoxGameObject[i].transform.localPosition.y,
                 M_BoxGameObject[i].transform.localPosition.z);
            // Boxes are activated only here, so until BoxPos first runs they keep the active state
            // set in the scene.
            M_BoxGameObject[i].SetActive(true);
        }
    }

    //进度条
    public void RefreshSlider()
    {
        FamilyData familyTaskData = DataShortcut.M_FamilyData;
        // Shows current over maximum, for example 45/100, which sets the slider to 0.45.
        M_ActivityLabel.text = familyTaskData.M_iMinActivity.ToString() + "/" + familyTaskData.M_iMaxActivity.ToString();
        // Both operands are cast to float; integer division would give 0 for any value below the
        // maximum.
        float val = (float)familyTaskData.M_iMinActivity / (float)familyTaskData.M_iMaxActivity;
        M_ActivitySlider.sliderValue = val;
    }

    //按钮
    public void RefreshRewardBtn(bool isLeader)
    {
        FamilyData familyTaskData = DataShortcut.M_FamilyData;
        // Finished means the last box is rewarded; in that case only the finish sprite is shown
        // below.
        bool isFinish = RewardFinish(familyTaskData);
        // Non-leaders see M_SendRewardBtn and the leader sees M_GetRewardBtn; neither is shown
        // once finished.
        M_SendRewardBtn.alpha = isFinish ? 0f : isLeader ? 0f : 1f;
        M_GetRewardBtn.alpha = isFinish ? 0f : isLeader ? 1f : 0f;
        m_rewardGreySprite.alpha = isFinish ? 0f : 1;
        M_RewardFinishBtn.alpha = isFinish ? 1f : 0f;
        // RewardState returns 0 or 1 and is used directly as the alpha.
        M_NoSendGetReward.alpha = isFinish ? 0 : RewardState(familyTaskData);
        // Enabled only when the same sprite is visible: not finished and some box Open or Lock.
        M_NoSendBoxCollider.enabled = !isFinish && RewardState(familyTaskData) == 1 ? true : false;

        // Runs on every button refresh, including the one made from RefreshInit.
        familyTaskData.ChangeFamilyTaskDataCollection();
    }

    //奖励领取完毕
    bool RewardFinish(FamilyData familyTaskData)
    {
        // Looks up key Count-1, so the keys must run from 0 without gaps. With three boxes that is
        // key 2, the third box.
        return familyTaskData.M_DicReward[familyTaskData.M_DicReward.Count - 1] == FamilyData.eBoxRewardFlag.eBoxReward_Reward ? true : false;
    }

    //是否有可领奖励
    float RewardState(FamilyData familyTaskData)
    {
        // Returns 1 at the first box flagged Open or Lock and 0 otherwise; the float type lets
        // callers use the result as an alpha.
        float state = 0f;
        for (int i = 0; i < familyTaskData.M_DicReward.Count; i++)
        {
            if (familyTaskData.M_DicReward[i] == FamilyData.eBoxRewardFlag.eBoxReward_Open || familyTaskData.M_DicReward[i] == FamilyData.eBoxRewardFlag.eBoxReward_Lock)
            {
                state = 1f;
                return state;
            }
        }
        return state;
    }

    //设置奖励箱子的状态
    public void RefreshRewardBox(int index, FamilyData.eBoxRewardFlag flag)
    {
        // Indices outside 0 to 2 fall through and change nothing.
        switch (index)
        {
            case 0:
                SetRewardBox1State(flag);
                break;
            case 1:
                SetRewardBox2State(flag);
                break;
            case 2:
                SetRewardBox3State(flag);
                break;
        }
    }

    /// <summary>
    /// NotOpen shows only Init. Lock shows CanGet, plus Lock for non-leaders. Open shows Guang and
    /// CanGet. Reward shows only Get. Any other flag leaves every layer as it was.
    /// </summary>
    void SetRewardBox1State(FamilyData.eBoxRewardFlag flag)
    {
        switch (flag)
        {
            case FamilyData.eBoxRewardFlag.eBoxReward_NotOpen:
                M_RewardBox1Init.alpha = 1f;
                M_RewardBox1Guang.alpha = 0f;
                M_RewardBox1CanGet.alpha = 0f;
                M_RewardBox1Lock.alpha = 0f;
                M_RewardBox1Get.alpha = 0f;
                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Lock:
                M_RewardBox1Init.alpha = 0f;
                M_RewardBox1Guang.alpha = 0f;
                M_RewardBox1CanGet.alpha = 1f;
                // Hidden for the leader, so the leader sees only CanGet while other members also
                // see the Lock layer.
                M_RewardBox1Lock.alpha = Singleton<FamilyManager>.instance.isLeader ? 0 : 1;
                M_RewardBox1Get.alpha = 0f;

                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Open:
                M_RewardBox1Init.alpha = 0f;
                M_RewardBox1Guang.alpha = 1f;
                M_RewardBox1CanGet.alpha = 1f;
                M_RewardBox1Lock.alpha = 0f;
                M_RewardBox1Get.alpha = 0f;
                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Reward:
                M_RewardBox1Init.alpha = 0f;
                M_RewardBox1Guang.alpha = 0f;
                M_RewardBox1CanGet.alpha = 0f;
                M_RewardBox1Lock.alpha = 0f;
                M_RewardBox1Get.alpha = 1f;
                break;
        }
    }

    /// <summary>
    /// Same layer table as SetRewardBox1State, applied to the Box2 sprites.
    /// </summary>
    void SetRewardBox2State(FamilyData.eBoxRewardFlag flag)
    {
        switch (flag)
        {
            case FamilyData.eBoxRewardFlag.eBoxReward_NotOpen:
                M_RewardBox2Init.alpha = 1f;
                M_RewardBox2Guang.alpha = 0f;
                M_RewardBox2CanGet.alpha = 0f;
                M_RewardBox2Lock.alpha = 0f;
                M_RewardBox2Get.alpha = 0f;
                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Open:
                M_RewardBox2Init.alpha = 0f;
                M_RewardBox2Guang.alpha = 1f;
                M_RewardBox2CanGet.alpha = 1f;
                M_RewardBox2Lock.alpha = 0f;
                M_RewardBox2Get.alpha = 0f;
                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Lock:
                M_RewardBox2Init.alpha = 0f;
                M_RewardBox2Guang.alpha = 0f;
                M_RewardBox2CanGet.alpha = 1f;
                M_RewardBox2Lock.alpha = Singleton<FamilyManager>.instance.isLeader ? 0 : 1;
                M_RewardBox2Get.alpha = 0f;
                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Reward:
                M_RewardBox2Init.alpha = 0f;
                M_RewardBox2Guang.alpha = 0f;
                M_RewardBox2CanGet.alpha = 0f;
                M_RewardBox2Lock.alpha = 0f;
                M_RewardBox2Get.alpha = 1f;
                break;
        }
    }

    /// <summary>
    /// Same layer table as SetRewardBox1State, applied to the Box3 sprites.
    /// </summary>
    void SetRewardBox3State(FamilyData.eBoxRewardFlag flag)
    {
        switch (flag)
        {
            case FamilyData.eBoxRewardFlag.eBoxReward_NotOpen:
                M_RewardBox3Init.alpha = 1f;
                M_RewardBox3Guang.alpha = 0f;
                M_RewardBox3CanGet.alpha = 0f;
                M_RewardBox3Lock.alpha = 0f;
                M_RewardBox3Get.alpha = 0f;
                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Open:
                M_RewardBox3Init.alpha = 0f;
                M_RewardBox3Guang.alpha = 1f;
                M_RewardBox3CanGet.alpha = 1f;
                M_RewardBox3Lock.alpha = 0f;
                M_RewardBox3Get.alpha = 0f;
                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Lock:
                M_RewardBox3Init.alpha = 0f;
                M_RewardBox3Guang.alpha = 0f;
                M_RewardBox3CanGet.alpha = 1f;
                M_RewardBox3Lock.alpha = Singleton<FamilyManager>.instance.isLeader ? 0 : 1;
                M_RewardBox3Get.alpha = 0f;
                break;
            case FamilyData.eBoxRewardFlag.eBoxReward_Reward:
                M_RewardBox3Init.alpha = 0f;
                M_RewardBox3Guang.alpha = 0f;
                M_RewardBox3CanGet.alpha = 0f;
                M_RewardBox3Lock.alpha = 0f;
                M_RewardBox3Get.alpha = 1f;
                break;
        }
    }

    void OnClickTaskHelpOpen()
    {
        M_TaskHelp.SetActive(true);

        // The current depth is saved before -60 is written so that close can restore it. Opening
        // twice without closing overwrites the saved value with -60.
        m_popupMaskDepth = PopupMask.instance.localDepth;
        PopupMask.instance.localDepth = -60;
    }

    void OnClickTaskHelpClose()
    {
        M_TaskHelp.SetActive(false);

        // Restores the depth saved on open; if help was never opened, this writes 0.
        PopupMask.instance.localDepth = m_popupMaskDepth;
    }

    //提示Dialog
    public void PromptDialog(string content)
    {
        // Uses the same -250 second argument to initSimple that FamilyView uses for its prompts.
        PromptDlg.getInstance.initSimple(content, -250.0f);
    }

}
