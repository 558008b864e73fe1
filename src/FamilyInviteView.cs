/*
 * Popup that fills its labels from the FamilyInformationManager entry for
 * FamilyManager.inviteFamily. Accepting raises an event with that id, and declining only closes
 * the popup.
 */
using UnityEngine;

public class FamilyInviteView : MonoBehaviour
{
	[SerializeField]
	private UILabel m_Name;

	[SerializeField]
	private UILabel m_Num;

	[SerializeField]
	private UILabel m_Rank;

	[SerializeField]
	private UILabel m_Level;

	[SerializeField]
	private UILabel m_Inviter;

	[SerializeField]
	private UISprite m_Medal;

	[SerializeField]
	private PopupClose m_Close;

	private void Start()
	{
		int family = Singleton<FamilyManager>.instance.inviteFamily;
		// The indexer returns null for an id it does not hold, so the invited family must already
		// be stored, or setting the labels below throws.
		FamilyInformationManager.FamilyInformation info = Singleton<FamilyInformationManager>.instance[family];

		m_Name.text = info.name;
		m_Num.text = info.membership.ToString();
		m_Rank.text = "No." + info.rank;
		m_Level.text = "Lv." + info.level;
		m_Inviter.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.PANEL_INVITE_APPLY], info.name);
		m_Medal.spriteName = info.insigniaICON;
		
	}

	private void AcceptInvite()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_ACCEPT_INVITE_CLICK, Singleton<FamilyManager>.instance.inviteFamily);
	}

	private void NoAcceptInvite()
	{
		m_Close.Close();
	}
}
