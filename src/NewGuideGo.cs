/*
 * Guides the player from the current screen to a target screen. SceneNode builds, once, a tree of
 * screens from the screen tree table. Each node knows its parent and linked screens, plus the path
 * of the object in that screen that leads to each one. NewGuideGo takes the chain of screens up to
 * the target and highlights the object leading to the next screen through a NewGuideClick handler.
 * On each EnterScene event it trims or rebuilds the chain, and it reports the step over once the
 * target screen is entered.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneNode
{
    /// <summary>
    /// Shared by every NewGuideGo; BuildScreenTree fills it and lookups search it by name.
    /// </summary>
    public static List<SceneNode> sceneNodes;

    public string sceneName;
    public SceneNode scenePre;
    public string objPrePath;
    public List<SceneNode> linkNodes;
    /// <summary>
    /// Index-aligned with linkNodes: linkObjPath[j] leads to linkNodes[j], since both come from
    /// splitting their table fields on ';'.
    /// </summary>
    public List<string> linkObjPath;


    public SceneNode()
    {
        linkNodes = new List<SceneNode>();
        linkObjPath = new List<string>();
    }

    /// <summary>
    /// Two passes are needed because lookups by name only work once every node exists. An empty
    /// link field splits into one empty name, and that lookup adds null unless some row has an
    /// empty screen name.
    /// </summary>
    public static void BuildScreenTree()
    {
        if (null != sceneNodes && sceneNodes.Count > 0)
        {
            return;
        }
        sceneNodes = new List<SceneNode>();
        ScreenTreeCsv scsv;
        for (int i = 1; i <= ScreenTreeCsvManager.instance.count; i++)
        {
            scsv = ScreenTreeCsvManager.instance[i];
            SceneNode t_sceneNode = new SceneNode();
            t_sceneNode.sceneName = string.IsNullOrEmpty(scsv.screenName)?string.Empty:scsv.screenName ;
            t_sceneNode.objPrePath = scsv.preObjPath;
            t_sceneNode.linkObjPath = new List<string>((string.IsNullOrEmpty(scsv.lindedObjPath)?string.Empty:scsv.lindedObjPath).Split(';'));
            sceneNodes.Add(t_sceneNode);
        }
        for (int i = 0; i < sceneNodes.Count; i++)
        {
            // Nodes were added in row order, so node i belongs to table row i + 1.
            scsv = ScreenTreeCsvManager.instance[i + 1];
            sceneNodes[i].scenePre = string.IsNullOrEmpty(scsv.preScreen)?null:SceneNodeByName(scsv.preScreen);
            string[] arr = (string.IsNullOrEmpty(scsv.lindedScreens)?string.Empty:scsv.lindedScreens).Split(';');
            sceneNodes[i].linkNodes = new List<SceneNode>();
            for (int j = 0; j < arr.Length; j++)
            {
                sceneNodes[i].linkNodes.Add(SceneNodeByName(arr[j]));
            }
        }
        
    }
    /// <summary>
    /// Returns the first node whose name matches exactly, or null.
    /// </summary>
    public static SceneNode SceneNodeByName(string sceneName)
    {
        for (int i = 0; i < sceneNodes.Count; i++)
        {
            if (sceneNodes[i].sceneName.Equals(sceneName))
            {
                return sceneNodes[i];
            }
        }
        return null;
    }
}

public class NewGuideGo : InstructionHandller
{
    bool isForceGuide = false;

    string targetSceneName;
    string guidePath;

    StepOverDelegate stepOverDel;

    List<SceneNode> listGoPath;

    InstructionHandller instructionClick;
    /// <summary>
    /// objs[0] equal to "1" makes the guide forced, and objs[1] is the target scene name.
    /// </summary>
    public void HandleInstruction(StepOverDelegate stepOverDel, string[] objs)
    {
        SceneNode.BuildScreenTree();
        if (objs.Length >= 2)
        {
            if (objs[0].Equals("1"))
            {
                isForceGuide = true;
            }
            else
            {
                isForceGuide = false;
            }
            targetSceneName = objs[1];
            this.stepOverDel = stepOverDel;
            
            listGoPath = PathToTargetScene(SceneNode.SceneNodeByName(SwitchSceneManager.instance.GetCurStateName()), SceneNode.SceneNodeByName(targetSceneName));

            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.EnterScene, OnSceneChange);
            
            GuideScene(listGoPath);
        }
        else
        {
            LogManager.instance.DebugLog("new player guide error; instruction: go; param error");
        }
    }
    public void Stop()
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, OnSceneChange);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.AllPopUpClosed, OnAllPopUpClose);
        if (instructionClick != null)
        {
            instructionClick.Stop();
        }
    }

    /// <summary>
    /// listPath[0] is the next screen to reach. A forced guide waits for AllPopUpClosed while any
    /// popup is open. Otherwise a click guide starts on the object leading there, in mode "1" when
    /// forced and "2" when not.
    /// </summary>
    void GuideScene(List<SceneNode> listPath)
    {
        if (targetSceneName.Equals(SwitchSceneManager.instance.GetCurStateName()))
        {
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, OnSceneChange);
            stepOverDel(0);
            return;
        }

        // An empty chain means one of the two screens is not in the tree, or they are the same, so
        // nothing is highlighted.
        if (null == listPath || listPath.Count == 0)
        {
            return;
        }
        guidePath = GuideObjOfScene(listPath[0]);
        if (!isForceGuide || PopupMask.popupCount == 0)
        {
            if (instructionClick == null)
            {
                instructionClick = new NewGuideClick();
            }
            instructionClick.HandleInstruction(new StepOverDelegate(GoClickCallBack), new string[] { isForceGuide ? "1" : "2", guidePath, "OnClick", string.Empty });
        }
        else
        {
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.AllPopUpClosed, OnAllPopUpClose);
        }

    }

    void OnAllPopUpClose(params object[] objs)
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.AllPopUpClosed, OnAllPopUpClose);
        if (instructionClick == null)
        {
            instructionClick = new NewGuideClick();
        }
        instructionClick.HandleInstruction(new StepOverDelegate(GoClickCallBack), new string[] { isForceGuide ? "1" : "2", guidePath, "OnClick", string.Empty });
    }

    void GoClickCallBack(int nextStepId = 0)
    {
        

    }

    /// <summary>
    /// Uses the current screen's node. Returns its parent object path when the wanted node is its
    /// parent, the matching link's object path when it is a link, and null otherwise.
    /// </summary>
    string GuideObjOfScene(SceneNode sceneNode)
    {
        for (int i = 0; i < SceneNode.sceneNodes.Count; i++)
        {
            if (SwitchSceneManager.instance.GetCurStateName() == SceneNode.sceneNodes[i].sceneName)
            {
                if (sceneNode == SceneNode.sceneNodes[i].scenePre)
                {
                    return SceneNode.sceneNodes[i].objPrePath;
                }
                for (int j = 0; j < SceneNode.sceneNodes[i].linkNodes.Count; j++)
                {
                    if (sceneNode == SceneNode.sceneNodes[i].linkNodes[j])
                    {
                        return SceneNode.sceneNodes[i].linkObjPath[j];
                    }
                }
            }
        }
        return null;
    }

    

    /// <summary>
    /// Entering a screen on the chain drops it and everything before it; entering a screen off the
    /// chain rebuilds the chain from the current screen. Example: with chain [B, C, D], entering C
    /// removes two entries and leaves [D].
    /// </summary>
    void OnSceneChange(params object[] objs)
    {
        int otherSceneNum = 0;
        bool isContain = false;
        string targetScene = ((State)(int)objs[0]).ToString();
        // StatePreLoad is skipped and leaves the chain unchanged.
        if (targetScene.Equals("StatePreLoad"))
        {
            return;
        }
        if (targetScene.Equals(targetSceneName))
        {

            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, OnSceneChange);
            stepOverDel(0);
            return;
        }
        for (otherSceneNum = 0; otherSceneNum < listGoPath.Count; otherSceneNum++)
        {
            if (listGoPath[otherSceneNum].sceneName.Equals(targetScene))
            {
                isContain = true;

                for (int i = 0; i <= otherSceneNum; i++)
                {
                    listGoPath.RemoveAt(0);
                }
                break;
            }
        }

        if (!isContain)
        {
            listGoPath = PathToTargetScene(SceneNode.SceneNodeByName(SwitchSceneManager.instance.GetCurStateName()), SceneNode.SceneNodeByName(targetSceneName));
        }
        GuideScene(listGoPath);
    }

    /// <summary>
    /// The chain excludes the start screen and ends with the target. It is empty when either node
    /// is null or both are the same.
    /// </summary>
    List<SceneNode> PathToTargetScene(SceneNode startSceneNode, SceneNode targetSceneNode)
    {
        if (startSceneNode == targetSceneNode || startSceneNode == null || targetSceneNode == null)
        {
            return new List<SceneNode>();
        }
        List<SceneNode> startNodeList = PathToRoot(startSceneNode);
        List<SceneNode> targetNodeList = PathToRoot(targetSceneNode);
        return CombiePathList(startNodeList, targetNodeList);
    }

    /// <summary>
    /// Recurses up the scenePre links and returns the chain root first, ending with startNode.
    /// </summary>
    List<SceneNode> PathToRoot(SceneNode startNode)
    {
        if (startNode.scenePre == null)
        {
            List<SceneNode> tList = new List<SceneNode>();
            tList.Add(startNode);
            return tList;
        }
        List<SceneNode> list = PathToRoot(startNode.scenePre);
        list.Add(startNode);
        return list;
    }

    /// <summary>
    /// Walks listA back up to the last shared ancestor, then listB down from it; both lists must
    /// start with the same root. Example: A = [R, X, S] and B = [R, Y, T] first differ at index 1,
    /// so combiePoint is 0; building S, X, R, Y, T and dropping S gives [X, R, Y, T]. If A = [R, S]
    /// and B = [R, S, T], the result is [T].
    /// </summary>
    List<SceneNode> CombiePathList(List<SceneNode> listA, List<SceneNode> listB)
    {
        List<SceneNode> tList = new List<SceneNode>();
        int minCount = listA.Count > listB.Count ? listB.Count : listA.Count;
        int combiePoint = 0;
        for (combiePoint = 0; combiePoint < minCount; combiePoint++)
        {
            if (listA[combiePoint] != listB[combiePoint])
            {
                break;
            }
        }
        // The loop stops at the first differing index or at the shorter length, and one less is
        // the last shared node.
        combiePoint--;

        for (int i = listA.Count - 1; i > combiePoint; i--)
        {
            tList.Add(listA[i]);
        }

        tList.Add(listA[combiePoint]);

        for (int i = combiePoint + 1; i < listB.Count; i++)
        {
            tList.Add(listB[i]);
        }
        // Drops the start screen, which was added first.
        tList.RemoveAt(0);
        return tList;
    }

    void AttachFocus(GameObject obj, bool isForceGuide, GuideDirection guideDir, StepOverDelegate stepOverDel)
    {
        obj.AddComponent<OnGuideObj>().SetGuideDir(guideDir).SetIsForceGuide(isForceGuide).SetStepCallBack(stepOverDel).StartGuide();
    }
}
