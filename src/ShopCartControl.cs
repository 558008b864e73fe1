/*
 * Runs the shopping-cart screen. It reacts to clicks and server replies, changes the cart held in
 * DataShortcut.M_ShopData, and writes the derived numbers back through the view's write-only
 * properties. After any change to selection, product choice or cart contents it recomputes in a
 * fixed order. SetTicketMax caps each ticket kind, SetTicketUse resets use to those caps, and
 * SetCost derives the diamond reductions and the net cost. buyType decides what Confirm does: send
 * a batch-buy request at once, or open the friend list, whose confirmation sends a gift or bill
 * request. The add/reduce ticket handlers change the shared ticket fields one step at a time
 * without rerunning SetCost.
 */
using UnityEngine;

public class ShopCartControl : BaseViewControl<ShopCartView>
{
    /// <summary>
    /// Caps on tickets that can be applied. Each is the smaller of what the selected cart items
    /// allow and how many the bag holds. Both are forced to 0 in Send and AgencyPay modes.
    /// </summary>
    private int ticketTenMax;
    private int ticketHundredMax;
    /// <summary>
    /// Tickets currently applied. The add and reduce handlers keep each one within 0 and its max.
    /// </summary>
    private int ticketTenUse;
    private int ticketHundredUse;

    /// <summary>
    /// Cost totals from GetCartTotalCost and the reductions derived from them. Each ten-ticket
    /// removes 10 diamonds and each hundred-ticket removes 1000.
    /// </summary>
    private int goldUseTotal;
    private int diamondUseTotal;
    private int diamondReduceTen;
    private int diamondReduceHundred;
    private int diamondUseActually;

    /// <summary>
    /// Set to Buy in Init and changed only by the three mode checkboxes. CartConfirm and
    /// OnFriendListConfirm read it.
    /// </summary>
    private BuyType buyType;
    #region override methods
    protected override void OnInit()
    {
    }

    protected override void AddEvent()
    {
        AddOpenViewEvent(GameEvent.SHOP_CARTVIEW_OPEN);
        AddCloseViewEvent(GameEvent.SHOP_CARTVIEW_CLOSE);

        AddSingleViewEvent(GameEvent.SHOP_ITEMSELECT_CLICK, SelectItem);
        AddSingleViewEvent(GameEvent.SHOP_PRODUCTSELECT_CLICK, SelectProduct);
        AddSingleViewEvent(GameEvent.SHOP_CANCELITEM_CLICK, DeleteItem);
        AddSingleViewEvent(GameEvent.SHOP_CARTTICKETTENADD_CLICK, AddTicketTenUse);
        AddSingleViewEvent(GameEvent.SHOP_CARTTICKETTENREDUCE_CLICK, ReduceTicketTenUse);
        AddSingleViewEvent(GameEvent.SHOP_CARTTICKETHUNDREDADD_CLICK, AddTicketHundredUse);
        AddSingleViewEvent(GameEvent.SHOP_CARTTICKETHUNDREDREDUCE_CLICK, ReduceTicketHundredUse);
        AddSingleViewEvent(GameEvent.SHOP_CARTCKBBUY_CLICK, OnCheckBoxBuy);
        AddSingleViewEvent(GameEvent.SHOP_CARTCKBGIFT_CLICK, OnCheckBoxSend);
        AddSingleViewEvent(GameEvent.SHOP_CARTCKBAGENCYPAY_CLICK, OnCheckBoxAgencyPay);
        AddSingleViewEvent(GameEvent.SHOP_CART_CONFIRM_CLICK, CartConfirm);
        AddSingleViewEvent(GameEvent.SHOP_FRIENDLISTCONFIRM_CLICK, OnFriendListConfirm);
        AddSingleViewEvent(GameEvent.SHOP_FRIENDLISTCLOSE_CLICK, CloseFriendList);
        AddSingleViewEvent(GameEvent.SHOP_SHBATCHBUY_ACK, OnBatchBuyAck);
        AddSingleViewEvent(GameEvent.SHOP_SHBILL_ACK, OnBillAck);
        AddSingleViewEvent(GameEvent.SHOP_SHSENDITEM_ACK, OnSendItemAck);
    }

    protected override void OnInitView(params object[] objs)
    {
        // A direct cast, so an argument of another type throws, while null falls through to the
        // check below.
        kg = (ShopCartView)objs[0];

        if(kg != null)
        {
            // SelectAll is registered by hand rather than in AddEvent, so SetCkbSelectAllState can
            // detach and reattach it. Reset removes it.
            EventControl.AddEventHandler(GameEvent.SHOP_BTNSELECTALL_CLICK, SelectAll);

            Init();
        }
    }

    public override void Reset()
    {
        EventControl.RemoveEventHandler(GameEvent.SHOP_BTNSELECTALL_CLICK, SelectAll);
    }
    #endregion

    private void Init()
    {
        SetTicketMax();
        // The deduction panel is shown only when at least one ticket kind can be applied.
        kg.SetDeductionState(ticketTenMax!=0 || ticketHundredMax!=0);
        // Starts with every usable ticket applied. SetCost must come after these two assignments
        // so the reductions use them.
        ticketTenUse = ticketTenMax;
        ticketHundredUse = ticketHundredMax;
        SetCost();

        kg.ticketTenUse = ticketTenUse;
        kg.ticketHundredUse = ticketHundredUse;
        // The button sprites compare use with max, so they are refreshed only after both are set.
        RefreshDeductionHundredButtonState();
        RefreshDeductionTenButtonState();
        kg.goldCount = DataShortcut.GetMyDatail().M_GoldCash;
        kg.diamondCount = DataShortcut.GetMyDatail().M_DiamondCash;
        kg.ticketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
        kg.ticketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();

        buyType = BuyType.Buy;

        kg.SetListDataCollection(DataShortcut.M_ShopData.M_CartListData);
        SetCkbSelectAllState();

        // This only changes what is shown. The ticket use counts set above stay as they are.
        if (DataShortcut.M_ShopData.M_ShopType == ShopType.Marry)
        {
            kg.SetNoDeduction();
        }

        // True hides the gift and agency-pay checkboxes, leaving only Buy. That happens in the Vip
        // shop or when ShieldState is 1.
        kg.SetVIPState(DataShortcut.M_ShopData.M_ShopType == ShopType.Vip || UserMgr.getInstance.ShieldState == 1);
    }

    protected override void OnUpdate()
    {
    }

    /// <summary>
    /// Example: the selected items allow 5 ten-tickets but the bag holds 3, so ticketTenMax becomes
    /// 3. Both fields are zeroed first so the ref arguments start from 0.
    /// </summary>
    private void SetTicketMax()
    {
        ticketTenMax = 0;
        ticketHundredMax = 0;

        DataShortcut.M_ShopData.GetCartTotalDeduction(ref ticketTenMax, ref ticketHundredMax);

        int ticketTen = DataShortcut.M_BagData.GetSmallDeductionCount();
        if (ticketTenMax > ticketTen)
        {
            ticketTenMax = ticketTen;
        }

        int ticketHundred = DataShortcut.M_BagData.GetBigDeductionCount();
        if (ticketHundredMax > ticketHundred)
        {
            ticketHundredMax = ticketHundred;
        }
    }

    /// <summary>
    /// Drops any manual adjustment and sets use back to the caps. It does not recompute cost, so
    /// every caller runs SetCost afterwards.
    /// </summary>
    private void SetTicketUse()
    {
        ticketTenUse = ticketTenMax;
        kg.ticketTenUse = ticketTenUse;
        RefreshDeductionTenButtonState();

        ticketHundredUse = ticketHundredMax;
        kg.ticketHundredUse = ticketHundredUse;
        RefreshDeductionHundredButtonState();
    }

    /// <summary>
    /// Example: diamondUseTotal 2500 with 3 ten-tickets and 2 hundred-tickets gives reductions of
    /// 30 and 2000, so the net is 470. Nothing clamps the net, so reductions larger than the total
    /// give a negative number.
    /// </summary>
    private void SetCost()
    {
        goldUseTotal = 0;
        diamondUseTotal = 0;
        diamondReduceTen = 0;
        diamondReduceHundred = 0;
        diamondUseActually = 0;

        DataShortcut.M_ShopData.GetCartTotalCost(ref goldUseTotal, ref diamondUseTotal);

        diamondReduceTen = ticketTenUse * 10;
        diamondReduceHundred = ticketHundredUse * 1000;

        diamondUseActually = diamondUseTotal - diamondReduceTen - diamondReduceHundred;

        kg.goldUseTotal = goldUseTotal;
        kg.diamondTotal = diamondUseTotal;
        kg.diamondReduceTen = diamondReduceTen;
        kg.diamondReduceHundred = diamondReduceHundred;
        kg.diamondUseActually = diamondUseActually;
    }

    private void SetCkbSelectAllState()
    {
        // The handler is detached around SetState in case setting the checkbox raises
        // onStateChange. That would re-enter SelectAll and overwrite each item's selection.
        EventControl.RemoveEventHandler(GameEvent.SHOP_BTNSELECTALL_CLICK, SelectAll);
        // The first check keeps the box unticked whenever nothing is selected, whatever the second
        // check returns.
        kg.SetCkbAllState(!DataShortcut.M_ShopData.IsNothingInCartSelected() && DataShortcut.M_ShopData.IsAllThingInCartSelected());
        EventControl.AddEventHandler(GameEvent.SHOP_BTNSELECTALL_CLICK, SelectAll);
    }

    private void SelectAll(params object[] objs)
    {
        // objs[0] is the new checkbox state, sent by the view.
        bool isSelect = (bool)objs[0];

        if(isSelect)
        {
            DataShortcut.M_ShopData.SelectAllProductsInCart();
        }
        else
        {
            DataShortcut.M_ShopData.UnSelectAllProductInCart();
        }

        DataShortcut.M_ShopData.CartDataChanged();

        // The selection changed, so the caps, use and cost are rebuilt in the same order as
        // everywhere else.
        SetTicketMax();
        SetTicketUse();
        SetCost();
    }

    private void SelectItem(params object[] objs)
    {
        // The index is checked only against the cart count before the item's selection is toggled.
        int index = (int)objs[0];

        if(index < DataShortcut.M_ShopData.GetCartItemCount())
        {
            ShopItemInfo item = DataShortcut.M_ShopData.GetCartValueAt(index);
            item.isSelected = !item.isSelected;
            DataShortcut.M_ShopData.CartDataChanged();

            SetTicketMax();
            SetTicketUse();
            SetCost();

            // Toggling one item can complete or break a full selection, so the select-all box is
            // synced again.
            SetCkbSelectAllState();
        }
    }

    private void SelectProduct(params object[] objs)
    {
        // The item index and the product index. The view sends product indexes 0 to 3 from its
        // ProductSelect messages.
        int itemIndex = (int)objs[0];
        int productIndex = (int)objs[1];

        DataShortcut.M_ShopData.GetCartValueAt(itemIndex).selectProductIndex = productIndex;
        DataShortcut.M_ShopData.CartDataChanged();

        SetTicketMax();
        SetTicketUse();
        SetCost();
    }

    private void DeleteItem(params object[] objs)
    {
        int index = (int)objs[0];

        // Removing an item changes both the deduction allowance and the cost, hence the full
        // recompute.
        DataShortcut.M_ShopData.RemoveProductAt(index);
        DataShortcut.M_ShopData.CartDataChanged();

        SetTicketMax();
        SetTicketUse();
        SetCost();
    }

    /// <summary>
    /// Steps one ticket at a time and updates the labels straight from the stored diamondUseTotal
    /// instead of calling SetCost. Example: with a total of 2500 and 2 hundred-tickets, ten-tickets
    /// going from 2 to 3 show a net of 2500 - 30 - 2000 = 470.
    /// </summary>
    private void AddTicketTenUse(params object[] objs)
    {
        if(ticketTenUse < ticketTenMax)
        {
            ticketTenUse++;
            kg.ticketTenUse = ticketTenUse;
            kg.diamondReduceTen = ticketTenUse * 10;
            kg.diamondUseActually = diamondUseTotal - ticketTenUse * 10 - ticketHundredUse * 1000;
            RefreshDeductionTenButtonState();
        }
    }

    private void ReduceTicketTenUse(params object[] objs)
    {
        // Stops at 0, so the count never goes negative.
        if(ticketTenUse > 0)
        {
            ticketTenUse--;
            kg.ticketTenUse = ticketTenUse;
            kg.diamondReduceTen = ticketTenUse * 10;
            kg.diamondUseActually = diamondUseTotal - ticketTenUse * 10 - ticketHundredUse * 1000;
            RefreshDeductionTenButtonState();
        }
    }

    private void AddTicketHundredUse(params object[] objs)
    {
        // Same step logic as the ten-ticket case, but each ticket is worth 1000 diamonds.
        if(ticketHundredUse < ticketHundredMax)
        {
            ticketHundredUse++;
            kg.ticketHundredUse = ticketHundredUse;
            kg.diamondReduceHundred = ticketHundredUse * 1000;
            kg.diamondUseActually = diamondUseTotal - ticketTenUse * 10 - ticketHundredUse * 1000;
            RefreshDeductionHundredButtonState();
        }
    }

    private void ReduceTicketHundredUse(params object[] objs)
    {
        if(ticketHundredUse > 0)
        {
            ticketHundredUse--;
            kg.ticketHundredUse = ticketHundredUse;
            kg.diamondReduceHundred = ticketHundredUse * 1000;
            kg.diamondUseActually = diamondUseTotal - ticketTenUse * 10 - ticketHundredUse * 1000;
            RefreshDeductionHundredButtonState();
        }
    }

    private void OnCheckBoxBuy(params object[] objs)
    {
        // Only a checked state acts. The false states from checkboxes being unticked are ignored.
        bool isChecked = (bool)objs[0];

        if(isChecked)
        {
            // The caps are re-derived from the cart and the bag because Send and AgencyPay set
            // them to 0.
            SetTicketMax();
            ticketTenUse = ticketTenMax;
            ticketHundredUse = ticketHundredMax;
            SetTicketUse();
            SetCost();

            buyType = BuyType.Buy;
        }
    }

    private void OnCheckBoxSend(params object[] objs)
    {
        bool isChecked = (bool)objs[0];

        if(isChecked)
        {
            // Zeroing the caps makes SetTicketUse drop use to 0, so SetCost shows the full diamond
            // cost with no tickets.
            ticketTenMax = 0;
            ticketHundredMax = 0;
            SetTicketUse();
            SetCost();

            buyType = BuyType.Send;
        }
    }

    private void OnCheckBoxAgencyPay(params object[] objs)
    {
        bool isChecked = (bool)objs[0];

        if(isChecked)
        {
            // Same as Send: no tickets apply when paying on someone's behalf.
            ticketTenMax = 0;
            ticketHundredMax = 0;
            SetTicketUse();
            SetCost();
            buyType = BuyType.AgencyPay;
        }
    }

    private void CartConfirm(params object[] objs)
    {
        // With nothing selected, only a message is shown and no request is sent.
        if (DataShortcut.M_ShopData.IsNothingInCartSelected())
        {
            kg.PopupMessage(UserMgr.getInstance.languageReader["PANEL_PURCHASE_NOITEM"]);
        }
        else
        {
            switch(buyType)
            {
                case BuyType.Buy:
                    // Buy sends the selected product IDs with the current ticket counts in one
                    // request.
                    ShopMessage.SHBatchBuyReq(DataShortcut.M_ShopData.GetCartSelectedProductIDList(), ticketTenUse, ticketHundredUse);
                    break;
                case BuyType.Send:
                    kg.ShowPanelFriendList();
                    break;
                default:
                    // Send and AgencyPay both open the friend list. Their request goes out in
                    // OnFriendListConfirm once a friend is chosen.
                    kg.ShowPanelFriendList();
                    break;
            }
        }

    }

    private void OnFriendListConfirm(params object[] objs)
    {
        // objs[0] is the chosen friend's nickname.
        string nickname = (string)objs[0];

        if(DataShortcut.M_ShopData.M_ShopType == ShopType.Marry)
        {
            // In the Marry shop only the player's couple may be chosen. Any other nickname shows a
            // notice and sends nothing.
            if(DataShortcut.GetMyDatail().coupleName.Equals(nickname) == false)
            {
                if(buyType == BuyType.AgencyPay)
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDING_VIVE"], "Notice");
                }
                else if(buyType == BuyType.Send)
                {
                    PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["WEDDING_PAY"], "Notice");
                }
                return;
            }
        }

        // In Buy mode neither branch runs, so nothing is sent.
        if(buyType == BuyType.AgencyPay)
        {
            ShopMessage.SHBillReq(nickname, DataShortcut.M_ShopData.GetCartSelectedProductIDList());
        }
        else if(buyType == BuyType.Send)
        {
            ShopMessage.SHSendItemReq(nickname, DataShortcut.M_ShopData.GetCartSelectedProductIDList());
        }
    }

    private void CloseFriendList(params object[] objs)
    {
        kg.HidePanelFriendList();
    }

    private void OnBatchBuyAck(params object[] objs)
    {
        // A ret of 0 means success. Other values are not handled here.
        int ret = (int)objs[0];

        if(ret == 0)
        {
            ResetMoneyLabel();

            DataShortcut.M_ShopData.CartDataChanged();

            // The cart view closes itself once the cart has become empty.
            if(DataShortcut.M_ShopData.GetCartItemCount() == 0)
            {
                kg.CloseCart();
            }
        }
    }

    private void OnBillAck(params object[] objs)
    {
        int ret = (int)objs[0];
        if(ret == 0)
        {
            // Only marks the cart changed. Wallet and ticket labels are not refreshed here.
            DataShortcut.M_ShopData.CartDataChanged();
        }
    }

    private void OnSendItemAck(params object[] objs)
    {
        int ret = (int)objs[0];
        // Runs on every reply, before ret is checked.
        MessageErrorHandler.Init();
        if(ret == 0)
        {
            ResetMoneyLabel();
            DataShortcut.M_ShopData.CartDataChanged();
        }
    }

    /// <summary>
    /// Re-reads the wallet and bag ticket counts after a purchase or gift changed them.
    /// </summary>
    private void ResetMoneyLabel()
    {
        kg.goldCount = DataShortcut.GetMyDatail().M_GoldCash;
        kg.diamondCount = DataShortcut.GetMyDatail().M_DiamondCash;
        kg.ticketTenCount = DataShortcut.M_BagData.GetSmallDeductionCount();
        kg.ticketHundredCount = DataShortcut.M_BagData.GetBigDeductionCount();
    }

    private void RefreshDeductionTenButtonState()
    {
        // Add looks active while use is below max, and Reduce while use is above 0. With a max of
        // 0 both look inactive. Only sprites change here; the handlers enforce the limits
        // themselves.
        kg.SetDeductionTenAddState(!(ticketTenUse == ticketTenMax));
        kg.SetDeductionTenReduceState(!(ticketTenUse == 0));
    }

    private void RefreshDeductionHundredButtonState()
    {
        kg.SetDeductionHundredAddState(!(ticketHundredUse == ticketHundredMax));
        kg.SetDeductionHundredReduceState(!(ticketHundredUse == 0));
    }
}
