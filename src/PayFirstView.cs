/*
 * Shows the first-charge rewards and the timed paid gift, filled from PayData and PropleManager
 * when the controller calls the refresh methods. Enabling the panel raises the open event with
 * this view and then asks for the paid-gift info; disabling raises the close event. The buttons
 * only raise events, and closing the popup deactivates the panel.
 */
using UnityEngine;

/// <summary>
/// The first-charge panel: its rewards (PayData), the charge or take button, and the timed paid
/// gift (PropleManager) with its countdown. Opening asks PayControl to check the first charge and
/// the paid gift.
/// </summary>
public class PayFirstView : BaseView
{
	[SerializeField]
	private GameObject m_BtnPay;
	[SerializeField]
	private GameObject m_BtnGet;
	[SerializeField]
	private UILabel[] m_ItemNames;
	[SerializeField]
	private ResourceLoad[] m_ItemPics;
	[SerializeField]
	private UILabel m_WingsName;
	[SerializeField]
	private ResourceLoad m_WingsPic;
	[SerializeField]
	private GameObject m_PanelExtraPay;
	[SerializeField]
	private GameObject m_PanelProple;
	[SerializeField]
	private GameObject m_LeftReward;
	[SerializeField]
	private UILabel[] m_PropleItemNames;
	[SerializeField]
	private ResourceLoad[] m_PropleItemPics;
	[SerializeField]
	private UILabel m_RechargeNum;

	private void OnEnable()
	{
		// The open event comes first, so listeners already hold this view when the info request
		// goes out.
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PAY_FIRST_VIEW_OPEN, this);
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PAY_FP_GETINFO);
	}

	private void OnDisable()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PAY_FIRST_VIEW_CLOSE);
	}

	// notPaid: the charge button; otherwise the take button.
	public void RefreshBtn(bool notPaid)
	{
		m_BtnPay.SetActive(notPaid);
		m_BtnGet.SetActive(!notPaid);
	}

	public void RefreshData()
	{
		// Every slot is hidden first, and only the ones ForeachItemData reports are shown again,
		// so a shorter reward list leaves the trailing slots hidden.
		for (int i = 0; i < m_ItemNames.Length; i++)
			m_ItemNames[i].transform.parent.gameObject.SetActive(false);
		DataShortcut.M_PayData.ForeachItemData((index, code, name) =>
		{
			// The index starts at 1: index 1 fills slot 0. With four slots, index 5 is skipped.
			if (index > m_ItemNames.Length)
				return;
			m_ItemNames[index - 1].transform.parent.gameObject.SetActive(true);
			m_ItemNames[index - 1].text = name;
			m_ItemPics[index - 1].resourceName = code;
		});
		int wingsCode = DataShortcut.M_PayData.GetWingsCode();
		// A wing code of 0 hides the name, but the picture is still set to "0".
		m_WingsName.gameObject.SetActive(wingsCode != 0);
		m_WingsName.text = DataShortcut.M_PayData.GetWingsName();
		m_WingsPic.resourceName = wingsCode.ToString();
	}

	// The paid gift's rewards and the charge it needs (as PropleDialog shows them).
	public void SetProplePanel()
	{
		PropleManager prople = Singleton<PropleManager>.instance;
		// The panel shows only for state 0 or 1, so -1 hides it.
		m_PanelProple.SetActive(prople.state == 0 || prople.state == 1);
		m_RechargeNum.text = prople.rechargeNum.ToString();
		for (int i = 0; i < m_PropleItemNames.Length; i++)
		{
			// A slot shows only when it is within both the server's count and the received code
			// list.
			bool has = i < prople.count && i < prople.itemcode.Count;
			m_PropleItemNames[i].transform.parent.gameObject.SetActive(has);
			if (!has)
				continue;
			m_PropleItemPics[i].resourceName = prople.itemcode[i].ToString();
			m_PropleItemNames[i].text = Singleton<ItemInformationManager>.instance[prople.itemcode[i]].itemName;
			// The suffix depends on the limits: both -1 gives the permanent tip, times -1 gives
			// the days format, and days -1 gives "\nx" and the times. When both limits are set, no
			// suffix is added.
			if (prople.timelimits[i] == -1 && prople.datelimits[i] == -1)
				m_PropleItemNames[i].text += UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_CHECK_FIRST_PAY_ACK_TIP1];
			else if (prople.timelimits[i] == -1)
				m_PropleItemNames[i].text += string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_COMMUNITY_HALL_CHECK_FIRST_PAY_ACK_TIP2], prople.datelimits[i]);
			else if (prople.datelimits[i] == -1)
				m_PropleItemNames[i].text += "\nx" + prople.timelimits[i];
		}
	}

	public void RefreshExtraPay(bool show)
	{
		m_PanelExtraPay.SetActive(show);
	}

	public void ShowLeftReward()
	{
		RefreshExtraPay(true);
		m_LeftReward.SetActive(true);
	}

	public void OnPopupClose()
	{
		// Deactivating the object also runs OnDisable, which raises the close event.
		SetGameObjectActive(gameObject, false);
	}

	private void OnPayClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PAY_ONCLICK_PAY);
	}

	private void OnGetClick()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PAY_FIRST_ONCLICK_GET);
	}
}
