/*
 * Weekly rank view built on StateRankBaseView. Awake runs Init and announces the view with the
 * open event, and OnDestroy raises the close event. The data view is always set up and torn down
 * with false, whatever the caller passes, and two handlers show and hide the help panel.
 */
using UnityEngine;

public class WeekRankView : StateRankBaseView
{
    [SerializeField]
    GameObject m_HelpPanel;

    void Awake()
    {
        Init();
        GameEventControl.instance.TriggerEvent(GameEvent.WEEKRANK_VIEW_OPEN, this);
    }

    public override void InitDataView(bool needTouchItem)
    {
        base.InitDataView(false);
    }

    public override void RemoveDataViewDel(bool haveTouchItem)
    {
        base.RemoveDataViewDel(false);
    }

    void OpenPanelHelp()
    {
        m_HelpPanel.SetActive(true);
    }

    void ClosePanelHelp()
    {
        m_HelpPanel.SetActive(false);
    }

    void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.WEEKRANK_VIEW_CLOSE);
    }

    protected override StateRankData.RankSort GetCurSort()
    {
        return StateRankData.RankSort.Week;
    }
}
