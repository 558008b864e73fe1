/*
 * Shows the seven-day reward popup: one of three title sprites and up to four reward icons, names
 * and descriptions. Enabling it subscribes the confirm button, registers its transform with
 * PopupMask and raises the open event with itself. Disabling it reverses those steps, raising the
 * close event first. The confirm click is only forwarded as SEVENGIFTREWARD_CONFIRM.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 七日领奖界面
/// </summary>
public class SevenDayRewardView : BaseView
{
    const string SpriteNameToday = "Gongxininhuode";
    const string SpriteNameTomorrow = "Mingridenglu";
    const string SpriteNameAllSign = "gongxininhuodequanqian";

    [SerializeField]
    private UISprite m_SpriteTitle = null;

    [SerializeField]
    private ResourceLoad[] m_ResRewardIcons = null;

    [SerializeField]
    private UILabel[] m_LabelItemNames = null;

    [SerializeField]
    private UILabel[] m_LabelItemDesc = null;

    [SerializeField]
    private UIEventListener m_ButtonConfirm = null;

    [SerializeField]
    private PopupClose m_PopupClose = null;


    public SevenDayRewardView()
        : base()
    {
    }

    private void OnEnable()
    {
        m_ButtonConfirm.onClick += OnButtonConfirmClick;
        PopupMask.instance.Add(TransCache, string.Empty);

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENGIFTREWARD_VIEW_OPEN, this);
    }

    private void OnDisable()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENGIFTREWARD_VIEW_CLOSE);
        PopupMask.instance.Remove(TransCache);
        m_ButtonConfirm.onClick -= OnButtonConfirmClick;
    }

    public void SetReward(int[] itemCodes, string[] itemNames,string[] itemDesc)
    {
        // Each loop stops at the shorter of the UI array and the data array, so extra entries on
        // either side are ignored and untouched slots keep their old values.
        for (int i = 0; i < m_ResRewardIcons.Length && i < itemCodes.Length; ++i)
        {
            // The icon's resource name is the item code written as text.
            m_ResRewardIcons[i].resourceName = itemCodes[i].ToString();
        }

        for (int i = 0; i < m_LabelItemNames.Length && i < itemNames.Length; ++i)
        {
            m_LabelItemNames[i].text = itemNames[i].ToString();
        }

        for (int i = 0; i < m_LabelItemDesc.Length && i < itemDesc.Length; ++i)
        {
            m_LabelItemDesc[i].text = itemDesc[i].ToString();
        }
    }

    public void SetTodayTitle()
    {
        m_SpriteTitle.spriteName = SpriteNameToday;
    }

    public void SetTomorrowTitle()
    {
        m_SpriteTitle.spriteName = SpriteNameTomorrow;
    }

    public void SetAllSignTitle()
    {
        m_SpriteTitle.spriteName = SpriteNameAllSign;
    }

    public bool IsTodayTitle()
    {
        // The check compares sprite names, so it reflects whichever title setter ran last.
        return m_SpriteTitle.spriteName == SpriteNameToday;
    }

    public void ClosePanel()
    {
        m_PopupClose.Close();
    }

    public void CloseRewardPanel()
    {
        // Deactivating this object runs OnDisable, so the close event fires and the PopupMask
        // entry is removed, unlike ClosePanel, which goes through PopupClose.
        this.gameObject.SetActive(false);
    }

    private void OnButtonConfirmClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SEVENGIFTREWARD_CONFIRM);
    }
}
