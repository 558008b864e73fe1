/*
 * Displays the ring upgrade screen: current and next ring sprites, the cost with a gold or diamond
 * icon, an upgrade button, and a grid with one cell per RingModel entry. Enabling and disabling
 * the component raise the open and close events the controller listens for, and the controller
 * pushes data back through the public methods. A click raises the upgrade event. On success the
 * effect plays for its measured duration, after which the tips return and a refresh event asks the
 * controller to redraw.
 */
using Protocol;
using System.Collections.Generic;
using UnityEngine;

public class WeddingRingView : BaseView
{
	[SerializeField]
	UISprite m_currentLvRingPic;
	[SerializeField]
	UISprite m_nextLvRIngPic;
	[SerializeField]
	UILabel m_lblUpdateRingNeedPrice;
	[SerializeField]
	UIPanel m_gridListPanel;
	[SerializeField]
	UIChangeButton m_UpgradeButton;
	[SerializeField]
	GameObject m_UpgradeEffect;
	[SerializeField]
	GameObject m_Tips;

	[SerializeField]
	GameObject m_GlodIcon;
	[SerializeField]
	GameObject m_DiamondIcon;

	[SerializeField]
	UIDataView m_dataview;

	[SerializeField]
	GameObject m_NextTitle;
	[SerializeField]
	UIPanel m_draggablePanel;
	[SerializeField]
	GridIntContents m_gridIntContents;

	[SerializeField]
	GameObject m_Show;
	List<int> allringindex = new List<int>();

	float cellheight = 75f;

	void Awake()
	{
		// Fills allringindex once with 0 to count-1, so the grid gets one cell per RingModel
		// entry.
		for(int i = 0;i < RingModel.instance.count; ++ i)
		{
			allringindex.Add(i);
		}
	}

	void OnDestroy()
	{

	}

	void OnEnable()
	{
		GameEventControl.instance.TriggerEvent(GameEvent.WEDDINGRING_VIEW_OPEN,this);
        // The grid is reset on every enable and given the full index list again.
        m_gridIntContents.resourceGrid.Reset();
        m_gridIntContents.resourceGrid.refreshCount = RingModel.instance.count;
        m_gridIntContents.intContents = allringindex;
	}

	void OnDisable()
	{
		GameEventControl.instance.TriggerEvent(GameEvent.WEDDINGRING_VIEW_CLOSE);
	}

    public void RefreshRingInfo(int currentRingLv, string cost)
	{
		// Sprite names are the level padded to two digits: level 3 gives "03", and the next sprite
		// is "04".
		m_currentLvRingPic.spriteName = currentRingLv.ToString().PadLeft(2, '0');
		m_nextLvRIngPic.spriteName = (currentRingLv + 1).ToString().PadLeft(2, '0');
		m_lblUpdateRingNeedPrice.text = cost;
		m_gridIntContents.resourceGrid.RefreshCells();

		// m_Show is hidden at the last level, count - 1.
		m_Show.SetActive(!(currentRingLv == RingModel.instance.count -1));
    }

	public void EnableGlodIcon(bool isEnabel)
	{
		m_GlodIcon.SetActive(isEnabel);
	}

	public void EnableDiamondIcon(bool isEnabel)
	{
		m_DiamondIcon.SetActive(isEnabel);
	}

	public void EnableUpgradeButton(bool isEnable)
	{
		// The button is changed only while m_Show is active, so at the last level calls leave it
		// as it is.
		if (m_Show.activeSelf){
			m_UpgradeButton.isEnabled = isEnable;
		}
	}

	void OnUpdateRingButtonClicked()
	{
		GameEventControl.instance.TriggerEvent(GameEvent.WERRINGRING_ON_UPDATERINGBUTTON_CLICKED);
	}

	public void PlayUpdateRingSucceedEffect()
	{
		// The button stays disabled while the effect plays.
		EnableUpgradeButton( false );

		m_UpgradeEffect.SetActive(true);
		m_Tips.SetActive(false);


		var dur = EffectDuration.GetEffectDuration( m_UpgradeEffect );
		// The callback is found by its name as a string, so renaming OnFinishedUpdateRingEffect
		// without changing this string stops it from running.
		Invoke( "OnFinishedUpdateRingEffect", dur );
	}

	void OnFinishedUpdateRingEffect()
	{
		m_UpgradeEffect.SetActive(false);
		m_Tips.SetActive(true);

		// The refresh event makes the controller read the new ring level and re-enable the button
		// if the next upgrade is allowed.
		GameEventControl.instance.TriggerEvent( GameEvent.WERRINGRING_REFRESH_RINGINFO );
	}
}
