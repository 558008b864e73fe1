/*
 * Checks that a task is in a given state. StartListen parses "taskId;state", asks the server for
 * the task list and subscribes. OnGetTaskList unsubscribes, compares the task's state, stores the
 * result and calls the init callback with 0. FinishResult stays false until that reply arrives.
 */
using UnityEngine;

public class TaskConditionListener : IConditionListenr {
	
	private int					taskId;
	
	private int					taskState;
	
	private ListenerInitCallBack	initCallBack;
	
	private bool					result;
	
	#region Condition Listener
	public void StartListen(string param, ListenerInitCallBack initCallBack = null) {
		this.initCallBack = initCallBack;
		string[] forParam = param.Split(';');
		taskId = int.Parse(forParam[0]);
		taskState = int.Parse(forParam[1]);
		
		// Message 4000 (TASK_GET_LIST_REQ) requests the task list; the result arrives in OnGetTaskList.
		Singleton<ClientSocket>.instance.SendMessage(4000, (int)TASK_BASE.TASK_GET_LIST_REQ);
		Singleton<TaskListDataContainer>.instance.onGetTaskList += OnGetTaskList;
	}
	
	public bool FinishResult() {
		return result;
	}

	#endregion
	
	private void OnGetTaskList (string[] param)
	{
		Singleton<TaskListDataContainer>.instance.onGetTaskList -= OnGetTaskList;
		// A task missing from the list counts as false.
		if (Singleton<TaskListDataContainer>.instance[taskId] != null && Singleton<TaskListDataContainer>.instance[taskId].taskState == taskState) {
			result = true;
		} else {
			result = false;
		}
		if (initCallBack != null) {
			initCallBack(0);
		}
	}
}
