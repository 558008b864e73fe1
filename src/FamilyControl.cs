/*
 * Binds FamilyView to open, close, base-info and task-notice events, and forwards the latter two
 * to kg.
 */
using UnityEngine;

public class FamilyControl : BaseViewControl<FamilyView>
{
	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
        AddOpenViewEvent(GameEvent.FAMILY_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.FAMILY_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.FAMILY_BASE_INFO, RefreshBaseInfo);
        //task消息
        AddSingleViewEvent(GameEvent.FAMILYTASKNOTICE_ACK, RefreshNoticeAck);
	}

	protected override void OnInitView(params object[] objs)
	{
	}

	public override void Reset()
	{
	}

	protected override void OnUpdate()
	{
	}

    private void RefreshNoticeAck(params object[] objs)
    {
        // Passes the whole argument array on unchanged.
        kg.RefreshTaskRedDot(objs);
    }

    private void RefreshBaseInfo(params object[] objs)
    {
        // The first event argument must be a boxed int, or the unboxing cast throws.
        kg.RefreshInfo((int)objs[0]);
    }
}
