/*
 * UI view for the social screen. Enabling and disabling it raises SOCIAL_VIEW_OPEN and
 * SOCIAL_VIEW_CLOSE with the view itself as the argument, and hooks or unhooks the grid's item
 * selection. Tab and button callbacks only raise GameEvents. The list contents come from
 * SocialData when ResetDragPanelPos rebuilds the scrolling grid.
 */
using UnityEngine;

public class SocialView : BaseView
{
	#region 成员
	[SerializeField]
    private UIPanel m_draggablePanel;
	[SerializeField]
	private GridStringContents m_gridStringContents;
	[SerializeField]
	private GameObject m_chooseSex;
	[SerializeField]
	private UICheckbox m_checkBoxChooseAll;

	[SerializeField]
	private UILabel[] m_CheckLabel;
	[SerializeField]
	private UIResourceGrid m_ResGrid;

	private Vector3 m_draggablePanelPos;
	private Vector4 m_draggablePanelClipping;

	#endregion

	#region Unity回调
	private void OnEnable()
	{
        // Passing this lets a handler receive the view as its first argument, which is what
        // BaseViewControl's open-view handler reads.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_VIEW_OPEN, this);
			m_ResGrid.ItemSelected += OnSelectItem;
	}

	private void OnDisable()
	{
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_VIEW_CLOSE, this);
		m_ResGrid.ItemSelected -= OnSelectItem;
	}

	private void Start()
	{
		// Start stores the panel's first position and clip range so ResetDragPanelPos can scroll
		// back to them.
		m_draggablePanelPos = m_draggablePanel.transform.localPosition;
		m_draggablePanelClipping = m_draggablePanel.clipRange;
	}

	#endregion

	#region 按钮回调
	void OnClickAll(bool active)
	{
		// Callbacks act only when active is true; a false call does nothing.
		if (active)
		{
			m_chooseSex.SetActive(true);
			// Opening the All tab shows the sex choice and selects All, which raises
			// SOCIAL_ONCLICK_ALL at once.
			OnClickChooseAll(true);
			m_checkBoxChooseAll.isChecked = true;
		}
	}
	void OnClickChooseAll(bool active)
	{
		if (active)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ALL);
		}
	}
	void OnClickChooseMale(bool active)
	{
		if (active)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_MALE);
		}
	}
	void OnClickChooseFemale(bool active)
	{
		if (active)
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_FEMALE);
		}
	}
	void OnClickFriend(bool active)
	{
		if (active)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_FRIEND);
		}
	}
	void OnClickAttention(bool active)
	{
		if (active)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ATTENTION);
		}
	}
	void OnClickRecommend(bool active)
	{
		if (active)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_RECOMMEND);
		}
	}
	void OnClickFamily(bool active)
	{
		if (active)
		{
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_FAMILY);
		}
	}

	#endregion

	/// <summary>
	/// Does exactly what ResetDragPanelPos does.
	/// </summary>
	public void RefreshDelFriend()
	{
		ResetDragPanelPos();
	}

	public void ResetDragPanelPos()
	{
		m_draggablePanel.transform.localPosition = m_draggablePanelPos;
		m_draggablePanel.clipRange = m_draggablePanelClipping;
		// The grid is reset and given the list size before the list itself; both values come from
		// the same SocialData list.
		m_gridStringContents.resourceGrid.Reset();
		m_gridStringContents.resourceGrid.refreshCount = DataShortcut.M_SocialData.GetSocialInformationList().Count;
		m_gridStringContents.stringContents = DataShortcut.M_SocialData.GetSocialInformationList();
	}
	public void ChooseSex(bool b)
	{
		this.m_chooseSex.SetActive(b);
	}

	void OnClickReturn()
	{
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_ONCLICK_RETURN);
	}

	void EffectClose()
	{
		for (int i = 0; i < m_CheckLabel.Length; i++)
		{
			m_CheckLabel[i].effectColor = Color.black;
		}
	}

	void OnSelectItem(object content, Transform trans)
	{
		// The selected content must be a string; any other type throws InvalidCastException here.
		string word = (string)content;
		// The clicked child's name picks the event: AddFriend, DeleteFriend, or Background for
		// player info. Any other name does nothing.
		if (trans.name.Equals("AddFriend"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_ADDFRIEND, word);
		}
		else if (trans.name.Equals("DeleteFriend"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SOCIAL_ONCLICK_DELETEFRIEND, word);
		}
		else if (trans.name.Equals("Background"))
		{
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_BASE_SWITCH_VIEW, word);
		}
	}
}
