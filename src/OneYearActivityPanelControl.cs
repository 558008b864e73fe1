/*
 * Reacts to the activity panel's events. A tab click maps the clicked data index through the
 * model's keys to an entry, marks it selected, remembers the index and asks kg to show that
 * entry's big image. A big-image click passes the current tab's website to
 * ImportExternalDll.PopupBox0, and a home-page click passes entry 0's website.
 */
using UnityEngine;

public class OneYearActivityPanelControl : BaseViewControl<OneYearActivityPanelView>
{
    int m_currenttabIndex = 0;
    protected override void OnInit()
    {
     
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_OPEN);
        AddCloseViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_CLOSE);
        AddSingleViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_TAB_CLICKED, OnrTabClicked);
        AddSingleViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_BIGIMAGE_CLICKED, OnBigImageClicked);
        AddSingleViewEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_HOMEPAGE_CLICKED, OnHomePageClicked);
    }

    public override void Reset()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.COMMUNITYHALL_CLOSE_ACTIVITY);
        m_currenttabIndex = 0;
    }

    protected override void OnInitView(params object[] objs)
    {
        
    }

    protected override void OnUpdate()
    {

    }
    protected void OnrTabClicked(params object[] objs)
    {
        int index = (int)(objs[0]);
        m_currenttabIndex = index;
        // keys leaves out entry 0, so if keys is [1, 2], data index 1 resolves to entry 2.
        int realIndex = OneYearActivityPanelModel.instance.keys[index];
        OneYearActivityPanelInfo info = OneYearActivityPanelModel.instance[realIndex];
        info.isSelect = true;
        if(kg)
        {
            kg.ShowCurrentSelectInfo(info.altasIndex,info.bigImage,info.website);
        }
    }
    protected void OnBigImageClicked(params object[] objs)
    {
        // Resolves m_currenttabIndex through keys, the same way tab clicks do.
        OneYearActivityPanelInfo defaultInfo = OneYearActivityPanelModel.instance.GetDataValueAt(m_currenttabIndex);
        ImportExternalDll.PopupBox0(defaultInfo.website);
    }
    protected void OnHomePageClicked(params object[] objs)
    {
        OneYearActivityPanelInfo defaultInfo = OneYearActivityPanelModel.instance[0];
        ImportExternalDll.PopupBox0(defaultInfo.website);
    }
}
