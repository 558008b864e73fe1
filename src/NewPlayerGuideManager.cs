/*
 * Runs the new-player guide as a chain of instructions read from NewGuideData. StartGuide resets
 * the data, registers ContinueGuide as the start callback and OnSceneChange for scene leaving, and
 * creates the handler factory. ExcuteInstruction splits the current instruction into a handler
 * name and parameters and passes them to that name's handler, with StepOver as its completion
 * callback. StepOver advances the data and runs the next instruction, so steps follow each other
 * through handler callbacks. A scene event whose first argument is StateLogin stops all handlers
 * and unregisters the scene handler.
 */
using UnityEngine;

public class NewPlayerGuideManager : SingletonBehaviour<NewPlayerGuideManager> {
	
	public bool isGuide;
	public GameObject	popUpParentCenter;
	public GameObject  	popUpParentBottomRight;
	public GameObject	popUpParentBottomLeft;
	
	private HandllerFactory<InstructionHandller> 	instructionFactory;
	
	[HideInInspector]
	public string			excutingInstruction;

	private string[]		instructionParam;

	private bool			isForceGuide;

	/// <summary>
	/// Keeps StartGuide from running twice; it is cleared only on the StateLogin scene event.
	/// </summary>
	private bool			isStarted;

	private bool			isSkipNoticed;

	private InstructionHandller  instructionHandller;
	
	[HideInInspector]
	public bool				isNewPlayerRoom = false;
	
	[HideInInspector]
	public bool				isNewGuildFinishSend = false;
	
	[HideInInspector]
	public bool				isInviteOn = true;
	#region Init
	public bool IsForceGuide () {
		return isForceGuide;	
	}
	
	public void StartGuide () {
		Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: start guide");
		
		// The guide starts once per login of a new role; with ShieldState 1 it only asks the server
		// for the step id and waits for the start callback instead.
		if ((!isGuide) || (!ModelLocator.getInstance.isFirstInit) || isStarted || UserMgr.getInstance.ShieldState == 1) {
			if ( UserMgr.getInstance.ShieldState == 1 )
				SingletonBehaviour<NewGuideNetEvent>.instance.GuideGetStepIdReq();
			return;
		} 
		
		isStarted = true;
		// Empty rather than null marks that nothing is executing yet, which ContinueGuide tests
		// with IsNullOrEmpty.
		excutingInstruction = string.Empty;
		Singleton<NewGuideData>.instance.ReSetData();
		Singleton<NewGuideData>.instance.startCallBack += ContinueGuide;
		
		instructionFactory = new HandllerFactory<InstructionHandller>();

		Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
	}
	
	/// <summary>
	/// Calls Stop on each handler the factory has created, then empties the factory's cache.
	/// </summary>
	public void StopGuide() {
		foreach(string handllerName in instructionFactory.handllerNames) {
			instructionFactory.GetSingletonHandller(handllerName, string.Empty).Stop();	
		}
		
		instructionFactory.ClearHandllerDic();
	}
	
	/// <summary>
	/// Starts an instruction only if none is running, so a repeated start callback does not restart
	/// the current step.
	/// </summary>
	private void ContinueGuide() {
		Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: continue guide");
		if (!isGuide) {
			return;
		}
		
		if (string.IsNullOrEmpty(excutingInstruction)) {
			ExcuteInstruction();
		}
	}
	
	/// <summary>
	/// Given to every handler as its completion callback; nextStepId goes straight to StepOn and
	/// defaults to 0.
	/// </summary>
	private void StepOver(int nextStepId = 0) {
		Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: step over");
		excutingInstruction = null;
		instructionParam = null;
		instructionHandller = null;
		isForceGuide = false;
		// When StepOn returns false the chain ends and no further instruction runs.
		if (isGuide && Singleton<NewGuideData>.instance.StepOn(nextStepId)) {
			Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: step on");
			ExcuteInstruction();	
		}
	}
	
	private void ExcuteInstruction() {
		Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: start excuting");
		if (isGuide && Singleton<NewGuideData>.instance.GetCurrentInstruction() != null) {
			// Element 0 names the handler and the rest become parameters; for ["X","1",...]
			// handler X runs with isForceGuide set.
			string[] temp = Singleton<NewGuideData>.instance.GetCurrentInstruction();
			excutingInstruction = temp[0];
			instructionParam = new string[temp.Length - 1];
			for(int i = 0; i < instructionParam.Length; i++) {
				instructionParam[i] = temp[i + 1];
			}

            if (instructionParam[0].Equals("1"))
            {
                isForceGuide = true;
            }
            else
            {
                isForceGuide = false;
            }

            Debug.LogWarning("==================");
            for (int i = 0; i < temp.Length; i++)
            {
                Debug.LogWarning(temp[i]);
            }
            Debug.LogWarning("==================");
            
            // The factory hands out one shared handler per instruction name.
            instructionHandller = instructionFactory.GetSingletonHandller(temp[0], "NewGuide");
            instructionHandller.HandleInstruction(StepOver, instructionParam);    
		}
	}
	#endregion
	private void OnSceneChange(params object[] objs) {
		// Acts only when the first argument does not end with "Game", the second does, and an
		// instruction is running; the running handler is stopped and the guide moves ahead.
		if (!objs[0].ToString().EndsWith("Game") && objs[1].ToString().EndsWith("Game") && !string.IsNullOrEmpty(excutingInstruction)) {
			string sceneName = objs[1].ToString();
			
			excutingInstruction = null;
			instructionParam = null;
			isForceGuide = false;
			bool result = false;
			
			instructionHandller.Stop();
			instructionHandller = null;
			
			string[] temp = Singleton<NewGuideData>.instance.GetCurrentInstruction();
			if (temp != null) {
				// Skips every step whose element 4 is empty or equals the target scene until
				// StepOn fails. If the current step already names another scene, result stays
				// false and nothing runs.
				while(string.IsNullOrEmpty(Singleton<NewGuideData>.instance.GetCurrentInstruction()[4]) || Singleton<NewGuideData>.instance.GetCurrentInstruction()[4].Equals(sceneName)) {
					result = Singleton<NewGuideData>.instance.StepOn();	
					if (!result) {
						break;
					}
				}
				
				if (result) {
					ExcuteInstruction();	
				}
			}
		}
		// Resets isStarted so StartGuide can run again, and removes this handler from the event.
		if (objs[0].ToString().Equals("StateLogin")) {
			StopGuide();
			isStarted = false;
			Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
		}
	}

	/// <summary>
	/// Stops every handler, then lets NewGuideData record the skip.
	/// </summary>
	public void SkipGuide()
	{
        StopGuide();
        Singleton<NewGuideData>.instance.SkipGuide();
	}

    private void OnTaskGetListAck(Message message)
    {
        Singleton<TaskListDataContainer>.instance.GetTaskList(message);
    }
}
