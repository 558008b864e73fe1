/*
 * Drives the activity panel's display. On start it raises the open event with itself, shows entry
 * 0's big image as the default sprite and selects entry 1, showing its image in the m_bigGroup
 * slot given by its altasIndex. A list selection clears every keyed entry's flag, hides all big
 * images and raises the tab event, whose handler calls ShowCurrentSelectInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class OneYearActivityPanelView : BaseView
{
    [SerializeField] UIDataView m_dataview;
    [SerializeField] UISprite m_defaultURLSP;
    [SerializeField] UISprite[] m_bigGroup;

    void Start()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_OPEN,this);
        m_dataview.ItemSelected +=ButtonClick;

        OneYearActivityPanelInfo defaultInfo = OneYearActivityPanelModel.instance[0];
        m_defaultURLSP.spriteName = defaultInfo.bigImage;

        OneYearActivityPanelInfo firstInfo = OneYearActivityPanelModel.instance[1];
        firstInfo.isSelect = true;
        // altasIndex must be a valid index into m_bigGroup, both here and in
        // ShowCurrentSelectInfo.
        m_bigGroup[firstInfo.altasIndex].gameObject.SetActive(true);
        m_bigGroup[firstInfo.altasIndex].spriteName = firstInfo.bigImage ;
    }
    void ResetSelect()
    {
        List<int> idList = OneYearActivityPanelModel.instance.keys;
        for (var i = 0; i < idList.Count; i++)
        {
            OneYearActivityPanelInfo info = OneYearActivityPanelModel.instance[idList[i]];
            info.isSelect = false;
        }
    }
    void RestBigImage()
    {
        for (var j = 0; j < m_bigGroup.Length; j++)
        {
            m_bigGroup[j].gameObject.SetActive(false);
        }
    }
    void ButtonClick(int cellindex, int dataIndex, string msg)
    {
        ResetSelect();
        RestBigImage();
        // dataIndex, not cellindex, is sent, and the control maps it to an entry through keys.
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_TAB_CLICKED,dataIndex);
    }

    public void ShowCurrentSelectInfo(int index,string spname,string url)
    {
        m_bigGroup[index].gameObject.SetActive(true);
        m_bigGroup[index].spriteName = spname ;
        OneYearActivityPanelModel.instance.AcceptChanges();
    }
    /// <summary>
    /// OpenURL and HomePageURL only raise events; the website lookup happens in the control.
    /// </summary>
    void OpenURL()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_BIGIMAGE_CLICKED);
    }
    void HomePageURL()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_HOMEPAGE_CLICKED);
    }
    void OnDestroy()
    {
        GameEventControl.instance.TriggerEvent(GameEvent.ONE_YEAR_ACTIVITY_PANEL_VIEW_CLOSE);
    }
}
