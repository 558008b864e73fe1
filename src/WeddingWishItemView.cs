/*
 * Renders one wish-shop entry for the tab selected in the wedding data: name, price, blessing,
 * name sprite, currency icon and discount badge. Clicking buy raises WEDDING_ON_WISHITEM_CLICKED
 * with the cell's item code and leaves the purchase to whoever handles that event. Unlike
 * WeddingWishCell, the entry is only stored here and not used again after the refresh.
 */
using UnityEngine;

public class WeddingWishItemView : ResourceCell {
    [SerializeField]
    private UILabel m_lblItemName;
    [SerializeField]
    private UILabel m_lblItemPrice;
    [SerializeField]
    private UISprite m_spItemName;
    [SerializeField]
    private UILabel m_lblItemBlessing;
    [SerializeField]
    private GameObject m_Gold;
    [SerializeField]
    private GameObject m_Diamond;
    [SerializeField]
    private GameObject m_ObjDiscount;
    [SerializeField]
    private UILabel m_LabelDiscount;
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
        m_lblItemBlessing.text = mshopinfo.blessing.ToString();

        m_spItemName.spriteName = mshopinfo.spname;
        // Sizes the widget to the chosen sprite's own pixel size, since the name sprites can
        // differ.
        m_spItemName.MakePixelPerfect();

        // costType 0 shows the gold object; any other value shows the diamond object.
        if (mshopinfo.costType == 0){
            m_Diamond.SetActive(false);
            m_Gold.SetActive(true);
        } else {
            m_Gold.SetActive(false);
            m_Diamond.SetActive(true);
        }

        if(mshopinfo.discount == 100){
            m_ObjDiscount.SetActive(false);
        } else {
            m_ObjDiscount.SetActive(true);
            // discount is a percentage shown in tenths with the "g" format: 80 gives "8" and 75
            // gives "7.5". A value of 100 hides the badge.
            m_LabelDiscount.text = (mshopinfo.discount / 10f).ToString("g");
        }
    }

    void BuyClick(GameObject go) {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.WEDDING_ON_WISHITEM_CLICKED, (int)_ResourceGridReadReceiver.content);
    }
}
