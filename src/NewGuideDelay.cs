/*
 * Runs a delay step: waits for the value in objs[0] on a TimerCallBack component attached to the
 * GUIDE layer's camera, then reports the step over with 0 so the guide advances by one. If a scene
 * name is given and does not match the current scene, the timer starts only when OnEnterScene sees
 * that scene entered. Stop destroys the timer component and drops the scene handler.
 */
using UnityEngine;


public class NewGuideDelay : InstructionHandller
{
    int mSecond = 0;
    string targetSceneName = null;

    StepOverDelegate stepOverDel = null;

    Camera guideCamera;
    TimerCallBack timerCallBack = null;

    public void HandleInstruction(StepOverDelegate stepOverDel, string[] objs)
    {
        // Cleared on every instruction so values from an earlier delay never carry over.
        mSecond = 0;
        targetSceneName = null;

        if (null == guideCamera)
        {
            // Looked up once and reused, because the timer component lives on this camera's
            // GameObject.
            guideCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("GUIDE"));
        }

        // objs[1] is optional; when present it names the scene the timer waits for.
        if (objs.Length >= 1)
        {
            // int.Parse throws if objs[0] is not an integer.
            mSecond = int.Parse(objs[0]);
            targetSceneName = objs.Length >= 2 ? objs[1] : null;
            this.stepOverDel = stepOverDel;
            if (string.IsNullOrEmpty(targetSceneName))
            {
                // The component is added once and reused for later delays while it exists.
                if (null == timerCallBack)
                {
                    timerCallBack = guideCamera.gameObject.AddComponent<TimerCallBack>();
                }
                timerCallBack.SetCallBack(StepOverCallBack);
                timerCallBack.SetTime(mSecond);
                timerCallBack.StartTimer();
            }
            else if (SwitchSceneManager.instance.GetCurState().ToString().Equals(targetSceneName))
            {
                if (null == timerCallBack)
                {
                    timerCallBack = guideCamera.gameObject.AddComponent<TimerCallBack>();
                }
                timerCallBack.SetCallBack(StepOverCallBack);
                timerCallBack.SetTime(mSecond);
                timerCallBack.StartTimer();
            }
            else
            {
                // The scene does not match yet, so the timer is started later in OnEnterScene.
                Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.EnterScene, OnEnterScene);
            }
        }
        else
        {
            LogManager.instance.DebugLog("new player guide error; instruction: delay; param error");
        }
    }

    /// <summary>
    /// Removing the scene handler here covers the case where OnEnterScene started the timer.
    /// </summary>
    void StepOverCallBack(int nextStepId = 0)
    {
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, OnEnterScene);
        stepOverDel(0);
    }

    public void Stop()
    {
        Object.Destroy(timerCallBack);
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.EnterScene, OnEnterScene);
    }

    /// <summary>
    /// objs[0] holds the entered scene's State as an int, and only an exact name match starts the
    /// timer.
    /// </summary>
    void OnEnterScene(params object[] objs)
    {
        if (((State)(int)objs[0]).ToString().Equals(targetSceneName))
        {
            if (null == timerCallBack)
            {
                timerCallBack = guideCamera.gameObject.AddComponent<TimerCallBack>();
            }
            timerCallBack.SetCallBack(StepOverCallBack);
            timerCallBack.SetTime(mSecond);
            timerCallBack.StartTimer();
        }
    }
}
