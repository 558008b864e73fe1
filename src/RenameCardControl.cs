/*
 * Drives a two-step rename that uses a rename card. Creation loads the RenameCard prefab. When the
 * view opens, it is reset and hidden while the server is asked whether a name is booked, and the
 * reply shows the view either directly or after a notice. A rename click sends the name with flag
 * 0. On success, the player confirms in a notice, and the same name is resent with flag 1, whose
 * success consumes one card and closes the view. m_NewFlag records which step a reply answers.
 */
using UnityEngine;
using System;

public class RenameCardControl : BaseViewControl<RenameCardView>
{
    /// <summary>
    /// Folder and name of the prefab that LoadAsset loads.
    /// </summary>
    private const string ResourceFolder = "Data/Prefabs/Bag";
    private const string ResoucreName = "RenameCard";
    /// <summary>
    /// The name and notice flag from the click are kept so the confirm step resends the same
    /// values.
    /// </summary>
    private string m_UpdateName;
    private int m_IsNotice;
    /// <summary>
    /// 0 after the first request and 1 after the confirmed one. RespondChangeName reads it to pick
    /// its branch, so each reply must answer the latest request.
    /// </summary>
    private int m_NewFlag;

    protected override void OnInit()
    {

    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.RENAMECARD_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.RENAMECARD_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.RENAMECARD_CHECK_NAME_IS_BOOK_ACK, RespondCheckNameIsBook);
        AddSingleViewEvent(GameEvent.RENAMECARD_RENAME_CLICK, RequestChangeName);
        AddSingleViewEvent(GameEvent.RENAMECARD_RENAME_ACK, RespondChangeName);

        // Creation goes through OnCreateView, which loads the prefab only when kg is null, so a
        // repeated create event makes no second copy.
        AddCustomerEvent(GameEvent.RENAMECARD_VIEW_CREATE, OnCreateView);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (kg != null)
        {
            kg.ClearData();
            kg.HideReNameView();
            // The view stays hidden until the booked-name reply arrives and RespondCheckNameIsBook
            // shows it.
            ReNameCardMessage.RequestCheckNameIsBook();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("ReNameCard View Missing!");
        }
    }

    protected override void OnUpdate()
    {

    }

    public override void Reset()
    {

    }

    // 创建界面
    private void OnCreateView (params object[] objs)
    {
        if (kg == null)
            LoadAsset();
    }

    private void LoadAsset ()
    {
        Singleton<AssetManager<GameObject>>.instance.folder = ResourceFolder;
        Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, ResoucreName, OnLoadFinish);
    }

    private void OnLoadFinish (GameObject asset, params object[] objs)
    {
        // The instance isn't kept here; RenameCardView raises RENAMECARD_VIEW_OPEN with itself
        // from its Awake.
        GameObject obj = UnityEngine.Object.Instantiate(asset) as GameObject;
    }

    private void RequestChangeName (params object[] objs)
    {
        // objs holds the label text and then the 1 or 0 from the OK checkbox; the int cast needs a
        // boxed int.
        m_UpdateName = objs[0].ToString();
        m_IsNotice = (int)objs[1];

        // Whitespace-only input, such as three spaces, is rejected locally with a prompt, and no
        // request is sent.
        if (m_UpdateName.Trim().Length == 0)
        {
            PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["BABYNAME_NONE"], "Notice");
            return;
        }

        SendQueryChangeNameMsg();
    }

    private void RespondCheckNameIsBook (params object[] objs)
    {
        // Code 1 shows a notice with the returned name, whose confirm opens the view and whose
        // cancel closes it; any other code opens the view at once.
        if ((int)objs[0] == 1)
        {
            PopNotice(string.Format(UserMgr.getInstance.languageReader["RENAMECARD_TIP1"], objs[1]),
                delegate() { OpenReNameView(); }, delegate() { kg.CloseView(); }
            );
        }
        else
        {
            OpenReNameView();
        }
    }

    private void SendQueryChangeNameMsg ()
    {
        m_NewFlag = 0;
        ReNameCardMessage.RequestChangeName(m_UpdateName, m_IsNotice, m_NewFlag);
    }

    private void SendUpdateChangeNameMsg ()
    {
        m_NewFlag = 1;
        ReNameCardMessage.RequestChangeName(m_UpdateName, m_IsNotice, m_NewFlag);
    }

    private void RespondChangeName (params object[] objs)
    {
        int _ret = (int)objs[0];

        // An m_NewFlag of 0 means this reply answers the first request.
        if (m_NewFlag == 0)
        {
            if (_ret == 0)
            {
                kg.HideReNameView();
                // The view hides and a notice echoes the label text; confirm sends the flag 1
                // request, and cancel reopens the view.
                PopNotice(string.Format(UserMgr.getInstance.languageReader["RENAMECARD_TIP7"], kg.GetReName()), SendUpdateChangeNameMsg, OpenReNameView);
            }
            else if (_ret == 1)
            {
                // Codes 1 to 5 each show a prompt and leave the view as it is; any other code does
                // nothing.
                ShowPromptDlg("RENAMECARD_TIP8");
            }
            else if (_ret == 2)
            {
                ShowPromptDlg("RENAMECARD_TIP10");               
            }
            else if (_ret == 3)
            {
                ShowPromptDlg("LANGUUAGE_KEY_199");
            }
            else if (_ret == 4)
            {
                ShowPromptDlg("RENAMECARD_TIP9");
            }
            else if (_ret == 5)
            {
                ShowPromptDlg("STATE_NEW_PLAYER_CHAR_CREAT_ACK_TIP2");
            }
        }
        else
        {
            if (_ret == 0)
            {
                // Success consumes one rename card: a card with more than one use loses one, so 3
                // becomes 2, and a card with a single use is removed. Each path raises its own bag
                // event.
                BagInformation _bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(ItemHelper.GetRenameCardItemcode());

                if (_bagInfo.GetTimes() > 1)
                {
                    _bagInfo.AddTimes(-1);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_DBLCLICK_ACK, _ret);
                }
                else
                {
                    DataShortcut.M_BagData.RemoveItem(ItemHelper.GetRenameCardItemcode());
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_MSG_HOWARDROBE_ACK);
                }
                ShowPromptDlg("RENAMECARD_TIP11");
                kg.CloseView();
            }
            else if (_ret == 1)
            {
                // Code 1 reopens the view for another name, codes 2 and 4 close it, and other
                // codes do nothing.
                ShowPromptDlg("RENAMECARD_TIP8");
                OpenReNameView();
            }
            else if (_ret == 2)
            {
                ShowPromptDlg("RENAMECARD_TIP10");
                kg.CloseView();
            }
            else if (_ret == 4)
            {
                ShowPromptDlg("RENAMECARD_TIP9");
                kg.CloseView();
            }
            
        }
    }

    private void OpenReNameView()
    {
        kg.ShowReNameView();
    }

    private void ShowPromptDlg(string content)
    {
        PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[content], "Notice");
    }

    /// <summary>
    /// Uses the main notice system with an empty title; either callback may be null.
    /// </summary>
    private void PopNotice(string content, NoticeDlgControl.NoticeBtnClick confirmcallback = null, NoticeDlgControl.NoticeBtnClick cancelcallback = null)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, content, confirmcallback, cancelcallback, false);
    }
}
