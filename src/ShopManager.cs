using System;
using UnityEngine;

/// <summary>
/// The legacy shop's session state: the shop or lobby state object that cell buttons message, the
/// gender being previewed, the selected item and its default product, the gift target and the
/// online trial (experience) item.
/// </summary>
public class ShopManager : Singleton<ShopManager>
{
	// Cost units one deduction stone is worth, by ShopInformation.deductionIndex: 0 small, 1 big.
	public static readonly int[] DeductionRateGroup = { 10, 1000 };

	public GameObject state;
	public byte sex;
	public int selectedItemCode;
	public string presentPlayer = string.Empty;
	public string presentPlayerConfirm = string.Empty;
	public bool experience;
	public string expiryDate = string.Empty;
	// Charm discount: applies to clothes (bigType 0) while charmLevel is above 0; percent paid.
	public int charmLevel;
	public int charmDiscount = 100;

	// The selected item's default product, 0 when nothing is selected.
	public int selectedProductID
	{
		get
		{
			ItemInformationManager.ItemInformation item = Singleton<ItemInformationManager>.instance[selectedItemCode];
			return item == null ? 0 : item.defaultProductID;
		}
	}

	public Int16 selectedTimesLimit
	{
		get
		{
			ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[selectedProductID];
			return info == null ? (Int16)(-1) : (Int16)info.timesLimit;
		}
	}

	public Int16 selectedDayLimit
	{
		get
		{
			ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[selectedProductID];
			return info == null ? (Int16)(-1) : (Int16)info.dayLimit;
		}
	}

	// The wire goods of the stones the selected product takes (7 small, 8 big), 0 when the bag
	// holds too few of them, as PurchaseDialog decides.
	public byte GetDeductionType()
	{
		ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[selectedProductID];
		return CanDeduct(info) ? info.deductionFlag : (byte)0;
	}

	public int GetDeductionValue()
	{
		ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[selectedProductID];
		return CanDeduct(info) ? info.deductionCountCanUse : 0;
	}

	private bool CanDeduct(ShopInformationManager.ShopInformation info)
	{
		if (info == null || info.canDeductionValue == 0)
			return false;
		int count = info.deductionIndex == 0 ? DataShortcut.M_BagData.GetSmallDeductionCount() : DataShortcut.M_BagData.GetBigDeductionCount();
		return count >= info.deductionCountCanUse;
	}
}
