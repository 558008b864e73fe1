/*
 * Receives platform SDK callbacks that each carry a JSON string and passes that string on to a
 * matching static event. For the login, logout and logoff callbacks, the shared platform state or
 * the scene changes before the event fires, so subscribers already see the change. Every callback
 * goes through OnHandler, which skips events that have no subscribers. Once per frame, the
 * component also watches the socket connection: while a recharge confirmation is pending it
 * resends a query every five seconds, animates a dotted hint, and toggles the waiting and mask
 * panels. The pay acknowledgement handlers start and stop that polling through the _request flag
 * and write the new diamond total.
 */
using LitJson;
using TNetSdk;
using System;
using UnityEngine;

/// <summary>
/// 平台回调监听器
/// </summary>
public class PlatformListener : SingletonBehaviour<PlatformListener> 
{
    #region 平台回调事件
    /// <summary>
    /// Every event shares this signature; the argument is the callback's raw JSON text, which may
    /// be null or empty.
    /// </summary>
    public delegate void Handler(string json);

    //sdk初始化成功
    public static event Handler OnInitSuccessHandler = null;
    //sdk发生错误
    public static event Handler OnErrorHandler = null;

    //登陆成功
    public static event Handler OnLoginSuccessHandler = null;
    //登陆失败
    public static event Handler OnLoginErrorHandler = null;

    //查询用户信息成功
    public static event Handler OnInfoSuccessHandler = null;
    //查询用户信息失败
    public static event Handler OnInfoErrorHandler = null;

    //会员中心返回
    public static event Handler OnMemberCenterBackHandler = null;
    //会员中心出错
    public static event Handler OnMemberCenterErrorHandler = null;

    //支付成功
    public static event Handler OnRechargeSuccessHandler = null;
    //支付失败
    public static event Handler OnRechargeErrorHandler = null;

    //退出游戏成功
    public static event Handler OnLogoutSuccessHandler = null;
    //退出游戏失败
    public static event Handler OnLogoutErrorHandler = null;

    //注销登陆成功
    public static event Handler OnLogoffSuccessHandler = null;
    //注销登陆失败
    public static event Handler OnLogoffErrorHandler = null;
    
    //防沉迷查询成功
    public static event Handler OnAntiAddictionQueryHandler = null;
    //防沉迷查询失败
    public static event Handler OnAntiAddictionErrorHandler = null;

    //vip界面返回
    public static event Handler OnVipViewBackHandler = null;

    // 摄像照片
    public static event Handler OnTakePhotoSuccessHandler = null;
    public static event Handler OnTakePhotoErrorHandler = null;
    #endregion

    #region 平台回调响应
    //sdk初始化成功回调
    public void OnInitSuccess(string json)
    {
        OnHandler(OnInitSuccessHandler, json);
    }

    //操作错误回调
    public void OnError(string json)
    {
        // The event fires first, so subscribers run before isBackDown is updated from the payload.
        OnHandler(OnErrorHandler, json);

        // A null or empty payload skips parsing, and a payload without a "quit" key also leaves
        // isBackDown unchanged.
        if (!string.IsNullOrEmpty(json))
        {
            LitJson.JsonData jsondata = LitJson.JsonMapper.ToObject(json);
            if (jsondata.ContainsKey("quit"))
                Singleton<Platform>.instance.isBackDown = jsondata["quit"].ToBoolean();
        }
    }

    //登陆成功回调
    public void OnLoginSuccess(string json)
    {
        //如果从非登陆界面登陆成功，需要将状态置为换账号状态
        if (SwitchSceneManager.instance.GetCurState() != State.StateLogin && Singleton<Platform>.instance.platform.platformName == "MengBao")
        {
            // This is set before the event fires, so login subscribers already see SwitchAccount,
            // and OnLogoffSuccess later keeps this state instead of resetting it to Inited.
            Singleton<Platform>.instance.state = Platform.State.SwitchAccount;
        }

        OnHandler(OnLoginSuccessHandler, json);
    }
    //登陆失败回调
    public void OnLoginError(string json)
    {
        OnHandler(OnLoginErrorHandler, json);
    }

    //获取用户信息成功回调
    public void OnInfoSuccess(string json)
    {
        OnHandler(OnInfoSuccessHandler, json);
    }
    //获取用户信息失败回调
    public void OnInfoError(string json)
    {
        OnHandler(OnInfoErrorHandler, json);
    }

    //会员中心返回回调
    public void OnMemberCenterBack(string json)
    {
        OnHandler(OnMemberCenterBackHandler, json);
    }
    //会员中心错误回调
    public void OnMemberCenterError(string json)
    {
        OnHandler(OnMemberCenterErrorHandler, json);
    }

    //支付成功回调
    public void OnRechargeSuccess(string json)
    {
        RechargeSwitch();
        OnHandler(OnRechargeSuccessHandler, json);
    }
    //支付失败回调
    public void OnRechargeError(string json)
    {
        OnHandler(OnRechargeErrorHandler, json);
    }

    //退出游戏成功回调
    public void OnLogoutSuccess(string json)
    {
        // The scene changes to login before subscribers run; if the login scene is already
        // current, only the event fires.
        if (SwitchSceneManager.instance.GetCurState() != State.StateLogin)
            SwitchSceneManager.instance.GotoNextScene(State.StateLogin);
        OnHandler(OnLogoutSuccessHandler, json);
    }
    //退出游戏失败回调
    public void OnLogoutError(string json)
    {
        OnHandler(OnLogoutErrorHandler, json);
    }

    //注销登陆成功回调
    public void OnLogoffSuccess(string json)
    {
        // we use login scene after [Switch Account] action
        if (SwitchSceneManager.instance.GetCurState() != State.StateLogin)
        {
            //萌宝
            if (Singleton<Platform>.instance.platform.platformName == "MengBao")
            {
                // For MengBao, a SwitchAccount state set earlier by OnLoginSuccess survives, and
                // any other state is reset to Inited.
                if (Singleton<Platform>.instance.state != Platform.State.SwitchAccount)
                    Singleton<Platform>.instance.state = Platform.State.Inited;
            }
            else
            {
                // For other platforms the payload flags decide: isSwitchAccount wins over
                // isLogout, and a missing key counts as false. If both flags are false or the
                // payload is empty, the state is left as it was.
                bool isSwitchAccount = false;
                bool isLogout = false;
                if (!string.IsNullOrEmpty(json))
                {
                    LitJson.JsonData jsondata = LitJson.JsonMapper.ToObject(json);
                    isSwitchAccount = (jsondata.ContainsKey("isSwitchAccount")) ? jsondata["isSwitchAccount"].ToBoolean() : false;
                    isLogout = (jsondata.ContainsKey("isLogout")) ? jsondata["isLogout"].ToBoolean() : false;
                }
                if (isSwitchAccount) Singleton<Platform>.instance.state = Platform.State.SwitchAccount;
                else if (isLogout) Singleton<Platform>.instance.state = Platform.State.Inited;
            }

            //注销成功，显示登陆界面
            SwitchSceneManager.instance.GotoNextScene(State.StateLogin);
        }

        // This fires even when the login scene was already current and nothing above ran.
        OnHandler(OnLogoffSuccessHandler, json);
    }
    //注销登陆失败回调
    public void OnLogoffError(string json)
    {
        OnHandler(OnLogoffErrorHandler, json);
    }

    //防沉迷查询回调
    public void OnAntiAddictionQuery(string json)
    {
        OnHandler(OnAntiAddictionQueryHandler, json);
    }
    //防沉迷查询错误回调
    public void OnAntiAddictionError(string json)
    {
        OnHandler(OnAntiAddictionErrorHandler, json);
    }

    //vip界面返回
    public void OnVipViewBack(string json)
    {
        OnHandler(OnVipViewBackHandler, json);
    }

    // Callback of takePhoto return info
    public void OnTakePhotoSuccess(string json)
    {
        OnHandler(OnTakePhotoSuccessHandler, json);
    }

    public void OnTakePhotoError(string json)
    {
        OnHandler(OnTakePhotoErrorHandler, json);
    }

    /// <summary>
    /// A static event with no subscribers is null, so this check keeps callbacks without listeners
    /// from throwing.
    /// </summary>
    public void OnHandler(Handler handler, string json)
    {
        if (handler == null)
            return;
        handler(json);
    }
    #endregion

    void OnApplicationPause(bool pause)
    {
        // Only resuming clears the socket's background flag; pausing changes nothing here.
        if (pause == false)
            Singleton<ClientSocket>.instance.background = false;
    }

    void Start()
    {
        // Subscribes to property-change events; each event carries the property in args[0] and two
        // int values in args[1] and args[2].
        EventControlSingleton<GameEventControl, GameEvent>.instance.AddEventHandler(GameEvent.USER_PROPERTY_CHANGE, OnUserPropertyChange);
    }

    private void OnUserPropertyChange(object[] args)
    {
        // args[0] must unbox to int, and its value then selects the userProperty case.
        userProperty uproperty = (userProperty)(int)args[0];
        switch(uproperty)
        {
            case userProperty.Level:
                {
                    //获取角色中心信息
                    UserDetail userInfo = DataShortcut.GetMyDatail();
                    // Submits only when args[2] is 1 or 2 and args[1] is 3 or more. For example,
                    // args[2]=2 with args[1]=3 calls submitExtendData(2, 3), while args[2]=0 or
                    // args[2]=3 sends nothing.
                    if ((int)args[2] < 3 && (int)args[1] >= 3 && (int)args[2] != 0)
                    {
                        //第二场战斗结束，升级
                        userInfo.submitExtendData(2, (int)args[1]);
                    }
                    break;
                }
            default:
                break;
        }
    }

    void Update()
    {
        bool connected = Singleton<ClientSocket>.instance.IsConnected();
        // Losing the connection or being on the login scene cancels any pending recharge poll and
        // sets the remembered recharge amount to zero.
        if (!connected || Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateLogin)
        {
            _request = false;
            UserMgr.getInstance.rechargeMoney = 0;
            if (rechargeTitle.activeInHierarchy)
                RechargeSwitch();
        }

        // While a confirmation is pending, the query is resent at most once per five seconds of
        // _realTime. For example, a send at 100.0 leads to the next send only once _realTime
        // exceeds 105.0.
        if (_request && _realTime - _checkTime > 5.0f)
        {
            Singleton<ClientSocket>.instance.SendMessage(5000, 64, 0);
            _checkTime = _realTime;
        }

        // DateTime ticks are 100 ns each, so dividing by 4,000,000 gives a number that changes
        // every 0.4 seconds, which paces the dot animation.
        long cur = System.DateTime.UtcNow.Ticks / 4000000;
        if (rechargeTitle.activeInHierarchy && _ticks != cur)
        {
            // The hint is rebuilt from the base word plus _dot dots rather than appended to, so
            // the text never holds more than three dots.
            rechargeHint.text = _rechargeWord;
            for (int i = 0; i != _dot; ++i)
            {
                rechargeHint.text += ".";
            }
            // The assignment overwrites the post-increment, so this evaluates to (_dot % 3) + 1.
            // Starting from 0, the shown dot counts run 0, 1, 2, 3, 1, 2, 3.
            _dot = (_dot++ % 3) + 1;
            _ticks = cur;
        }
    }

    /// <summary>
    /// Gives seconds since DateTime's year-1 epoch, wrapped into 0 to 100,000 so that a float can
    /// still resolve fractions of a second; the value restarts from 0 every 100,000 seconds.
    /// </summary>
    private float _realTime { get { return (float)(System.DateTime.UtcNow.Ticks / 1e7 % 100000d); } }       // 每次轮回十万秒～～

    void LateUpdate()
    {
        // With no GameMainControl instance, the waiting panel keeps its current active state.
        if (null != GameMainControl.instance)
            m_PanelWaiting.SetActive(GameMainControl.instance.MsgIsWaiting());
        // The mask is active exactly while the socket is connected, and its child collider is then
        // enabled only while waitingState is true.
        panelMask.SetActive(Singleton<ClientSocket>.instance.IsConnected());
        // Disable player's spin when waiting.
        if(panelMask.activeInHierarchy == true)
            panelMask.GetComponentInChildren<Collider>().enabled = Singleton<ClientSocket>.instance.waitingState;

        // 返回键 优酷客户端相关
        if ((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Escape) && Singleton<Platform>.instance.platform.platformName == "YouKuGames" &&  NoticeDlg.instance != null)
        {
            // On Android with the YouKuGames platform, pressing Escape hides the notice dialog.
            NoticeDlg.instance.gameObject.SetActive(false);
        }
    }

    void OnXGPayFinishACK(Message message)
    {
        message.Clear();
        int backcode = 0;
        message.Pop(ref backcode);
        // A backcode of 0 sends the pending amount and starts polling with the timer reset, so the
        // first resend comes five seconds later; any other code goes to RechargeSwitch instead.
        if (backcode == 0)
        {
            Singleton<ClientSocket>.instance.SendMessage(5000, 64, UserMgr.getInstance.rechargeMoney);
            _checkTime = _realTime;
            _request = true;
        }
        else
        {
            RechargeSwitch();
        }
    }
    void OnXGAppStorePayOKAck(Message message)
    {
        message.Clear();
        int code = 0;
        message.Pop(ref code);
        // The result prompt appears only while a poll is pending, so an ack that arrives after
        // polling was cancelled shows nothing.
        if (_request)
        {
            LanguageKey[] resTable = { LanguageKey.RCHG_RES_0, LanguageKey.RCHG_RES_1 };
            // Clamp01 maps code 0 or any negative code to RCHG_RES_0 and any positive code to
            // RCHG_RES_1; for example, code 3 becomes 1.0 and selects RCHG_RES_1.
            PromptDlg.getInstance.initSimple(resTable[(int)Mathf.Clamp01(code)], -250.0f);
        }
        if (code == 0)
        {
            int dmd_current = 0;
            int opcode = 0;
            string message_ = string.Empty;
            // On success the payload continues with the diamond total, an opcode and a text in
            // that order; only the diamond total is used, and polling then stops.
            message.Pop(ref dmd_current).Pop(ref opcode).Pop(ref message_);
            DataShortcut.GetMyDatail().SetDiamondCash(dmd_current);
            _request = false;
            RechargeSwitch();
        }
    }
    void RechargeSwitch()
    {
    }
    // restart the recharge message
    public void RechargeStart()
    {
        // Acts only while the recharge title is visible.
        if (rechargeTitle.activeInHierarchy)
            RechargeSwitch();
    }

    public GameObject rechargeTitle;
    public UILabel rechargeHint;
    public GameObject panelMask;
    [SerializeField]
    GameObject m_PanelWaiting;

    /// <summary>
    /// Number of dots for the next hint redraw; after the first redraw it cycles from 1 to 3.
    /// </summary>
    private int _dot;
    private string _rechargeWord;
    /// <summary>
    /// The last 0.4-second slot in which the hint was redrawn.
    /// </summary>
    private long _ticks;
    /// <summary>
    /// True while a recharge confirmation is being polled. OnXGPayFinishACK sets it, and a
    /// successful OnXGAppStorePayOKAck or Update clears it when the socket is disconnected or the
    /// login scene is current.
    /// </summary>
    private bool _request;
    /// <summary>
    /// The _realTime value of the last query sent, which Update compares against for the
    /// five-second resend.
    /// </summary>
    private float _checkTime;
}
