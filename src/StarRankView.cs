/*
 * Awake runs Init and then hands the view to its controller with STARRANK_VIEW_OPEN. The help
 * button only raises STARRANK_OPENHELP_CLICK, and the controller fills the panel through
 * OpenHelpPanel, SetHelpListNo, SetRewardActive and SetReWardData. The four reward arrays are
 * indexed together, so slot i must have an entry in each.
 */
using UnityEngine;

/// <summary>
/// The star-rank board, with a help panel that shows the reward of the player's star rank
/// (up to three items: icon, name, count).
/// </summary>
public class StarRankView : StateRankBaseView
{
    [SerializeField]
    private GameObject m_HelpPanel;
    [SerializeField]
    private GameObject m_HelpNoData;
    [SerializeField]
    private UILabel m_HelpListNo;
    [SerializeField]
    private GameObject[] m_Rewards;
    [SerializeField]
    private ResourceLoad[] m_RewardIcons;
    [SerializeField]
    private UILabel[] m_RewardNames;
    [SerializeField]
    private UILabel[] m_RewardCounts;

    void Awake()
    {
        // Init runs before the open event, so the controller receives an initialised view.
        Init();
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARRANK_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARRANK_VIEW_CLOSE);
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        // This board always uses the Total sort.
        return StateRankData.RankSort.Total;
    }

    /// <summary>The help button (UIButtonMessage).</summary>
    void OnHelpClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARRANK_OPENHELP_CLICK);
    }

    void OnHelpClose()
    {
        // Closes the panel locally, without raising an event.
        m_HelpPanel.SetActive(false);
    }

    public void OpenHelpPanel(bool hasData)
    {
        m_HelpPanel.SetActive(true);
        // When hasData is false, only the no-data note shows. When true, every reward slot shows,
        // and SetRewardActive can then hide the unused ones one by one.
        m_HelpNoData.SetActive(!hasData);
        m_HelpListNo.gameObject.SetActive(hasData);
        for (int i = 0; i < m_Rewards.Length; i++)
        {
            m_Rewards[i].SetActive(hasData);
        }
    }

    public void SetHelpListNo(string text)
    {
        m_HelpListNo.text = text;
    }

    public void SetRewardActive(int index, bool active)
    {
        // index must be within m_Rewards, otherwise an IndexOutOfRangeException is thrown.
        m_Rewards[index].SetActive(active);
    }

    public void SetReWardData(int index, string icon, string name, string count)
    {
        m_RewardIcons[index].resourceName = icon;
        m_RewardNames[index].text = name;
        m_RewardCounts[index].text = count;
    }
}
