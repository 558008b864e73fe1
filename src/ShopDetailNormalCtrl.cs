/*
 * Drives the buy area of a shop detail view for one item. RefreshValue looks up the item's default
 * product and sets the currency icon, price text, buy group visibility and detail button. The
 * click handlers forward to the StateShop component on the shop manager's state object, which is
 * found on first use and cached.
 */
using UnityEngine;

public class ShopDetailNormalCtrl : MonoBehaviour
{	
	public UIButton BuyButton;
	public UIButton CartButton;
	public UIButton DetailButton;
	public UISprite CostMoneyIcon;
	public UILabel PriceLabel;
	
	private ShopResourceCell _CurrCell;
	
	private StateShop _stateShop;
	
	private StateShop CurrStateShop
	{
		get
		{
			if (_stateShop == null)
			{
				_stateShop = Singleton<ShopManager>.instance.state.GetComponent<StateShop>();
			}
			return _stateShop;
		}
	}
	
	/// <summary>
	/// Refreshs the value.
	/// </summary>
	public void RefreshValue(int itemId)
	{
		ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemId]; ;
		ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[itemInfo.defaultProductID];
		
		if(ModelLocator.getInstance.ShopType == 2)
		{
			// ShopType 2 always shows the rift icon instead of the product's own icon.
			CostMoneyIcon.spriteName = "rift";
		}
		else
		{
			CostMoneyIcon.spriteName = shopInfo.costShowIcon;
		}
		
		bool bApplyCart = shopInfo.cannotExhibition;
		// The whole buy group, the buy button's parent, shows only when cannotExhibition is true.
		BuyButton.transform.parent.gameObject.SetActive(bApplyCart);
		
		PriceLabel.text = shopInfo.costShow;
		
		// bigType 0 hides the detail button; any other value shows it with the "Detail"
		// background.
		if(itemInfo.bigType != 0)
		{
			DetailButton.gameObject.SetActive(true);
			DetailButton.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "Detail";
		}
		else
		{
			DetailButton.gameObject.SetActive(false);	
		}
	}
	
	#region event
	
	private void OnBuyClick()
	{
		CurrStateShop.OnBuyClick();
	}
	
	private void OnBuyRiftClick()
	{
		CurrStateShop.OnBuyRiftClick();
	}
	
	private void OnCartClick()
	{
		CurrStateShop.OnCartClick();
	}
	
	private void OnDetailClick(GameObject gameObject)
	{
		CurrStateShop.OnDetailClick(gameObject);
	}
	#endregion
}
