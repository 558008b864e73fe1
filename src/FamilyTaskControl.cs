/// <summary>
/// The family task panel: asks for the tasks when it opens, takes the chest and task rewards, and
/// redraws on each reply.
/// </summary>
public class FamilyTaskControl : BaseViewControl<FamilyTaskView>
{
	protected override void OnInit()
	{
	}

	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.FAMILYTASK_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.FAMILYTASK_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.FAMILYTASK_ONCLICK_GET_REWARD, OnClickGetReward);
		AddSingleViewEvent(GameEvent.FAMILYTASK_ONCLICK_TASK_REWARD, OnClickTaskReward);
		AddSingleViewEvent(GameEvent.RECEIVE_MSG_FAMILY_TASK_INIT_ACK, OnTaskInitAck);
		AddSingleViewEvent(GameEvent.RECEIVE_MSG_FAMILY_TASK_BOX_REWARD_ACK, OnBoxRewardAck);
		AddSingleViewEvent(GameEvent.RECEIVE_MSG_FAMILY_TASK_TASKREWARD_ACK, OnTaskRewardAck);
	}

	protected override void OnInitView(params object[] objs)
	{
		FamilyMessage.FAMILY_TASK_INIT_REQ();
	}

	public override void Reset()
	{
		kg = null;
	}

	protected override void OnUpdate()
	{
	}

	private void OnClickGetReward(params object[] objs)
	{
		FamilyMessage.FAMILY_TASK_BOX_REWARD_REQ();
	}

	private void OnClickTaskReward(params object[] objs)
	{
		FamilyMessage.FAMILY_TASK_TASKREWARD_REQ((int)objs[0]);
	}

	private void OnTaskInitAck(params object[] objs)
	{
		kg.RefreshInit();
	}

	/// <summary>0 shows the chest's items; any other code the generic error.</summary>
	private void OnBoxRewardAck(params object[] objs)
	{
		if ((int)objs[0] == 0)
		{
			kg.PromptDialog(DataShortcut.M_FamilyData.ItemContent());
			kg.RefreshInit();
		}
		else
		{
			kg.PromptDialog(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR]);
		}
	}

	private void OnTaskRewardAck(params object[] objs)
	{
		if ((int)objs[0] == 0)
		{
			kg.RefreshInit();
		}
		else
		{
			kg.PromptDialog(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR]);
		}
	}
}
