/*
 * Login screen view. It announces itself on Awake and its destruction on OnDestroy through game
 * events, and exposes setters for the version and server labels.
 */
using UnityEngine;

public class LoginView : BaseView
{
		[SerializeField]
		private UILabel m_ResourcesLabel;														//版本信息
		[SerializeField]
		private UILabel m_WebLabel;															//服务器信息
		[SerializeField]
		private GameObject m_PanelPatchList;													//服务器列表

		void Awake ()
		{		
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.LOGIN_VIEW_OPEN, this);
		}

		void OnDestroy ()
		{
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.LOGIN_VIEW_CLOSE);
		}
		
		public void InitVersionWidgets (string resVer)
		{
				// The version goes into the label's param, not its text.
				m_ResourcesLabel.param = resVer;
		}
		
		public void RefreshWebLabel (string value)
		{
				m_WebLabel.text = value;
		}

		private void OpenPatchDlg ()
		{
				// The server list panel object travels with the create event.
				Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.SERVERLIST_VIEW_CREATE, m_PanelPatchList);
		}
}
