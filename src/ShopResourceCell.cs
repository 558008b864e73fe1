/*
 * Shop grid cell built on the item cell. It adds the default product's showcase background and
 * flag, discount, deduction and tip sprites. A price panel shows only when the product's
 * cannotExhibition flag is set. A redraw is skipped when the id matches the one last drawn.
 * SetActive_NormalPanel can override the panel, and RecoverNormalPanel restores it from the
 * product flag.
 */
using UnityEngine;

public class ShopResourceCell : ItemResourceCell
{
	public UISprite JingpinBG;
	public UISprite JingpinFlag;
	public UISprite DiscountSprite;
	public UISprite CostMoneyIcon;
	public UILabel PriceLabel;
	public UISprite QuanSprite;
	public UISprite TipsSprite;//Y时装上 M推荐 H热门

	//The FrameButtonMessage that use to call event process in state
	public UIButtonMessage FrameButtonMessage;

	public override void RefreshValue ()
	{
		int id = (int)_ResourceGridReadReceiver.content;
		RefreshWidgetsByItemID(id);
	}

	protected override void RefreshWidgetsByItemID(int itemId)
	{
        // _itemId starts at -1, so the first refresh always draws. A later refresh with the same
        // id leaves every widget as it is.
        if (_itemId != itemId)
        {
            base.RefreshWidgetsByItemID(itemId);

            ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemId];
            ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[itemInfo.defaultProductID];

            ItemNameLabel.text = itemInfo.itemName;

            // Frame clicks go to the shop state object, re-read on each redraw.
            FrameButtonMessage.target = Singleton<ShopManager>.instance.state;

            JingpinBG.spriteName = shopInfo.jingpinBack;
            JingpinFlag.spriteName = shopInfo.jingpinIcon;
            DiscountSprite.spriteName = shopInfo.Discount;
            

            if (shopInfo.cannotExhibition)//true
            {
                if (ModelLocator.getInstance.ShopType == 2)
                {
                    CostMoneyIcon.spriteName = "rift";
                }
                else
                {
                    CostMoneyIcon.spriteName = shopInfo.costShowIcon;
                }
                
                PriceLabel.text = shopInfo.costShow;
                // The price colour is set only while the panel shows; hidden panels keep the
                // previous colour.
                if (shopInfo.fontIsRedColor)
                {
                    PriceLabel.color = new Color(244f, 0f, 0f, 156f);
                }
                else
                {
                    PriceLabel.color = Color.white;
                }

                SetActive_NormalPanel(true);
            }
            else
            {
                SetActive_NormalPanel(false);

            }

            QuanSprite.spriteName = shopInfo.DeductionType;
            // ItemTip is turned into text and used directly as a sprite name.
            TipsSprite.spriteName = shopInfo.ItemTip.ToString();

            _itemId = itemId;
        }
	}

    public void SetActive_NormalPanel(bool value)
    {
        // The price panel is CostMoneyIcon's parent, so this shows or hides every widget under
        // that parent.
        CostMoneyIcon.transform.parent.gameObject.SetActive(value);
    }

    public void RecoverNormalPanel()
    {
        // Depends on _itemId, so the cell must have been refreshed with a real item first.
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[_itemId];
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[itemInfo.defaultProductID];
        CostMoneyIcon.transform.parent.gameObject.SetActive(shopInfo.cannotExhibition);
    }
}
