/*
 * Focuses the player on one UI object found by hierarchy path and finishes when that object is
 * clicked, or clicks it itself in auto mode. HandleInstruction resets all per-call state and
 * parses mode, path, trigger and optional scene. It then tries GameObject.Find and also listens
 * for widgets being enabled or started, in case the object appears later. With a scene named, it
 * searches only while that scene is current and uses LeaveScene events to start or stop. Once the
 * object is found, AttachFocus either sends the trigger and steps over, or adds an OnGuideObj
 * component that calls back when done.
 */
using UnityEngine;
using System;

public class NewGuideClick : InstructionHandller
{
    private string guideObjPath;
    private bool isAutoClick;
    private GuideDirection guideDir;
    private string sceneName;
    private GameObject targetObj;
    private StepOverDelegate stepOverDel;
    private string triggerName = "OnClick";
    private UIButtonMessage.Trigger trigger;
    private OnGuideObj onClickObj;

    private bool isFuzzy = false;
    private string strStartWith;
    private string strEndWith;

    private bool isForceGuide = true;
    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        // Everything is reset because one instance can serve successive clicks, as
        // NewGuideBeatClick does.
        isFuzzy = false;
        strStartWith = null;
        strEndWith = null;

        guideObjPath = null;
        isForceGuide = true;
        isAutoClick = false;
        targetObj = null;
        onClickObj = null;
        this.stepOverDel = null;

        // param needs at least mode, path and trigger. A fourth entry, the scene, is optional.
        if (param.Length >= 3)
        {
            // '1' forces the guide, '2' makes it optional, and any other value clicks the object
            // automatically.
            if (param[0].Equals("1"))
                isForceGuide = true;
            else if (param[0].Equals("2"))
                isForceGuide = false;
            else
                isAutoClick = true;

            guideObjPath = param[1];

            if (Resource.IsPadPlatform())
            {
                // On pad, the last '/' segment of each ';'-separated entry that appears in the
                // path gets Resource.strPadResEndWith appended. For example, entry 'UI/Shop' with
                // path 'Root/Shop/Btn' gives 'Root/Shop' plus the suffix plus '/Btn'.
                string[] oldVerInfos = Singleton<GlobalManager>.instance.padDialog.Split(new char[] { ';' });
                for(int i =0; i<oldVerInfos.Length; i++)
                {
                    string[] tmpStrs = oldVerInfos[i].Split(new char[] { '/' });
                    string lastStrs = tmpStrs[tmpStrs.Length-1];
                    if(!string.IsNullOrEmpty(lastStrs) && guideObjPath.Contains(lastStrs))
                    {
                        guideObjPath = guideObjPath.Replace(lastStrs, lastStrs+Resource.strPadResEndWith);
                    }
                }
            }

			// An empty trigger defaults to OnClick. Any other value must name a
			// UIButtonMessage.Trigger member, or Enum.Parse throws.
			if(string.IsNullOrEmpty(param[2]))
				trigger = UIButtonMessage.Trigger.OnClick;
			else
            	trigger = (UIButtonMessage.Trigger)Enum.Parse(typeof(UIButtonMessage.Trigger), param[2]);
            this.stepOverDel = stepOverDel;
            // With no scene, the search starts at once in whatever scene is current.
            sceneName = param.Length < 4 || param[3] == null ? string.Empty : param[3];
            if (!string.IsNullOrEmpty(sceneName))
            {
                if (Singleton<SwitchSceneManager>.instance.GetCurState().ToString().Equals(sceneName))
                {
                    Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
                    Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
                    FindObjToFocus(guideObjPath, isForceGuide, guideDir, StepOverCallBack);
                }
                // Registered even when the named scene is not current yet, so OnSceneChange can
                // start the search later.
                Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
            }
            else
            {
                Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
                Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
                FindObjToFocus(guideObjPath, isForceGuide, guideDir, StepOverCallBack);
            }
        }
        else
        {
            Singleton<LogManager>.instance.DebugLogError("new player guide error; instruction: click; param error");
        }
    }

    void StepOverCallBack(int nextStepId = 0)
    {
        // Removes all three handlers, then always reports 0 whatever step id it was given.
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
        stepOverDel(0);
    }

    public void Stop()
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
        // The focus component exists only in non-auto mode, once a target was found.
        if (onClickObj != null)
        {
            onClickObj.Stop();
        }
    }

    private void OnUIWidgetEnable(params object[] objs)
    {
        // Further widgets are ignored once a target has been set.
        if (targetObj != null)
            return;
        GameObject objCreated = (GameObject)objs[0];
        // Matches when the widget's full path contains the saved path anywhere. For example,
        // 'Panel/Btn' matches 'UI Root/Panel/Btn' and also 'UI Root/Panel/Btn2'.
        if (IsPathEquals(guideObjPath, PathOfObj(objCreated)))
        {
            // Focuses the nearest object at or above the widget that has a Collider. If there is
            // none, targetObj stays null and later widgets are still checked.
            targetObj = ColliderObj(objCreated);
            if (targetObj != null)
                AttachFocus(targetObj, isForceGuide, guideDir, StepOverCallBack);
        }
    }

    private void FindObjToFocus(string guideObjPath, bool isForceGuide, GuideDirection guideDir, StepOverDelegate stepOverDel)
    {
        if (targetObj != null)
            return;
        GameObject obj;
        // GameObject.Find returns only active objects, so an inactive target is left to the widget
        // events.
        if ((obj = GameObject.Find(guideObjPath)) != null)
        {
            targetObj = obj;
            AttachFocus(obj, isForceGuide, guideDir, stepOverDel);
        }
    }

    private string PathOfObj(GameObject obj)
    {
        // Slash-joined path from the root, the same form that GameObject.Find takes.
        return obj.transform.parent == null ? obj.name : PathOfObj(obj.transform.parent.gameObject) + "/" + obj.name;
    }

	private bool IsPathEquals(string savedPath, string createdPath)
	{
		// An empty saved path never matches.
		if (string.IsNullOrEmpty(savedPath))
		{
			return false;
		}

			if (createdPath.Contains(savedPath))
			{
				return true;
			}

		return false;
	}

    private void AttachFocus(GameObject obj, bool isForceGuide, GuideDirection guideDir, StepOverDelegate stepOverDel)
    {
        // Auto mode sends the trigger name as a message to the object and finishes at once,
        // without adding a component.
        if (isAutoClick)
        {
            obj.SendMessage(trigger.ToString());
            stepOverDel(0);
        }
        else
        {
            // An object that already carries OnGuideObj is left alone, and onClickObj stays null.
            if (obj.GetComponent<OnGuideObj>() != null)
                return;
            onClickObj = obj.AddComponent<OnGuideObj>();
            onClickObj.SetTrigger(trigger);
            onClickObj.SetGuideDir(guideDir).SetIsForceGuide(isForceGuide).SetStepCallBack(stepOverDel).StartGuide();
        }
    }

    private GameObject ColliderObj(GameObject obj)
    {
        if (obj.GetComponent<Collider>() != null)
            return obj;
        else if (obj.transform.parent != null)
            return ColliderObj(obj.transform.parent.gameObject);
        else
            return null;
    }

    private void OnSceneChange(params object[] objs)
    {
        // When the first argument names the scene, the search starts. When only the second names
        // it, widget listening stops, while the LeaveScene handler stays.
        if (objs[0].ToString().Equals(sceneName))
        {
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
            FindObjToFocus(guideObjPath, isForceGuide, guideDir, StepOverCallBack);
        }
        else if (objs[1].ToString().Equals(sceneName))
        {
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetEnable, OnUIWidgetEnable);
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIWidgetEnable);
        }
    }
}
