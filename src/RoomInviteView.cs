/*
 * Invite toggle view. Enabling it raises the open event with itself as argument and hooks both
 * click handlers; disabling it raises close and unhooks them. Clicking either widget raises the
 * forbid-invite state change with 0 or 1.
 */
using UnityEngine;

public class RoomInviteView : BaseView {
	
	[SerializeField]
	private GameObject		m_InviteOff;
    [SerializeField]
    private GameObject      m_InviteOn;

	void OnEnable()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.ROOMINVITE_VIEW_OPEN, new object[]{this});
        UIEventListener.Get(m_InviteOff.gameObject).onClick += OnInviteOff;
        UIEventListener.Get(m_InviteOn.gameObject).onClick += OnInviteOn;
    }
	
	void OnDisable()
	{
		// Unlike open, close passes an empty argument array rather than this view.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.ROOMINVITE_VIEW_CLOSE, new object[]{});
        UIEventListener.Get(m_InviteOff.gameObject).onClick -= OnInviteOff;
        UIEventListener.Get(m_InviteOn.gameObject).onClick -= OnInviteOn;
    }

    public void RefreshInviteWidgets(bool isOn)
    {
        // Only one widget is active at a time: the off widget shows while invites are off, the on
        // widget while they are on.
        m_InviteOff.SetActive(!isOn);
        m_InviteOn.gameObject.SetActive(isOn);
    }
	
	void OnInviteOff(GameObject go)
	{
		// The off widget sends 0 and the on widget sends 1.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, new object[]{0});
	}

    void OnInviteOn(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE, new object[] { 1 });
    }
}
