/*
 * Binds ShopFilterMultiSelectionView's open and close events, and on each shop gender change calls
 * ResetView on kg; its other overrides are empty.
 */
using UnityEngine;

    public class ShopFilterMultiSelectionControl : BaseViewControl<ShopFilterMultiSelectionView> {
        protected override void AddEvent()
        {
            AddOpenViewEvent(GameEvent.SHOPFILTERMULTISELECTION_VIEW_OPEN);
            AddCloseViewEvent(GameEvent.SHOPFILTERMULTISELECTION_VIEW_CLOSE);

            AddSingleViewEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, OnShopGenderChange);
        }

        protected override void OnUpdate()
        {
            
        }

        protected override void OnInit()
        {
            
        }

        protected override void OnInitView(params object[] objs)
        {
            
        }

        public override void Reset()
        {
            
        }

        /// <summary>
        /// The event arguments are ignored.
        /// </summary>
        void OnShopGenderChange(params object[] objs)
        {
            kg.ResetView();
        }
    } 
