/// <summary>
/// 2014.6.7
/// 截屏功能对话框
/// </summary>
using UnityEngine;
using System.Collections;

/// <summary>
/// Waits for UserMgr's screenshot flag. One second after Screenshot.png appears in
/// persistentDataPath, it loads the file into the photo texture and saves it with ShareSDK. Sharing
/// is enabled only after that load succeeds.
/// </summary>
public class ShareDlg : EventBehaviour 
{
    public bool isShare = false;
    public GameObject photo;
    public bool isLoadPhotoFinish = false;
    public bool isStartLoad = false;
    

	// Use this for initialization
	void Start () 
    {
       
    }
	
	// Update is called once per frame
	void Update () 
    {
        //等待截屏
        if (UserMgr.getInstance.isScreenshotFinish == true && isStartLoad == false)
        {
            var path = Application.persistentDataPath + "/Screenshot.png";
            // Loading starts only once the file exists. isStartLoad blocks a second start, and
            // clearing the shared flag consumes the signal.
            if (System.IO.File.Exists(path))
            {
                isStartLoad = true;
                StartCoroutine(WaitForTwoSecond1());
                
                UserMgr.getInstance.isScreenshotFinish = false;
            }
        }

        if (!PopupMask.selected)
        {
            return;
        }

        ClosePopup();
	}

    IEnumerator WaitForTwoSecond1()
    {
        // Waits one second before reading the file.
        yield return new WaitForSeconds(1);
        StartCoroutine(loadPhoto());
    }

    void ClosePopup()
    {
    }

    public void WeChatShare()
    {
        // Does nothing until the photo has loaded.
        if (isLoadPhotoFinish == false)
        {
            return;
        }


        System.DateTime time = System.DateTime.Now;
        string content = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_123];
        string path = Application.persistentDataPath + "/Screenshot.png";
        string title = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_124];

        // Passes the localized title and content, plus the screenshot path, to the platform's
        // faceBookShare.
        Singleton<Platform>.instance.platform.faceBookShare(title, content, path);
    }

    IEnumerator loadPhoto()
    {
        string pathName = "file:///" + Application.persistentDataPath + "/Screenshot.png";
        
        using (WWW www = new WWW(pathName))
        {
            yield return www;

            // On an error nothing is set. isLoadPhotoFinish stays false and isStartLoad stays
            // true, so loading is not started again.
            if (www.error == null)
            {
                //设置背景图
                photo.GetComponent<UITexture>().mainTexture = www.texture;

                isLoadPhotoFinish = true;

                if (ShareSDKManger.getInstance.PanelWaiting)
                {
                    ShareSDKManger.getInstance.PanelWaiting.SetActive(false);
                }

                cn.sharesdk.unity3d.ShareSDK.savePNGToAlbum();
            }
        }
    }

    void OnApplicationPause(bool pause)
    {
        // Passes the pause state on to ShareSDKManger.
        ShareSDKManger.getInstance.isPause(pause);
    }

}
