/*
 * Drives the login screen. It hooks the platform SDK callbacks, starts either a platform login or
 * a local account and password flow, connects the socket, sends register and login requests, and
 * turns the server's replies into prompts or the next step. Control passes from a UI call
 * (StartGame, LoginOK, RegisterOK) to a coroutine that waits until ClientSocket reports connected
 * and then sends a request; the reply is read in MSG_LOGIN_ACK or MSG_REGISTER_ACK. The state
 * these share is the Platform singleton's state, newLoginFun (whether the platform has already
 * signed in) and RootUI, the network object the coroutines find. Awake must run before Start and
 * serverClose, because it sets the static instance and hooks the events.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using LitJson;
using HT;
using HT.Framework;
using Process = System.Diagnostics.Process;

public class StateLogin : EventBehaviour 
{    
	/// <summary>
	/// Object named NetControl, found only by the connect coroutines; CloseServerTipShow and
	/// ReLoginServer use it, so one of those coroutines must have run first.
	/// </summary>
	GameObject RootUI;
    public GameObject PanelLogin;
    public GameObject PanelNotice;
    public GameObject PanelChange;
    public GameObject PanelWaiting;
    public GameObject PanelStateAccount;    
	public UIInput UserName;
	public UIInput Password;
	public UIInput UserNameLogin;
	public UIInput PasswordLogin;
    public UILabel NoticeText;

    public GameObject BtnWeb;
	public GameObject BtnLogin;
	public GameObject BtnChange;

    /// <summary>
    /// Raised through serverClose; Update shows the server-closed notice once while this is true
    /// and isServerCloseTipShow is false, and CloseServerTipShow clears both.
    /// </summary>
    public bool isServerCloseTip = false;
	public bool isServerCloseTipShow = false;

	AndroidJavaClass down;
	/// <summary>
	/// True once the platform has signed in, so StartGame can go straight to the server login;
	/// false makes StartGame start the platform login again.
	/// </summary>
	bool newLoginFun = false;

	/// <summary>
	/// Set in Awake; serverClose dereferences it, so calling serverClose before a login screen has
	/// awoken throws.
	/// </summary>
	public static StateLogin instance = null;

    /// <summary>
    /// Publishes this screen through instance and NoticeDlg.instance, then resets user and model
    /// data so each visit to this screen starts empty.
    /// </summary>
    private void Awake()
    {
        Singleton<LoginLog>.instance.log_flag = true;
        NoticeDlg.instance = PanelNotice.GetComponent<NoticeDlg>();
        instance = this;
        UserMgr.getInstance.SensitiveFilterInit(this);

        // These are the same six subscriptions OnDestroy removes; the events are static, so
        // without that removal a destroyed screen would still be called.
        PlatformListener.OnInitSuccessHandler += OnInitSuccess;
        PlatformListener.OnLoginSuccessHandler += OnLoginSuccess;
        PlatformListener.OnLogoffSuccessHandler += OnLogoffSuccess;
        PlatformListener.OnMemberCenterBackHandler += OnMemberCenterBackHandler;
        PlatformListener.OnErrorHandler += OnError;
        PlatformListener.OnLoginErrorHandler += OnError;

        UserMgr.getInstance.Reset();
        ModelLocator.getInstance.Reset();
        PlayerPrefs.DeleteKey("WishConfirm");
    }

    /// <summary>
    /// Buttons whose BoxCollider EnableLoginBtnsBoxCollider turns back on after a reply or a
    /// platform callback.
    /// </summary>
    public GameObject[] PanelLoginBtns;

    /// <summary>
    /// Loads the Charm text asset asynchronously, then chooses how to log in from the platform
    /// state.
    /// </summary>
    void Start()
	{
        Singleton<AssetManager<TextAsset>>.instance.folder = "Data";
        Singleton<AssetManager<TextAsset>>.instance.LoadAsset(this, "Charm", OnTextLoadFinish);

        loadFinish();

        BtnLogin.SetActive(true);
        BtnChange.SetActive(Singleton<Platform>.instance.IsNoLoginPlatform());

		// On platforms other than the two named here, a session left Logined from an earlier visit
		// is hidden and logged out and the state is set back to Inited, so the automatic login
		// below runs.
		if(Singleton<Platform>.instance.platform.platformName != "91" 
            && Singleton<Platform>.instance.platform.platformName != "DuoKu" 
			&& Singleton<Platform>.instance.state ==  Platform.State.Logined)
		{
            Singleton<Platform>.instance.platform.hideFloatBar();
            Singleton<Platform>.instance.platform.logout();
            newLoginFun = false;
			Singleton<Platform>.instance.state = Platform.State.Inited;
		}

		// Inited leads to a platform login one frame later; any other state is treated as already
		// signed in, so newLoginFun is set and the state forced to Inited for StartGame.
		if (Singleton<Platform>.instance.state == Platform.State.Inited){
			StartCoroutine(StartLoginYield());
		} else{
			newLoginFun = true;
			Singleton<Platform>.instance.state = Platform.State.Inited;
		}

		down = new AndroidJavaClass("com.unity3d.util.Download");
		DataShortcut.M_GetGameSettingData.WriteSetting(50, 50);
		SingletonBehaviour<GameMainControl>.instance.GetBGMusicSystem().Play();
		HideSceneLoad.ShowScene = true;

	    // This overrides the earlier BtnLogin.SetActive(true): platforms needing multi-login hide
	    // the single button and show every multi-login button instead.
	    BtnLogin.SetActive(!Singleton<Platform>.instance.platform.needMultiLogin);
        for (int i = 0; i < m_MultiLoginBtns.Length; i++)
        {
            m_MultiLoginBtns[i].SetActive(Singleton<Platform>.instance.platform.needMultiLogin);
        }
	}

    /// <summary>
    /// Passes the text to TitleInfoManager and then unloads the asset with the same callback it was
    /// loaded with.
    /// </summary>
    private void OnTextLoadFinish(TextAsset asset, object[] args)
    {
        TextAsset txt = asset;
        Singleton<TitleInfoManager>.instance.streamReader = txt.text;
        txt = null;
        Singleton<AssetManager<TextAsset>>.instance.Unload("Charm", OnTextLoadFinish);
    }

	void Update()
	{
        // The Back key on Android opens the notice dialog with ExitGame as its action name.
        if (Application.platform == RuntimePlatform.Android && Singleton<Platform>.instance.isEscapeDown())
        {
            PanelNotice.SetActive(true);
            PanelNotice.SendMessage("SetFunctionName", "ExitGame");
            NoticeText.text = UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_QUIT_TIP];
        }
		// Update runs every frame, so the isServerCloseTipShow guard limits this block to one run
		// per closure.
		if (isServerCloseTip && !isServerCloseTipShow) {
            isServerCloseTipShow = true;

            SetGameObjectActive(PanelChange, false);
            PanelNotice.SetActive(true);
            PanelNotice.SendMessage("SetFunctionName", "CloseServerTipShow");
            NoticeText.text = string.Empty;

            // The label is filled in by the callback, so it stays empty until RequestErrorCode
            // delivers the message.
            M_RequestErrorCode.UpdateCurFailureStep(Flow.Invaild, ErrorCode.serverNoticeContext, string.Empty,
            (title, error) => 
            {
                NoticeText.text = error;
            });

            PanelNotice.GetComponent<NoticeDlg>().showDlgState(NoticeDlgState.STATE_OK_ONLY);

            EnableLoginBtnsBoxCollider();
		}

	}

    /// <summary>
    /// Entries without a BoxCollider are skipped.
    /// </summary>
    void EnableLoginBtnsBoxCollider()
    {
        foreach (GameObject go in PanelLoginBtns)
        {
            if (go.GetComponent<BoxCollider>() != null)
            {
                go.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

	/// <summary>
	/// Action of the server-closed notice: clears both flags so a later serverClose can show it
	/// again, then asks RootUI to run OnDestroy.
	/// </summary>
	void CloseServerTipShow() {
		isServerCloseTipShow = false;
		isServerCloseTip = false;
        RootUI.SendMessage("OnDestroy");
	}

	/// <summary>
	/// Undoes Awake's subscriptions and stops this screen's coroutines, so no pending connect loop
	/// sends a request after the screen is gone.
	/// </summary>
	void OnDestroy()
	{
        PlatformListener.OnInitSuccessHandler -= OnInitSuccess;
        PlatformListener.OnLoginSuccessHandler -= OnLoginSuccess;
        PlatformListener.OnLogoffSuccessHandler -= OnLogoffSuccess;
        PlatformListener.OnMemberCenterBackHandler -= OnMemberCenterBackHandler;
        PlatformListener.OnErrorHandler -= OnError;
        PlatformListener.OnLoginErrorHandler -= OnError;

        StopAllCoroutines();
		UserMgr.getInstance.UnloadLanguages();
        UserMgr.getInstance.UnloadSensitive();
        Singleton<AssetManager<TextAsset>>.instance.Unload("Charm", OnTextLoadFinish);
	}

    /// <summary>
    /// A fresh SDK init means the platform is not signed in yet, so newLoginFun is cleared.
    /// </summary>
    private void OnInitSuccess(string json)
    {
        Singleton<Platform>.instance.state = Platform.State.Inited;
        newLoginFun = false;
    }

    /// <summary>
    /// Marks the platform as signed in; the change button shows if the platform can switch accounts
    /// or log off. A JSON payload whose EnterGame is 1 starts the server login at once; an empty
    /// payload, a missing key or any other value waits for StartGame.
    /// </summary>
    private void OnLoginSuccess(string json)
    {
        EnableLoginBtnsBoxCollider();

        newLoginFun = true;

        BtnChange.SetActive(Singleton<Platform>.instance.platform.needSwitchAccount || Singleton<Platform>.instance.platform.needLogoff);

		if (!string.IsNullOrEmpty (json)) {
			JsonData jd = JsonMapper.ToObject (json);
			if(jd.ContainsKey("EnterGame")){
				int isEnterGame = jd["EnterGame"].ToInt();
				if(isEnterGame == 1){
                    StartCoroutine(StartGameYield());
				}
			}
		}
	}
	
	/// <summary>
	/// After a log-off the platform login starts again at once, with newLoginFun cleared so
	/// StartGame won't skip it.
	/// </summary>
	void OnLogoffSuccess(string json) {
        EnableLoginBtnsBoxCollider();

        newLoginFun = false;
		Singleton<Platform>.instance.state = Platform.State.Inited;
        Singleton<Platform>.instance.platform.login();
	}

    private void OnMemberCenterBackHandler(string json)
    {
    }

    private void OnError(string json)
    {
    }

	/// <summary>
	/// Only Android and iPhone builds record Logined; Start later logs such a session out on most
	/// platforms.
	/// </summary>
	void Logined(){
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			Singleton<Platform>.instance.state = Platform.State.Logined;
		}
	}
    RequestErrorCode m_RequestErrorCode;

    /// <summary>
    /// Adds the RequestErrorCode component on first use and reuses it afterwards.
    /// </summary>
    private RequestErrorCode M_RequestErrorCode
    {
        get
        {
            if (m_RequestErrorCode == null)
            {
                m_RequestErrorCode = gameObject.AddComponent<RequestErrorCode>();
            }
            return m_RequestErrorCode;
        }
    }

    /// <summary>
    /// Reply to a login request. Fields are popped in the order the server writes them; on success
    /// that is user id, isbolt, role count, new-role flag, address, refresh token, version,
    /// validated flag, and then the code stored in ServerCode.
    /// </summary>
    void MSG_LOGIN_ACK(Message msg)
    {
        Singleton<LogManager>.instance.DebugLogError("......................MSG_LOGIN_ACK.........................");
        PanelWaiting.SetActive(false);
        Singleton<ServerManager>.instance.SaveToMyServerFile();
        msg.Clear();
        Int32 result = 0;
        string przUserGuid = string.Empty;
        Int32 isbolt = 0;
        Int32 roleCount = 0;
        byte IsNewRole = 0;
        UInt16 dwVersion = 0;
        string giftCode = string.Empty;
        msg.Pop<Int32>(ref result);
        // Any result other than 0 or 10 counts as illegal and closes the socket at the end, except
        // result 5 on one platform, which asks the SDK to log in again instead.
        bool bIsIllegalLogin = (result != 0) && (result != 10);

        if (result == 0)
        {
            byte cIsValidated = 0;
            UserMgr.getInstance.isbolt = false;
            UserMgr.getInstance.isDisconnect = false;

            msg.Pop<string>(ref przUserGuid).Pop<Int32>(ref isbolt).Pop<Int32>(ref roleCount).Pop<byte>(ref IsNewRole).Pop<string>(ref ModelLocator.getInstance.strIpPort).Pop<string>(ref ModelLocator.getInstance.refreshToken).Pop(ref dwVersion).Pop<byte>(ref cIsValidated); ;

            msg.Pop<string>(ref giftCode);
            ModelLocator.getInstance.ServerCode = giftCode;

            DataShortcut.M_UserData.SetUserId(przUserGuid);
            if (Singleton<Platform>.instance.platform.platformName == "TianYi" && cIsValidated == 1)
            {
                AndroidPlatform tianyiPlatform = (AndroidPlatform)(Singleton<Platform>.instance.platform);
                tianyiPlatform.InvokeMethod("onRegist");
            }
            // The user id must contain an underscore: the text after the first one becomes
            // openappid, so "a_b_c" gives "b"; an id without an underscore throws here.
            ModelLocator.getInstance.openappid = przUserGuid.Split('_')[1];
            ModelLocator.getInstance.isFirstInit = (IsNewRole == 1);
            // On platforms without an SDK login, the credentials just used are saved for the next
            // StartGame.
            if (Singleton<Platform>.instance.IsNoLoginPlatform())
            {
                UserMgr.getInstance.WriteUserInfo(UserNameLogin.text, PasswordLogin.text);
            }
            Singleton<ChatManager>.instance.InitializeUserChat(przUserGuid, Msg.serverID);
           
            PanelWaiting.SetActive(true);
            Logined();

            // A new-role flag of 1 raises NEWPLAYER_CREATE; 0 does nothing here.
            if (IsNewRole == 0)
            {

            }
            else if (IsNewRole == 1)
            {
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.NEWPLAYER_CREATE);
            }
        }
            else if ((result >= 1) && (result <= 7))
            {
                PromptDlg.getInstance.init(
                    UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (175 + result)],
                    new Vector3(0f, 90f, -250f),
                    PanelNotice.transform.parent.gameObject,
                    0,
                    0,
                    null,
                    null,
                    int.MaxValue,
                    false
                    );
            }

            if (result == 5)
            {
                PromptDlg.getInstance.init(
                    UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_180],
                    new Vector3(0f, 90f, -250f),
                    PanelNotice.transform.parent.gameObject,
                    0,
                    0,
                    null,
                    null,
                    int.MaxValue,
                    false
                    );
                if (Singleton<Platform>.instance.platform.platformName == "zhangyue")
                {
                    AndroidPlatform platform = (AndroidPlatform)(Singleton<Platform>.instance.platform);
                    platform.InvokeMethod("reLogin");
                    bIsIllegalLogin = false;
                }
                else
                {

                }
            }
            // Result 8 shows the new server's name, and confirming the notice runs ReLoginServer.
            if (result == 8)
            {
                PanelNotice.SetActive(true);
                NoticeText.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_LOGIN_ACK_TIP1],
                    Singleton<ServerManager>.instance.GetNewServerInfoName());
                PanelNotice.SendMessage("SetFunctionName", "ReLoginServer");
            }
            else if (result == 9)
            {
                PromptDlg.getInstance.init(
                        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_LOGIN_ACK_TIP2],
                        new Vector3(0f, 90f, -250f),
                        PanelNotice.transform.parent.gameObject,
                        0,
                        0,
                        null,
                        null,
                        int.MaxValue,
                        false
                    );
            }

            // Result 10 gets no prompt here and, like 0, leaves the socket open.
            if (bIsIllegalLogin)
            {
                Singleton<ClientSocket>.instance.Close();
            }
            // The login buttons are re-enabled after every result so the user can try again.
            EnableLoginBtnsBoxCollider();
    }

	/// <summary>
	/// Action for result 8; relies on RootUI, which the connect coroutine found before sending the
	/// request.
	/// </summary>
	void ReLoginServer() 
    {
        RootUI.SendMessage("OnDestroy");
    }

    [SerializeField]
    public GameObject[] m_MultiLoginBtns;

    /// <summary>
    /// Login entry point; obj is passed on so LoginPlatform can tell which multi-login button was
    /// used. Only Inited and the default state are handled, and any other state does nothing.
    /// </summary>
    void StartGame(GameObject obj)
	{
        if(Singleton<Platform>.instance.state == Platform.State.Inited)
		{
            string username = string.Empty;
            string password = string.Empty;
            UserMgr.getInstance.ReadUserInfo(ref username, ref password);
            // Without an SDK login, saved credentials either log in directly or, if either one is
            // empty, open the account panel.
            if(Singleton<Platform>.instance.IsNoLoginPlatform())
            {
                if(string.IsNullOrEmpty(username) || string.IsNullOrEmpty(password))
                {
                    SetGameObjectActive(PanelChange, true);
                }
                else
                {
                    UserNameLogin.text = username;
                    PasswordLogin.text = password;
                    LoginOK();
                }
            }
            else
            {
                // If the platform has already signed in, go to the server; otherwise start the
                // platform login first, whose success callback sets newLoginFun.
                if (newLoginFun)
                {
                    PanelWaiting.SetActive(true);
                    UserMgr.getInstance.MsgCount = 0;
                   StartCoroutine(StartGameYield());
                }
                else
                {
                    LoginPlatform(obj);
                }
            }
		}
		else if(Singleton<Platform>.instance.state == default(Platform.State))
		{
            PromptDlg.getInstance.init(
                        Singleton<Platform>.instance.platform.platformName + UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_START_GAME_TIP],
                        new Vector3(0f, 90f, -250f),
                        PanelNotice.transform.parent.gameObject,
                        0,
                        0,
                        null,
                        null,
                        int.MaxValue,
                        false
                        );
		}
	}

    /// <summary>
    /// The pressed button's index plus one is the login kind, so the first multi-login button gives
    /// 1; any other object gets the plain login.
    /// </summary>
    void LoginPlatform(GameObject obj)
    {
        for (int i = 0; i < m_MultiLoginBtns.Length; i++)
        {
            if (obj == m_MultiLoginBtns[i])
            {
                Singleton<Platform>.instance.platform.multiLogin(i+1);
                return;
            }
        }

        Singleton<Platform>.instance.platform.login();
    }

    /// <summary>
    /// In a Unity coroutine, yielding a number waits one frame, so the login runs after Start has
    /// finished.
    /// </summary>
    IEnumerator StartLoginYield()
    {
        yield return 100;
        Singleton<Platform>.instance.platform.login();
    }
    /// <summary>
    /// Asks NetControl to connect and checks once per frame until ClientSocket reports connected.
    /// It then sends the platform user id and token, both client versions, the app id, the user id
    /// again and the device identifier.
    /// </summary>
    IEnumerator StartGameYield()
	{
        string maintenance = string.Empty;
		RootUI = GameObject.Find("NetControl");
		RootUI.SendMessage("ConnectNetUntilSuccess");
		
		while (Singleton<ClientSocket>.instance.IsConnected() == false)
		{
			yield return 1;
		}
		string longUniqueId = "";
		longUniqueId = SystemInfo.deviceUniqueIdentifier;
        SendLoginReq(
        Singleton<Platform>.instance.platform.userId,
        Singleton<Platform>.instance.platform.token,
        UserMgr.getInstance.MVersion, UserMgr.getInstance.SVersion,
        Singleton<Platform>.instance.platform.appId, Singleton<Platform>.instance.platform.userId, longUniqueId);
	}

    /// <summary>
    /// Both login flows go through here with the same two leading codes, so they differ only in the
    /// fields they pass.
    /// </summary>
    void SendLoginReq(params object[] objects)
    {        
        Singleton<ClientSocket>.instance.SendMessage(600, 2, objects);
    }
	/// <summary>
	/// Login and Regist swap the account and register panels with a 0.2 second gap: the old panel
	/// hides at once and the new one shows after the wait.
	/// </summary>
	void Login()
	{
        StartCoroutine(Login(0.2f));
	}

	IEnumerator Login(float duration)
	{
        SetGameObjectActive(PanelLogin, false);
		yield return new WaitForSeconds(duration);
        SetGameObjectActive(PanelChange, true);
	}

	void Regist()
	{
        StartCoroutine(Regist(0.2f));
	}
	
	IEnumerator Regist(float duration)
	{
        SetGameObjectActive(PanelChange, false);
		yield return new WaitForSeconds(duration);
        SetGameObjectActive(PanelLogin, true);
	}

	/// <summary>
	/// Requires at least 4 characters of name and 6 of password, and a short name is reported
	/// first: "abc" with any password gets TIP1, while "abcd" with "12345" gets TIP2.
	/// </summary>
	void RegisterOK()
	{
		if(UserName.text.Length < 4 || Password.text.Length < 6)
		{
            PromptDlg.getInstance.init(
                        UserName.text.Length < 4 ? UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_REGISTER_OK_TIP1] : UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_REGISTER_OK_TIP2],
                        new Vector3(0f, 90f, -250f),
                        PanelNotice.transform.parent.gameObject,
						0,
						0,
						null,
						null,
						int.MaxValue,
						false
                        );
			return;
		}
		
		StartCoroutine(RegisterOKYield());
	}
	
	/// <summary>
	/// Same connect-and-wait loop as StartGameYield, then sends a registration request with the
	/// typed name, password, device identifier and app id.
	/// </summary>
	IEnumerator RegisterOKYield()
	{
		RootUI = GameObject.Find("NetControl");
		RootUI.SendMessage("ConnectNetUntilSuccess");
		
		while (Singleton<ClientSocket>.instance.IsConnected() == false)
		{
			yield return 1;
		}



        Singleton<ClientSocket>.instance.SendMessage(600, 0, UserName.text, Password.text, SystemInfo.deviceUniqueIdentifier, Singleton<Platform>.instance.platform.appId);
	}

	/// <summary>
	/// Both login fields must be non-empty before LoginOKYield connects and sends them.
	/// </summary>
	void LoginOK()
	{
		if(string.IsNullOrEmpty(UserNameLogin.text) || string.IsNullOrEmpty(PasswordLogin.text))
		{
            PromptDlg.getInstance.init(
                        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_LOGIN_OK_TIP],
                        new Vector3(0f, 90f, -250f),
                        PanelNotice.transform.parent.gameObject,
                        0,
                        0,
                        null,
                        null,
                        int.MaxValue,
                        false
                        );
			return;
		}
		
		StartCoroutine(LoginOKYield());
	}
	
	/// <summary>
	/// Resets MsgCount, then sends the typed name twice, once as the account and once in the user
	/// id slot, with the device identifier last.
	/// </summary>
	IEnumerator LoginOKYield()
	{
        string maintenance = string.Empty;
		RootUI = GameObject.Find("NetControl");
		RootUI.SendMessage("ConnectNetUntilSuccess");
		
		while (Singleton<ClientSocket>.instance.IsConnected() == false)
		{
			yield return 1;
		}

		UserMgr.getInstance.MsgCount = 0;
		string longUniqueId = "";
		SendLoginReq(UserNameLogin.text, PasswordLogin.text, UserMgr.getInstance.MVersion, UserMgr.getInstance.SVersion,
           Singleton<Platform>.instance.platform.appId, UserNameLogin.text, SystemInfo.deviceUniqueIdentifier);
	}
	
	void ClosePanelChange()
	{
        SetGameObjectActive(PanelChange, false);
	}
	
	void ClosePanelLogin()
	{
        SetGameObjectActive(PanelLogin, false);
	}

	/// <summary>
	/// Result 0 returns a name and password. The screen shows them, saves the typed credentials on
	/// platforms without an SDK login, and logs in at once with the typed name and the returned
	/// password. Results 1 to 4 use key 188 plus the result, so 2 reads LANGUUAGE_KEY_190; other
	/// results show nothing.
	/// </summary>
	void MSG_REGISTER_ACK(Message msg)
	{
		msg.Clear();
        SetGameObjectActive(PanelLogin, false);
		Int32 result = 0;
		string name = string.Empty;
		string password = string.Empty;
		msg.Pop<Int32>(ref result);
	    if (result == 0)
		{
			msg.Pop<string>(ref name).Pop<string>(ref password);

		    if (Singleton<Platform>.instance.IsNoLoginPlatform())
		    {
		        UserMgr.getInstance.WriteUserInfo(UserName.text, Password.text);
		    }

            PromptDlg.getInstance.init(
							UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_188] + name + " " + password,
							new Vector3(0f, 90f, -250f),
							PanelNotice.transform.parent.gameObject,
							0,
							0,
							null,
							null,
							int.MaxValue,
							false
				);

		    UserNameLogin.text = UserName.text;
			PasswordLogin.text = password;
			LoginOK ();
		}
        else if (result >= 1 && result <= 4)
		{
            PromptDlg.getInstance.init(
                        UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (188 + result)],
                        new Vector3(0f, 90f, -250f),
                        PanelNotice.transform.parent.gameObject,
                        0,
						0,
						null,
						null,
						int.MaxValue,
						false
                        );
		}
	}

	/// <summary>
	/// Prefills the login fields from saved credentials, then uses the first way available to
	/// change account: the local panel, the SDK switch, or an SDK log-off whose callback logs in
	/// again.
	/// </summary>
	void ChangePlayer()
	{
	    string username = string.Empty;
	    string password = string.Empty;
	    UserMgr.getInstance.ReadUserInfo(ref username, ref password);
        UserNameLogin.text = username;
        PasswordLogin.text = password;

	    if (Singleton<Platform>.instance.IsNoLoginPlatform())
	    {
            SetGameObjectActive(PanelChange, true);
	    }
        else if (Singleton<Platform>.instance.platform.needSwitchAccount)
        {
            Singleton<Platform>.instance.platform.switchAccount();
        }
        else if (Singleton<Platform>.instance.platform.needLogoff)
        {
            Singleton<Platform>.instance.platform.logoff();
        }
	}
	
	/// <summary>
	/// Action of the Back-key notice; ends the app by killing its process.
	/// </summary>
	void ExitGame()
	{
		Process.GetCurrentProcess().Kill();
	}

	/// <summary>
	/// ShowWait, ShowSuccess and ShowFail each show a prompt and hide PanelNotice two seconds later
	/// through CloseNotice.
	/// </summary>
	void ShowWait()
	{
        PromptDlg.getInstance.init(
                        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_SHOW_WAIT_TIP],
                        new Vector3(0f, 90f, -250f),
                        PanelNotice.transform.parent.gameObject,
                        0,
                        0,
                        null,
                        null,
                        int.MaxValue,
                        false
                        );
		StartCoroutine(CloseNotice());
	}
	
	void ShowSuccess()
	{
        PromptDlg.getInstance.init(
                        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_SHOW_SUCCESS_TIP],
                        new Vector3(0f, 90f, -250f),
                        PanelNotice.transform.parent.gameObject,
                        0,
                        0,
                        null,
                        null,
                        int.MaxValue,
                        false
                        );
		StartCoroutine(CloseNotice());
	}
	
	void ShowFail()
	{
        PromptDlg.getInstance.init(
                        UserMgr.getInstance.languageReader[LanguageKey.STATE_LOGIN_SHOW_FAIL_TIP],
                        new Vector3(0f, 90f, -250f),
                        PanelNotice.transform.parent.gameObject,
                        0,
                        0,
                        null,
                        null,
                        int.MaxValue,
                        false
                        );
		StartCoroutine(CloseNotice());
	}
	
	IEnumerator CloseNotice()
	{
		yield return new WaitForSeconds(2.0f);
        PanelNotice.SetActive(false);
	}
	
	/// <summary>
	/// Only raises the flag; the notice itself is built on the next Update.
	/// </summary>
	public static void serverClose() {		
		instance.isServerCloseTip = true;
    }

    /// <summary>
    /// Called from Start: turns on the change, web and login colliders, including every multi-login
    /// one, and marks the scene as shown.
    /// </summary>
    public void loadFinish()
    {
        BtnChange.collider.enabled = true;
        BtnWeb.collider.enabled = true;
        EnableBtnLoginCollider(true);
        HideSceneLoad.ShowScene = true;
    }

    public void EnableBtnLoginCollider(bool enable)
    {
        BtnLogin.collider.enabled = enable;
        for (int i = 0; i < m_MultiLoginBtns.Length; i++)
        {
            m_MultiLoginBtns[i].collider.enabled = enable;
        }
    }

    void exitGame()
    {
        Process.GetCurrentProcess().Kill();
    }

    /// <summary>
    /// Saves the server list and closes the account panel; StateAccountManager then reads the
    /// message before its panel is shown.
    /// </summary>
    public void GW_MULTI_USER_ACK(Message msg)
    {
        Singleton<ServerManager>.instance.SaveToMyServerFile();
        SetGameObjectActive(PanelChange, false);
        Singleton<StateAccountManager>.instance.GW_MULTI_USER_ACK(msg);
        PanelStateAccount.SetActive(true);
    }

    public void GW_SELECT_USER_ACK(Message msg) { Singleton<StateAccountManager>.instance.GW_SELECT_USER_ACK(msg); }
    public void GW_BRIEF_USERINFO_ACK(Message msg) { Singleton<StateAccountManager>.instance.GW_BRIEF_USERINFO_ACK(msg); }

    /// <summary>
    /// Hides the account panel and loads this login scene again through the scene manager.
    /// </summary>
    public void AccountToLogin()
    {
        PanelStateAccount.SetActive(false);
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLogin);
    }
}
