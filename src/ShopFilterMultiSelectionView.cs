/*
 * A search and filter panel whose checkboxes, keyword input and buttons each raise a GameEvent
 * through the global event singleton, leaving the filtering to listeners. OnEnable attaches the
 * handlers and announces the view as open with itself as the argument. OnDisable announces the
 * close first and then detaches. The search panel opens as a popup registered with PopupMask, and
 * a coroutine hides it when the mask reports a selection. Update shows the keyword clear button
 * only while the input has text, and ResetView unchecks everything, clears the keyword and
 * refreshes the filter sprite.
 */
using UnityEngine;
using System.Collections;

    public class ShopFilterMultiSelectionView : BaseView {

        [SerializeField]
        private UIEventListener checkBoxSearch;//搜索
        [SerializeField]
        private GameObject panelSearch;//搜索设置面板
        [SerializeField]
        private UICheckbox checkBoxNew;//最近上架
        [SerializeField]
        private UICheckbox checkBoxHot;//热门销售
        [SerializeField]
        private UICheckbox checkBoxPriceCheap;//价格最低
        [SerializeField]
        private UICheckbox checkBoxExpensive;//价格最高
        [SerializeField]
        private UICheckbox checkBoxMember1;//普通会员
        [SerializeField]
        private UICheckbox checkBoxMember2;//中级会员
        [SerializeField]
        private UICheckbox checkBoxMember3;//高级会员
        [SerializeField]
        private UICheckbox checkBoxQuality1;//白
        [SerializeField]
        private UICheckbox checkBoxQuality2;//紫
        [SerializeField]
        private UICheckbox checkBoxQuality3;//橙
        [SerializeField]
        private UICheckbox checkBoxQuality4;//蓝
        [SerializeField]
        private UICheckbox checkBoxQuality5;//金
        [SerializeField]
        private UICheckbox checkBoxQuality6;//红

        //购买状态
        [SerializeField]
        private UICheckbox m_CheckboxPurchased;     //已购买
        [SerializeField]
        private UICheckbox m_CheckboxNotPurchased;  //未购买
        [SerializeField]
        private UIEventListener btnSearchConfirm;//确定按钮
        [SerializeField]
        private UIInput inputSearch;

        /// <summary>
        /// 用于清除关键词搜索
        /// </summary>
        [SerializeField]
        private UIEventListener m_BtnClearKeyWord;
        [SerializeField]
        private UISprite m_SpriteFilter;
        /// <summary>
        /// These subscriptions mirror the removals in OnDisable. A handler added here without a
        /// removal there would be attached again and fire repeatedly after each re-enable.
        /// </summary>
        private void OnEnable()
        {
            checkBoxSearch.onClick += OnCheckBoxSearchClick;
            checkBoxNew.onStateChange += OnCheckBoxNew;
            checkBoxHot.onStateChange += OnCheckBoxHot;
            checkBoxPriceCheap.onStateChange += OnCheckBoxCheap;
            checkBoxExpensive.onStateChange += OnCheckBoxExpensive;

            checkBoxMember1.onStateChange += OnCheckBoxMember1;
            checkBoxMember2.onStateChange += OnCheckBoxMember2;
            checkBoxMember3.onStateChange += OnCheckBoxMember3;

            checkBoxQuality1.onStateChange += OnCheckBoxQuality1;
            checkBoxQuality2.onStateChange += OnCheckBoxQuality2;
            checkBoxQuality3.onStateChange += OnCheckBoxQuality3;
            checkBoxQuality4.onStateChange += OnCheckBoxQuality4;
            checkBoxQuality5.onStateChange += OnCheckBoxQuality5;
            checkBoxQuality6.onStateChange += OnCheckBoxQuality6;

            m_CheckboxPurchased.onStateChange += OnCheckboxPurchased;
            m_CheckboxNotPurchased.onStateChange += OnCheckboxNotPurchased;
            btnSearchConfirm.onClick += OnBtnSearchConfirmClick;
            inputSearch.onSubmit += OnInputSearchSubmit;

            m_BtnClearKeyWord.onClick += OnBtnClearKeyWord;

            // Raised after subscribing, passing this view as the event argument.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERMULTISELECTION_VIEW_OPEN, this);
        }

        private void OnDisable()
        {
            // Raised before the handlers are detached, which is the reverse of the order used by
            // ShopFilterLockStateView.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERMULTISELECTION_VIEW_CLOSE);

            checkBoxSearch.onClick -= OnCheckBoxSearchClick;
            checkBoxNew.onStateChange -= OnCheckBoxNew;
            checkBoxHot.onStateChange -= OnCheckBoxHot;
            checkBoxPriceCheap.onStateChange -= OnCheckBoxCheap;
            checkBoxExpensive.onStateChange -= OnCheckBoxExpensive;
            checkBoxMember1.onStateChange -= OnCheckBoxMember1;
            checkBoxMember2.onStateChange -= OnCheckBoxMember2;
            checkBoxMember3.onStateChange -= OnCheckBoxMember3;
            checkBoxQuality1.onStateChange -= OnCheckBoxQuality1;
            checkBoxQuality2.onStateChange -= OnCheckBoxQuality2;
            checkBoxQuality3.onStateChange -= OnCheckBoxQuality3;
            checkBoxQuality4.onStateChange -= OnCheckBoxQuality4;
            checkBoxQuality5.onStateChange -= OnCheckBoxQuality5;
            checkBoxQuality6.onStateChange -= OnCheckBoxQuality6;
            m_CheckboxNotPurchased.onStateChange -= OnCheckboxNotPurchased;
            m_CheckboxPurchased.onStateChange -= OnCheckboxPurchased;
            btnSearchConfirm.onClick -= OnBtnSearchConfirmClick;
            inputSearch.onSubmit -= OnInputSearchSubmit;
            m_BtnClearKeyWord.onClick -= OnBtnClearKeyWord; ;
        }

        /// <summary>
        /// Runs every frame but calls SetActive only when the clear button's state differs from
        /// whether the input holds text. The button appears on the first typed character and hides
        /// once the text is empty.
        /// </summary>
        private void Update()
        {
            //显示清除按钮的处理,判断输入框中是否有输入
            if (string.IsNullOrEmpty(inputSearch.text) && m_BtnClearKeyWord.gameObject.activeSelf)
            {
                m_BtnClearKeyWord.gameObject.SetActive(false);
            }
            else if (!string.IsNullOrEmpty(inputSearch.text) && !m_BtnClearKeyWord.gameObject.activeSelf)
            {
                m_BtnClearKeyWord.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Unchecks the fifteen filter checkboxes. It then clears the keyword, which also raises
        /// SHOP_SEARCH_CLEAR, and finally sets the filter sprite from the checkbox states read back
        /// after the reset.
        /// </summary>
        public void ResetView()
        {
            checkBoxNew.SetState(false);                    //最近上架
            checkBoxHot.SetState(false);                    //热门销售
            checkBoxPriceCheap.SetState(false);             //价格最低
            checkBoxExpensive.SetState(false);              //价格最高
            checkBoxMember1.SetState(false);                //普通
            checkBoxMember2.SetState(false);                //中级会员
            checkBoxMember3.SetState(false);                //高级会员
            checkBoxQuality1.SetState(false);               //物品品质1
            checkBoxQuality2.SetState(false);               //物品品质2
            checkBoxQuality3.SetState(false);               //物品品质3
            checkBoxQuality4.SetState(false);               //物品品质4
            checkBoxQuality5.SetState(false);               //物品品质5
            checkBoxQuality6.SetState(false);               //物品品质6
            m_CheckboxPurchased.SetState(false);            //已购买
            m_CheckboxNotPurchased.SetState(false);         //未购买
            OnBtnClearKeyWord();                            //清除关键词过滤
            //过滤器图片的变化
            SetSpriteFilterState(CheckBoxFilterState());
        }

        /// <summary>
        /// Acts only when the panel is hidden, so repeated clicks neither register the panel with
        /// PopupMask twice nor start a second polling coroutine.
        /// </summary>
        private void ShowPanelSearch()
        {
            if (!panelSearch.gameObject.activeSelf)
            {
                panelSearch.gameObject.SetActive(true);
                PopupMask.instance.Add(panelSearch.transform, string.Empty);
                StartCoroutine(CheckMaskClose());
                PopupMask.autoCheckUp = false;
            }
        }

        /// <summary>
        /// The activeSelf guard matters because both the confirm button and CheckMaskClose call
        /// this method. Whichever comes second finds the panel inactive and does not remove it from
        /// PopupMask again.
        /// </summary>
        private void HidePanelSearch()
        {
            if (panelSearch.gameObject.activeSelf)
            {
                panelSearch.gameObject.SetActive(false);
                PopupMask.instance.Remove(panelSearch.transform);
                PopupMask.autoCheckUp = false;
            }
        }

        private void OnCheckBoxSearchClick(GameObject obj)
        {
            ShowPanelSearch();
        }


        private void OnCheckBoxNew(bool isChecked)
        {
            //1，2；1代表最近物品
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTRECOMMOND_CLICK, 1, isChecked);
        }

        /// <summary>
        /// Shares SHOP_PRODUCTRECOMMOND_CLICK with the new-items checkbox and is told apart by the
        /// argument 2 instead of 1.
        /// </summary>
        private void OnCheckBoxHot(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTRECOMMOND_CLICK, 2, isChecked);
        }

        private void OnCheckBoxCheap(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRICECHEAP_CLICK, isChecked);
        }

        private void OnCheckBoxExpensive(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRICEEXPENSIVE_CLICK, isChecked);
        }

        /// <summary>
        /// Member checkboxes 1 to 3 send the same numbers as their event argument.
        /// </summary>
        private void OnCheckBoxMember1(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 1, isChecked);
        }

        private void OnCheckBoxMember2(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 2, isChecked);
        }

        private void OnCheckBoxMember3(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTMEMBER_CLICK, 3, isChecked);
        }

        /// <summary>
        /// Quality arguments are zero-based, unlike the member ones. checkBoxQuality1 sends 0,
        /// checkBoxQuality4 sends 3 and checkBoxQuality6 sends 5.
        /// </summary>
        private void OnCheckBoxQuality1(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, 0, isChecked);
        }

        private void OnCheckBoxQuality2(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, 1, isChecked);
        }

        private void OnCheckBoxQuality3(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, 2, isChecked);
        }

        private void OnCheckBoxQuality4(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, 3, isChecked);
        }

        private void OnCheckBoxQuality5(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, 4, isChecked);
        }

        private void OnCheckBoxQuality6(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_PRODUCTQUALITY_CLICK, 5, isChecked);
        }

        private void OnCheckboxPurchased(bool isChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERPURCHASE_CLICK, isChecked);
        }

        private void OnCheckboxNotPurchased(bool isCheck)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERNOTPURCHASE_CLICK, isCheck);
        }

        /// <summary>
        /// Hides the panel and refreshes the sprite before raising FILTER_CONFIRM. The typed
        /// keyword is not sent here; only OnInputSearchSubmit sends it.
        /// </summary>
        private void OnBtnSearchConfirmClick(GameObject obj)
        {
            HidePanelSearch();

            //过滤器图片的变化
            SetSpriteFilterState(CheckBoxFilterState());
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
        }

        /// <summary>
        /// Raises SHOP_SEARCH_SUBMIT, a different event from the SHOPFILTERINPUT_SUBMIT used by
        /// ShopFilterLockStateView.
        /// </summary>
        private void OnInputSearchSubmit(string keyWord)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SEARCH_SUBMIT, keyWord);
        }

        /// <summary>
        /// 清除关键词搜索
        /// </summary>
        /// <param name="obj"></param>
        private void OnBtnClearKeyWord( GameObject obj = null )
        {
            // The null default lets ResetView call this without a sender, and the same method also
            // serves the clear button's onClick.
            inputSearch.text = string.Empty;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOP_SEARCH_CLEAR);
        }
        /// <summary>
        /// 用来检测PopupMask的是否点击并关闭
        /// </summary>
        /// <returns></returns>
        IEnumerator CheckMaskClose()
        {
            // Yielding a plain value waits one frame, so this polls once per frame until
            // PopupMask.selected turns true. If the confirm button already hid the panel, the loop
            // keeps polling and the final hide does nothing.
            while (!PopupMask.selected)
                yield return 1;

            HidePanelSearch();
        }

        /// <summary>
        /// Chooses between two sprite names for the filter icon according to check.
        /// </summary>
        private void SetSpriteFilterState(bool check) 
        {
            m_SpriteFilter.spriteName = check ? "Btn_Shaixuan_1" : "Btn_Shaixuan";
        }

        private bool CheckBoxFilterState() 
        {
            // True when any of the fifteen filter checkboxes is checked. Keyword text does not
            // count, so a keyword-only search leaves the sprite in its unchecked form.
            return checkBoxNew.isChecked || checkBoxHot.isChecked || checkBoxPriceCheap.isChecked || checkBoxExpensive.isChecked
                || checkBoxMember1.isChecked || checkBoxMember2.isChecked || checkBoxMember3.isChecked || checkBoxQuality1.isChecked || checkBoxQuality2.isChecked
                || checkBoxQuality3.isChecked || checkBoxQuality4.isChecked || checkBoxQuality5.isChecked || checkBoxQuality6.isChecked
                || m_CheckboxPurchased.isChecked || m_CheckboxNotPurchased.isChecked;
        }
    } 
