/*
 * Shows the ladder season reward screen. On open it takes the view from the event's first
 * argument, writes the season's start and end dates into a localized line, and points the bonus
 * table at either the next season or the current one. Clicking a reward cell looks up the item at
 * that row and column and shows its name and tips.
 */
using UnityEngine;

public class LadderSeasonRewardControl : BaseViewControl<LadderSeasonRewardView> {

    private LadderSeasonRewardView m_View;

    public LadderData ladderData;

    public LadderSeasonRewardControl()
    {

    }
    protected override void OnInit()
    {
        
    }
    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.LADDER_SEASONREWARD_OPEN);
        AddCloseViewEvent(GameEvent.LADDER_SEASONREWARD_CLOSE);

        AddSingleViewEvent(GameEvent.LADDER_SEASONREWARD_CLICK_CLOSE, OnClickCloseView);             // 关闭界面
        AddSingleViewEvent(GameEvent.LADDER_REWARD_CELL_CLICKED, OnRewardCellClicked);
    }
    public override void Reset()
    {
        
    }
    protected override void OnInitView(params object[] objs)
    {
        // The open event must carry the view as its first argument.
        m_View = (LadderSeasonRewardView)objs[0];

        ladderData = DataShortcut.M_LadderData;

        BasicInfoHandle();
    }
    protected override void OnUpdate()
    {

    }
    protected void OpenView(params object[] objs)
    {
        if (m_View)
        {
           
        }
    }
    /// <summary> 基本信息处理，显示时间信息 </summary>
    private void BasicInfoHandle()
    {
        if (null != m_View)
        {
            string baseFormat = UserMgr.getInstance.languageReader[LanguageKey.Ladder_Season_Time];
            // When the ladder data is switching to the next season, the next season's dates and ID
            // are shown. Otherwise the current season's are.
            if (ladderData.M_IsSwitchToNextSeason)
            {
                baseFormat = string.Format(baseFormat, ladderData.M_nextSeasonState.start_data_format, ladderData.M_nextSeasonState.end_data_format);
                m_View.SetStateTime(baseFormat);
                Singleton<LadderBonusSeasonData>.instance.SetSeasonInfo(ladderData.M_CurSeasonInfo.GetNextSeasonID());
            }
            else
            {
                baseFormat = string.Format(baseFormat, ladderData.M_CurSeasonState.start_data_format, ladderData.M_CurSeasonState.end_data_format);
                m_View.SetStateTime(baseFormat);
                Singleton<LadderBonusSeasonData>.instance.SetSeasonInfo(ladderData.M_CurSeasonInfo.GetSeasonID());
            }

            // AcceptChanges runs after the season ID is set, so the reward list reflects the
            // chosen season.
            Singleton<LadderBonusSeasonData>.instance.AcceptChanges();
        }
    }
    void OnClickCloseView(params object[] objs)
    {
        m_View.gameObject.SetActive(false);
    }
    void OnRewardCellClicked(params object[] objs)
    {
        // The first argument is the bonus table row and the second is the item's index within that
        // row.
        int row = (int)objs[0];
        int index = (int)objs[1];
        LadderCSVBonusNode data = Singleton<LadderBonusSeasonData>.instance.GetDataValueAt(row);
        int itemID = data.GetItemCode(index);
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemID];
        // An item ID with no entry in the item information shows no tips.
        if (itemInfo != null)
        {
            m_View.ShowTips(itemInfo.itemName, itemInfo.tips);
        }
    }
}
