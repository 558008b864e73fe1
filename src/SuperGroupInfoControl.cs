/*
 * Runs the super group member list popup. On the create event it loads GroupInfo when the player
 * is master, or GroupInfo1 otherwise. When the view raises the open event, it binds the member
 * collection and, for the master, refreshes the applications. Member actions from the view become
 * confirmation dialogs or direct SuperGroupMessage requests; list positions are turned into user
 * indices or slots through SuperGroupData. The Exist and transfer acknowledgements close the view,
 * and the apply-list events drive its red dot.
 */
using UnityEngine;

public class SuperGroupInfoControl : BaseViewControl<SuperGroupInfoView>
{
    private const string ResourceFolder = "Data/DialogPrefabs/SuperGroup";
    private const string ResoucreName1  = "GroupInfo";
    private const string ResoucreName2 = "GroupInfo1";

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SUPERGROUPINFO_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERGROUPINFO_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.SUPERGROUPINFO_CREATE, OnCreateInfo);

        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_EXIST_CLICK, OnExistClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_REMOVE_CLICK, OnRemoveClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_TRANSFER_CLICK, OnTransferClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_MOVE_CLICK, OnMoveClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_EXIST_ACK, OnExistAck);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_CHANGE_TITLE_CLICK, OnChangeTitleClick);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_TRANSFER_ACK, OnTransferAck);
        AddSingleViewEvent(GameEvent.SUPERGROUPAPPLY_REFRESH_LIST, OnRefreshApplyList);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_APPLY_LIST_CLICK, OnApplyListClick);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (view != null)
        {
            SuperGroupData _SuperGroupData = DataShortcut.M_SuperGroupData;

            view.InitDataView(_SuperGroupData.GetGroupData());

            if (_SuperGroupData.IsMaster())
            {
                // Stored applications are cleared before the request, so entries from an earlier
                // opening don't stay beside the new reply.
                _SuperGroupData.GroupApplyClear();

                SuperGroupMessage.OnSuperGroupApplyListReq();
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperGroupInfo View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        if (view != null)
        {
            // The prefab name is chosen again from IsMaster, with the same rule as OnCreateInfo.
            Singleton<AssetManager<GameObject>>.instance.Unload( DataShortcut.M_SuperGroupData.IsMaster()? ResoucreName1 : ResoucreName2, OnLoadFinish);
        }
    }

    private void OnCreateInfo(params object[] objs)
    {
        // Create events that arrive while the popup is open do nothing.
        if (view == null)
        {
            SuperGroupData _SuperGroupData = DataShortcut.M_SuperGroupData;

            LoadAsset(_SuperGroupData.IsMaster() ? ResoucreName1 : ResoucreName2);
        }
    }

    private void LoadAsset(string resoucreName)
    {
        Singleton<AssetManager<GameObject>>.instance.folder = ResourceFolder;
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, resoucreName, OnLoadFinish);
    }

    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        Object.Instantiate(asset);
    }

    private void OnExistClick(params object[] objs)
    {
        string _Tip = string.Format(UserMgr.getInstance.languageReader["SUPER_GROUP_INFO_LEAVE"], DataShortcut.M_SuperGroupData.GetMyGroupName());

        NoticeSystem _NoticeSystem = SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem();

        // Confirming calls the parameterless OnExistClick overload, chosen by the callback's
        // delegate type, and that overload sends the Exist request.
        _NoticeSystem.PopUpNoticeDlg(string.Empty, _Tip, OnExistClick);
    }

    private void OnRemoveClick(params object[] objs)
    {
        int param = (int)objs[0];

        string _Tip = string.Format(UserMgr.getInstance.languageReader["SUPER_GROUP_INFO_REMOVE"], 
            DataShortcut.M_SuperGroupData.GetMyUserName(param));

        NoticeSystem _NoticeSystem = SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem();

        // The row position goes to the dialog as a string through SetParam, and OnCallRemoveClick
        // parses it back; row 3 becomes "3" and then GetMyUserIndex(3).
        _NoticeSystem.PopUpNoticeDlg(string.Empty, _Tip, OnCallRemoveClick);

        _NoticeSystem.SetParam(objs[0].ToString());
    }

    private void OnTransferClick(params object[] objs)
    {
        int _Param = (int)objs[0];

        string _Tip = string.Format(UserMgr.getInstance.languageReader["SUPER_GROUP_INFO_TRANSFER"], 
            DataShortcut.M_SuperGroupData.GetMyUserName(_Param));

        NoticeSystem _NoticeSystem = SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem();

        _NoticeSystem.PopUpNoticeDlg(string.Empty, _Tip, OnCallTransferClick);

        _NoticeSystem.SetParam(objs[0].ToString());
    }

    private void OnCallRemoveClick(string what)
    {
        // int.Parse throws on text that isn't a number; here the text comes only from SetParam.
        SuperGroupMessage.OnSuperGroupRemoveReq(DataShortcut.M_SuperGroupData.GetMyUserIndex(int.Parse(what)));
    }

    private void OnCallTransferClick(string what)
    {
        SuperGroupMessage.OnSuperGroupTransferReq(DataShortcut.M_SuperGroupData.GetMyUserIndex(int.Parse(what)));
    }

    private void OnExistClick()
    {
        SuperGroupMessage.OnSuperGroupExistReq();
    }

    private void OnMoveClick(params object[] objs)
    {
        MoveType _Type = (MoveType)(int)objs[0];
        int      _DataIndex = (int)objs[1];

        // Slots are bytes, and in the default unchecked context slot 0 moved up wraps to 255; the
        // view disables Move Up on the first two rows and Move Down on the last possible row.
        byte _Slot = DataShortcut.M_SuperGroupData.GetMyUserSlot(_DataIndex);
        byte NewSlot = _Slot;

        // A member in slot 4 moved up sends (4, 3), and moved down sends (4, 5); any other
        // MoveType sends the slot unchanged.
        switch (_Type)
        {
            case MoveType.Up:
                NewSlot--;
                break;
            case MoveType.Down:
                NewSlot++;
                break;
        }

        SuperGroupMessage.OnSuperGroupMoveReq(_Slot, NewSlot);
    }

    private void OnExistAck(params object[] objs)
    {
        PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_EXIST_OK, -250f);

        view.OnGroupInfoClose();

        // Listeners of SUPERGROUP_INIT_ACK are told after the popup has closed.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_INIT_ACK);
    }

    private void OnChangeTitleClick(params object[] objs)
    {
        int _Index = (int)objs[0];
        string _Title = (string)objs[1];

        // The view sends its row position first and the new title second, matching objs[0] and
        // objs[1].
        SuperGroupMessage.OnSuperGroupChangeTitleReq(DataShortcut.M_SuperGroupData.GetMyUserIndex(_Index), _Title);
    }

    private void OnTransferAck(params object[] objs)
    {
        view.OnGroupInfoClose();
    }

    private void OnRefreshApplyList(params object[] objs)
    {
        // SuperGroupData decides whether pending applications show the dot.
        view.RefreshRedDot(DataShortcut.M_SuperGroupData.ShowApplyDot());
    }

    private void OnApplyListClick(params object[] objs)
    {
        // The dot state is recorded in SuperGroupData before the dot is hidden and the apply panel
        // is shown.
        DataShortcut.M_SuperGroupData.SetApplyDotState(1);

        view.RefreshRedDot(false);
        view.ShowApplyActive();
    }
}
