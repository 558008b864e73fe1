/*
 * Drives the member detail popup. A create event stores the chosen user index, asks the server for
 * that user's detail and loads the GroupDetail prefab. The prefab's view raises the open event
 * with itself, and OnInitView then fills it. Init reads the cached user detail and praise counters
 * through DataShortcut, pushes them to the view and sets which of the three praise buttons are
 * shown. A praise click is checked locally before a praise request is sent, and the two
 * acknowledgements refresh the view afterwards.
 */
using UnityEngine;

public class SuperGroupDetailControl : BaseViewControl<SuperGroupDetailView>
{
    private const string ResourceFolder = "Data/DialogPrefabs/SuperGroup";
    private const string ResoucreName = "GroupDetail";

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        // The view drives open and close: its Awake raises the open event with itself and its
        // OnDestroy raises the close event.
        AddCreateViewEvent(GameEvent.SUPERGROUPDETAIL_VIEW_CREATE);
        AddOpenViewEvent(GameEvent.SUPERGROUPDETAIL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.SUPERGROUPDETAIL_VIEW_CLOSE);

        AddCustomerEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_CLICK, OnPraiseClick);

        // These handlers use view without a null check, so they expect the detail popup to exist
        // when the replies arrive.
        AddSingleViewEvent(GameEvent.SUPERGROUPDETAIL_PRAISE_ACK, OnPraiseAck);
        AddSingleViewEvent(GameEvent.SUPERGROUPINFO_USERDETAIL_ACK, OnUserDetailAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        // Init runs here and again in OnUserDetailAck, because the detail reply and the view's
        // creation can come in either order.
        if (view != null)
        {
            Init();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("SuperGroupDetail View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        if (view != null)
        {
            // Unloads with the same name and callback that LoadAsset used.
            Singleton<AssetManager<GameObject>>.instance.Unload(ResoucreName, OnLoadFinish);
        }
    }

    protected override void OnCreateView(params object[] objs)
    {
        // objs[0] must be a boxed int user index, or the cast throws.
        int _param = (int)objs[0];

        // The index is stored even when a view already exists; only the detail request and the
        // prefab load are skipped in that case.
        DataShortcut.M_SuperGroupData.SetSelectUserIndex(_param);

        if (view == null)
        {
            // The request goes out before the prefab loads, so Init draws nothing until both the
            // view and the detail are present.
            SuperGroupMessage.OnSuperGroupUserDetailReq(_param);
            LoadAsset();
        }
    }

    private void LoadAsset()
    {
        // The folder is set on the shared singleton before every load, because
        // SuperGroupInfoControl sets the same field for its own prefabs.
        Singleton<AssetManager<GameObject>>.instance.folder = ResourceFolder;
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, ResoucreName, OnLoadFinish);
    }

    private void OnLoadFinish(GameObject asset, params object[] objs)
    {
        // The new instance's Awake raises the open event, and that event starts OnInitView.
        Object.Instantiate(asset);
    }

    private void Init()
    {
        if (view != null)
        {
            SuperGroupData _SuperGroupData = DataShortcut.M_SuperGroupData;
            // This stays null until the detail reply has been stored, so a view that opens early
            // stays empty until OnUserDetailAck.
            UserDetail _UserDetail = DataShortcut.M_UserData.GetUserDetailByUserIndex(_SuperGroupData.GetSelectUserIndex());
            if (_UserDetail != null)
            {
                int selfPraiseValue = DataShortcut.M_UserData.GetSuperGroupPraiseValue();
                view.RefreshUserDetail(_UserDetail.strHeadTime, _UserDetail.M_VIPLevel, _UserDetail.M_Membership, _UserDetail.M_Gender, _UserDetail.M_NickName,
                    _UserDetail.M_Level, _UserDetail.GetConstellation(), _UserDetail.province, _UserDetail.city, _UserDetail.coupleName,
                    _SuperGroupData.GetSelectPraiseCount(), selfPraiseValue);

                RefreshPraiseOneState();
                RefreshPraiseTenState();
                RefreshPraiseHunState();
            }
        }
    }

    private void RefreshPraiseOneState()
    {
        SuperGroupData _SuperGroupData = DataShortcut.M_SuperGroupData;
        // The single praise button shows only when all three checks pass.
        bool isOpen = DataShortcut.M_SuperGroupData.HasFreeTimes()
                    && DataShortcut.M_UserData.HasSuperGroupFreePraise()
                    && DataShortcut.M_SuperGroupData.CanPraise();

        view.RefreshPraiseOneState(isOpen);
    }

    private void RefreshPraiseTenState()
    {
        SuperGroupData _SuperGroupData = DataShortcut.M_SuperGroupData;

        int diamondCount = DataShortcut.GetMyDetail().M_DiamondCash;
        bool hasTimes = _SuperGroupData.HasDiamondTimes();

        // For example, with a cost of 10 the button shows at 10 diamonds and hides at 9, and it
        // also hides once no diamond times remain.
        view.RefreshPraiseTenState(diamondCount >= Singleton<GlobalManager>.instance.M_SuperGroupPraiseSDiamond && hasTimes);
    }

    private void RefreshPraiseHunState()
    {
        int diamondCount = DataShortcut.GetMyDetail().M_DiamondCash;

        // The hundred-praise button checks only its cost, M_SuperGroupPraiseBDiamond; no times
        // limit applies.
        view.RefreshPraiseHunState(diamondCount >= Singleton<GlobalManager>.instance.M_SuperGroupPraiseBDiamond);
    }

    private void OnPraiseClick(params object[] objs)
    {
        // Kinds 0, 1 and 2 come from the view's single, ten and hundred buttons; any other value
        // skips these checks.
        int Value = (int)objs[0];

        if (Value == 0)
        {
            if(DataShortcut.M_UserData.HasSuperGroupFreePraise() == false)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_PRAISE_FREE, -250f);
                return;
            }
        }
        else if(Value == 1)
        {
            if(DataShortcut.M_SuperGroupData.HasDiamondTimes() == false)
            {
                PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(100002013), -250f);
                return;
            }

            if(DataShortcut.GetMyDetail().M_DiamondCash < Singleton<GlobalManager>.instance.M_SuperGroupPraiseSDiamond)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250f);
                return;
            }
        }
        else if (Value == 2)
        {
            if (DataShortcut.GetMyDetail().M_DiamondCash < Singleton<GlobalManager>.instance.M_SuperGroupPraiseBDiamond)
            {
                PromptDlg.getInstance.initSimple(LanguageKey.LANGUUAGE_KEY_34, -250f);
                return;
            }
        }

        SuperGroupData _SuperGroupData = DataShortcut.M_SuperGroupData;
        
        // The praise kind is sent as a byte, alongside the selected group ID and user index.
        if (_SuperGroupData.HasSelectSuperGroup())
        {
            SuperGroupMessage.OnSuperGroupPraiseReq(_SuperGroupData.GetSelectSuperGroupID(), _SuperGroupData.GetSelectUserIndex(), (byte)Value);
        }
        else
        {
            PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_PRAISE_ERROR, -250f);
        }
    }

    private void OnPraiseAck(params object[] objs)
    {
        // objs[0] is the praise kind as a byte and objs[1] is the target's new praise total.
        byte Value = (byte)objs[0];
        int PraiseValue = (int)objs[1];

        // A free praise changes only the single button and the player's own count, while a diamond
        // praise changes the cash that both diamond buttons depend on.
        if(Value == 0)
        {
            RefreshPraiseOneState();
            view.RefreshSelfPraiseCnt(DataShortcut.M_UserData.GetSuperGroupPraiseValue());
        }
        else
        {
            RefreshPraiseTenState();
            RefreshPraiseHunState();
        }

        view.RefreshPraiseValue(PraiseValue);

        // The key is built from the kind, so kind 1 reads "SUPER_GROUP_PRAISE_CNT1".
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["SUPER_GROUP_PRAISE_CNT"+Value], -250f);
    }

    private void OnUserDetailAck(params object[] objs)
    {
        // Reruns the full refresh now that GetUserDetailByUserIndex can find the user.
        Init();
    }
}
