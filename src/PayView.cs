using UnityEngine;

/// <summary>
/// The first-charge and paid-gift buttons: the first-charge button opens m_PanelFirstPay (whose
/// PayFirstView binds itself to PayControl), the paid-gift buttons open m_PanelProple. The first
/// charge's pay button opens m_PanelRecharge, the scene's recharge (top-up).
/// </summary>
public class PayView : BaseView
{
	[SerializeField]
	private GameObject m_BtnFirstPay;
	[SerializeField]
	private GameObject m_BtnProplePay;
	[SerializeField]
	private GameObject m_BtnPropleReward;
	[SerializeField]
	private GameObject m_PanelFirstPay;
	[SerializeField]
	private GameObject m_PanelProple;
	[SerializeField]
	private GameObject m_PanelRecharge;

	private void Awake()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PAY_VIEW_OPEN, this);
	}

	private void OnDestroy()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PAY_VIEW_CLOSE);
	}

	public void ShowPay(bool show)
	{
		if (m_BtnFirstPay != null)
			m_BtnFirstPay.SetActive(show);
	}

	// Paid gift: pay is shown while it can be charged, reward once it can be taken.
	public void PropleBtn(bool pay, bool reward)
	{
		if (m_BtnProplePay != null)
			m_BtnProplePay.SetActive(pay);
		if (m_BtnPropleReward != null)
			m_BtnPropleReward.SetActive(reward);
	}

	public void ShowRecharge()
	{
		SetGameObjectActive(m_PanelRecharge, true);
	}

	private void OnFirstPayClick()
	{
		SetGameObjectActive(m_PanelFirstPay, true);
	}

	private void OnPropleClick()
	{
		SetGameObjectActive(m_PanelProple, true);
	}
}
