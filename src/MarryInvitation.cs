/*
 * Popup for a received wedding-room invitation: OnEnable copies the inviter name, room number,
 * lock status and password from MarryData and puts the name into the label, and the two button
 * handlers turn the player's choice into game events.
 */
using UnityEngine;

public class MarryInvitation : MonoBehaviour
{
	private string m_nickname;
	
	private int m_roomnum;
	
	private int m_islock;
	
	private string m_roompwd;
	
	public UICheckbox cbAddBlackList;

	public UILabel lblInfo;

	void Start()
	{
	
	}
	
	void Close()
	{
		// When the box is checked, the invite-setting change is raised first with 0; in both cases
		// the popups then close.
		if(cbAddBlackList.isChecked)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.GAMESETTING_FORBIT_INVITE_STATE_CHANGE,0);
		}
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_CLOSEALLPOPPANEL);
	}

	void JoinRoom()
	{
		// The room number and password come from the copy taken in OnEnable, not from a fresh read
		// of MarryData.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_GETINVITE_JOINROOM,m_roomnum,m_roompwd);
		
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_CLOSEALLPOPPANEL);
	}
	
	void OnEnable()
	{
		MarryData Data = DataShortcut.M_MarryData;
		lblInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.WEDDING_GET_INVITE],Data.GetSenderNickName());
		m_nickname = Data.GetSenderNickName();
		m_roomnum = Data.GetRoomNo();
		m_islock = Data.GetLockStatus();
		m_roompwd = Data.GetRoomPwd();
	}
	
}
