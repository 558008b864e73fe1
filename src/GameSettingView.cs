/*
 * Renders the setting panel's invite and tip toggles and reports clicks and visibility as game
 * events. OnEnable fires the open event with this view and hooks the click handlers, and OnDisable
 * fires the close event and unhooks them, so each handler is attached once per enable. Clicks only
 * raise events carrying an int; the widgets change only when the control calls the Refresh
 * methods.
 */
using UnityEngine;

/// <summary>
/// Game setting view.
/// </summary>
public class GameSettingView : BaseView
{
    [SerializeField] private GameObject m_InviteOff;
    [SerializeField] private GameObject m_InviteOn;
    [SerializeField] private GameObject m_TipOn;
    [SerializeField] private GameObject m_TipOff;


    [SerializeField]
    private UIScrollBar m_ScrollBarMusic;
    [SerializeField]
    private UIEventListener m_BtnMusicBar;

    /// <summary>
    /// Handlers are added on every enable and removed on every disable.
    /// </summary>
    void OnEnable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_VIEW_OPEN, this);
        UIEventListener.Get(m_InviteOff.gameObject).onClick += OnInviteOff;
        UIEventListener.Get(m_InviteOn.gameObject).onClick += OnInviteOn;
        UIEventListener.Get(m_TipOn.gameObject).onClick += OnTipOn;
        UIEventListener.Get(m_TipOff.gameObject).onClick += OnTipOff;
    }

    void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_VIEW_CLOSE);
        UIEventListener.Get(m_InviteOff.gameObject).onClick -= OnInviteOff;
        UIEventListener.Get(m_InviteOn.gameObject).onClick -= OnInviteOn;
        UIEventListener.Get(m_TipOn.gameObject).onClick -= OnTipOn;
        UIEventListener.Get(m_TipOff.gameObject).onClick -= OnTipOff;
    }

    public void RefreshInviteWidgets(bool isOn)
    {
        // Exactly one widget of each on/off pair is active, chosen by isOn.
        m_InviteOff.SetActive(!isOn);
        m_InviteOn.gameObject.SetActive(isOn);
    }

    public void RefreshTipWidgets(bool isOn)
    {
        m_TipOff.SetActive(!isOn);
        m_TipOn.SetActive(isOn);
    }

    void Update()
    {
        // Every frame the music scrollbar position is pushed to the background music volume, apart
        // from the saved volume value.
        SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().SetVolume(m_ScrollBarMusic.scrollValue);
    }
    void OnInviteOff(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, 0);
    }
    void OnInviteOn(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, 1);
    }

    void OnTipOff(GameObject go)
    {
        // The tip-off widget sends 1 and the tip-on widget sends 0, the reverse of the invite
        // pair's numbering.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_TIP_STATE_CHANGE, 1);
    }

    void OnTipOn(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_TIP_STATE_CHANGE, 0);
    }
}
