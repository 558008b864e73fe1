/*
 * Activity window with a list of activities backed by ActivityInfoData and a scrollable panel
 * showing a title sprite, time text, a grid of task IDs and a description. Clicks and grid
 * selections are not handled here; they are turned into GameEvent notifications, and the control
 * side answers by calling ShowTask, RefreshTaskView or ShowRole. ShowTask restacks the panel
 * vertically from fixed offsets each time, and it relies on the drag panel position and clip
 * cached in OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityView : BaseView
{
    [SerializeField]
    private UIDataView m_ActivityInfoDataView;

    [SerializeField]
    private UIDraggablePanel m_TaskDragPanel;

    [SerializeField]
    private GameObject m_TaskTitle;
    [SerializeField]
    private UISprite m_TaskTitleSprite;
    [SerializeField]
    private GameObject m_ActivityTime;
    [SerializeField]
    private UILabel m_ActivityTimeLabel;
    [SerializeField]
    private UISprite m_ActivityLine;
    [SerializeField]
    private GridIntContents m_TaskIntGontents;
    [SerializeField]
    private GameObject m_ActivityDes;
    [SerializeField]
    private UILabel m_ActivityDesLabel;

    [SerializeField]
    private Popup m_PopupShowRole;

    /// <summary>
    /// The drag panel position and clip are captured on enable, and ShowTask restores them so each
    /// activity starts from that scroll state.
    /// </summary>
    private Vector3 m_TaskDragPos;
    private Vector4 m_TaskDragClip;
    private UIPanel m_TaskPanel;
    private UIResourceGrid m_TaskResGrid;

    /// <summary>
    /// Last reported list index; it starts at 0.
    /// </summary>
    private int m_dataIndex;

	private void OnEnable()
	{
        m_TaskPanel = m_TaskDragPanel.GetComponent<UIPanel>();
        m_TaskDragClip = m_TaskPanel.clipRange;
        m_TaskDragPos = m_TaskDragPanel.transform.localPosition;
        m_TaskResGrid = m_TaskIntGontents.resourceGrid;

        m_ActivityInfoDataView.ItemClicked += OnInfoItemClick;
        m_TaskResGrid.ItemSelected += OnTaskItemSelect;

        // Passes the view itself as the event argument.
        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        // Unsubscribing mirrors OnEnable, so re-enabling the view does not attach the handlers
        // twice.
        m_ActivityInfoDataView.ItemClicked -= OnInfoItemClick;
        m_TaskResGrid.ItemSelected -= OnTaskItemSelect;

        Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_VIEW_CLOSE);
    }

    private void OnInfoItemClick(int cellIndex, int dataIndex, string message)
    {
        // Clicking the current item fires nothing; because m_dataIndex starts at 0, this includes
        // a first click on index 0.
        if (m_dataIndex != dataIndex)
        {
            m_dataIndex = dataIndex;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_INFO_ITEM_CLICK
                                                                                                , dataIndex);
        }
    }

    /// <summary>
    /// 重置Panel
    /// </summary>
    private void ResetPanel()
    {
        // Turning off a running SpringPanel stops its pending motion from moving the panel after
        // ShowTask resets the position.
        SpringPanel springPanel = m_TaskPanel.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.enabled = false;
        }
    }
    /// <summary>
    /// 显示活动玩法标题及活动内容
    /// </summary>
    public void ShowTask(string titleIcon, string actTime, 
                         List<int> taskList, string des)
    {
        ResetPanel();
        Vector3 titlePos = m_TaskTitle.transform.localPosition;
        Vector3 actTimePos = m_ActivityTime.transform.localPosition;
        Vector3 taskPos = m_TaskIntGontents.transform.localPosition;
        Vector3 desPos = m_ActivityDes.transform.localPosition;

        // "0", null and empty all mean no title: the title is hidden and the layout moves up.
        bool isEmptyString = titleIcon == "0" || string.IsNullOrEmpty(titleIcon);
        m_TaskTitle.SetActive(!isEmptyString);
        m_TaskTitleSprite.spriteName = titleIcon;
        m_TaskTitleSprite.alpha = isEmptyString ? 0 : 1;
        
        m_ActivityTime.SetActive(true);
        m_ActivityTimeLabel.text = actTime;

        m_TaskIntGontents.resourceGrid.Reset();
        m_TaskIntGontents.resourceGrid.resourceCount = taskList.Count;
        m_TaskIntGontents.intContents = taskList;

        bool existTask = taskList.Count > 0;
        m_ActivityDes.SetActive(true);
        m_ActivityDesLabel.text = des;

        m_ActivityLine.alpha = existTask ? 1 : 0;
        // The clip height is 480 without a title and 512 with one.
        m_TaskDragClip.z = isEmptyString ? 480 : 512;
        m_TaskPanel.clipRange = m_TaskDragClip;
        m_TaskDragPanel.transform.localPosition = m_TaskDragPos;
        // The layout stacks downward: the title sits at 76 (258 without a title), the time 120
        // below it, the tasks 75 below that, each task 120 high, and the description after them.
        // With a title and 2 tasks the time is at -44, the tasks at -119 and the description at
        // -119-240+5 = -354. With no tasks the description sits 90 below the time, plus 5.
        float titlePosY = isEmptyString ? 258 : 76;
        titlePos = new Vector3(titlePos.x, titlePosY, titlePos.z);
        actTimePos = new Vector3(actTimePos.x, titlePos.y - 120, actTimePos.z);
        taskPos = new Vector3(taskPos.x, actTimePos.y - 75, taskPos.z);
        float desPosY = existTask ? taskPos.y - taskList.Count * 120 : actTimePos.y - 90;
        desPos = new Vector3(desPos.x, desPosY + 5, desPos.z);

        m_TaskTitle.transform.localPosition = titlePos;
        m_ActivityTime.transform.localPosition = actTimePos;
        m_TaskIntGontents.transform.localPosition = taskPos;
        m_ActivityDes.transform.localPosition = desPos;
    }

    /// <summary>
    /// 刷新任务界面
    /// </summary>
    public void RefreshTaskView()
    {
        m_TaskIntGontents.resourceGrid.RefreshCells();
    }

    private void OnTaskItemSelect(object content, Transform trans)
    {
        int activityTaskID = (int)content;
        // Branches on the name of the tapped child transform.
        switch (trans.name)
        {
            // 领取奖励
            case "TaskBtn":
                Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_TASK_ITEM_SELECT
                                                                                                    , activityTaskID);
                break;
            // 热图tips
            case "Avatar00":
            case "Avatar01":
            case "Avatar02":
            case "Avatar03":
                // "Avatar02".Substring(7) gives "2", so the slot index is 0 to 3.
                int index = int.Parse(trans.name.Substring(7));
                Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.ACTIVITY_SHOW_TIPS, activityTaskID, index);
                break;
        }
    }

    /// <summary>
    /// 设置活动数据
    /// </summary>
    public void SetDataColletion(ActivityInfoData actInfoData)
    {
        // Handing the collection to the data view fills the activity list.
        m_ActivityInfoDataView.DataCollection = actInfoData;
    }

    public void ShowRole()
    {
        m_PopupShowRole.Open();
    }
}
