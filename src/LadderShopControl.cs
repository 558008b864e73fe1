/*
 * Registers the ladder shop view's open and close events, and on init only checks that kg is
 * present, logging an error if it is not; it handles no other events or state.
 */
using UnityEngine;

public class LadderShopControl : BaseViewControl<LadderShopView>
{
    public LadderShopControl()
        : base()
    {
    }

    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LADDERSHOP_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.LADDERSHOP_VIEW_CLOSE);
    }

    protected override void OnInitView(params object[] objs)
    {
        if (null != kg)
        {
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("LadderShop View Missing!");
        }
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
    }
}
