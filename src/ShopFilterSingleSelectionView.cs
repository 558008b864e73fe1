/*
 * Drives the shop's single-choice filter bar, which has a selection tab, a not-for-sale tab and a
 * discount tab, plus a dropdown panel of item categories. Each click is turned into game events:
 * category choices send SHOPFILTERITEMTYPE_CLICK with a type code, and FILTER_CONFIRM tells
 * listeners to apply the filter. The three highlight objects are switched so that exactly one tab
 * looks active. The dropdown is registered with PopupMask while it is open, and a per-frame
 * coroutine closes it once the mask reports a selection. The view announces itself through an open
 * event on enable and a close event on disable.
 */
using UnityEngine;
using soldenex.csharp;

public class ShopFilterSingleSelectionView : BaseView
{

    /// <summary>
    /// The three top-level tabs. The selection tab opens the category dropdown; the other two apply
    /// their filter at once.
    /// </summary>
    [SerializeField] private UIEventListener m_ButtonSelection;
    [SerializeField] private UIEventListener m_ButtonNotForSale;
    [SerializeField] private UIEventListener m_ButtonDiscount;

    /// <summary>
    /// One button per item category. Each is wired to its own handler below, and each handler
    /// follows the same pattern.
    /// </summary>
    [SerializeField] private UIEventListener m_ButtonAll;
    [SerializeField] private UIEventListener m_ButtonCloth;
    [SerializeField] private UIEventListener m_ButtonHair;
    [SerializeField] private UIEventListener m_ButtonCoat;
    [SerializeField] private UIEventListener m_ButtonPants;
    [SerializeField] private UIEventListener m_ButtonShoes;
    [SerializeField] private UIEventListener m_ButtonDecotation;
    [SerializeField] private UIEventListener m_ButtonRider;
    [SerializeField] private UIEventListener m_ButtonWings;
    [SerializeField] private UIEventListener m_ButtonAccessory;
    [SerializeField] private UIEventListener m_ButtonFace;
    [SerializeField] private UIEventListener m_ButtonProp;

    /// <summary>
    /// The selection tab's checked and unchecked sprites are re-skinned by every category handler,
    /// so the tab shows which category is current.
    /// </summary>
    [SerializeField] private UISprite m_SpriteSelectionCheck;
    [SerializeField] private UISprite m_SpriteSelectionUnCheck;
	/// <summary>
	/// Tab highlight objects. HighLightBtnSelection and the not-for-sale and discount handlers each
	/// leave exactly one of the three active.
	/// </summary>
	[SerializeField] private GameObject m_ObjSelection;
    [SerializeField] private GameObject m_ObjNotForSale;
    [SerializeField] private GameObject m_ObjDiscount;

    /// <summary>
    /// The category dropdown. Its active state is the only record of whether it is open, and
    /// ShowPanelFilter and HidePanelFilter check it.
    /// </summary>
    [SerializeField] private GameObject m_ObjPanelFilter;
    
    void OnEnable()
    {
        m_ButtonSelection.onClick += OnCheckBoxSelectionClick;
        m_ButtonDiscount.onClick += OnCheckBoxDiscountClick;
        m_ButtonNotForSale.onClick += OnCheckBoxNotForSaleClick;

        m_ButtonAll.onClick += OnCheckBoxAll;
        m_ButtonCloth.onClick += OnCheckBoxCloth;
        m_ButtonHair.onClick += OnCheckBoxHair;
        m_ButtonCoat.onClick += OnCheckBoxCoat;
        m_ButtonPants.onClick += OnCheckBoxPants;
        m_ButtonShoes.onClick += OnCheckBoxShoes;
        m_ButtonDecotation.onClick += OnCheckBoxDecoration;
        m_ButtonRider.onClick += OnCheckBoxRider;
        m_ButtonWings.onClick += OnCheckBoxWings;
        m_ButtonAccessory.onClick += OnCheckBoxAccessory;
        m_ButtonFace.onClick += OnCheckBoxFace;
        m_ButtonProp.onClick += OnCheckBoxProp;

        // The view passes itself as the event argument so that listeners receive a reference to
        // this instance.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERSINGLESELECTION_VIEW_OPEN, this);
    }

    void OnDisable()
    {
        // The close event is raised before the handlers are removed, while the buttons are still
        // wired.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERSINGLESELECTION_VIEW_CLOSE);
        m_ButtonSelection.onClick -= OnCheckBoxSelectionClick;
        m_ButtonDiscount.onClick -= OnCheckBoxDiscountClick;
        m_ButtonNotForSale.onClick -= OnCheckBoxNotForSaleClick;

        m_ButtonAll.onClick -= OnCheckBoxAll;
        m_ButtonCloth.onClick -= OnCheckBoxCloth;
        m_ButtonHair.onClick -= OnCheckBoxHair;
        m_ButtonCoat.onClick -= OnCheckBoxCoat;
        m_ButtonPants.onClick -= OnCheckBoxPants;
        m_ButtonShoes.onClick -= OnCheckBoxShoes;
        m_ButtonDecotation.onClick -= OnCheckBoxDecoration;
        m_ButtonRider.onClick -= OnCheckBoxRider;
        m_ButtonWings.onClick -= OnCheckBoxWings;
        m_ButtonAccessory.onClick -= OnCheckBoxAccessory;
        m_ButtonFace.onClick -= OnCheckBoxFace;
        m_ButtonProp.onClick -= OnCheckBoxProp;
    }
    
    /// <summary>
    /// Resets by reusing the "All" category handler with no sender. If the dropdown is closed at
    /// this point, HidePanelFilter does nothing and no FILTER_CONFIRM is sent; only the type event
    /// fires.
    /// </summary>
    public void ResetView()
    {
        OnCheckBoxAll(null);
    }

    /// <summary>
    /// Only opens the dropdown. No filter event is sent until a category is picked or the mask
    /// closes the panel.
    /// </summary>
    void OnCheckBoxSelectionClick(GameObject obj)
    {
        ShowPanelFilter();
    }

    /// <summary>
    /// The mode event is sent first, then the highlight moves to this tab, then FILTER_CONFIRM, so
    /// listeners already know the mode when asked to apply it. The dropdown is not touched here.
    /// </summary>
    void OnCheckBoxNotForSaleClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTNOTFORSALE_CLICK);
		m_ObjSelection.SetActive(false);
        m_ObjNotForSale.SetActive(true);
        m_ObjDiscount.SetActive(false);
        
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }

    /// <summary>
    /// Same order as the not-for-sale handler: the mode event, then the highlight switch, then
    /// FILTER_CONFIRM.
    /// </summary>
    void OnCheckBoxDiscountClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTDISCOUNT_CLICK);
		 m_ObjSelection.SetActive(false);
        m_ObjNotForSale.SetActive(false);
        m_ObjDiscount.SetActive(true);
        
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
    }
    /// <summary>
    /// The default argument lets ResetView call this without a sender.
    /// </summary>
    void OnCheckBoxAll(GameObject obj = null)
    {
        // The type event is sent before HidePanelFilter. That way, if the dropdown was open, its
        // FILTER_CONFIRM reaches listeners after they already hold the new type code.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 5243007L);// 全部

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Quanbu01";
        m_SpriteSelectionUnCheck.spriteName = "Quanbu02";
    }

    /// <summary>
    /// Same steps as the "All" handler. Only the type code and the two sprite names differ, and the
    /// same holds for every category handler below.
    /// </summary>
    void OnCheckBoxCloth(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 29L);// 服装

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Fuzhuang";
        m_SpriteSelectionUnCheck.spriteName = "Fuzhuang2";
    }

    void OnCheckBoxHair(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 1L);// 头发

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Toufa";
        m_SpriteSelectionUnCheck.spriteName = "Toufa2";
    }

    void OnCheckBoxCoat(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 4L);// 上衣

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Yifu";
        m_SpriteSelectionUnCheck.spriteName = "Yifu2";
    }

    void OnCheckBoxPants(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 8L);// 裤子

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Kuzi";
        m_SpriteSelectionUnCheck.spriteName = "Kuzi2";
    }

    void OnCheckBoxShoes(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 16L);// 鞋子

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Xiezi";
        m_SpriteSelectionUnCheck.spriteName = "Xiezi2";
    }

    void OnCheckBoxDecoration(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 1048674L);// 装饰

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Zhuangshi";
        m_SpriteSelectionUnCheck.spriteName = "Zhuangshi2";
    }

    void OnCheckBoxRider(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 1048576L);// 坐骑

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Zuoji";
        m_SpriteSelectionUnCheck.spriteName = "Zuoji2";
    }

    void OnCheckBoxWings(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 64L);// 翅膀

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Chibang";
        m_SpriteSelectionUnCheck.spriteName = "Chibang2";
    }

    void OnCheckBoxAccessory(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 32L);// 配饰

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Peishi";
        m_SpriteSelectionUnCheck.spriteName = "Peishi2";
    }

    void OnCheckBoxFace(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 2L);// 表情

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Biaoqing";
        m_SpriteSelectionUnCheck.spriteName = "Biaoqing2";
    }

    void OnCheckBoxProp(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERITEMTYPE_CLICK, 4194304L);// 道具

        HighLightBtnSelection();
        HidePanelFilter();

        m_SpriteSelectionCheck.spriteName = "Daoju";
        m_SpriteSelectionUnCheck.spriteName = "Daoju2";
    }

    /// <summary>
    /// Moves the highlight back to the selection tab, because any category choice belongs to that
    /// tab.
    /// </summary>
    void HighLightBtnSelection()
    {
        m_ObjSelection.SetActive(true);
        m_ObjNotForSale.SetActive(false);
        m_ObjDiscount.SetActive(false);
    }

    /// <summary>
    /// The guard stops a second PopupMask registration and a second polling coroutine while the
    /// panel is already open.
    /// </summary>
    void ShowPanelFilter()
    {
        if (m_ObjPanelFilter.activeSelf == false)
        {
            m_ObjPanelFilter.SetActive(true);
            // The panel is registered with the mask and auto-check is turned on. CheckMaskClose
            // then watches the mask for a selection.
            PopupMask.instance.Add(m_ObjPanelFilter.transform, string.Empty);
            PopupMask.autoCheckUp = true;
            StartCoroutine(CheckMaskClose());
        }
    }

    /// <summary>
    /// The guard makes repeated calls harmless. FILTER_CONFIRM fires only when an open panel is
    /// actually closed, so dismissing the dropdown through the mask also confirms the current
    /// filter.
    /// </summary>
    void HidePanelFilter()
    {
        if (m_ObjPanelFilter.activeSelf == true)
        {
            m_ObjPanelFilter.SetActive(false);
            PopupMask.instance.Remove(m_ObjPanelFilter.transform);
            PopupMask.autoCheckUp = false;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
        }
    }

    /// <summary>
    /// Polls once per frame until PopupMask.selected is true. If a category click has already
    /// closed the panel by then, the final HidePanelFilter call finds it inactive and does nothing.
    /// </summary>
    System.Collections.IEnumerator CheckMaskClose()
    {
        while (!PopupMask.selected)
        {
            yield return 1;
        }

        HidePanelFilter();
    }
}
