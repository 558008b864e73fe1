/*
 * Registers create, open and close events for the bag filter view. Its init, view and update hooks
 * are empty, and Reset sets m_ConditionFlag to zero.
 */
using UnityEngine;

public sealed class BagFilterControl : BaseViewControl<BagFilterView>
{
	private long m_ConditionFlag;
	private string m_Message = string.Empty;
	
	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.BAGFILTER_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.BAGFILTER_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.BAGFILTER_VIEW_CLOSE);
	}
	
	protected override void OnInit()
	{
		
	}
	
	protected override void OnInitView(params object[] objs)
	{
		
	}
	
	protected override void OnUpdate()
	{
		
	}
	
	public override void Reset()
	{
		m_ConditionFlag = 0L;
	}
}
