/*
 * Grid cell for one change-model item. It reads the item code from its content, then shows the
 * name, icon, price with a currency sprite, discount and new or hot badge, all taken from the
 * item's default change-model shop entry.
 */
using UnityEngine;

public class TransfigurationListCell : ResourceCell
{
    [SerializeField]
    private UILabel m_LabelItemName;
    [SerializeField]
    private ResourceLoad m_ItemIcon;
    [SerializeField]
    private UISprite m_SpriteDiamond;
    [SerializeField]
    private UISprite m_SpriteGold;
    [SerializeField]
    private UILabel m_LabelCost;
    [SerializeField]
    private GameObject m_ObjDiscount;
    [SerializeField]
    private UILabel m_LabelDiscount;
    [SerializeField]
    private UISprite m_SpriteNew;

    public override void RefreshValue()
    {
        base.RefreshValue();
        // The content must be a boxed int; any other type makes the cast throw.
        int itemCode = (int)_ResourceGridReadReceiver.content;
        SetCell(itemCode);
    }

    private void SetCell(int itemCode)
    {
        var itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        var shopInfo = Singleton<ShopInformationManager>.instance[itemInfo.GetDefaultProductId(ShopType.ChangeModel)];
        m_LabelItemName.text = itemInfo.itemName;

        m_ItemIcon.resourceName = itemCode.ToString();
        // costType 0 shows the gold sprite; any other value shows the diamond sprite.
        m_SpriteGold.gameObject.SetActive(shopInfo.costType == 0);
        m_SpriteDiamond.gameObject.SetActive(shopInfo.costType != 0);
        m_LabelCost.text = shopInfo.cost.ToString();

        // 100 means no discount. Other values are shown divided by ten: 85 displays "8.5" and 80
        // displays "8".
        if (shopInfo.discount == 100)
        {
            m_ObjDiscount.SetActive(false);
        }
        else
        {
            m_ObjDiscount.SetActive(true);
            m_LabelDiscount.text = (shopInfo.discount / 10.0f).ToString("g");
        }

        // 1 shows New and 2 shows Hot. Any other value hides the badge with alpha 0 and leaves the
        // previous sprite name in place.
        if (shopInfo.newFlag == 1)
        {
            m_SpriteNew.alpha = 1;
            m_SpriteNew.spriteName = "New";
        }
        else if (shopInfo.newFlag == 2)
        {
            m_SpriteNew.alpha = 1;
            m_SpriteNew.spriteName = "Hot";
        }
        else
        {
            m_SpriteNew.alpha = 0;
        }
    }
}
