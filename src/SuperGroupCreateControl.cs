/*
 * Shows the creation cost when the create view opens. It sends a create request only for a
 * non-empty name, and on the create acknowledgement it prompts success and closes the popup.
 */
using UnityEngine;

public class SuperGroupCreateControl : BaseViewControl<SuperGroupCreateView>
{
	protected override void OnInit()
	{

	}
	protected override void AddEvent()
	{
		AddOpenViewEvent(GameEvent.SUPERGROUPCREATE_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.SUPERGROUPCREATE_VIEW_CLOSE);
		AddSingleViewEvent(GameEvent.SUPERGROUP_CREATE_CLICK, OnCreateGroupClick);
		AddSingleViewEvent(GameEvent.SUPERGROUPCREATE_CREATE_ACK, OnCreateGroupAck);
	}
	protected override void OnInitView(params object[] objs)
	{
		if (kg != null)
		{
			// The cost from GlobalManager fills the placeholder of the cost text.
			string content = string.Format(UserMgr.getInstance.languageReader["SUPER_GROUP_CREATE_COST"],
				Singleton<GlobalManager>.instance.M_SuperGroupCreateCost);
			kg.OnCreateCost(content);
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("SuperGroupCreate View Missing!");
		}
	}
	protected override void OnUpdate()
	{

	}
	public override void Reset()
	{

	}
	private void OnCreateGroupClick(params object[] objs)
	{
		string groupName = (string)objs[0];
		// A null or empty name shows a prompt instead of sending a request.
		if (!string.IsNullOrEmpty(groupName))
		{
			SuperGroupMessage.OnSuperGroupCreateReq(groupName);
		}
		else
		{
			PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_ENTER_NAME, -250f);
		}
	}
	private void OnCreateGroupAck(params object[] objs)
	{
		PromptDlg.getInstance.initSimple(LanguageKey.SUPER_GROUP_CREATE_OK, -250f);
		kg.OnPopupClose();
	}
}
