/// <summary>
/// Listens for keyboard-press events, reports each press and its touch position to the server, and
/// feeds the position into AntiPlugData. When that data reports a repeated exact position, a notice
/// is shown whose OK button quits the application. ANTIPLUG_CLEAR_DATA resets the history and
/// reloads its limits.
/// </summary>
public class AntiPlugControl : BaseControl
{
    private AntiPlugData m_AntiPlugData;
    
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddCustomerEvent(GameEvent.ANTIPLUG_KEYBOARD, KeyboardHandle);
        AddCustomerEvent(GameEvent.ANTIPLUG_CLEAR_DATA,  MsgClearData);
        m_AntiPlugData = DataShortcut.M_AntiPlugData;
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
    
    private void KeyboardHandle(params object[] objs)
    {
        // A press with no current touch is neither sent nor recorded.
        if (UICamera.currentTouch == null)
        {
            return;
        }
        
        int keyIndex = (int)objs[0];
        // Coordinates are sent as ints scaled by 1000, so an x of 0.5123 becomes 512.
        Singleton<ClientSocket>.instance.SendMessage(700, 154, new object[]{(byte)(keyIndex), (int)(UICamera.currentTouch.pos.x * 1000), (int)(UICamera.currentTouch.pos.y * 1000)});
        if (m_AntiPlugData.Add(UICamera.currentTouch.pos.x, UICamera.currentTouch.pos.y, keyIndex))
        {
            Singleton<LogManager>.instance.DebugLog("Antiplugin -> found~~~~~~~~~~~~~~~~~~~~");
            // 弹出插件提示框
            SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, UserMgr.getInstance.languageReader[LanguageKey.CHEAT_ILLEGALSOFT_USING], NoticeDlgState.STATE_OK_ONLY, UnityEngine.Application.Quit, false);
            // The history is cleared so the same points do not trigger the notice again.
            m_AntiPlugData.Clear();
        }
    }

    private void NoticeHanler()
    {
        SingletonBehaviour<GameMainControl>.instance.StartCoroutine(WaitForNoticeResult());
    }

    private System.Collections.IEnumerator WaitForNoticeResult()
    {
        // Polls once per frame until the notice result leaves -1, then quits.
        while (NoticeDlg.instance.result == -1)
        {
            yield return 1;
        }
        
        UnityEngine.Application.Quit();
    }
    
    private void MsgClearData(params object[] objs)
    {
        m_AntiPlugData.Reset();
    }
}
