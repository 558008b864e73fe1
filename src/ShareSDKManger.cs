/*
 * Wraps the ShareSDK plugin for WeChat image sharing as a lazily created singleton. openShareSDK
 * or initShareSDK opens the SDK and registers the platform's WeChat app id. ShareWechat then sends
 * the saved screenshot, guarded by isShare so that a second request is ignored while one is
 * pending, and it shows the waiting panel that ShareSDKButton hands over. The result comes back
 * through ShareResultHandler, which reports a success to the server. isPause must be forwarded
 * from a MonoBehaviour so that returning to the app clears isShare and hides the panel.
 */
using UnityEngine;
using System;
using System.Collections;
using cn.sharesdk.unity3d;  

public class ShareSDKManger
{
    public GameObject PanelWaiting;
    public DateTime lastTime;
    public float lastTimeSecond;
    public bool isShare;
    string targetObjectName;
    public bool isSuccessOpenWechat;

   public static ShareSDKManger instance;
   /// <summary>
   /// The instance is created on first access. The public instance field can also be set or cleared
   /// directly.
   /// </summary>
   public static ShareSDKManger getInstance
   {
       get{
            if(instance == null)
            {
                instance = new ShareSDKManger();
            }
            return instance;
        }
   }


    public void ShareScreenshot()
   {
   }

    public void ShareWechat()
    {
       // The time is recorded before the isShare check, so even an ignored repeat call moves
       // lastTime and lastTimeSecond.
       DateTime now = DateTime.Now;
       lastTime = DateTime.Now;
       lastTimeSecond = Time.time;
       if (isShare)
       {
           return;
       }
        if (PanelWaiting != null)
        {
            PanelWaiting.SetActive(true);
        }
       isShare = true;
       // If WeChat is not usable, the pending state is rolled back and a localized notice is shown
       // instead of sending.
       if (ShareSDK.isPlatformValid(PlatformType.WeChat))
       { 

       }
       else
       {
           isShare = false;
           if (PanelWaiting != null)
           {
               PanelWaiting.SetActive(false);
           }

           SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
                  UserMgr.getInstance.languageReader[LanguageKey.SHARE_SDK_MANGER_TIP1], NoticeDlgState.STATE_OK_ONLY, null, false);
           return;

       }
       Hashtable content = new Hashtable();
       content["content"] = "分享";
       // This is the same file that ShareSDKButton.ShareScreenshot captures.
       content["image"] = Application.persistentDataPath + "/Screenshot.png";

       // After a fixed prefix, the title has the year, month and day joined with no separators,
       // then Time.time times 10000 truncated. For example, a Time.time of 12.5 appends 125000.
       content["title"] = "天天炫舞" + now.Date.Year + now.Date.Month + now.Date.Day + (int)(Time.time*10000.0f);
       content["type"] = Convert.ToString((int)ContentType.Image); 
       content["mediaType"] = Convert.ToString((int)ContentType.Image);
       content["url"] = string.Empty;
       content["siteUrl"] = string.Empty;
       content["site"] = string.Empty;
        
       ShareResultEvent result = new ShareResultEvent(ShareResultHandler);
       ShareSDK.shareContent(PlatformType.WeChat, content, result);
       // The flag is cleared after sending, so initShareSDK can reopen the SDK until
       // ShareResultHandler reports success or cancel.
       isSuccessOpenWechat = false;
   }

    public void openShareSDK()
   {
        // The SDK is skipped entirely on the two platform names checked. Otherwise callbacks are
        // routed to the object named ShareSDK.
        if (Singleton<Platform>.instance.platform.platformName == "Tencent" || Singleton<Platform>.instance.platform.platformName == "ivvi")
        {
            return;
        }

	   ShareSDK.setCallbackObjectName("ShareSDK");
	   ShareSDK.open("YOUR_SHARESDK_APP_KEY");
	   Hashtable wechat = new Hashtable();
       wechat.Add("app_id", Singleton<Platform>.instance.platform.weChatId);
	   ShareSDK.setPlatformConfig(PlatformType.WeChat, wechat);
   }

    public void initShareSDK(string objectName)
    {
        // Once a share has succeeded or been cancelled, the SDK is left as it is. Otherwise it is
        // closed and prepared before reopening, so that callbacks go to objectName.
        if (isSuccessOpenWechat)
        {
            return;
        }
        ShareSDK.close();
        ShareSDK.prepare();
        ShareSDK.setCallbackObjectName(objectName);
        ShareSDK.open("YOUR_SHARESDK_APP_KEY");
        
       Hashtable wechat = new Hashtable();
        wechat.Add("app_id", Singleton<Platform>.instance.platform.weChatId);
       ShareSDK.setPlatformConfig(PlatformType.WeChat, wechat);
       targetObjectName = objectName;
   }

    public void closeShareSDK()
   {
       ShareSDK.close();
   }

    /// <summary>
    /// ShareSDKManger is not a MonoBehaviour, so Unity never calls its OnApplicationPause. A
    /// component must forward pause events through this method.
    /// </summary>
    public void isPause (bool pause)
   {
       OnApplicationPause(pause);
   }
    void OnApplicationPause(bool pause)
   {
       // Only a resume acts. Coming back to the app ends the pending share and hides the panel,
       // whatever the share's outcome.
       if (pause)
       {
           return;
       }
       isShare = false;
       if (PanelWaiting != null)
       {
           PanelWaiting.SetActive(false);
       }

       TimeSpan timeDifference = DateTime.Now - lastTime;
   }


    void AuthResultHandler(ResponseState state, PlatformType type, System.Collections.Hashtable error)
    {
        if (state == ResponseState.Success)
        {
            Singleton<LogManager>.instance.DebugLog("success !");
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

    void GetUserInfoResultHandler(ResponseState state, PlatformType type, System.Collections.Hashtable user, System.Collections.Hashtable error)
    {
        if (state == ResponseState.Success)
        {
            Singleton<LogManager>.instance.DebugLog("get user result :");
            Singleton<LogManager>.instance.DebugLog(MiniJSON.jsonEncode(user));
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
            Singleton<LogManager>.instance.DebugLog("share result :");
            Singleton<LogManager>.instance.DebugLog(MiniJSON.jsonEncode(shareInfo));
            isSuccessOpenWechat = true;
            // Tells the server that a WeChat share completed, sending no arguments.
            Singleton<ClientSocket>.instance.SendMessage((int)Major.GX_BASE, (int)GX_BASE.GX_WECHAT_SHARE_REQ, new object[] { });
        }
        else if (state == ResponseState.Fail)
        {
            Singleton<LogManager>.instance.DebugLog("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            Singleton<LogManager>.instance.DebugLog("cancel !");
            // Cancel also sets the flag, so only a failure leaves initShareSDK free to reopen the
            // SDK.
            isSuccessOpenWechat = true;
        }
    }
}
