/*
 * Purchase dialog for one item, whose code comes from the inspector or as a forwarded string.
 * OnViewInited builds the view once: it fills the name and picture, adds one checkbox per normal
 * product, and sets up the deduction popup for the item's default product. Checking another
 * product swaps shopInformation and refreshes the popup and cost. OnPurchase sends the buy request
 * with or without deduction, using the same rule that drives the cost text.
 */
using System.Collections.Generic;
using UnityEngine;

public class PurchaseDialog : ForwardDataBehaviour {
	public int itemCode;

	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel costLabel;
	[SerializeField]
	private ResourceLoad avatar2D;

	[SerializeField]
	private UIPopupList deductionPopup;

	[SerializeField]
	private List<UICheckbox> products;
	[SerializeField]
	private float productCellWidth;

	private UIGrid _productGrid;

	private bool inited = false;

	private ItemInformationManager.ItemInformation itemInformation;

	private ShopInformationManager.ShopInformation shopInformation;

	private int deductionCount;

	/// <summary>
	/// Found on first use as the nearest UIGrid above the first checkbox, then cached.
	/// </summary>
	private UIGrid productGrid {
		get {
			if (_productGrid == null) {
				_productGrid = NGUITools.FindInParents<UIGrid>(products[0].gameObject);
			}
			return _productGrid;
		}
	}

	void Awake() {
		if (itemCode != 0) {
			OnViewInited();
		}
	}
	public override void ForwardData (string what)
	{
		// A non-numeric string makes TryParse set itemCode to 0, and nothing is built.
		if(int.TryParse(what, out itemCode)){
			OnViewInited();
		}
	}

	void OnViewInited() {
		if (inited)
			return;


		itemInformation 	= Singleton<ItemInformationManager>.instance[itemCode];

		if (itemInformation != null) {
			nameLabel.text 	= itemInformation.itemName;
			avatar2D.resourceName 	= itemInformation.itemCode.ToString();

			shopInformation	= Singleton<ShopInformationManager>.instance[itemInformation.defaultProductID];

			OnProductsInited();
			Refresh();

			deductionPopup.onSelectionChange = OnDeductionPopupChanged;
		}

		// Set even when the item is unknown, so any later code is ignored.
		inited = true;
	}

	void OnProductsInited() {
		var items = itemInformation.productIDNormals;

		for (int i = 0; i != products.Count; i++) {
			var product 	= products[i];

			if (i < items.Count) {
				product.gameObject.SetActive(true);

				var productID 	= items[i];
				var information	= Singleton<ShopInformationManager>.instance[productID];

				var label	= product.GetComponentInChildren<UILabel>();
				label.text 	= information.timesLimit.ToString();
				// Limit text: both at -1 gives LIMIT_1, only times at -1 gives the day count plus
				// LIMIT_2, otherwise the times count plus LIMIT_3.
				if(information.timesLimit==-1&&
				   information.dayLimit==-1)
					label.text=UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_1];
				else if(information.timesLimit==-1)
					label.text=information.dayLimit+UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_2];
				else
					label.text=information.timesLimit+UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_LIMIT_3];
				if(productID == itemInformation.defaultProductID){
					product.isChecked=true;
				}

				product.onStateChange += OnProductSelected;
			} else {
				product.gameObject.SetActive(false);
			}
		}
		
		
		// With a cell width of 100, four checkboxes and two products, cells become 200 wide and
		// the grid moves right by (200-100)*0.5 = 50.
		var width = productCellWidth * products.Count / items.Count;
		productGrid.cellWidth = width;
		productGrid.Reposition();

		productGrid.transform.localPosition = new Vector3((width - productCellWidth) * 0.5f, 0);
	}

	void Refresh() {
		RefreshDeduction();
		OnDeductionPopupChanged(string.Empty);
	}
	/// <summary>
	/// No deduction gives one TIP1 entry and too few coupons gives one TIP2 entry; otherwise there
	/// is a use entry plus TIP5. The popup is clickable only with more than one entry and always
	/// resets to index 0.
	/// </summary>
	void RefreshDeduction() {
		deductionPopup.items.Clear();

		if (shopInformation.canDeductionValue == 0) {
			deductionPopup.items.Add(UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP1]);
		} else {
			deductionCount = shopInformation.deductionIndex == 0 ? DataShortcut.M_BagData.GetSmallDeductionCount():DataShortcut.M_BagData.GetBigDeductionCount();

			if (deductionCount < shopInformation.deductionCountCanUse) {
				deductionPopup.items.Add(UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP2]);
			} else {
				var text 	= UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3];
				var text2	= UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4];
				var item 		= Singleton<ItemInformationManager>.instance[shopInformation.deductionItemCode];
				var itemName 	= item == null ? shopInformation.deductionItemCode.ToString() : item.itemName;

				deductionPopup.items.Add(text + shopInformation.deductionCountCanUse + text2 + itemName);
				deductionPopup.items.Add(UserMgr.getInstance.languageReader[LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP5]);
			}
		}

		deductionPopup.selectionIndex = 0;
		deductionPopup.collider.enabled	= deductionPopup.items.Count > 1;
	}


	void OnProductSelected(bool state) {
		if (state) {
			// Checkbox i was filled from productIDNormals[i], so the checked box's index picks the
			// product.
			var index 			= products.IndexOf(UICheckbox.currentChecked);
			var productID 		= itemInformation.productIDNormals[index];

			shopInformation		= Singleton<ShopInformationManager>.instance[productID];

			Refresh();
		}
	}

	void OnDeductionPopupChanged(string item) {
		if (shopInformation.canDeductionValue == 0 ||
		    deductionCount < shopInformation.deductionCountCanUse ||
		    deductionPopup.selectionIndex != 0) {
			costLabel.text	= shopInformation.costShow;
		} else {
			// The deduction shows only when there are enough coupons and entry 0 is chosen; a rate
			// of 5 with 2 usable appends -10 to costShow.
			var deductionRate 	= ShopManager.DeductionRateGroup[shopInformation.deductionIndex];

			costLabel.text	= shopInformation.costShow + "-" + deductionRate * shopInformation.deductionCountCanUse;
		}
	}

	void OnPurchase() {
		if (shopInformation.canDeductionValue == 0 ||
		    deductionCount < shopInformation.deductionCountCanUse ||
		    deductionPopup.selectionIndex != 0) {
			// Message 1500 carries the product ID followed by zeros, or followed by deductionFlag
			// and the usable count.
			Singleton<ClientSocket>.instance.SendMessage(1500, 0, shopInformation.productID, 0, 0);
		} else {
			Singleton<ClientSocket>.instance.SendMessage(1500, 0, shopInformation.productID, shopInformation.deductionFlag, shopInformation.deductionCountCanUse);
		}
	}
}
