/*
 * Shows the rank entry screen. It waits for m_Tween finishes, lets the player pick one ranking
 * button, plays the exit animation, and then raises that ranking's click event. m_Cnt counts
 * finished m_Tween tweens. Clicks are ignored until the count reaches 3, and the chosen event
 * fires once it reaches 5. The view announces itself with RANKENTRY_VIEW_OPEN in Awake and
 * RANKENTRY_VIEW_CLOSE on destroy.
 */
using UnityEngine;

public class RankEntryView : BaseView
{
    /// <summary>
    /// Values follow the button order in m_RankListBtn: button i selects (RankEntryType)i, so index
    /// 0 is StarRank and index 2 is TotalRank.
    /// </summary>
    public enum RankEntryType
    {
        StarRank = 0,
        WeekRank = 1,
        TotalRank = 2,
    };
    [SerializeField]
    private GameObject m_BtnExit;
    [SerializeField]
    private GameObject[] m_RankListBtn;
    [SerializeField]
    private TweenPosition[] m_Tween;
    [SerializeField]
    private TweenPosition[] m_Tween2;
    [SerializeField]
    private ParticleSystem[] m_Particles;
    [SerializeField]
    private ParticleSystem[] m_Particles2;
    [SerializeField]
    private GameObject[] m_Particles3;
    private int m_Cnt;
    /// <summary>
    /// Set on the first accepted click and never cleared, so only one ranking can be picked per
    /// view.
    /// </summary>
    private bool isClick = false;
    private RankEntryType m_EntryType;

    private void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_VIEW_OPEN, this);

        UIEventListener.Get(m_BtnExit).onClick = OnExitBtnClick;

        foreach (GameObject obj in m_RankListBtn)
        {
            UIEventListener.Get(obj).onClick = OnRankBtnClick;
        }

        foreach (TweenPosition tweenPos in m_Tween)
        {
            // Only m_Tween tweens report finishes; m_Tween2 plays alongside without being counted.
            tweenPos.onFinished = Tweenfinish;
        }
        
        m_Cnt = 0;

    }

    private void OnRankBtnClick(GameObject btn)
    {
        // Accepts a click only after three tween finishes, and only once.
        if (m_Cnt < 3 || isClick) return;
        isClick = true;

        // The clicked button plays its particles and records its type. Every other button reverses
        // both of its tweens and hides its m_Particles3 object. All the parallel arrays must be at
        // least as long as m_RankListBtn.
        for(int i=0;i<m_RankListBtn.Length;i++)
        {
            if (btn == m_RankListBtn[i])
            {
                m_Particles[i].Play(true);
                m_Particles2[i].Play(true);
                m_EntryType = (RankEntryType)i;
                continue;
            }
            m_Tween[i].Play(false);
            m_Tween2[i].Play(false);
            m_Particles3[i].SetActive(false);
        }
    }

    private void Tweenfinish(UITweener tween)
    {
        m_Cnt ++;

        // With three buttons, for example, the first three finishes bring m_Cnt to 3 and the two
        // reversed m_Tween tweens bring it to 5, which raises the chosen type's event.
        if (m_Cnt >= 5)
        {
            if (m_EntryType == RankEntryType.TotalRank)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_TOTALRANK_CLICK);
            else if (m_EntryType == RankEntryType.WeekRank)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_WEEKRANK_CLICK);
            else if (m_EntryType == RankEntryType.StarRank)
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_STARRANK_CLICK);
        }
    }

    private void OnExitBtnClick(GameObject btn)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_EXIST_CLICK);
    }

    private void OnDestroy()
    {

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_VIEW_CLOSE);
    }



}
