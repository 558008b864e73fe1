using System.Collections.Generic;

/// <summary>
/// Family messages (FAMILY_BASE, and OTHER_BASE's top-family colour): base info, invitations and
/// the daily tasks with their activity chests.
/// </summary>
public static class FamilyMessage
{
	private static void Send(FAMILY_BASE minor, params object[] objects)
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.FAMILY_BASE, (int)minor, objects);
	}

	private static void Trigger(GameEvent gameEvent, params object[] objs)
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(gameEvent, objs);
	}

	#region 战队信息
	public static void FAMILY_BASE_INFO_REQ(int familyID)
	{
		Send(FAMILY_BASE.FAMILY_BASE_INFO_REQ, familyID);
	}

	/// <summary>[int: result], handed to the views as FAMILY_BASE_INFO.</summary>
	public static void OnFamilyBaseInfoAck(Message msg)
	{
		msg.Clear();
		int result = 0;
		msg.Pop(ref result);
		Trigger(GameEvent.FAMILY_BASE_INFO, result);
	}

	/// <summary>Whether the player's family is on the top page: OTHER_BASE, no fields.</summary>
	public static void IN_TOP_FAMILY_REQ()
	{
		Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, (int)OTHER_BASE.IN_TOP_FAMILY_REQ);
	}

	/// <summary>[byte: the colour the player's chat lines go out in] (2 for a top family).</summary>
	public static void IN_TOP_FAMILY_ACK(Message msg)
	{
		msg.Clear();
		msg.Pop(ref UserMgr.getInstance.bySendColor);
	}
	#endregion

	#region 邀请
	/// <summary>Invites the player [cstring: nickname].</summary>
	public static void FAMILY_INVITE_REQ(string nickname)
	{
		Send(FAMILY_BASE.FAMILY_INVITE_REQ, nickname);
	}

	/// <summary>[int: err_code]: nothing is kept from it; the lobby's own handler
	/// (StateLobby.MSG_FAMILY_INVITE_ACK) shows its prompt.</summary>
	public static void FAMILY_INVITE_ACK(Message msg)
	{
	}

	/// <summary>An invitation came [int: family_id]: the invite popup opens for it.</summary>
	public static void FAMILY_INVITE_NOTICE(Message msg)
	{
		msg.Clear();
		int familyID = 0;
		msg.Pop(ref familyID);
		Singleton<FamilyManager>.instance.inviteFamily = familyID;
		Trigger(GameEvent.FAMILY_POPUP_INVITE_CLICK);
	}

	public static void FAMILY_ACCEPT_INVITE_REQ(int familyID)
	{
		Send(FAMILY_BASE.FAMILY_ACCEPT_INVITE_REQ, familyID);
	}

	/// <summary>[int: err_code]; 0 makes the inviting family the player's.</summary>
	public static void FAMILY_ACCEPT_INVITE_ACK(Message msg)
	{
		msg.Clear();
		int result = 0;
		msg.Pop(ref result);
		if (result == 0)
		{
			FamilyManager familyManager = Singleton<FamilyManager>.instance;
			familyManager.myFamily = familyManager.inviteFamily;
			familyManager.hasFamily = true;
			familyManager.isLeader = false;
		}
		else
		{
			PromptDlg.getInstance.initSimple(LanguageKey.DATE_ERROR, -250f);
		}
	}
	#endregion

	#region 日常任务
	public static void FAMILY_TASK_INIT_REQ()
	{
		Send(FAMILY_BASE.FAMILY_TASK_INIT_REQ);
	}

	public static void FAMILY_TASK_BOX_REWARD_REQ()
	{
		Send(FAMILY_BASE.FAMILY_TASK_BOX_REWARD_REQ);
	}

	public static void FAMILY_TASK_TASKREWARD_REQ(int taskID)
	{
		Send(FAMILY_BASE.FAMILY_TASK_TASKREWARD_REQ, taskID);
	}

	/// <summary>
	/// [int: activity] [int: max activity] [byte: chests given out] [byte: chest taken]
	/// [byte: leader] [int: members] [int: chests] {[byte: chest state]} [int: tasks]
	/// {[int: task id] [byte: task state] [int: times done]}. Task texts and rewards come from
	/// the Task_family table. FAMILYTASKNOTICE_ACK gets 1 while a chest or a task reward waits.
	/// </summary>
	public static void FAMILY_TASK_INIT_ACK(Message msg)
	{
		msg.Clear();
		FamilyData data = DataShortcut.M_FamilyData;
		int minActivity = 0, maxActivity = 0, memberCount = 0, boxCount = 0, taskCount = 0;
		byte showBoxIndex = 0, getBoxIndex = 0, leader = 0;
		msg.Pop(ref minActivity).Pop(ref maxActivity).Pop(ref showBoxIndex).Pop(ref getBoxIndex).Pop(ref leader).Pop(ref memberCount).Pop(ref boxCount);
		data.AddData(minActivity, maxActivity, showBoxIndex, getBoxIndex);
		data.SetFamilyNum(memberCount);
		Singleton<FamilyManager>.instance.isLeader = leader == 1;

		bool notice = false;
		data.M_DicReward = new Dictionary<int, FamilyData.eBoxRewardFlag>();
		for (int i = 0; i < boxCount; ++i)
		{
			byte state = 0;
			msg.Pop(ref state);
			data.M_DicReward[i] = (FamilyData.eBoxRewardFlag)state;
			notice |= data.M_DicReward[i] == FamilyData.eBoxRewardFlag.eBoxReward_Open;
		}

		msg.Pop(ref taskCount);
		Singleton<FamilyTaskDataCollection>.instance.Clear();
		data.ClearTaskFinishCurCountDic();
		for (int i = 0; i < taskCount; ++i)
		{
			int taskID = 0, times = 0;
			byte state = 0;
			msg.Pop(ref taskID).Pop(ref state).Pop(ref times);

			FamilyTaskDataCollection.FamilyTaskDataInfo info = new FamilyTaskDataCollection.FamilyTaskDataInfo();
			info.ID = taskID;
			info.State = (FamilyData.eTaskFlag)state;
			FamilyTaskManager.FamilyTaskInformation task = Singleton<FamilyTaskManager>.instance[taskID];
			if (task != null)
			{
				info.Content = task.desc;
				info.Activity = task.act.ToString();
				info.Contribute = task.contribute.ToString();
				info.ItemCode = task.itemID.ToString();
				info.ItemNum = task.itemnum.ToString();
			}
			data.AddFamilyTaskDataCollectionInfo(taskID, info);
			data.SetTaskFinishCurCount(taskID, times);
			notice |= info.State == FamilyData.eTaskFlag.eTaskFlag_Finish;
		}

		Trigger(GameEvent.RECEIVE_MSG_FAMILY_TASK_INIT_ACK);
		Trigger(GameEvent.FAMILYTASKNOTICE_ACK, notice ? (byte)1 : (byte)0);
	}

	/// <summary>
	/// [int: result] [byte: chest] [int: items] {[int: item code] [int: count]}; 0 marks the chest
	/// taken and keeps its items for the prompt.
	/// </summary>
	public static void FAMILY_TASK_BOX_REWARD_ACK(Message msg)
	{
		msg.Clear();
		FamilyData data = DataShortcut.M_FamilyData;
		int result = 0, itemCount = 0;
		byte box = 0;
		msg.Pop(ref result);
		if (result == 0)
		{
			msg.Pop(ref box).Pop(ref itemCount);
			data.M_DicReward[box] = FamilyData.eBoxRewardFlag.eBoxReward_Reward;
			data.M_byGetBoxIndex = box;
			data.ClearDicItemData();
			for (int i = 0; i < itemCount; ++i)
			{
				ItemData item = new ItemData();
				msg.Pop(ref item.itemId).Pop(ref item.timeslimit);
				data.AddDicItemData(item.itemId, item);
			}
		}
		Trigger(GameEvent.RECEIVE_MSG_FAMILY_TASK_BOX_REWARD_ACK, result);
	}

	/// <summary>
	/// [int: result] [int: task id] [int: activity] [int: contribution] [int: item code]
	/// [int: count]; 0 marks the task rewarded and adds its activity.
	/// </summary>
	public static void FAMILY_TASK_TASKREWARD_ACK(Message msg)
	{
		msg.Clear();
		FamilyData data = DataShortcut.M_FamilyData;
		int result = 0, taskID = 0, act = 0, contribute = 0, itemID = 0, itemCount = 0;
		msg.Pop(ref result);
		if (result == 0)
		{
			msg.Pop(ref taskID).Pop(ref act).Pop(ref contribute).Pop(ref itemID).Pop(ref itemCount);
			data.SetTaskDataInfo(taskID, FamilyData.eTaskFlag.eTaskFlag_Reward);
			data.SetTaskReward(act, contribute, itemID, itemCount);
			data.M_iMinActivity += act;
		}
		Trigger(GameEvent.RECEIVE_MSG_FAMILY_TASK_TASKREWARD_ACK, result);
	}
	#endregion
}
