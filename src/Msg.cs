/*
 * Watches the client socket from a scene object. Once the connection is lost outside the login and
 * update scenes, it shows a single disconnect notice that leads back to the login scene. Awake
 * publishes the object as the static instance and defaults the platform to the Android one, and
 * OnDestroy closes the socket. UserMgr's isbolt flag stops the notice from being raised again on
 * each frame. isDisconnect, set by Disconnect, selects the server-side reason text over the
 * generic one.
 */
using UnityEngine;
using System.Collections;

public class Msg : MonoBehaviour {
    public static string name = string.Empty;
    public static string address = "192.168.1.190";
	public static int port = 16010;
	public static int id = 1;
    public static int serverID = 0;

	public UILabel noticeText;
    public GameObject panelNotice;

    public static Msg instance;

	void Awake() {
        instance = this;

        if (Singleton<Platform>.instance.platform == null)
        {
            Singleton<Platform>.instance.platform = Singleton<AndroidPlatform>.instance;
        }
	}

	private void ConnectNet() {
		Singleton<ClientSocket>.instance.ConnectAsync(address, port);
	}

	private void ConnectNetUntilSuccess() {
		Singleton<ClientSocket>.instance.ConnectAsyncUntilSuccess(address, port);
	}

	void LateUpdate() {
	}

	void OnDestroy() {
		Singleton<ClientSocket>.instance.Close();
	}

    private void OnLoadFinish(UIAtlas asset, params object[] args)
    {

    }

    IEnumerator loadLongin()
    {
         // Polls once per frame until the notice dialog stores a result other than -1.
         while (NoticeDlg.instance.result == -1)
        {
             yield return 1;
        }
       
        // result is 0 after OK and 1 after Close: only a closed notice stays in this scene.
        if(NoticeDlg.instance.result == 1)
        { 
            yield break;
        }

        if (PopupMask.instance)
        {
            PopupMask.instance.GetComponent<UIAnchor>().depthOffset = -0.3f;
        }
        // Skips the scene change when the login scene is already current.
        if (Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateLogin)
        {
            GotoLoginState();
        }
    }

    void GotoLoginState()
    {
		Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
    }

    void loadLonginIOS()
    {
        if (PopupMask.instance)
        {
            PopupMask.instance.GetComponent<UIAnchor>().depthOffset = -0.3f;
        }
        if (Singleton<SwitchSceneManager>.instance.GetCurState() != State.StateLogin)
        {
            GotoLoginState();

            // The platform state goes back to Inited only when the game is leaving for the login
            // scene.
            Singleton<Platform>.instance.state = Platform.State.Inited;
        }
    }

    void Disconnect()
    {
        // Marks the close as deliberate, so Update shows the disconnect reason text instead of the
        // generic one.
        UserMgr.getInstance.isDisconnect = true;
        
        Singleton<ClientSocket>.instance.Close();
    }
    void Update()
    {
        if (!Singleton<ClientSocket>.instance.IsConnected())
        {
            State curState = Singleton<SwitchSceneManager>.instance.GetCurState();
            if (curState != State.StateLogin && curState != State.StateUpdate)
            {  
                if(Singleton<LoginLog>.instance.log_flag)
                {
                    Singleton<LoginLog>.instance.AppendLog("Quit Online!");
                    Singleton<LoginLog>.instance.log_flag = false;
                }
                
                // isbolt is set to true at the end of this block, so later frames skip it for as
                // long as the flag stays set.
                if (Application.loadedLevelName != "StatePreLoad" && !UserMgr.getInstance.isbolt)
                {
                    if (HideSceneLoad.instance != null)
                    {
                        HideSceneLoad.instance.gameObject.SetActive(false);
                    }
                    else
                    {
                        // With no loading screen present, the break is recorded in the static flag
                        // instead.
                        HideSceneLoad.NetBreak = true;
                    }
                    if (NoticeDlg.instance != null)
                    {
                        if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateCommunityHall)
                        {
                            // In the community hall the dialog is moved to z -255, keeping its x
                            // and y.
                            NoticeDlg.instance.transform.localPosition = new Vector3(NoticeDlg.instance.transform.localPosition.x, NoticeDlg.instance.transform.localPosition.y, -255);
                        }
         
                        NoticeDlg.instance.actived = true;
                        NoticeDlg.instance.text.text = UserMgr.getInstance.isDisconnect ? //服务器配置断开原因
                            UserMgr.getInstance.languageReader[LanguageKey.DISCONNECT_TIP] :
                            UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_135];
                        NoticeDlg.instance.showDlgState(NoticeDlgState.STATE_OK_ONLY);
                        // The coroutine waits for the player's answer and then moves to the login
                        // scene.
                        StartCoroutine(loadLongin());

                        int layer = NoticeDlg.instance.gameObject.layer;
                        // The mask and all of its children are moved onto the dialog's layer when
                        // the two layers differ.
                        if (PopupMask.instance != null && PopupMask.instance.gameObject.layer != layer)
                        {
                            foreach (Transform trans in PopupMask.instance.GetComponentsInChildren<Transform>())
                            {
                                trans.gameObject.layer = layer;
                            }
                        }

                        PopupMask.popupCount++;
                    }
                    else
                    {
                        // Without a notice dialog, the notice system shows one with GotoLoginState
                        // as its callback.
                        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
                            UserMgr.getInstance.isDisconnect ? UserMgr.getInstance.languageReader[LanguageKey.DISCONNECT_TIP]
                            : UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_ASIA_135], NoticeDlgState.STATE_OK_ONLY
                            , GotoLoginState);
                    }
                    UserMgr.getInstance.isbolt = true;
                    // isDisconnect is reset, so the next lost connection shows the generic text
                    // again.
                    UserMgr.getInstance.isDisconnect = false;
                    HideSceneLoad.ShowScene = false;
                }
            }
        }   
    }
    void OnApplicationPause(bool pause)
	{
		// On resume, the socket's background flag is cleared and the change is logged.
		if(!pause && Singleton<ClientSocket>.instance.background)
		{
            Singleton<ClientSocket>.instance.background = false;
            Singleton<LogManager>.instance.DebugLog("socket background set false");
		}
	}
}
