/*
 * A shop filter panel that turns checkbox, button and text input interactions into GameEvent
 * broadcasts through the global event singleton and does no filtering itself. OnShopFilterEnable
 * attaches every handler and then announces the view as open with itself as the argument.
 * OnShopFilterDisable detaches the same handlers before announcing the close. Checkbox handlers
 * pass their new bool state, the submit handler passes the typed string, and the season and
 * confirm buttons send no payload.
 */
using UnityEngine;

    public class ShopFilterLockStateView : ShopFilterView {
        [SerializeField]
        private UICheckbox m_CheckboxUnlock;
        [SerializeField]
        private UICheckbox m_CheckboxLock;
        [SerializeField]
        private UICheckbox m_CheckboxPurchased;
        [SerializeField]
        private UICheckbox m_CheckboxNotPurchased;
        [SerializeField]
        private UIEventListener m_ButtonNextSeason;
        [SerializeField]
        private UIEventListener m_ButtonPreSeason;
        [SerializeField]
        private UIInput m_InputKeyword;
        [SerializeField]
        private UIEventListener m_ButtonConfirm;

        /// <summary>
        /// Each += here has a matching -= in OnShopFilterDisable. Keeping the pairs matched stops
        /// handlers from being attached again on every re-enable and then firing more than once per
        /// interaction.
        /// </summary>
        protected override void OnShopFilterEnable()
        {
            m_CheckboxUnlock.onStateChange += OnCheckboxUnlockClick;
            m_CheckboxLock.onStateChange += OnCheckboxLockClick;

            m_CheckboxPurchased.onStateChange += OnCheckboxPurchasedClick;
            m_CheckboxNotPurchased.onStateChange += OnCheckboxUnPurchasedClick;

            m_ButtonNextSeason.onClick += OnBtnNextSeasonClick;
            m_ButtonPreSeason.onClick += OnBtnPreSeasonClick;

            m_InputKeyword.onSubmit += OnInputSubmit;
            m_ButtonConfirm.onClick += OnBtnConfrimClick;
            // Raised after the handlers are attached, with this view as the event argument.
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERLOCKSTATE_VIEW_OPEN, this);
        }

        protected override void OnShopFilterDisable()
        {
            m_CheckboxUnlock.onStateChange -= OnCheckboxUnlockClick;
            m_CheckboxLock.onStateChange -= OnCheckboxLockClick;
            m_CheckboxPurchased.onStateChange -= OnCheckboxPurchasedClick;
            m_CheckboxNotPurchased.onStateChange -= OnCheckboxUnPurchasedClick;

            m_ButtonNextSeason.onClick -= OnBtnNextSeasonClick;
            m_ButtonPreSeason.onClick -= OnBtnPreSeasonClick;

            m_InputKeyword.onSubmit -= OnInputSubmit;
            m_ButtonConfirm.onClick -= OnBtnConfrimClick;
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERLOCKSTATE_VIEW_CLOSE);
        }

        void OnCheckboxUnlockClick(bool check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERUNLOCK_CLICK, check);
        }

        void OnCheckboxLockClick(bool check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERLOCK_CLICK, check);
        }

        /// <summary>
        /// Raises the same purchased and not-purchased events as ShopFilterMultiSelectionView, so
        /// listeners of those events receive input from both panels.
        /// </summary>
        void OnCheckboxPurchasedClick(bool check)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERPURCHASE_CLICK, check);
        }

        void OnCheckboxUnPurchasedClick(bool check)
        {
            
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERNOTPURCHASE_CLICK, check);
        }

        /// <summary>
        /// Season buttons send only the event, with no game object or index.
        /// </summary>
        void OnBtnNextSeasonClick(GameObject obj)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERNEXTSEASON_CLICK);
        }

        void OnBtnPreSeasonClick(GameObject obj)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERPRESEASON_CLICK);
        }

        void OnInputSubmit(string inputString)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPFILTERINPUT_SUBMIT, inputString);
        }

        /// <summary>
        /// Raises the same FILTER_CONFIRM event as the multi-selection view's confirm button.
        /// </summary>
        void OnBtnConfrimClick(GameObject obj)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FILTER_CONFIRM);
        }
    } 
