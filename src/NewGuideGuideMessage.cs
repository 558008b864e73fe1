/*
 * Shows a chat prefab for a guide message step and reports the step over when the chat object
 * calls back. Parameters are the prefab name under "Fingers/", a language key for the text,
 * "dir;time" and an optional scene name. If that scene is not current, loading waits for
 * EnterScene. Finishing the step or calling Stop unloads the asset.
 */
using UnityEngine;

public class NewGuideGuideMessage : InstructionHandller
{

    string prefabName = string.Empty;

    string chatContent;

    /// <summary>
    /// Defaults to 4, the bottom-left placement, until an instruction sets it.
    /// </summary>
    int dir = 4;
    int time;

    string sceneName = string.Empty;

    string folderPath = "Fingers/";

    StepOverDelegate stepCallBack;

    GameObject objChat;
    OnChatObj onChatObj;

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] objs)
    {
        stepCallBack = stepOverDel;
        prefabName = objs[0];
        chatContent = UserMgr.getInstance.languageReader[objs[1]];
        // objs[2] must hold two integers separated by ';'; fewer parts or non-numeric text throws.
        string[] arr = objs[2].Split(';');
        dir = int.Parse(arr[0]);
        time = int.Parse(arr[1]);
        sceneName = objs[3];
        if (string.IsNullOrEmpty(sceneName) || SwitchSceneManager.instance.GetCurState().ToString().Equals(sceneName))
        {
            // The filter is registered only while the asset loads and is removed in
            // OnAssetLoadFinish, whether or not the asset arrived.
            UICamera.rayCastIgnoreCallBack += UIRayCastFilter;

            AssetManager<GameObject>.instance.folder = string.Empty;
            AssetManager<GameObject>.instance.LoadAsset(AssetUpdate.instance, folderPath + prefabName, prefabName, OnAssetLoadFinish);
        }
        else
        {
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.EnterScene, EnterScene);
        }
    }

    void StepCallBack(int nextId = 0)
    {
        AssetManager<GameObject>.instance.Unload(folderPath + prefabName, prefabName, OnAssetLoadFinish);
        stepCallBack(0);
    }

    public void Stop()
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, EnterScene);
        if (null != onChatObj)
        {
            onChatObj.StopGuide();
        }
        AssetManager<GameObject>.instance.Unload(folderPath + prefabName, prefabName, OnAssetLoadFinish);
    }

    void EnterScene(params object[] objs)
    {
        // The handler unsubscribes itself on the matching scene so the load runs only once.
        if (((State)(int)objs[0]).ToString().Equals(sceneName))
        {
            Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, EnterScene);
            UICamera.rayCastIgnoreCallBack += UIRayCastFilter;

            AssetManager<GameObject>.instance.folder = string.Empty;
            AssetManager<GameObject>.instance.LoadAsset(AssetUpdate.instance, folderPath + prefabName, prefabName, OnAssetLoadFinish);
        }

    }

    void OnAssetLoadFinish(GameObject asset, params object[] args)
    {
        if (null != asset)
        {
            objChat = (GameObject)Object.Instantiate(asset);
            // dir 4 places the chat under the bottom-left popup parent, and any other value uses
            // the bottom-right one.
            if (4 == dir)
            {
                objChat.transform.parent = SingletonBehaviour<NewPlayerGuideManager>.instance.popUpParentBottomLeft.transform;

            }
            else
            {
                objChat.transform.parent = SingletonBehaviour<NewPlayerGuideManager>. instance.popUpParentBottomRight.transform;
            }
            objChat.transform.localScale = Vector3.one;
            objChat.transform.localPosition = Vector3.zero;
            onChatObj = objChat.GetComponent<OnChatObj>();

            onChatObj.SetStepCallBack(StepCallBack);
            onChatObj.SetChatContent(chatContent);
            // The time parameter is multiplied by 1000 before it reaches the chat object.
            onChatObj.SetTime(time * 1000f);
            
            
            onChatObj.StartGuide();


        }

        UICamera.rayCastIgnoreCallBack -= UIRayCastFilter;
    }


    /// <summary>
    /// Returns true for every object.
    /// </summary>
    bool UIRayCastFilter(GameObject obj)
    {
        return true;
    }
}
