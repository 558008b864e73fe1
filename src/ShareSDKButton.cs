/*
 * Drives a share button. ShareScreenshot has two paths: on the two platform names it checks, it
 * posts a localized Facebook share through the platform layer. Elsewhere it saves a fresh
 * screenshot for the WeChat share and hands its waiting panel to the ShareSDKManger singleton,
 * which shows and hides that panel around the share. Awake decides whether the button stays
 * active, and the three SDK result handlers only write the outcome to the debug log.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using cn.sharesdk.unity3d;

public class ShareSDKButton : MonoBehaviour {

    public GameObject PanelWaiting;
    public DateTime lastTime;
    public float lastTimeSecond;
    public bool isShare;
    /// <summary>
    /// The button stays active only when the platform name is one of the two checked here and
    /// ShieldState is not 1. On those two platforms the Popup component is also disabled.
    /// </summary>
    private void Awake()
    {
        if (Singleton<Platform>.instance.platform.platformName == "LANRARO_GOOGLE" || Singleton<Platform>.instance.platform.platformName == "LANRARO_GOOGLE_NO31")
        {
            gameObject.GetComponent<Popup>().enabled = false; 
        }
        if (UserMgr.getInstance.ShieldState == 1)
        {
            this.gameObject.SetActive(false);
        }
        if (Singleton<Platform>.instance.platform.platformName != "LANRARO_GOOGLE" && Singleton<Platform>.instance.platform.platformName != "LANRARO_GOOGLE_NO31")
        {
            gameObject.SetActive(false);
        }

    }
    public void ShareScreenshot ()
    {
        if (Singleton<Platform>.instance.platform.platformName == "LANRARO_GOOGLE" || Singleton<Platform>.instance.platform.platformName == "LANRARO_GOOGLE_NO31")
        {
            string con = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_124];
            string caption = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_123];
            string hrefurl = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_136];
            Singleton<Platform>.instance.platform.faceBookShare(con, caption, hrefurl);
        }else{
        // CaptureScreenshot is given a relative name, and on mobile players Unity writes it under
        // persistentDataPath, the path that ShareSDKManger.ShareWechat later reads. Deleting the
        // old file first keeps an earlier capture from being picked up.
        string strCapturePath = Application.persistentDataPath + "/Screenshot.png";

        if (File.Exists(strCapturePath))
        {
            File.Delete(strCapturePath);
        }

        // Unity writes the capture at the end of the frame, not when this call returns, so the
        // file may not exist yet when the following lines run.
        Application.CaptureScreenshot("Screenshot.png");
        UserMgr.getInstance.isScreenshotFinish = true;

        // The waiting panel is shown only outside the two in-game states.
        if(Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateGame
            &&Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateRiftGame)
        {
            PanelWaiting.SetActive(true);
        }

        // The manager gets the panel so that ShareWechat and the resume path, which run outside
        // this component, can show and hide it.
        ShareSDKManger.getInstance.PanelWaiting = PanelWaiting;
    }

    }

    void Update()
    {
        if (isShare)
        {
            if (lastTimeSecond < 0)
            {
                lastTimeSecond = Time.time;
            }
            else
            {
                if (Time.time - lastTimeSecond < 10.0f)
                {
                    isShare = false;
                    PanelWaiting.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Each handler branches on ResponseState and logs the result. On Fail it reads the error
    /// table's error_code and error_msg entries.
    /// </summary>
    void AuthResultHandler(ResponseState state, PlatformType type, System.Collections.Hashtable error)
    {
        if (state == ResponseState.Success)
        {
           Singleton<LogManager>.instance.DebugLog("success !");
        }
        else if (state == ResponseState.Fail)
        {
          Singleton<LogManager>.instance.DebugLog ("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
          Singleton<LogManager>.instance.DebugLog ("cancel !");
        }
    }

    void GetUserInfoResultHandler(ResponseState state, PlatformType type, System.Collections.Hashtable user, System.Collections.Hashtable error)
    {
        if (state == ResponseState.Success)
        {
          Singleton<LogManager>.instance.DebugLog ("get user result :");
          Singleton<LogManager>.instance.DebugLog (MiniJSON.jsonEncode (user));
        }
        else if (state == ResponseState.Fail)
        {
          Singleton<LogManager>.instance.DebugLog("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
          Singleton<LogManager>.instance.DebugLog("cancel !");
        }
    }

    void ShareResultHandler(ResponseState state, PlatformType type, System.Collections.Hashtable shareInfo, System.Collections.Hashtable error, bool end)
    {
        if (state == ResponseState.Success)
        {
          Singleton<LogManager>.instance.DebugLog ("share result :");
          Singleton<LogManager>.instance.DebugLog (MiniJSON.jsonEncode (shareInfo));
        }
        else if (state == ResponseState.Fail)
        {
          Singleton<LogManager>.instance.DebugLog("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
          Singleton<LogManager>.instance.DebugLog("cancel !");
        }
    }



}
