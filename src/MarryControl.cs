/*
 * Drives the proposal dialog. Events either send marriage requests through MarryMessage or show a
 * panel. A show request calls RefreshView at once when kg is non-null; otherwise it loads the
 * dialog prefab first and shows the panel in the load callback. RefreshView closes all panels and
 * then opens the one for the given ShowViewType, reading MarryData.currentReqReturn for server
 * responses.
 */
using UnityEngine;

public class MarryControl : BaseViewControl<MarryReqDialogView>
{
    /// <summary>
    /// Each value selects one branch in RefreshView. The value travels through the asset loader as
    /// a boxed argument.
    /// </summary>
    private enum ShowViewType
    {
        Respond,
        Receiver,
        Watting,
        Invitation,
        Cancel
    }

    public MarryControl()
    {
    }

    // 初始化数据
    protected override void OnInit()
    {
    }

    // 初始化事件
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.MARRIAGE_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.MARRIAGE_VIEW_CLOSE);
        AddCustomerEvent(GameEvent.MARRIAGE_CLOSEPANEL, OnClosePanel);
        AddCustomerEvent(GameEvent.MARRIAGE_ON_MARRYBUTTONCLICK, SendMarryRequest);
        AddCustomerEvent(GameEvent.MARRIAGE_OPENWAITTING, ShowWaittingPanel);
        AddCustomerEvent(GameEvent.MARRIAGE_CANELREQUEST, CancelMarryRequest);
        AddCustomerEvent(GameEvent.MARRIAGE_OPENREQPANEL, ShowRequestPanel);
        AddCustomerEvent(GameEvent.MARRIAGE_ON_REQUEST_FINISHED, OnMarryRequestFinished);
        AddCustomerEvent(GameEvent.MARRIAGE_CANCELREQUEST, RefuseMarryRequest);
        AddCustomerEvent(GameEvent.MARRIAGE_CLOSEALLPOPPANEL, CloseAllPanel);
        AddCustomerEvent(GameEvent.MARRIAGE_ALLOWREQUEST, AllowMarryRequest);
        AddCustomerEvent(GameEvent.MARRIAGE_SHOWINVITE, ShowMarryInvite);
        AddCustomerEvent(GameEvent.MARRIAGE_GETINVITE_JOINROOM, JoinToInviteRoom);
        AddCustomerEvent(GameEvent.MARRIAGE_CANCEL, CancelMarry);
        // The lambda ignores the event arguments and sends the love-letter purchase directly.
        AddCustomerEvent(GameEvent.MARRIAGE_BUYLOVELETTER, objs => MarryMessage.MARRY_BUYLOVELETTER());
    }

    // 初始化View
    protected override void OnInitView(params object[] objs)
    {
    }

    // 重置
    public override void Reset()
    {
        // No view type is passed here, so OnDlgLoadFinish receives an empty argument list and
        // neither instantiates the prefab nor refreshes a panel.
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "ScenePrefabs/Marry/CourtShipDialogTrigger",
                    "CourtShipDialogTrigger",
                    OnDlgLoadFinish);
    }

    // 每帧信息刷新
    protected override void OnUpdate()
    {
    }

    // 监听与发送结婚申请请求
    public void SendMarryRequest(params object[] objs)
    {
        string reviverNickName = (string)objs[0];
        MarryMessage.MARRY_SENDREQUEST_REQ(reviverNickName);
    }

    private void OnClosePanel(params object[] args)
    {
        kg.CloseAllPanel();

        // The first argument is optional. When it is present it must be a boxed bool, and true
        // adds the time-out tip after closing.
        if (args != null && args.Length > 0)
        {
            bool isShowTips = (bool)args[0];
            if (isShowTips)
            {
                kg.ShowTimeOutTips();
            }
        }
    }

    //打开发送申请面板
    private void ShowWaittingPanel(params object[] objs)
    {
        if (kg != null)
        {
            RefreshView(ShowViewType.Watting);
        }
        else
        {
            // The view type rides along with the load, so the same panel opens once the prefab is
            // ready.
            LoadNoticeDlg(ShowViewType.Watting);
        }
    }

    //打开接收到他人申请面板
    private void ShowRequestPanel(params object[] objs)
    {
        if (kg != null)
        {
            RefreshView(ShowViewType.Receiver);
        }
        else
        {
            LoadNoticeDlg(ShowViewType.Receiver);
        }
    }

    //关闭所有面板
    private void CloseAllPanel(params object[] objs)
    {
        kg.CloseAllPanel();
    }

    //成功接收到服务器返回的原因
    private void OnMarryRequestFinished(params object[] objs)
    {
        if (kg != null)
        {
            RefreshView(ShowViewType.Respond);
        }
        else
        {
            LoadNoticeDlg(ShowViewType.Respond);
        }
    }

    //取消发送的消息
    private void CancelMarryRequest(params object[] objs)
    {
        string targetNickname = (string)objs[0];
        // Cancels the proposal sent to the stored receiver; the nickname passed in the event (this
        // player's own) is read but not used.
        MarryMessage.MARRY_CANCELREQUEST_REQ(DataShortcut.M_MarryData.GetReceiverNickName());
    }

    //拒绝结婚请求
    public void RefuseMarryRequest(params object[] objs)
    {
        kg.ResetMaskDepth();
        string targetNickname = (string)objs[0];
        int errormsgnumber = (int)objs[1];

        MarryMessage.MARRY_CANELREQ_REQ(targetNickname, errormsgnumber);
    }

    //接收结婚请求
    public void AllowMarryRequest(params object[] objs)
    {
        kg.ResetMaskDepth();
        string targetNickname = (string)objs[0];
        MarryMessage.MARRY_ALLOWMARRY_REQ(targetNickname);
    }

    //显示被邀请信息
    public void ShowMarryInvite(params object[] objs)
    {
        if (kg != null)
        {
            RefreshView(ShowViewType.Invitation);
        }
        else
        {
            LoadNoticeDlg(ShowViewType.Invitation);
        }
    }

    //加入被邀请的房间
    public void JoinToInviteRoom(params object[] objs)
    {
        int roomNo = (int)objs[0];
        string roomPwd = (string)objs[1];
        
        RoomMessage.RM_INTO_REQ(roomNo, roomPwd);

    }

    //邀请被取消
    public void CancelMarry(params object[] obj)
    {
        if (kg != null)
        {
            RefreshView(ShowViewType.Cancel);
        }
        else
        {
            LoadNoticeDlg(ShowViewType.Cancel);
        }
    }

    // 先加载对话UI再开始启动对应面板
    private void LoadNoticeDlg(ShowViewType viewType)
    {
        // This path sets the loader's folder to "Data" before loading. Reset loads the same prefab
        // without setting it.
        Singleton<AssetManager<GameObject>>.instance.folder = "Data";
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "ScenePrefabs/Marry/CourtShipDialogTrigger",
                    "CourtShipDialogTrigger",
                    OnDlgLoadFinish, viewType);
    }

    // 加载对话资源完成
    private void OnDlgLoadFinish(GameObject asset, params object[] objs)
    {
        // Only loads started by LoadNoticeDlg carry a view type. Loads without one, such as the
        // one from Reset, skip both the instantiation and the refresh.
        if (objs.Length > 0)
        {
            Object.Instantiate(asset);

            // The argument is a boxed ShowViewType. C# allows unboxing an enum to its underlying
            // int, so the two-step cast works.
            ShowViewType viewType = (ShowViewType)(int)objs[0];

            RefreshView(viewType);
        }
    }

    private void OnRespond()
    {
        MarryData myMarrydata = DataShortcut.M_MarryData;

        // NeedLoveBook and Succeed both show the waiting panel. Allow marks this player as
        // courting the stored receiver and then moves to the marry scene: by leaving the room with
        // StateMarry as the target when in a room, or by switching scenes directly otherwise.
        // Cancel closes the panels before its prompt, while ShowTips only prompts.
        switch (myMarrydata.currentReqReturn)
        {
            case MarryData.MarryInviteErrorTpye.NeedLoveBook:
                // 发送邀请
                kg.ShowWattingPanel();
                break;
            case MarryData.MarryInviteErrorTpye.Succeed:
                // 成功
                kg.ShowWattingPanel();
                break;
            case MarryData.MarryInviteErrorTpye.Allow:
                // 对方接受
                DataShortcut.GetMyDatail().SetCoupleState(1);
                DataShortcut.GetMyDatail().coupleName = myMarrydata.GetReceiverNickName();
                // 跳转
                if (DataShortcut.M_RoomData.PlayerIsInRoom(DataShortcut.GetMyDatail().M_NickName))
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(
                    GameEvent.ROOM_OUTOF, new object[] { State.StateMarry });
                }
                else
                {
                    Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateMarry);
                }
                break;
            case MarryData.MarryInviteErrorTpye.Cancel:
                // 请求被拒绝
                CloseAllPanel();
                PromptDlg.getInstance.initSimple(myMarrydata.needshowTipsInfo, -250);
                break;
            case MarryData.MarryInviteErrorTpye.ShowTips:
                PromptDlg.getInstance.initSimple(myMarrydata.needshowTipsInfo, -250);
                break;
            default:
                break;
        }
    }

    private void CheckIsReady()
    {
        // ROOM_READY_CLICK fires only when this player is in a room and is already marked ready.
        // Otherwise nothing is triggered.
        if (DataShortcut.M_RoomData.PlayerIsInRoom(DataShortcut.GetMyDatail().M_NickName) &&
            DataShortcut.M_RoomData.SelfIsReady())
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.ROOM_READY_CLICK);
        }
    }

    private void RefreshView(ShowViewType viewType)
    {
        // Closing everything first means only the panel for viewType is left open.
        kg.CloseAllPanel();
        switch (viewType)
        {
            case ShowViewType.Respond:
                OnRespond();
                break;
            case ShowViewType.Receiver:
                kg.ShowReqPanel();
                CheckIsReady();
                break;
            case ShowViewType.Watting:
                kg.ShowWattingPanel();
                break;
            case ShowViewType.Invitation:
                // 被邀请
                kg.ShowInvite();
                break;
            case ShowViewType.Cancel:
                kg.ShowCancelTips();
                break;
        }

    }
}
