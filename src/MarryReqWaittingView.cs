/*
 * Panel shown to the proposer while the target decides: each time it is enabled it reads the
 * target's name from MarryData and restarts a countdown from 21 seconds. The player can withdraw
 * the proposal through CancelMarryReq.
 */
using UnityEngine;
/// <summary>
/// 求婚等待界面
/// </summary>
public class MarryReqWaittingView : BaseView
{

    [SerializeField]
    UILabel lblInfo;

    /// <summary>
    /// 求婚对话对象昵称
    /// </summary>
    string tagUserNickName;

    //查服务器允许取消的时间
    private int countdownsecond = 20;

    private float m_fStartTime = 0.0f;
    private bool m_IsClose = false;
    private float m_fTerminateTime = 21f;
    
    void Awake()
    {
    }

    void Start()
    {
    }

    /// <summary>
    /// 初始化界面数据
    /// </summary>
    private void InitViewData()
    {
        m_fStartTime = Time.time;
        tagUserNickName = DataShortcut.M_MarryData.GetReceiverNickName();
        lblInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REQUEST_WAITTING],
            tagUserNickName, ((int)m_fTerminateTime).ToString());
        
    }

    void Update()
    {
        float suraplustime = 0;
        float nowTime = Time.time;
        suraplustime = nowTime - m_fStartTime;
        float temp = m_fTerminateTime - suraplustime;

        lblInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MARRY_REQUEST_WAITTING],
            tagUserNickName, ((int)temp).ToString());
        // Closes once per enable when less than one second remains, about 20 seconds after
        // enabling; the label shows 0 on that frame, and this close event carries true, unlike the
        // one sent on cancel.
        if (temp < 1f && !m_IsClose)
        {
            m_IsClose = true;
            Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.
                TriggerEvent(GameEvent.MARRIAGE_CLOSEPANEL,true);
        }

    }
    /// <summary>
    /// 取消结婚请求
    /// </summary>
    void CancelMarryReq()
    {
        // Passes the player's own name with MARRIAGE_CANELREQUEST, which is a separate event from
        // the MARRIAGE_CANCELREQUEST that MarryReqView uses to refuse.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
           .TriggerEvent(GameEvent.MARRIAGE_CANELREQUEST, DataShortcut.GetMyDatail().M_NickName);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance
            .TriggerEvent(GameEvent.MARRIAGE_CLOSEPANEL);
    }

    void OnEnable()
    {
        m_IsClose = false;
        InitViewData();
    }
}
