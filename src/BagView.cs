/*
 * Drives the bag screen: an item grid, a rotatable 3D preview of the role, category tabs, and a
 * switch between the main panel and a baby popup. User actions such as open, close, item select
 * and category select leave as GameEventControl events. Data comes in through the public
 * RefreshStarLabel, RefreshItemList and CreatRole methods. While the view is enabled the 2D camera
 * and its UICamera are switched off; OnDisable and OnBackBtnClick switch them back on. The role
 * group built in CreatRole is deleted through RoleFactory in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagView : BaseView
{
    private Camera m_2DCamera;

    /// <summary>
    /// Finds the camera for the "2D" layer on first use and caches it. While it is null, every
    /// access searches again. Unity's overloaded == also treats a destroyed camera as null, so a
    /// destroyed camera is looked up afresh.
    /// </summary>
    private Camera M_2DCamera
    {
        get
        {
            if (null == m_2DCamera)
            {
                m_2DCamera = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("2D"));
            }
            return m_2DCamera;
        }
    }
    
    /// <summary>
    /// Built once by the first CreatRole call that has a role, reused by later calls, and handed to
    /// RoleFactory.DeleteRole in OnDisable.
    /// </summary>
    private RoleGroup m_RoleGroup;

    [SerializeField]
    private RoleShowRule m_ShowRule = null;
    [SerializeField]
    private RenderShow m_RenderShowRole = null;

    [SerializeField]
    private GridIntContents m_GridIntContents = null; 	
    [SerializeField]
    private UITweener[] m_Tweens = null;
    [SerializeField]
    private UICheckbox m_HairCheckbox = null;
    [SerializeField]
    private UILabel m_StarLabel = null;
    
    [SerializeField]
    private Popup m_BabyPopup;
    [SerializeField]
    private GameObject m_MainPanel;
    [SerializeField]
    private UILabel m_ViewStateLabel;
    [SerializeField] 
    private UIEventListener m_BtnAvatarRotate;
    [SerializeField]
    private GameObject m_ShareBtn;

    private bool m_IsBaby;
    private TweenPosition m_MainTween;

    /// <summary>
    /// Multiplier from horizontal drag to rotation. With 1, a drag of delta.x 10 becomes
    /// RotatePlayer(-10).
    /// </summary>
    private float m_Offset = 1f;
    
	void OnEnable()
    {
        m_ShareBtn.SetActive(false);
        // Assigned with = rather than +=, so each enable replaces the selection callback instead
        // of stacking another one.
        m_GridIntContents.resourceGrid.ItemSelected = OnSelectItem;
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BAG_VIEW_OPEN, this);

        // Turns off both the camera and its UICamera, so the 2D layer neither renders nor takes
        // input while the bag is open.
        Set2DCameraActive(false);
        RefreshViewStateLabel();
        m_MainTween = m_MainPanel.GetComponent<TweenPosition>();

        // Plays every tween forward on open; OnBackBtnClick plays the same tweens in reverse.
        for (int i = 0; i < m_Tweens.Length; ++i)
        {
            m_Tweens[1].onFinished = null;
            m_Tweens[i].Play(true);
        }
        // The baby popup object is active only when the user data reports a baby.
        m_BabyPopup.gameObject.SetActive(DataShortcut.M_UserData.MyHasBaby());

        // Forces the hair checkbox to checked on every open, so it is always the selected checkbox
        // after opening.
        if (m_HairCheckbox.isChecked == false)
        {
            m_HairCheckbox.isChecked = true;
        }

        // If no listener was assigned in the inspector, falls back to the UIEventListener on the
        // render target. The drag handler added here is removed in OnDisable.
        if (null == m_BtnAvatarRotate)
        {
            m_BtnAvatarRotate = m_RenderShowRole.GetComponent<UIEventListener>();
        }
        m_BtnAvatarRotate.onDrag += OnAvatarDrag;
	}
	
	void OnDisable()
	{
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BAG_VIEW_CLOSE);
        Set2DCameraActive(true);
        SingletonBehaviour<RoleFactory>.instance.DeleteRole(m_RoleGroup);
        m_BtnAvatarRotate.onDrag -= OnAvatarDrag;
    }

    void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        // Rotates by the negated horizontal drag scaled by m_Offset. For example, delta.x 5 gives
        // RotatePlayer(-5).
        m_RoleGroup.RotatePlayer(-delta.x * m_Offset);
    }

    void OnSelectItem(object content, Transform trans)
    {
        EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BAG_ITEM_SELECT, content);
    }

    void Set2DCameraActive(bool value)
    {
        // Does nothing when no 2D camera exists. When one does, a UICamera component is expected
        // on it.
        if (M_2DCamera != null)
        {
            M_2DCamera.enabled = value;
            M_2DCamera.GetComponent<UICamera>().enabled = value;
        }
    }

    /// <summary>
    /// 更新星星值
    /// </summary>
    public void RefreshStarLabel(int value)
    {
        m_StarLabel.text = value.ToString();
    }
    /// <summary>
    /// 更新整体道具
    /// </summary>
    public void RefreshItemList(List<int> itemList)
    {
        // If the new list's count differs, the grid is reset and refreshCount is set to the new
        // count. If the count is the same, or itemList is null, the list is swapped in and only
        // the existing cells are refreshed. For example, going from 20 items to 21 resets the
        // grid, while 20 items with different codes only refreshes.
        if (itemList != null && itemList.Count != m_GridIntContents.intContents.Count)
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.Reset();
            m_GridIntContents.resourceGrid.refreshCount = itemList.Count;
        }
        else
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.RefreshCells();
        }
    }

    /// <summary>
    /// The category handlers act only on a true state; the false call a checkbox makes when it is
    /// unchecked is ignored.
    /// </summary>
    public void OnActivateProp(bool mChecked)
    {
        if (mChecked)
        {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Prop);
        }
    }

    public void OnActivateDecoration(bool mChecked)
    {
        if (mChecked)
        {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Decoration);
        }
    }

    public void OnActivateHair(bool mChecked)
    {
        if (mChecked)
        {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Hair);
        }
    }

    public void OnActivateCoat(bool mChecked)
    {
        if (mChecked)
        {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Coat);
        }
    }

    public void OnActivatePants(bool mChecked)
    {
        if (mChecked)
        {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Pants);
        }
    }

    public void OnActivateShoes(bool mChecked)
    {
        if (mChecked)
        {
            EventControlSingleton<GameEventControl, GameEvent>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Shoes);
        }
    }

	public void CreatRole(RoleInfo roleInfo)
	{
		// The show rule object is activated even when roleInfo is null.
		m_ShowRule.gameObject.SetActive ( true );
        if (roleInfo != null)
        {
            // The group is created and linked to the render target only on the first call; later
            // calls just update the avatars.
            if (m_RoleGroup == null)
            {         
                m_RoleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo, true, m_ShowRule);
                RoleShowHelper.Link(m_RoleGroup, m_RenderShowRole);
            }
            
            // Applies both avatars on every call; the extra true argument is passed only for the
            // baby avatar.
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, roleInfo.M_MainAvatar);
            m_RoleGroup.ChangeAvatarInfo(RoleGroup.PLAYER_TYPE.BABY_1, roleInfo.M_BabyAvatar, true);
        }
    }
	
    /// <summary>
    /// Plays the tweens in reverse. The tween at index 1 gets OnTweenFinishedR, which deactivates
    /// the whole view when it finishes, so m_Tweens needs at least two entries.
    /// </summary>
    void OnBackBtnClick()
    {
        for (int i = 0; i < m_Tweens.Length; ++i)
        {
            m_Tweens[1].onFinished = OnTweenFinishedR;
            m_Tweens[i].Play(false);
        }

        Set2DCameraActive(true);
		m_ShowRule.gameObject.SetActive ( false );
    }

    void OnTweenFinishedR(UITweener tween)
    {
        // Deactivating the view runs OnDisable, which sends BAG_VIEW_CLOSE and deletes the role.
        // The callback is then cleared so that a later forward play does not close the view again.
        this.gameObject.SetActive(false);
        tween.onFinished = null;
    }

    void OnTweenFinishedF(UITweener tween)
    {        
        Set2DCameraActive(false);
    }

    void OnChangeBtnClick()
    {
        // Switches between the two views. Coming from baby, it closes the popup, replays the main
        // tween from its start and shows the main panel. Coming from main, it hides the main panel
        // and opens the popup. The flag flips only after the switch, and then the label is
        // refreshed.
        if (m_IsBaby)
        {
            m_BabyPopup.ClosePopup();
            
            m_MainTween.Reset();
            m_MainTween.Play(true);

            m_MainPanel.SetActive(true);
        }
        else
        {
            m_MainPanel.SetActive(false);
            m_BabyPopup.Open();
        }
        m_IsBaby = !m_IsBaby;
        RefreshViewStateLabel();
    }

    private void RefreshViewStateLabel()
    {
        // When m_IsBaby is true the label reads the your_role text, and otherwise the your_baby
        // text, so it names the view that is not currently shown.
        m_ViewStateLabel.text = UserMgr.getInstance.languageReader[(m_IsBaby ? LanguageKey.your_role : LanguageKey.your_baby)];
    }
}
