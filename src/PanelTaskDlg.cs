/*
 * Drives a task dialog with two lists: regular tasks, which have a detail pane, and daily tasks,
 * both filled from the task data container singletons. Awake clears both containers and hooks the
 * list views' item clicks and the containers' events, and OnDestroy removes the same hooks. Button
 * handlers send requests through TaskNetEvent and DailyTaskNetEvent. The container event handlers
 * parse the string[] replies, adjust gold or diamond counts, show prompts and request fresh lists.
 * selectedIndex, the list position of the chosen regular task, is shared by the detail pane, the
 * accept and reward buttons and the reward handler.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using SmartLocalization;
using System;

[RequireComponent(typeof(Popup))]
public class PanelTaskDlg : SingletonBehaviour<PanelTaskDlg>
{
    /// <summary>
    /// Holds the cached Popup reference so the _popupDialog getter can look it up once and reuse
    /// it.
    /// </summary>
    private class DialogData
    {
        public Popup popupDialog;
    }

    public GameObject panelTaskList;
    public GameObject panelDailyTaskList;
    public UILabel labelTaskContent;
    public UISprite[] spriteRewardBackGrounds;
    public ResourceLoad[] spriteRewards;
    public UILabel[] labelRewardCounts;
    public UISprite spriteButtonTask;
    public UISprite spriteButtonDailyTask;
    public UISprite spriteBorderTask;
    public UISprite spriteBorderDailyTask;
    public GameObject buttonAcceptTask;
    public GameObject buttonGetReward;
    public UISprite spriteTaskAccepted;
    public GameObject objTaskContent;
    public ResourceLoad resourceLoadEquipReward;
    public GameObject objRewardEquip;
    public UILabel labelItemName;
    public UISprite spriteTaskRedPoint;
    public UISprite spriteDailyTaskRedPoint;
    public PopupClose popupClose;

    private DialogData _dialogData = new DialogData();
    /// <summary>
    /// Lazily fetches the Popup that RequireComponent guarantees on this object, caching it in
    /// _dialogData on first use.
    /// </summary>
    private Popup _popupDialog
    {
        get
        {
            if (_dialogData.popupDialog == null)
            {
                _dialogData.popupDialog = this.GetComponent<Popup>();
            }
            return _dialogData.popupDialog;
        }
    }
    /// <summary>
    /// Found by name in Awake; OpenLevelupEffect sends it an "OnClick" message.
    /// </summary>
    public GameObject LevelupNode;

    private AudioSource HuanYiFuSound;
    private AudioClip HuanYiFuClip;

    /// <summary>
    /// Clears both containers before subscribing, so entries left over from an earlier dialog are
    /// not shown before the first reply. Every subscription made here has a matching removal in
    /// OnDestroy.
    /// </summary>
    void Awake()
    {
        // Singleton containers outlive this dialog, so the clear and the handler removals in
        // OnDestroy are paired.
        Singleton<DailyTaskListDataContainer>.instance.Clear();
        Singleton<TaskListDataContainer>.instance.Clear();
        taskDataView = panelTaskList.GetComponent<UIDataView>();

        taskDataView.ItemClicked += OnButtonTaskContentClick;
        dailyTaskDataView = panelDailyTaskList.GetComponent<UIDataView>();
        dailyTaskDataView.ItemClicked += OnButtonDailyTaskClick;
        Singleton<TaskListDataContainer>.instance.onAcceptTask += OnAcceptTask;
        Singleton<TaskListDataContainer>.instance.onGetReward += OnGetReward;
        Singleton<TaskListDataContainer>.instance.onGetTaskList += OnGetTaskList;
        Singleton<DailyTaskListDataContainer>.instance.onGetDailyTaskList += OnGetDailyTaskList;
        Singleton<DailyTaskListDataContainer>.instance.onGetReward += OnDailyTaskGetReward;
        Singleton<DailyTaskListDataContainer>.instance.onVIPGetClean += OnVIPGetClean;
        Singleton<DailyTaskListDataContainer>.instance.onVIPGetEnergy += OnVIPGetEnergy;
        LevelupNode = GameObject.Find("LevelupNode");

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.MENU_TASK_REFRESH, OnTaskRedPointAck);
        // Starts the asynchronous clip load; HuanYiFuClip stays null until OnClipFinish runs.
        loadHuanYiFuSound();
    }

    void Start()
    {
        SingletonBehaviour<TaskNetEvent>.instance.TaskGetListReq();
        MenuMessage.RequestTaskRedPoint();
    }

    void OnDestroy()
    {
        Singleton<DailyTaskListDataContainer>.instance.Clear();
        Singleton<TaskListDataContainer>.instance.Clear();
        taskDataView.ItemClicked -= OnButtonTaskContentClick;
        dailyTaskDataView.ItemClicked -= OnButtonDailyTaskClick;
        Singleton<TaskListDataContainer>.instance.onAcceptTask -= OnAcceptTask;
        Singleton<TaskListDataContainer>.instance.onGetReward -= OnGetReward;
        Singleton<TaskListDataContainer>.instance.onGetTaskList -= OnGetTaskList;
        Singleton<DailyTaskListDataContainer>.instance.onGetDailyTaskList -= OnGetDailyTaskList;
        Singleton<DailyTaskListDataContainer>.instance.onGetReward -= OnDailyTaskGetReward;
        Singleton<DailyTaskListDataContainer>.instance.onVIPGetClean -= OnVIPGetClean;
        Singleton<DailyTaskListDataContainer>.instance.onVIPGetEnergy -= OnVIPGetEnergy;
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.MENU_TASK_REFRESH, OnTaskRedPointAck);
        // Passes the same callback that loadHuanYiFuSound registered with LoadAsset.
        Singleton<AssetManager<AudioClip>>.instance.Unload("happybag_christmas", OnClipFinish);
    }

    /// <summary>
    /// Regular task tab: shows the detail pane again only when a task position has been chosen,
    /// hides the daily list and asks for a fresh task list.
    /// </summary>
    public void OnButtonTaskClick(GameObject buttonObj)
    {
        if (!objTaskContent.activeSelf)
        {
            if (selectedIndex >= 0)
            {
                objTaskContent.SetActive(true);
            }
        }
        if (panelDailyTaskList.activeSelf)
        {
            panelDailyTaskList.SetActive(false);
        }
        SingletonBehaviour<TaskNetEvent>.instance.TaskGetListReq();
    }

    /// <summary>
    /// Daily task tab: hides the detail pane, shows the daily list, empties the daily container and
    /// then sends the three requests that refill it: the list, the energy info and the clean
    /// availability.
    /// </summary>
    public void OnButtonDailyTaskClick(GameObject buttonObj)
    {
        if (objTaskContent.activeSelf)
        {
            objTaskContent.SetActive(false);
        }
        if (!panelDailyTaskList.activeSelf)
        {
            panelDailyTaskList.SetActive(true);
        }
        Singleton<DailyTaskListDataContainer>.instance.Clear();
        SingletonBehaviour<DailyTaskNetEvent>.instance.DailyTaskGetListReq();
        SingletonBehaviour<DailyTaskNetEvent>.instance.VipGetEnergyInfoReq();
        SingletonBehaviour<DailyTaskNetEvent>.instance.ClenaCanGetReq();
    }

    private UIDataView taskDataView;
    private UIDataView dailyTaskDataView;

    /// <summary>
    /// Fills the detail pane for the task at dataIndex and remembers that position in selectedIndex
    /// for the accept and reward buttons. OnGetTaskList calls it again with the same position to
    /// refresh the pane after each list reply.
    /// </summary>
    public void OnButtonTaskContentClick(int cellIndex, int dataIndex, string message)
    {
        selectedIndex = dataIndex;
        TaskData taskData = Singleton<TaskListDataContainer>.instance.GetDataValueAt(dataIndex);
        if (!objTaskContent.activeSelf)
        {
            objTaskContent.SetActive(true);
        }
        // The task's description from TaskInfomationManager is used as a format string, with
        // finishId placed into its {0} slot.
        labelTaskContent.text = string.Format(Singleton<TaskInfomationManager>.instance[taskData.taskId].desc, taskData.finishId);
        int index = 0;
        // Each reward label depends on nDays and nTimes. For example, nDays 3 gives "3" plus the
        // LANGUUAGE_KEY_207 text, nDays 0 with nTimes 5 gives "5", and both zero give an empty
        // label.
        while (index < taskData.listRewards.Count)
        {
            spriteRewardBackGrounds[index].alpha = 1f;
            spriteRewards[index].resourceName = taskData.listRewards[index].nItemcode.ToString();
            if (taskData.listRewards[index].nDays <= 0)
            {
                if (taskData.listRewards[index].nTimes <= 0)
                {
                    labelRewardCounts[index].text = string.Empty;
                }
                else
                {
                    labelRewardCounts[index].text = taskData.listRewards[index].nTimes.ToString();
                }
            }
            else
            {
                labelRewardCounts[index].text = taskData.listRewards[index].nDays + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_207];
            }
            index++;
        }
        // Hides the reward slots left over after the task's rewards, up to index 2. With two
        // rewards, only slot 2 gets alpha 0 and an empty icon and count.
        for (; index < 3; index++)
        {
            spriteRewardBackGrounds[index].alpha = 0f;
            spriteRewards[index].resourceName = string.Empty;
            labelRewardCounts[index].text = string.Empty;
        }
        // taskState picks the controls shown. 0 shows the accept button, 2 shows the get reward
        // button and 1 shows only the accepted stamp. Any other value leaves the controls as they
        // were.
        if (taskData.taskState == 0)
        {
            if (!buttonAcceptTask.activeSelf)
            {
                buttonAcceptTask.SetActive(true);
            }
            if (buttonGetReward.activeSelf)
            {
                buttonGetReward.SetActive(false);
            }
            spriteTaskAccepted.alpha = 0f;
        }
        else if (taskData.taskState == 2)
        {
            if (buttonAcceptTask.activeSelf)
            {
                buttonAcceptTask.SetActive(false);
            }
            if (!buttonGetReward.activeSelf)
            {
                buttonGetReward.SetActive(true);
            }
            spriteTaskAccepted.alpha = 0f;
        }
        else if (taskData.taskState == 1)
        {
            if (buttonAcceptTask.activeSelf)
            {
                buttonAcceptTask.SetActive(false);
            }
            if (buttonGetReward.activeSelf)
            {
                buttonGetReward.SetActive(false);
            }
            spriteTaskAccepted.alpha = 1f;
        }
    }

    public void OnButtonTaskAcceptClick(GameObject buttonObj)
    {
        // Maps the remembered list position to a container key and sends that entry's taskId.
        int taskId = Singleton<TaskListDataContainer>.instance[Singleton<TaskListDataContainer>.instance.keys[selectedIndex]].taskId;
        SingletonBehaviour<TaskNetEvent>.instance.TaskAcceptReq(taskId);
    }
    public void OnButtonTaskRewardClick(GameObject buttonObj)
    {
        int taskId = Singleton<TaskListDataContainer>.instance[Singleton<TaskListDataContainer>.instance.keys[selectedIndex]].taskId;
        SingletonBehaviour<TaskNetEvent>.instance.TaskGetRewardReq(taskId);
    }
    /// <summary>
    /// List item handler for the daily list; message names the cell button that was pressed. Daily
    /// IDs 0 and 1 have their own requests for "GetReward", and every other ID uses the generic
    /// reward request.
    /// </summary>
    public void OnButtonDailyTaskClick(int cellIndex, int dataIndex, string message)
    {
        int selectedId = Singleton<DailyTaskManager>.instance[Singleton<DailyTaskListDataContainer>.instance.keys[dataIndex]].ID;
        if (message.Equals("GetReward"))
        {
            if (selectedId == 0)
            {
                SingletonBehaviour<DailyTaskNetEvent>.instance.VipGetEnergyReq();
            }
            else if (selectedId == 1)
            {
                SingletonBehaviour<DailyTaskNetEvent>.instance.GetCleanReq();
            }
            else
            {
                SingletonBehaviour<DailyTaskNetEvent>.instance.DailyTaskGetRewardReq(selectedId);
            }
        }
        else if (message.Equals("Go"))
        {
            // gotoFlag picks how "Go" navigates. 1 changes scene or room state, 2 opens the popup
            // resource named by gotoTarget and 3 closes the child popup and sends gotoTarget as a
            // message up the hierarchy.
            DailyTaskManager.DailyTask dailyTask = Singleton<DailyTaskManager>.instance[Singleton<DailyTaskListDataContainer>.instance.keys[dataIndex]];
            switch (dailyTask.gotoFlag)
            {
                case 1:
                    // When the target scene differs from the current one, the pressed cell's
                    // collider is disabled so it takes no more touches. When the target is the
                    // current scene, the dialog is just closed.
                    if (!dailyTask.gotoTarget.Equals(Singleton<SwitchSceneManager>.instance.GetCurStateName()))
                    {
                        UICamera.currentTouch.current.collider.enabled = false;
                    }
                    else if (popupClose != null)
                    {
                        popupClose.Close();
                    }
                    // Room transitions go through requests and events rather than a direct scene
                    // switch. Outside the room, StateRoom asks the server to create a room. Inside
                    // the room, another target fires ROOM_OUTOF carrying the next state. Inside
                    // the room with StateRoom as the target, nothing more happens.
                    if (dailyTask.gotoTarget == "StateRoom" && Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateRoom)
                    {
                        SingletonBehaviour<DailyTaskNetEvent>.instance.CreatRoomReq();
                    }
                    else if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateRoom)
                    {
                        if (!dailyTask.gotoTarget.Equals("StateRoom"))
                        {
                            State nextState = Singleton<SwitchSceneManager>.instance.GetStateByName(SceneChangeValidate(dailyTask.gotoTarget));
                            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_OUTOF, nextState);
                        }
                    }
                    else
                    {
                        Singleton<SwitchSceneManager>.instance.GotoNextSceneByName(SceneChangeValidate(dailyTask.gotoTarget));
                    }
                    break;
                case 2:
                    _popupDialog.resource.resourcePath = dailyTask.gotoTarget;
                    _popupDialog.OnClick();
                    break;
                case 3:
                    this.GetComponentInChildren<PopupClose>().Close();
                    base.SendMessageUpwards(dailyTask.gotoTarget);
                    break;
                default:
                    break;
            }
        }
        else if (message.Equals("Complete"))
        {
            // "Complete" asks for confirmation first, with the task's cost formatted into the
            // DAILYTASK_DES_00 text. The purchase request is sent only from the dialog's confirm
            // callback.
            string confirmMsg = UserMgr.getInstance.languageReader[LanguageKey.DAILYTASK_DES_00];
            string showMsg = string.Format(confirmMsg, Singleton<DailyTaskManager>.instance[selectedId].cost);
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, showMsg, delegate()
            {
                TaskCompleteResult(selectedId);
            });
        }
    }
    /// <summary>
    /// Sends a player without a baby to "StateBaby" instead of "StateBabyTree". Every other target
    /// passes through unchanged.
    /// </summary>
    private string SceneChangeValidate(string targetScene)
    {
        if (targetScene.Equals("StateBabyTree")
            && !DataShortcut.M_UserData.MyHasBaby())
        {
            return "StateBaby";
        }
        return targetScene;
    }
    /// <summary>
    /// Acts on the equipment reward currently shown. It plays the sound, sends HODblClickReq for
    /// the item, then advances to the next equipment reward or closes the panel.
    /// </summary>
    private void OnButtonEquipClick(GameObject objButton)
    {
        int itemID = rewardsEquip[rewardEquipIndex].nItemcode;
        PlayHuanYiFuSound();
        BackPackMessage.HODblClickReq(itemID, 1);
        OnPanelRewardEquipCloseClick();

    }
    /// <summary>
    /// Sets both tab sprites to one fixed pair of sprite names; OnTaskButtonTweenFinish sets the
    /// other pair.
    /// </summary>
    private void OnDailyTaskButtonTweenFinish()
    {
        spriteButtonTask.spriteName = "changguirenwu1";
        spriteButtonDailyTask.spriteName = "richangrenwu1";
    }
    private void OnTaskButtonTweenFinish()
    {
        spriteButtonTask.spriteName = "changguirenwubiaoti";
        spriteButtonDailyTask.spriteName = "richangrenwu";
    }
    /// <summary>
    /// message[0] is the task id. When accepting this task opens a new system (stage 1), the pop
    /// type is set before the level-up effect is triggered. The list is then requested again so the
    /// detail pane shows the new state.
    /// </summary>
    private void OnAcceptTask(string[] message)
    {
        int taskId = int.Parse(message[0]);
        int result = int.Parse(message[1]);
        if (Singleton<SystemOpenManager>.instance.IsOpenNewSystemByTask(taskId, 1))
        {
            Singleton<SystemOpenManager>.instance.SystemOpenPopType = 1;
            OpenLevelupEffect();

        }
        SingletonBehaviour<TaskNetEvent>.instance.TaskGetListReq();
    }
    /// <summary>
    /// Runs after each task list reply. A remembered position still inside the list redraws the
    /// detail pane from the fresh data, and any other position hides the pane.
    /// </summary>
    private void OnGetTaskList(string[] message)
    {
        if (selectedIndex < Singleton<TaskListDataContainer>.instance.count &&
            selectedIndex >= 0)
        {
            OnButtonTaskContentClick(0, selectedIndex, string.Empty);
        }
        else
        {
            if (objTaskContent.activeSelf)
            {
                objTaskContent.SetActive(false);
            }
        }
    }
    /// <summary>
    /// rewardEquipIndex and rewardsEquip form a cursor over the claimed task's rewards.
    /// ShowPanelRewardEquip shows one equipment item at a time, and OnPanelRewardEquipCloseClick
    /// moves the cursor forward.
    /// </summary>
    private int rewardEquipIndex;
    private List<TaskData.Reward> rewardsEquip;

    private int selectedIndex;
    /// <summary>
    /// Mask depth saved when the equipment panel opens and restored when it closes.
    /// </summary>
    private float tempMaskDepth;
    /// <summary>
    /// message[0] is the task id and message[1] the result code, where 0 means success. On success,
    /// gold rewards are credited locally, a summary is built and equipment rewards are queued for
    /// display. The prompt and the list refresh run for every code, so a non-zero code shows an
    /// empty summary.
    /// </summary>
    private void OnGetReward(string[] message)
    {
        int codeId = int.Parse(message[1]);
        int taskId = int.Parse(message[0]);
        string showText = string.Empty;
        if (codeId == 0)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
            foreach (TaskData.Reward item in Singleton<TaskListDataContainer>.instance[Singleton<TaskListDataContainer>.instance.keys[selectedIndex]].listRewards)
            {
                if (item.nItemcode == 1)
                {
                    // Item code 1 is credited to gold by its nTimes count.
                    DataShortcut.GetMyDatail().AddGoldCash(item.nTimes);
                }
                showText += Singleton<ItemInformationManager>.instance[item.nItemcode].itemName + " ";
                // The text after each item name follows the same cases as the detail pane. With no
                // days and no times it is the LANGUUAGE_KEY_17 text, with days only it is the day
                // count plus the LANGUUAGE_KEY_18 text, and with times only it is "x" and the
                // count. With both set, only the name is shown.
                if (item.nDays <= 0 && item.nTimes <= 0)
                {
                    showText += UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];
                }
                else if (item.nTimes <= 0)
                {
                    showText += item.nDays + UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_18];
                }
                else if (item.nDays <= 0)
                {
                    showText += "x" + item.nTimes;
                }
                showText += "\n";
            }
            // Drops the trailing "\n" added after the last reward. For example, "A x2\nB x1\n"
            // becomes "A x2\nB x1".
            showText = showText.Substring(0, showText.Length - 1);
            if (Singleton<SystemOpenManager>.instance.IsOpenNewSystemByTask(taskId, 2))
            {
                Singleton<SystemOpenManager>.instance.SystemOpenPopType = 1;
                OpenLevelupEffect();

            }
            // Only tasks flagged equip == 1 get the equipment panel. The search stops at the first
            // reward whose item bigType is 0, so rewardEquipIndex points at the item being shown.
            if (Singleton<TaskInfomationManager>.instance[Singleton<TaskListDataContainer>.instance.keys[selectedIndex]].equip == 1 &&
                selectedIndex >= 0 && selectedIndex < Singleton<TaskListDataContainer>.instance.count)
            {
                rewardsEquip = Singleton<TaskListDataContainer>.instance[Singleton<TaskListDataContainer>.instance.keys[selectedIndex]].listRewards;
                rewardEquipIndex = 0;
                while (rewardEquipIndex < rewardsEquip.Count)
                {
                    if (Singleton<ItemInformationManager>.instance[rewardsEquip[rewardEquipIndex].nItemcode].bigType == 0)
                    {
                        ShowPanelRewardEquip(rewardsEquip[rewardEquipIndex].nItemcode);
                        break;
                    }
                    rewardEquipIndex++;
                }
            }
            MenuMessage.RequestTaskRedPoint();
        }
        PromptDlg.getInstance.init(showText, new Vector3(0f, 90f, -250f), this.gameObject);
        SingletonBehaviour<TaskNetEvent>.instance.TaskGetListReq();
    }

    /// <summary>
    /// Opens the equipment panel on its first call only. That call saves the mask depth, moves the
    /// mask to the panel's z plus 0.1 and fires PopUpOpen. Later calls while it is open only swap
    /// the icon and the name.
    /// </summary>
    private void ShowPanelRewardEquip(int rewardItemId)
    {
        if (!objRewardEquip.activeSelf)
        {
            objRewardEquip.SetActive(true);
            tempMaskDepth = PopupMask.instance.depth;
            PopupMask.instance.depth = objRewardEquip.transform.position.z + 0.1f;
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.PopUpOpen);
        }
        resourceLoadEquipReward.resourceName = rewardItemId.ToString();
        labelItemName.text = Singleton<ItemInformationManager>.instance[rewardItemId].itemName;
    }

    /// <summary>
    /// Moves the cursor past the current item and shows the next reward with bigType 0. When the
    /// cursor reaches the end of the list, it closes the panel, restores the saved mask depth and
    /// fires PopUpClose to pair with the PopUpOpen.
    /// </summary>
    private void OnPanelRewardEquipCloseClick()
    {
        rewardEquipIndex++;
        while (rewardEquipIndex < rewardsEquip.Count)
        {
            if (Singleton<ItemInformationManager>.instance[rewardsEquip[rewardEquipIndex].nItemcode].bigType == 0)
            {
                ShowPanelRewardEquip(rewardsEquip[rewardEquipIndex].nItemcode);
                break;
            }
            rewardEquipIndex++;
        }
        if (rewardEquipIndex == rewardsEquip.Count && objRewardEquip.activeSelf)
        {
            objRewardEquip.SetActive(false);
            PopupMask.instance.depth = tempMaskDepth;
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.PopUpClose);
        }
    }

    //每日任务
    private void OnGetDailyTaskList(string[] message)
    {
    }
    private void OnDailyTaskGetReward(string[] message)
    {
        // message[0] is a result code where 0 means success and any other value picks an error
        // text. message[1] is the daily task id.
        int isTicket = int.Parse(message[0]);
        int taskId = int.Parse(message[1]);
        int dia = int.Parse(message[2]);


        // message[3] is the container's cost flag as bool.ToString() writes it ("True"/"False").
        bool isDiamond = bool.Parse(message[3]);//是否砖石领取
        // On success, the summary lists gold (item 1), experience (item 5) and badge points (item
        // 10). Gold is also credited locally, and when the diamond flag is set the task's cost is
        // taken from the diamond count. Then the list, energy info and clean availability are
        // requested again.
        if (isTicket == 0)
        {
            string showText = string.Empty;
            if (Singleton<DailyTaskManager>.instance[taskId].gold > 0)
            {
                showText += Singleton<ItemInformationManager>.instance[1].itemName + "x" + Singleton<DailyTaskManager>.instance[taskId].gold + "\n";
                DataShortcut.GetMyDatail().AddGoldCash(Singleton<DailyTaskManager>.instance[taskId].gold);
            }
            if (Singleton<DailyTaskManager>.instance[taskId].experience > 0)
            {
                showText += Singleton<ItemInformationManager>.instance[5].itemName + "x" + Singleton<DailyTaskManager>.instance[taskId].experience + "\n";
            }
            if (Singleton<DailyTaskManager>.instance[taskId].badgePoint > 0)
            {
                showText += Singleton<ItemInformationManager>.instance[10].itemName + "x" + Singleton<DailyTaskManager>.instance[taskId].badgepPointtask;
            }

            if (isDiamond)
            {
                DataShortcut.GetMyDatail().AddDiamondCash(-Singleton<DailyTaskManager>.instance[taskId].cost);
            }
            PromptDlg.getInstance.initSimple(showText);
            MenuMessage.RequestTaskRedPoint();
            SingletonBehaviour<DailyTaskNetEvent>.instance.DailyTaskGetListReq();
            SingletonBehaviour<DailyTaskNetEvent>.instance.VipGetEnergyInfoReq();
            SingletonBehaviour<DailyTaskNetEvent>.instance.ClenaCanGetReq();
        }
        else
        {
            LanguageKey[] languageKeys;
            if (isDiamond)
            {
                languageKeys = new LanguageKey[]
				{
					LanguageKey.DAILYTASK_ERR_03,
					LanguageKey.DAILYTASK_ERR_04,
					LanguageKey.DAILYTASK_ERR_05,
					LanguageKey.DAILYTASK_ERR_06
				};
            }
            else
            {
                languageKeys = new LanguageKey[]
				{
					LanguageKey.DAILYTASK_ERR_00,
					LanguageKey.DAILYTASK_ERR_01,
					LanguageKey.DAILYTASK_ERR_02
				};
            }
            // Error codes start at 1, so code 1 maps to the first key. A diamond claim has four
            // texts, for codes 1 to 4, and a normal claim has three, for codes 1 to 3.
            PromptDlg.getInstance.initSimple(languageKeys[isTicket - 1]);
        }
    }
    /// <summary>
    /// message[0] is the result. A result of 1 asks the server again for clean availability.
    /// Results 0 and 1 show GET_CLEAN_DES_0 or GET_CLEAN_DES_1, and larger results show no prompt.
    /// </summary>
    private void OnVIPGetClean(string[] message)
    {
        int dataValue = int.Parse(message[0]);
        int countNum = int.Parse(message[1]);
        if (dataValue == 1)
        {
            SingletonBehaviour<DailyTaskNetEvent>.instance.ClenaCanGetReq();
        }
        LanguageKey[] cleanErrors = new LanguageKey[] { LanguageKey.GET_CLEAN_DES_0, LanguageKey.GET_CLEAN_DES_1 };
        if (dataValue < cleanErrors.Length)
        {
            PromptDlg.getInstance.initSimple(cleanErrors[dataValue]);
        }
    }
    /// <summary>
    /// Result 0 shows ENERGY_DES_0 and then asks again for the energy info, result 1 shows
    /// ENERGY_ERR_0, and larger results show nothing.
    /// </summary>
    private void OnVIPGetEnergy(string[] message)
    {
        int dataValue = int.Parse(message[0]);
        LanguageKey[] energyErrors = new LanguageKey[]{
			LanguageKey.ENERGY_DES_0,
			LanguageKey.ENERGY_ERR_0
		};
        if (dataValue < energyErrors.Length)
        {
            PromptDlg.getInstance.initSimple(energyErrors[dataValue]);
        }
        if (dataValue == 0)
        {
            SingletonBehaviour<DailyTaskNetEvent>.instance.VipGetEnergyInfoReq();
        }
    }

    private void OpenLevelupEffect()
    {
        // Relies on LevelupNode having been found by name in Awake.
        LevelupNode.SendMessage("OnClick");
    }

    /// <summary>
    /// Runs only from the confirmation dialog opened by a "Complete" press.
    /// </summary>
    private void TaskCompleteResult(int taskId)
    {
        SingletonBehaviour<DailyTaskNetEvent>.instance.DailyTaskBuyReq(taskId);
    }

    private void PlayHuanYiFuSound()
    {
        // Looks up the tagged audio source on every play instead of caching it, then plays the
        // clip loaded by loadHuanYiFuSound.
        HuanYiFuSound = GameObject.FindGameObjectWithTag("PromptAudioSource").audio;
        HuanYiFuSound.clip = HuanYiFuClip;
        HuanYiFuSound.Play();
    }

    private void loadHuanYiFuSound()
    {
        // The folder is set on the shared asset manager before LoadAsset, which receives this
        // behaviour and the completion callback.
        Singleton<AssetManager<AudioClip>>.instance.folder = "SoundEffect";
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(this, "happybag_christmas", OnClipFinish);
    }

    private void OnClipFinish(AudioClip asset, params object[] args)
    {
        HuanYiFuClip = asset;
    }

    /// <summary>
    /// objs carries two bytes, the task count then the daily count, which are used directly as the
    /// red dots' alpha. A count of 0 hides a dot and 1 shows it fully.
    /// </summary>
    void OnTaskRedPointAck(params object[] objs)
    {
        byte taskNum = (byte)objs[0];
        byte dailyNum = (byte)objs[1];
        spriteDailyTaskRedPoint.alpha = dailyNum;
        spriteTaskRedPoint.alpha = taskNum;
    }
}
