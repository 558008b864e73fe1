/*
 * Removes the guide icon placed beside a UI widget and then finishes its guide step.
 * HandleInstruction takes the widget path and the icon name. It subscribes to UIWidgetStart and
 * also searches the scene at once, so the widget is caught whether it already exists or starts
 * later. The first match destroys the icon sibling by name, unloads its asset with
 * NewGuidePopupOpen.instance's load callback, unsubscribes and reports step result 0.
 */
using UnityEngine;

public class NewGuidePopupClose : InstructionHandller
{
    StepOverDelegate stepCallBack;
    private string guideObjPath;
    private string guidePrefabName;
    private GameObject targetObj;

    private string assertFolder = "Fingers/";
    public NewGuidePopupClose()
    {

    }
	public void HandleInstruction (StepOverDelegate stepOverDel,string[] param)
	{
        // Cleared so that a handler reused for a new step searches again instead of stopping at
        // the targetObj guard.
        targetObj = null;
        stepCallBack = stepOverDel;
        guideObjPath = param[0];
        guidePrefabName = param[1];
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIStart);
        FindUIObj(guideObjPath);
	}
    private void StepCallBack()
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIStart);
        stepCallBack(0);
    }
	public void Stop ()
	{
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIStart);
	}
    
    #region 处理引导关闭的逻辑
    private void OnUIStart(params System.Object[] objs)
    {
        if (targetObj != null)
        {
            return;
        }
        GameObject obj = (GameObject)objs[0];
        // An exact path match is taken first; otherwise a widget whose path contains guideObjPath
        // is accepted only if it or its parent has a Collider.
        if (NGUITools.PathOfObj(obj) == guideObjPath)
        {
            targetObj = obj;
            DestroyIcon();
        }
        else if (NGUITools.PathOfObj(obj).Contains(guideObjPath) && ColliderObj(obj) != null)
        {
            targetObj = obj;
            DestroyIcon();
        }
    }
    private void FindUIObj(string guideObjPath)
    {
        if (targetObj != null)
        {
            return;
        }
        GameObject Obj;
        if ((Obj = GameObject.Find(guideObjPath)) != null)
        {
            targetObj = Obj;
            DestroyIcon();
        }
    }

    private void DestroyIcon()
    {
        Transform dropLabelTrans;
        // The icon was parented beside the widget, so it is looked up among the widget parent's
        // children by its prefab name.
        if ((dropLabelTrans = targetObj.transform.parent.FindChild(guidePrefabName)) != null)
        {
            GameObject.DestroyImmediate(dropLabelTrans.gameObject);
        }
        AssetManager<GameObject>.instance.Unload( assertFolder + guidePrefabName, guidePrefabName, NewGuidePopupOpen.instance.OnGuideIconLoadFinish);
        StepCallBack();
    }

    private GameObject ColliderObj(GameObject obj)
    {
        if (obj.GetComponent<Collider>() != null)
        {
            return obj;
        }
        else if (obj.transform.parent.gameObject.GetComponent<Collider>() != null)
        {
            return obj.transform.parent.gameObject;
        }
        return null;
    }
    #endregion
}
