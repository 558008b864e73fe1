/// <summary>
/// Keeps two recharge flags, server and partner, both initially true; IsRechargeOpen reports
/// recharge open only while neither setter has turned its flag off.
/// </summary>
public class RechargeSwitch : Singleton<RechargeSwitch>
{
	private bool m_rechargeOpenServerFlag = true;

	private bool m_rechargeOpenPartnerFlag = true;

	public void SetRechargeOpenServerFlag(bool f)
	{
		this.m_rechargeOpenServerFlag = f;
	}

	public void SetRechargeOpenPartnerFlag(bool f)
	{
		this.m_rechargeOpenPartnerFlag = f;
	}

	public bool IsRechargeOpen()
	{
		return this.m_rechargeOpenServerFlag && this.m_rechargeOpenPartnerFlag;
	}
}
