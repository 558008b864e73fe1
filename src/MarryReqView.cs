/*
 * Panel shown to a player who receives a proposal: each time it is enabled it clears the refuse
 * checkbox, takes the proposer's name from MarryData and starts a 20-second countdown that Update
 * redraws every frame. Accepting and refusing are forwarded as game events that carry that name.
 */
using UnityEngine;


/// <summary>
/// 求婚界面
/// </summary>
public class MarryReqView : BaseView {


    public UILabel lblInfo;

    public UICheckbox checkbox;

    /// <summary>
    /// 求婚者昵称
    /// </summary>
    private string senderUserNickName;

    //查服务器允许拒绝的时间
    private int second = 20;
    private float m_fStartTime = 0.0f;
    private float m_fTerminateTime = 20f;

    private bool m_isClose = false;

    void Start()
    {   }

    void OnEnable()
    {
        m_isClose = false;
        checkbox.isChecked = false;
        InitViewData();
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitViewData()
    {
        m_fStartTime = Time.time;
        senderUserNickName = DataShortcut.M_MarryData.GetSenderNickName();
        lblInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REQUEST_GET],
            senderUserNickName, ((int)m_fTerminateTime).ToString());
    }

    void Update()
    {
        float suraplustime = 0;
        float nowTime = Time.time;
        suraplustime = nowTime - m_fStartTime;
        float temp = m_fTerminateTime - suraplustime;
        lblInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REQUEST_GET],
            senderUserNickName, ((int)temp).ToString());
        // Fires once per enable, guarded by m_isClose. For example, if enabled at t=100, the label
        // reads 12 at t=107.6, and the close event goes out on the first frame after t=120;
        // because (int) truncates toward zero, that frame still shows 0.
        if (temp < 0f && !m_isClose)
        {
            m_isClose = true;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_CLOSEPANEL);
        }
    }

    /// <summary>
    /// 拒绝
    /// </summary>
    void Refuse()
    {
        int code = 0;
        if (checkbox.isChecked)
        {
            // A checked box sends code 1 with the refusal and an unchecked box sends 0; all popups
            // close right after.
            code = 1;
        }
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_CANCELREQUEST
                                                                                , DataShortcut.M_MarryData.GetSenderNickName(), code);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_CLOSEALLPOPPANEL);
    }

    /// <summary>
    /// 同意
    /// </summary>
    void allow()
    {
        // Accepting only raises the event; the panel is not closed here.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.MARRIAGE_ALLOWREQUEST
                                                                            , DataShortcut.M_MarryData.GetSenderNickName());
    }
}
