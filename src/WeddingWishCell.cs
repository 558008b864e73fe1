/*
 * Shows one wish item for the tab currently selected in the wedding data, looking up the cell's
 * item code, and keeps that entry so a click can act on it. On click, it buys straight away and
 * closes the wish panel when the WishConfirm preference exists. Otherwise it raises an event that
 * asks for a confirmation dialog, passing the price, currency name, item name, product id and
 * blessing.
 */
using UnityEngine;

public class WeddingWishCell : ResourceCell
{
    [SerializeField]
    private UILabel m_lblItemName;
    [SerializeField]
    private UILabel m_lblItemPrice;
    [SerializeField]
    private UISprite m_ItemIcon;
    [SerializeField]
    private UILabel m_lblBlessing;
    WeddingData.MarryShopItemInfo mshopinfo;

    public override void RefreshValue() {
        int itemCode = (int)this._ResourceGridReadReceiver.content;
        RefreshWidgetsByName(itemCode);
    }

    protected void RefreshWidgetsByName(int itemCode) {
        WeddingData WD = SingletonBehaviour<GameMainControl>.instance.GetGameData().GetWeddingData();
        int currtab = WD.GetCurrnetSelectTabIndex();
        mshopinfo = WD.GetMarryShopItemInfo(currtab, itemCode);
        m_lblItemName.text = mshopinfo.itemname;
        m_lblItemPrice.text = mshopinfo.price.ToString();
        m_ItemIcon.spriteName = mshopinfo.spname;
        m_lblBlessing.text = mshopinfo.blessing.ToString();
    }

    void OnCellClicked(GameObject go) {
            // Only the key's presence is checked, not its value. WeddingWishView writes it when
            // the don't-ask-again box is checked.
            if (PlayerPrefs.HasKey("WishConfirm")) {
               Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_BUYITEM, mshopinfo.productID);
               Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_CLOSE_WISHPANEL);
            }
            else {
                // The currency name key is built from costType; for example, costType 1 reads
                // LANGUUAGE_KEY_13.
                string type = UserMgr.getInstance.languageReader["LANGUUAGE_KEY_" + (12 + mshopinfo.costType)];
                Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_SHOW_WISHBUYCONFIRM, mshopinfo.price.ToString(), type, mshopinfo.itemname, mshopinfo.productID, mshopinfo.blessing);
            }
    }
}
