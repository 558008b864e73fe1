/*
 * Shows a guide icon next to a UI widget and finishes the step when the icon load returns.
 * HandleInstruction reads the widget path, the icon text and a direction code, then subscribes to
 * UIWidgetStart and searches the scene directly. The first matching widget starts an asset load.
 * Its callback places the icon beside the widget on the chosen side and reports step result 0. The
 * constructor stores the newest instance statically so NewGuidePopupClose can pass this callback
 * when unloading.
 */
using UnityEngine;
using System;


public class NewGuidePopupOpen:InstructionHandller
{
    private static NewGuidePopupOpen _instance;
    private string guideObjPath;
    private string textContent;
    private GuideDirection dir;
    private StepOverDelegate stepCallBack;
    private GameObject guideIconObj;
    private GameObject widgetObj;
    private string iconName;
    private string assertFolder = "Fingers/";
    private string defaultIconName = string.Empty;
    public NewGuidePopupOpen()
    {
        _instance = this;
    }


    public static NewGuidePopupOpen instance
    {
        get
        {
            return _instance;
        }
    }
	public void HandleInstruction (StepOverDelegate stepOverDel,string[] param)
	{
        widgetObj = null;
        stepCallBack = stepOverDel;
        guideIconObj = null;
        guideObjPath = param[0];
        textContent = param[1];
        // Text starting with LANGUAGE_KEY leaves iconName empty; any other text is used as the
        // icon prefab name under Fingers/.
        if(textContent.StartsWith("LANGUAGE_KEY"))
        {
            iconName = string.Empty;
        }
        else
        {
            iconName = textContent;
        }

        // Codes 2, 4, 6 and 8 set down, left, right and up; 5 and any other value leave dir as it
        // already was on this handler.
        switch (param[2])
        {
            case "2":
                dir = GuideDirection.down;
                break;
            case "4":
                dir = GuideDirection.left;
                break;
            case "6":
                dir = GuideDirection.right;
                break;
            case "8":
                dir = GuideDirection.up;
                break;
            case "5":
                break;
            default:
                break;
        }

        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIStart);
        FindUIObj(guideObjPath);
	}
	private void StepCallBack()
    {
        Stop();
        stepCallBack(0);
        
    }
	public void Stop ()
	{
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIStart);
	}
    #region 处理高亮图标相关的逻辑
    private void OnUIStart(params System.Object[] objs)
    {
        if (widgetObj != null)
        {
            return;
        }
        GameObject obj = (GameObject)objs[0];
        // An exact path match anchors the icon to the widget itself. A widget whose path only
        // contains guideObjPath is accepted when it or its parent has a Collider, and the icon is
        // then anchored to that collider object.
        if (NGUITools.PathOfObj(obj) == guideObjPath)
        {
            widgetObj = obj;
            AddGuideObj(obj);
        }
        else if (NGUITools.PathOfObj(obj).Contains(guideObjPath) && ColliderObj(obj) != null)
        {
            widgetObj = obj;
            AddGuideObj(ColliderObj(obj));
        }
    }
    private void FindUIObj(string guideObjPath)
    {
        if (widgetObj != null)
        {
            return;
        }
        GameObject targetObj;
        if ((targetObj = GameObject.Find(guideObjPath)) != null)
        {
            widgetObj = targetObj;
            AddGuideObj(targetObj);
        }
    }

    private void AddGuideObj(GameObject targetObj)
    {
        // The filter is attached before the load and detached in OnGuideIconLoadFinish; it answers
        // true for every object in between.
        UICamera.rayCastIgnoreCallBack += UIRayCastFilter;
        AssetManager<GameObject>.instance.folder = string.Empty;
        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, assertFolder + iconName, iconName, OnGuideIconLoadFinish, targetObj);
    }
    public void OnGuideIconLoadFinish(GameObject asset, object[] args)
    {
        // Only the first completed load places an icon; later callbacks return before the filter
        // is removed or the step reported.
        if (guideIconObj != null)
        {
            return;
        }
        if (asset != null)
        {
            GameObject targetObj = (GameObject)args[0];
            Bounds targetBounds = NGUIMath.CalculateAbsoluteWidgetBounds(targetObj.transform, false, false);
            guideIconObj = (GameObject)GameObject.Instantiate(asset);
            guideIconObj.transform.parent = targetObj.transform.parent;
            // Inverts the parent's local scale: a parent at 0.5 gives the icon a local scale of 2,
            // cancelling that parent's scaling.
            guideIconObj.transform.localScale = new Vector3(1 / targetObj.transform.parent.localScale.x, 1 / targetObj.transform.parent.localScale.y, 1 / targetObj.transform.parent.localScale.z);
            guideIconObj.name = iconName;
            // Positions come from the widget's world bounds. Up puts the icon at the centre of the
            // bottom edge, down at the top edge, left at the right edge and right at the left
            // edge. An unset direction keeps the position left by the reparenting.
            switch (dir)
            {
                case GuideDirection.up:
                    guideIconObj.transform.position = new Vector3(targetBounds.center.x, targetBounds.center.y - targetBounds.size.y / 2, targetObj.transform.position.z);
                    break;
                case GuideDirection.down:
                    guideIconObj.transform.position = new Vector3(targetBounds.center.x, targetBounds.center.y + targetBounds.size.y / 2, targetObj.transform.position.z);
                    break;
                case GuideDirection.left:
                    guideIconObj.transform.position = new Vector3(targetBounds.center.x + targetBounds.size.x / 2, targetBounds.center.y, targetObj.transform.position.z);
                    break;
                case GuideDirection.right:
                    guideIconObj.transform.position = new Vector3(targetBounds.center.x - targetBounds.size.x / 2, targetBounds.center.y, targetObj.transform.position.z);
                    break;
                default:
                    break;
            }
            guideIconObj.transform.localPosition = new Vector3(guideIconObj.transform.localPosition.x,guideIconObj.transform.localPosition.y,guideIconObj.transform.localPosition.z - 5);
        }
        // Reached even when asset is null, so a failed load still ends the step without placing an
        // icon.
        UICamera.rayCastIgnoreCallBack -= UIRayCastFilter;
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

    private bool UIRayCastFilter(GameObject obj)
    {
        return true;
    }
    #endregion
}
