/*
 * Shop list view that fills a resource grid from a list of item codes and restores the list's
 * starting scroll position and clipping on every refresh. It turns grid cell clicks, gender
 * toggles and revert clicks into GameEvents, and avatar drags into rotation. Awake records the
 * starting layout and hooks the handlers that OnDestroy removes. The grid and contents components
 * are looked up lazily and cached. A waiting panel, when assigned, is handed to RechargeDialog and
 * RechargeAppStore.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBaseView : BaseView
{
    [SerializeField]
    GameObject objShopList;
    [SerializeField]
    UILabel m_LabelNoItem;
    [SerializeField]
    UICheckbox checkBoxGender;        //男女切换Checkbox
    [SerializeField]
    UIEventListener m_BtnAvatarRotate;
    [SerializeField]
    GameObject m_PanelWaiting;        //等待界面，用于应用商店
    [SerializeField]
    UIEventListener m_BtnRevert;


    /// <summary>
    /// Rotated by OnAvatarDrag; it is not assigned in this class, so it must be set before a drag.
    /// </summary>
    protected RoleGroup m_RoleGroup;

    /// <summary>
    /// Starting list position and clip range, captured in Awake and restored by RefreshShopList.
    /// </summary>
    private Vector3 m_DraggableVec;
    private Vector4 m_DraggableClipping;

    private UIResourceGrid m_ResGridShopList;
    protected UIResourceGrid resGridShopList
    {
        get
        {
            // Looked up on first use and cached; a missing component leaves the field null, so the
            // lookup repeats on the next use.
            if (m_ResGridShopList == null)
            {
                m_ResGridShopList = objShopList.GetComponent<UIResourceGrid>();
            }
            return m_ResGridShopList;
        }
    }

    private GridIntContents m_GridContentsShopList;
    protected GridIntContents girdContentsShopList
    {
        get
        {
            if (m_GridContentsShopList == null)
            {
                m_GridContentsShopList = objShopList.GetComponent<GridIntContents>();
            }
            return m_GridContentsShopList;
        }
    }

    private void Awake()
    {
        // Captured before any refresh, so RefreshShopList returns to the layout the prefab started
        // with.
        m_DraggableVec = objShopList.transform.localPosition;
        m_DraggableClipping = objShopList.GetComponent<UIPanel>().clipRange;
        checkBoxGender.onStateChange += OnCheckBoxGender;
        m_BtnAvatarRotate.onDrag += OnAvatarDrag;
        // First use of resGridShopList, which caches the grid component.
        resGridShopList.ItemSelected += OnCellClick;
        m_BtnRevert.onClick += OnBtnRevertClick;

        // RechargeDialog and RechargeAppStore hold the panel in static fields, so the last view to
        // wake with a panel assigned wins.
        if (m_PanelWaiting != null)
        {
            RechargeDialog.PanelWaiting = m_PanelWaiting;
            RechargeAppStore.PanelWaiting = m_PanelWaiting;
        }
    }
    private void OnDestroy()
    {
        checkBoxGender.onStateChange -= OnCheckBoxGender;
        m_BtnAvatarRotate.onDrag -= OnAvatarDrag;
        resGridShopList.ItemSelected -= OnCellClick;
        m_BtnRevert.onClick -= OnBtnRevertClick;
    }

    /// <summary>
    /// 刷新购物列表
    /// </summary>
    /// <param name="itemList"></param>
    public void RefreshShopList(List<int> itemList)
    {
        // Every refresh also moves the list back to the captured starting position and clip range.
        girdContentsShopList.intContents = itemList;

        objShopList.transform.localPosition = m_DraggableVec;
        objShopList.GetComponent<UIPanel>().clipRange = m_DraggableClipping;

        resGridShopList.Reset();
        resGridShopList.refreshCount = itemList.Count;

        // An empty list shows the no-item label through alpha 1; any items hide it.
        if (itemList.Count == 0)
        {
            m_LabelNoItem.alpha = 1;
        }
        else {
            m_LabelNoItem.alpha = 0;
        }
    }

    /// <summary>
    /// 刷新列表下的物品
    /// (已经显示的)
    /// </summary>
    public void RefreshShopCells()
    {
        // Redraws the cells already shown without changing the contents or the scroll.
        resGridShopList.RefreshCells();
    }

    /// <summary>
    /// 设置男女状态
    /// </summary>
    /// <param name="state"></param>
    public void SetCheckBoxGenderState(bool state)
    {
        checkBoxGender.SetState(state);
    }

    #region 事件处理
    /// <summary>
    /// CheckBoxGender事件处理
    /// </summary>
    /// <param name="isChecked"></param>
    private void OnCheckBoxGender(bool isChecked)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, isChecked);
    }
    /// <summary>
    /// 换装服饰界面返回按钮
    /// </summary>
    /// <param name="go"></param>
    private void OnBtnRevertClick(GameObject go)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_REVERT_CLICK);
    }

    private void OnAvatarDrag(GameObject obj, Vector2 delta)
    {
        // Uses only the horizontal drag, with its sign flipped, so a drag with positive x passes a
        // negative amount.
        m_RoleGroup.RotatePlayer(-delta.x);
    }

    // 列表单元点击事件处理
    void OnCellClick(object content, Transform trans)
    {
        // The clicked child's name picks the event, and unmatched names are ignored. content is
        // unboxed to int, so cells must hold int item codes; ButtonCart also passes its transform.
        if (trans.name.Equals("ButtonCell"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_LISTCELLCONTENT_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonCart")) 
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_ADDTOCART_CLICK, (int)content, trans);
        }
        else if (trans.name.Equals("ButtonBuy"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_BUYNOW_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonDetail"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_ITEMDETAIL_CLICK, (int)content);
        }
        else if (trans.name.Equals("ButtonUse"))
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOPLISTUSE_CLICK, (int)content);
        }

    }
    #endregion
}
