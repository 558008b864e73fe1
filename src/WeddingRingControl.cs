/*
 * Controller for the wedding ring view. It opens and closes on the view's events and fills the
 * ring level, price, currency icon and upgrade button from RingModel and the local player's data.
 * It sends the ring change request when the upgrade button is clicked. After a successful upgrade
 * the view plays its effect and then raises the refresh event, which runs OnRefreshRingInfo again.
 */
using Protocol;

public class WeddingRingControl : BaseViewControl<WeddingRingView>
{
	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.WEDDINGRING_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.WEDDINGRING_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.WERRINGRING_ON_UPDATERINGBUTTON_CLICKED, OnUpdateRingButtonClicked);
		AddSingleViewEvent(GameEvent.WERRINGRING_UPDATE_SUCCEED, OnUpdateRingSucceed);
        AddSingleViewEvent(GameEvent.WERRINGRING_REFRESH_RINGINFO, OnRefreshRingInfo);
	}

	protected override void OnInitView(params object[] objs)
	{
		if (null != kg)
		{
            OnRefreshRingInfo();
		}
		else
			LogManager.instance.DebugLogError("WeddingRIng View Missing!");
	}

	protected override void OnUpdate()
	{
		
	}

	public override void Reset()
	{
	}

    private void OnRefreshRingInfo(params object[] objs)
    {
        // Reads the RingModel entries one and two above the current level; for ring level 3 these
        // are entries 4 and 5. The first supplies the price and currency, the second the couple
        // level needed to upgrade.
        var level = DataShortcut.GetMyDatail().ringLevel;
        var nextInfo = RingModel.instance[level + 1];
        var temp = RingModel.instance[level + 2];

        // A price type of "G" shows the gold icon; any other value shows the diamond icon.
        kg.EnableGlodIcon(nextInfo.m_RingPriceType == "G");
        kg.EnableDiamondIcon(nextInfo.m_RingPriceType != "G");
        kg.RefreshRingInfo(DataShortcut.GetMyDatail().ringLevel, nextInfo.m_RingCost.ToString());

        // The button is enabled only when the entry two levels up exists and the couple level is
        // at least its m_updateNeedLv. With a need of 10, couple level 9 disables the button and
        // 10 enables it.
        bool enableUpgradeButton = null != temp && !(DataShortcut.GetMyDatail().GetCoupleLevel() < temp.m_updateNeedLv);
        kg.EnableUpgradeButton( enableUpgradeButton );
    }

	private void OnUpdateRingButtonClicked(params object[] objs)
	{
		LoversMessage.MG_CHANGERING_REQ();
	}

	void OnUpdateRingSucceed( params object[] objs )
	{
		kg.PlayUpdateRingSucceedEffect();
	}
}
