/*
 * Wish panel. On start it announces itself through WEDDING_SHOW_WISHPANEL, loads all marry-shop
 * data and fills the grid with type 2's items. Each tab toggle stores its index in the wedding
 * data, which the wish cells read back, and then reloads the grid. ShowWishConfirmPanel opens the
 * confirmation and turns off the popup's auto close. BuyWish and CloseWishConfirmPanel turn it
 * back on, and they set the WishConfirm preference when the checkbox is ticked, so later cell
 * clicks skip the dialog.
 */
using UnityEngine;

public class WeddingWishView : BaseView {


    #region 面板属性，按钮事件

    [SerializeField]
    private UIPanel m_draggablePanel;
    [SerializeField]
    private UILabel lblInfo;
    [SerializeField]
    private UICheckbox cbNoAgain;
    
    [SerializeField]
    private GridIntContents m_gridIntContents;
    
    private Vector3 m_draggablePanelPos;

    private Vector4 m_draggablePanelClipping;

    [SerializeField]
    private GameObject WishConfirmPanel;

    private int currentBuyProductID;   //当前购买酒水的ID
    #endregion

    private PopupClose _popupClose;

    /// <summary>
    /// This field initializer runs when the component is created, so the game data must already
    /// exist at that point.
    /// </summary>
    WeddingData m_weddingdata = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingData();

    void Start () {

        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOW_WISHPANEL, this);

        m_weddingdata.InitAllMarryShopData();

        //close-back panel offset
        m_draggablePanelPos = m_draggablePanel.transform.localPosition;
        // The starting position and clip range are saved so that every tab switch scrolls the
        // panel back to where it began.
        m_draggablePanelClipping = m_draggablePanel.clipRange;

        ResetDragPanelPos(2);

        _popupClose = GetComponent<PopupClose>();
    }

    //when tab click 
    private void TabOneActivate(bool isChecked) {
        if (isChecked) {
            m_weddingdata.SetCurrnetSelectTabIndex(1);
            ResetDragPanelPos(1);
        }
    }

    private void TabTwoActivate(bool isChecked) {
        if (isChecked) {
            m_weddingdata.SetCurrnetSelectTabIndex(2);
            ResetDragPanelPos(2);
        }
    }

    private void TabThreeActivate(bool isChecked) {
        if (isChecked) {
            m_weddingdata.SetCurrnetSelectTabIndex(3);
            ResetDragPanelPos(3);
        }
    }

    public void ResetDragPanelPos(int type) {
        m_draggablePanel.transform.localPosition = m_draggablePanelPos;
        m_draggablePanel.clipRange = m_draggablePanelClipping;

        // The grid is reset before its count and contents change, and both values come from the
        // same type, so the grid rebuilds for the new tab.
        m_gridIntContents.resourceGrid.Reset();

        m_gridIntContents.resourceGrid.refreshCount = m_weddingdata.GetDicItemCodeListCountByType(type);
        m_gridIntContents.intContents = m_weddingdata.GetDicItemCodeListByType(type);
    }

    public void CloseView() {

        SetGameObjectActive(WishConfirmPanel, false, string.Empty);
        PopupMask.instance.Remove(transform);
        Destroy(gameObject);
    }

    private void CloseWishConfirmPanel() {
        // Closing without buying still stores the preference when the box is checked; the HasKey
        // check skips writing a key that already exists.
        if (cbNoAgain.isChecked && !PlayerPrefs.HasKey("WishConfirm")) {
            PlayerPrefs.SetInt("WishConfirm", 0);
        }
        SetGameObjectActive(WishConfirmPanel, false, string.Empty);
        _popupClose.popupParent.autoClose = true;
    }

    public void ShowWishConfirmPanel(string price, string type, string itemname, int pid,int blessing) {

        lblInfo.text = string.Format(UserMgr.getInstance.languageReader[LanguageKey.MARRY_SPENG_GET_FLOWER], price,type,itemname,blessing);

        currentBuyProductID = pid;

        SetGameObjectActive(WishConfirmPanel, true, string.Empty);

        // _popupClose is set in Start; fetching it here when it is still null covers a call that
        // comes before Start.
        if (_popupClose == null) {
            _popupClose = GetComponent<PopupClose>();
        }
        _popupClose.popupParent.autoClose = false;
    }

    private void BuyWish() {

        // Unlike CloseWishConfirmPanel, this writes the key whenever the box is checked, without
        // checking whether it exists.
        if (cbNoAgain.isChecked) {
            PlayerPrefs.SetInt("WishConfirm", 0);
        }

        // Buys the product id saved by ShowWishConfirmPanel, then raises the event that closes the
        // wish panel.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUYITEM, currentBuyProductID);
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_CLOSE_WISHPANEL);

        _popupClose.popupParent.autoClose = true;
    }
}
