/*
 * Binds ShopFilterSingleSelectionView's open and close events, and on each shop gender change
 * calls ResetView on kg; its other overrides are empty.
 */
using UnityEngine;

    public class ShopFilterSingleSelectionControl : BaseViewControl<ShopFilterSingleSelectionView> {
        protected override void AddEvent()
        {
            AddOpenViewEvent(GameEvent.SHOPFILTERSINGLESELECTION_VIEW_OPEN);
            AddCloseViewEvent(GameEvent.SHOPFILTERSINGLESELECTION_VIEW_CLOSE);

            AddSingleViewEvent(GameEvent.SHOP_CHANGEGENDER_CLICK, OnGenderChange);
        }

        public override void Reset()
        {
            
        }

        protected override void OnInit()
        {
            
        }

        protected override void OnInitView(params object[] objs)
        {
            
        }

        protected override void OnUpdate()
        {
            
        }
        private void OnGenderChange(params object[] objs)
        {
            // The event arguments are ignored.
            kg.ResetView();
        }
    } 
