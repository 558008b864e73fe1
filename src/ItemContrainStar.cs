/*
 * Shows one item's icon, name, quality badge and star count from the record looked up by its item
 * code. SetItemInfo stores the record, days, times and an optional name formatter, then redraws.
 * Enabling redraws from the stored state. Disabling blanks the icon, badge and stars but leaves
 * the name text as it was.
 */
using UnityEngine;

public class ItemContrainStar : MonoBehaviour {

	private const string m_CStrQuality = "Quality";

	[SerializeField] private ResourceLoad m_ResLoad;
	[SerializeField] private UISprite m_Qualuty;
	[SerializeField] private UILabel m_ItemName;
	[SerializeField] private UILabel m_StarLbl;
	[SerializeField] private UISprite m_StarBg;

	public delegate string FormatItemName(int itemCode, int days, int times);

	private int m_Days;
	private int m_Times;
	private ItemInformationManager.ItemInformation m_ItemInfo;
	public FormatItemName m_FormatItemName = null;    

	void OnEnable()
	{
		RefreshItemInfo();
	}

	void OnDisable()
	{
		ResetItemInfo();
	}

	/// <summary>
	/// The defaults of 0 for days and times hide the star count; it shows only when both are -1.
	/// </summary>
	public void SetItemInfo(int itemCode, int days = 0, int times = 0, FormatItemName formatItemName = null)
	{
		m_Days = days;
		m_Times = times;
		m_FormatItemName = formatItemName;
		m_ItemInfo = Singleton<ItemInformationManager>.instance[itemCode];
		RefreshItemInfo();
	}

	public void ResetItemInfo()
	{
		m_StarLbl.text = string.Empty;
		m_StarBg.alpha = 0f;
		m_Qualuty.alpha = 0f;
		m_ResLoad.resourceName = string.Empty;
	}

	private void RefreshItemInfo()
	{
		// Does nothing while the component is disabled or before SetItemInfo has stored a record.
		if(m_ItemInfo != null && enabled)
		{
			m_ResLoad.resourceName = m_ItemInfo.itemCode.ToString();
			m_ItemName.text = m_FormatItemName == null ? m_ItemInfo.itemName : m_FormatItemName(m_ItemInfo.itemCode, m_Days, m_Times);

			if(m_ItemInfo.quality == 0)
			{
				m_Qualuty.alpha = 0f;
			}
			else
			{
				// For example, quality 3 selects the sprite "Quality3", while quality 0 hides the
				// badge above.
				m_Qualuty.spriteName = m_CStrQuality + m_ItemInfo.quality;
				m_Qualuty.alpha = 1f;
			}

			// All three conditions must hold: days and times both -1 and a positive star value.
			if(m_Days == -1 && m_Times == -1 && m_ItemInfo.star > 0)
			{
				m_StarLbl.text = m_ItemInfo.star.ToString();
				m_StarBg.alpha = 1f;
			}
			else
			{
				m_StarLbl.text = string.Empty;
				m_StarBg.alpha = 0f;
			}
		}
	}
}
