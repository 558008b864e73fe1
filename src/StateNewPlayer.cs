/// <summary>
/// The new-player scene (State.StateNewPlayer), named after it. It is the view NewPlayerControl
/// binds: NewPlayerView announces itself with NEWPLAYER_VIEW_OPEN when the scene loads.
/// The player enters a name and OK sends GW_CHAR_CREAT_REQ; the server answers GW_CHAR_CREAT_ACK
/// (int result, 0 = created) and, for a created role, carries the login on as for an existing one
/// (GW_CHANNELSEL_ACK, then LoginControl's chain to the community hall). Any other result means the
/// name can't be had.
/// </summary>
public class StateNewPlayer : NewPlayerView
{
    public UIInput m_NickName;

    /// <summary>
    /// OK: [cstring nickname] [int32 figure]; the scene offers no figure, so the first one (0).
    /// </summary>
    void CreateRole()
    {
        Singleton<ClientSocket>.instance.SendMessage((int)Major.GW_BASE, (int)GW_BASE.GW_CHAR_CREAT_REQ, m_NickName.text, 0);
    }

    void GW_CHAR_CREAT_ACK(Message msg)
    {
        msg.Clear();
        int result = 0;
        msg.Pop(ref result);
        if (result != 0)
        {
            PromptDlg.getInstance.initSimple(LanguageKey.STATE_NEW_PLAYER_CHAR_CREAT_ACK_TIP2);
        }
    }
}
