/*
 * Guides the player to drag a scrolling panel until a target widget in it is visible, then ends
 * the step. HandleInstruction reads a force flag, the target path and a direction code. It finds
 * the UIDraggablePanel on that path, or else waits for a widget that starts under one. Finding the
 * target and every drag end run IfTargetVisiable. If the target's collider centre is inside the
 * panel, the icons are hidden and the step ends. Otherwise a finger icon pointing toward the
 * target is shown; each direction's icon is loaded once and reused. In forced mode the UICamera
 * filters limit input to the panel. Stop detaches everything and destroys any created icons.
 */
using UnityEngine;
using System;

public class NewGuideSlidingSelection : InstructionHandller
{
    /// <summary>
    /// True when param[0] is "1"; only then are the UICamera raycast and event filters attached,
    /// and Stop checks the same flag to detach them.
    /// </summary>
    private bool isForceGuide;
    private string guideObjPath;
    private UIGrid.Arrangement arrangement;
    private StepOverDelegate stepCallBack;
    private GameObject dragablePanelObj;
    private GameObject dragGuideObj;
    private UIDraggablePanel dragablePanel;
    private UIPanel panel;
    private float cellLength;
    private bool isPressDown;
    private string guideIconName;
    private GameObject slideLeftObj;
    private GameObject slideRightObj;
    private GameObject slideDownObj;
    private GameObject slideUpObj;
    /// <summary>
    /// The direction icon last shown or loaded; once set, OnUIPanelStart no longer looks for
    /// panels.
    /// </summary>
    private GameObject dragIconObj;
    private string slideLeftIconName = "ShortSlidingGuideToLeft";
    private string slideRightIconName = "ShortSlidingGuideToRight";
    private string slideUpIconName = "ShortSlidingGuideToUp";
    private string slideDownIconName = "ShortSlidingGuideToDown";
    private string folderPath = "Fingers/";
    /// <summary>
    /// Direction code from param[2], used to choose the icon only while no target widget is known.
    /// </summary>
    private string startDir = string.Empty;
    private Vector2 dragedVector = Vector2.zero;
    public NewGuideSlidingSelection()
    {
    }

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        isForceGuide = param[0].Equals("1");
        guideObjPath = param[1];
        startDir = param[2];
        // Codes 4 and 6 give horizontal sliding; every other code, including 2 and 8, gives
        // vertical.
        arrangement = param[2].Equals("4") || param[2].Equals("6") ? UIGrid.Arrangement.Horizontal : UIGrid.Arrangement.Vertical;
        stepCallBack = stepOverDel;

        if (isForceGuide)
        {
            UICamera.rayCastIgnoreCallBack += OnUIRayCast;
            UICamera.eventCallBack += OnUIEvent;
        }
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnUIPanelStart);
        dragablePanel = FindComponentInPath<UIDraggablePanel>(guideObjPath);
        // When a panel is found on the path right away, it is wired up here; otherwise
        // OnUIPanelStart waits for a widget starting under a draggable panel.
        if (dragablePanelObj == null && dragablePanel != null)
        {
            dragablePanel.onDragFinished += IfTargetVisiable;
            dragablePanelObj = dragablePanel.gameObject;
            panel = dragablePanelObj.GetComponent<UIPanel>();
            UIResourceGrid tempGrid = FindComponentInPath<UIResourceGrid>(guideObjPath);
            // The cell length comes from the UIResourceGrid on the path if there is one, else from
            // the UIGrid. Width is used for a horizontal arrangement and height otherwise.
            if (tempGrid == null)
            {
                UIGrid grid = FindComponentInPath<UIGrid>(guideObjPath);
                cellLength = grid.arrangement == UIGrid.Arrangement.Horizontal ? grid.cellWidth : grid.cellHeight;
            }
            else
            {
                cellLength = tempGrid.arrangement == UIResourceGrid.Arrangement.Horizontal ? tempGrid.cellWidth : tempGrid.cellHeight;
            }
            GuideDragPanel();
        }
    }

    private void StepOver(int nextStepId = 0)
    {
        Stop();
        stepCallBack(0);
    }
    public void Stop()
    {
        if (isForceGuide)
        {
            UICamera.rayCastIgnoreCallBack -= OnUIRayCast;
            UICamera.eventCallBack -= OnUIEvent;
        }
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnUIPanelStart);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.UIWidgetStart, OnTargetObjStart);
        if (dragablePanel != null)
        {
            dragablePanel.onDragFinished -= IfTargetVisiable;
        }
        // Each direction icon that was instantiated is destroyed and its asset unloaded with the
        // callback it was loaded with.
        if (slideUpObj != null)
        {
            GameObject.Destroy(slideUpObj);

            AssetManager<GameObject>.instance.Unload(folderPath + slideUpIconName, slideUpIconName, OnDragIconLoadFinish);
        }

        if (slideDownObj != null)
        {
            GameObject.Destroy(slideDownObj);
            AssetManager<GameObject>.instance.Unload(folderPath + slideDownIconName, slideDownIconName, OnDragIconLoadFinish);
        }

        if (slideLeftObj != null)
        {
            GameObject.Destroy(slideLeftObj);
            AssetManager<GameObject>.instance.Unload(folderPath + slideLeftIconName, slideLeftIconName, OnDragIconLoadFinish);
        }

        if (slideRightObj != null)
        {
            GameObject.Destroy(slideRightObj);
            AssetManager<GameObject>.instance.Unload(folderPath + slideRightIconName, slideRightIconName, OnDragIconLoadFinish);
        }
    }

    #region
    /// <summary>
    /// Walks the slash-separated path from a root found by GameObject.Find down through named
    /// children. It returns the first T met, nearest the root. For "Root/Scroll/Grid" with a
    /// UIDraggablePanel on Scroll, Scroll's panel is returned without visiting Grid. Returns null
    /// as soon as a segment is not found, or when no object on the path has T.
    /// </summary>
    private T FindComponentInPath<T>(string guideObjPath) where T : UnityEngine.MonoBehaviour
    {
        string[] objsPath = guideObjPath.Split('/');
        GameObject lastObj = null;
        for (int i = 0; i < objsPath.Length; i++)
        {
            if (i == 0)
            {
                lastObj = GameObject.Find(objsPath[i]);
            }
            else
            {
                Transform childTrans = lastObj.transform.FindChild(objsPath[i]);
                lastObj = childTrans == null ? null : childTrans.gameObject;
            }
            if (lastObj == null)
            {
                return null;
            }
            else
            {
                T t;
                if ((t = lastObj.GetComponent<T>()) != null)
                {
                    return t;
                }
            }
        }
        return null;
    }
    private void OnUIPanelStart(params System.Object[] objs)
    {
        if (dragablePanelObj != null || dragIconObj != null)
        {
            return;
        }
        GameObject Obj = (GameObject)objs[0];
        // GetComponentInParent also checks Obj itself. Any widget starting inside a draggable
        // panel therefore selects that panel; this route does not compare against guideObjPath.
        if ((dragablePanel = Obj.GetComponentInParent<UIDraggablePanel>()) == null)
        {
            return;
        }
        dragablePanel.onDragFinished += IfTargetVisiable;
        dragablePanelObj = dragablePanel.gameObject;
        panel = dragablePanelObj.GetComponent<UIPanel>();
        GuideDragPanel();
    }

    private void GuideDragPanel()
    {
        // Subscribed here, not in HandleInstruction, so the target is sought only once a panel is
        // known.
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.UIWidgetStart, OnTargetObjStart);
        FindTargetObj();
    }
    private void OnTargetObjStart(params System.Object[] obj)
    {
        if (dragGuideObj != null)
        {
            return;
        }
        GameObject Obj = (GameObject)obj[0];
        // IsPathEquals accepts any widget whose path contains guideObjPath. The tracked object is
        // that widget or its parent, whichever holds a Collider.
        if (IsPathEquals(guideObjPath, NGUITools.PathOfObj(Obj)))
        {
            dragGuideObj = ColliderObj(Obj);
            IfTargetVisiable();
        }
    }

    private void FindTargetObj()
    {
        if (dragGuideObj != null)
        {
            return;
        }
        GameObject targetObj;
        // Objects carrying OnGuideObj are not accepted as the target by this direct search.
        if ((targetObj = GameObject.Find(guideObjPath)) != null && targetObj.GetComponent<OnGuideObj>() == null)
        {
            dragGuideObj = targetObj;
            IfTargetVisiable();
        }
    }

    /// <summary>
    /// Returns false for GUIDE-layer objects and for dragablePanelObj or anything below it, found
    /// by walking parents up to the root. Any other object returns true while forced and a panel is
    /// known.
    /// </summary>
    private bool OnUIRayCast(GameObject obj)
    {
        if (obj.layer == LayerMask.NameToLayer("GUIDE"))
        {
            return false;
        }
        if (!isForceGuide || dragablePanelObj == null)
        {
            return false;
        }
        GameObject tempObj = obj;
        while (tempObj != null)
        {
            if (tempObj == dragablePanelObj)
            {
                return false;
            }
            tempObj = tempObj.transform.parent == null ? null : tempObj.transform.parent.gameObject;
        }
        return true;
    }

    /// <summary>
    /// Before a panel is known every event returns true. Afterwards the target gets true only for
    /// OnDrag, and any other object only for OnClick. An OnPress whose parameter is true hides the
    /// current drag icon.
    /// </summary>
    private bool OnUIEvent(string eventName, GameObject obj, System.Object paramObj)
    {
        if (panel == null)
        {
            return true;
        }
        if (obj == dragGuideObj)
        {
            if (eventName.Equals("OnDrag"))
            {
                return true;
            }
            return false;
        }
        else
        {
            if (eventName.Equals("OnClick"))
            {
                return true;
            }
            if (eventName.Equals("OnPress") && (bool)paramObj)
            {
                if (dragIconObj != null && dragIconObj.activeSelf)
                {
                    dragIconObj.SetActive(false);
                }
            }
            return false;
        }
    }

    private void IfTargetVisiable()
    {
        if (dragGuideObj == null)
        {
            return;
        }
        // Only the centre of the target's collider bounds is tested against the panel's clip area,
        // so a target scrolled halfway in counts once its centre is inside.
        bool isVisable = panel.IsVisible(dragGuideObj.collider.bounds.center, false);
        if (isVisable)
        {
            SetDragIconObj(false);
            StepOver(0);
        }
        else
        {
            SetDragIconObj(true);
        }
    }

    private void SetDragIconObj(bool isActive)
    {
        if (isActive)
        {
            int dir = 0;
            if (arrangement == UIGrid.Arrangement.Horizontal)
            {
                // && binds before ||, so the found target's x is compared with the clip centre,
                // and startDir matters only when no target is known. With clip centre x 0 and
                // target x -1.2, the right-pointing icon is chosen; otherwise the left one.
                if (dragGuideObj != null && panel.clipRect.center.x > dragGuideObj.transform.position.x || dragGuideObj == null && startDir.Equals("6"))
                {
                    dir = 6;
                    guideIconName = slideRightIconName;
                    // All icons are hidden before the chosen one is reactivated by
                    // SetDragIconPosition, so at most one direction shows.
                    SetDragIconObj(false);
                    if (slideRightObj != null)
                    {
                        dragIconObj = slideRightObj;
                        SetDragIconPosition();
                    }
                    else
                    {
                        // The shared AssetManager's folder is emptied before each load, as in the
                        // popup handlers; the icon loads from folderPath plus its name.
                        AssetManager<GameObject>.instance.folder = string.Empty;
                        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, folderPath + guideIconName, guideIconName, OnDragIconLoadFinish);
                    }
                }
                else
                {
                    dir = 4;
                    guideIconName = slideLeftIconName;
                    SetDragIconObj(false);
                    if (slideLeftObj != null)
                    {
                        dragIconObj = slideLeftObj;
                        SetDragIconPosition();
                    }
                    else
                    {
                        AssetManager<GameObject>.instance.folder = string.Empty;
                        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, folderPath + guideIconName, guideIconName, OnDragIconLoadFinish);
                    }
                }
            }
            else
            {
                // Mirrors the horizontal case. A target above the clip centre y, or startDir 2
                // with no target, picks the down icon; otherwise the up icon is used.
                if (dragGuideObj != null && panel.clipRect.center.y < dragGuideObj.transform.position.y || dragGuideObj == null && startDir.Equals("2"))
                {
                    dir = 2;
                    guideIconName = slideDownIconName;
                    SetDragIconObj(false);
                    if (slideDownObj != null)
                    {
                        dragIconObj = slideDownObj;
                        SetDragIconPosition();
                    }
                    else
                    {
                        AssetManager<GameObject>.instance.folder = string.Empty;
                        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, folderPath + guideIconName, guideIconName, OnDragIconLoadFinish);
                    }
                }
                else
                {
                    dir = 8;
                    guideIconName = slideUpIconName;
                    SetDragIconObj(false);
                    if (slideUpObj != null)
                    {
                        dragIconObj = slideUpObj;
                        SetDragIconPosition();
                    }
                    else
                    {
                        AssetManager<GameObject>.instance.folder = string.Empty;
                        AssetManager<GameObject>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, folderPath + guideIconName, guideIconName, OnDragIconLoadFinish);
                    }
                }
            }
        }
        else
        {
            if (slideRightObj != null && slideRightObj.activeSelf)
            {
                slideRightObj.SetActive(false);
            }
            if (slideLeftObj != null && slideLeftObj.activeSelf)
            {
                slideLeftObj.SetActive(false);
            }
            if (slideUpObj != null && slideUpObj.activeSelf)
            {
                slideUpObj.SetActive(false);
            }
            if (slideDownObj != null && slideDownObj.activeSelf)
            {
                slideDownObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The field that receives the new instance depends on guideIconName when the callback runs,
    /// that is, the direction last requested.
    /// </summary>
    private void OnDragIconLoadFinish(GameObject asset, object[] args)
    {
        if (guideIconName.Equals(slideUpIconName))
        {
            slideUpObj = (GameObject)GameObject.Instantiate(asset);
            dragIconObj = slideUpObj;
        }
        else if (guideIconName.Equals(slideDownIconName))
        {
            slideDownObj = (GameObject)GameObject.Instantiate(asset);
            dragIconObj = slideDownObj;
        }
        else if (guideIconName.Equals(slideLeftIconName))
        {
            slideLeftObj = (GameObject)GameObject.Instantiate(asset);
            dragIconObj = slideLeftObj;
        }
        else if (guideIconName.Equals(slideRightIconName))
        {
            slideRightObj = (GameObject)GameObject.Instantiate(asset);
            dragIconObj = slideRightObj;
        }
        SetDragIconPosition();
    }
    private void SetDragIconPosition()
    {
        if (!dragIconObj.activeSelf)
        {
            dragIconObj.SetActive(true);
        }
        // The icon is reparented beside the panel and given the panel's local scale. It is placed
        // at clipRange's x and y, taken from panel space to world space, then moved 3 units back
        // on local z.
        dragIconObj.transform.parent = dragablePanelObj.transform.parent;
        dragIconObj.transform.localScale = dragablePanelObj.transform.localScale;
        dragIconObj.transform.position = panel.transform.TransformPoint(new Vector3(panel.clipRange.x, panel.clipRange.y, dragablePanelObj.transform.position.z));
        dragIconObj.transform.localPosition = new Vector3(dragIconObj.transform.localPosition.x, dragIconObj.transform.localPosition.y, dragIconObj.transform.localPosition.z - 3);
    }

    private bool IsPathEquals(string savedPath, string createdPath)
    {
        // Containment, not equality: a saved path "A/B" also matches "A/B/C" and "X/A/BC".
        if (createdPath.Contains(savedPath))
        {
            return true;
        }
        return false;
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
