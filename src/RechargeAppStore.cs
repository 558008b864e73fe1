/*
 * App Store recharge panel. On start it registers for the balance event and the platform recharge
 * callbacks. When payments are allowed, it asks StoreKit for product data, turns the returned JSON
 * into diamond, cost and picture lists, and requests the current balance. Selecting a grid cell
 * buys the matching identifier and shows the shared waiting panel, which the acknowledgement and
 * callback handlers hide again. _purchase marks a purchase in progress for pause handling.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
[AddComponentMenu("Recharge/App Store")]
public class RechargeAppStore : EventBehaviour
{
	private enum Product
	{
		Product_1        = 0,
		Product_5        = 1,
		Product_10        = 2,
		Product_20        = 3,
		Product_50        = 4,
		Product_100		  = 5,
		Card_Month        = 6
	}
	public string[] productIdentifiers;
	public UIResourceGrid diamondGrid;
	[HideInInspector]
	public int currentDiamonds;
	[HideInInspector]
	public List<string> diamonds = new List<string> ();
	[HideInInspector]
	public List<string> costs = new List<string> ();
	[HideInInspector]
	public List<string> diamondPictures = new List<string> ();
	public GridStringContents products;
	public static GameObject PanelWaiting;
	/// <summary>
	/// productIds maps a product number to its slot, and firstChargeProducts lists the numbers
	/// whose state is read, in that order, from the prize info message. A popped 0 shows
	/// FirstCharge and a 1 shows Normal.
	/// </summary>
	private readonly List<int> productIds = new List<int> { 0, 1, 2, 3, 4, 5 };
	private readonly int[] firstChargeProducts = { 1, 3, 5 };
	private readonly string[] productState = { "FirstCharge", "Normal" };

	private bool _purchase = false;


	public int diamondCount {
		get{ return diamonds.Count; }
	}

	void Start () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler (GameEvent.XG_GET_NOW_MB_ACK,OnRefreshMoney);
		PlatformListener.OnRechargeSuccessHandler += purchaseSuccessful;
		PlatformListener.OnRechargeErrorHandler += purchaseCancelled;
		if (StoreKitBinding.canMakePayments ()) {
			string pis = string.Empty;
			// Each identifier is followed by a comma, so the request string ends with one.
			foreach (string pi in productIdentifiers) {
				pis += pi + ",";
			}
			
			string str = StoreKitBinding.requestProductData (pis);
			LitJson.JsonData jsonObj = LitJson.JsonMapper.ToObject (str);
			
			List<StoreKitProduct> skp = new List<StoreKitProduct> ();
			for (int i = 0; i < jsonObj.Count; i++) {
				LitJson.JsonData item = jsonObj [i];
				
				StoreKitProduct product = new StoreKitProduct ();
				product.productIdentifier = (string)item ["productIdentifier"];
				product.title = (string)item ["localizedTitle"];
				product.price = (string)item ["price"];
				// The currency count field is kept in description.
				product.description = (string)item ["GameCurrencyCount"];
				skp.Add (product);
			}

			if (PanelWaiting) {
				PanelWaiting.SetActive (true);
			}
			productListReceived (skp);
		} else {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP1],-250);
		}
	}
	void OnDestroy () {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler (GameEvent.XG_GET_NOW_MB_ACK,OnRefreshMoney);
		PlatformListener.OnRechargeSuccessHandler -= purchaseSuccessful;
		PlatformListener.OnRechargeErrorHandler -= purchaseCancelled;
	}
	void OnDiamondSelect () {
		if (!Singleton<RechargeSwitch>.instance.IsRechargeOpen()) {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PLATFORM_NOT_PAY],-250);
			return;
		}
		// The grid index picks the identifier, so productIdentifiers must follow grid order; the
		// selection is cleared afterwards.
		StoreKitBinding.purchaseProduct (productIdentifiers [diamondGrid.selectionIndex], -1);
		diamondGrid.selectionIndex = -1;
		UICamera.selectedObject = null;
		if (PanelWaiting) {
			PanelWaiting.SetActive (true);
		}
		_purchase = true;
	}

	private void productListReceived (List<StoreKitProduct> productList)
	{
		int i = 0;
		foreach (StoreKitProduct product in productList) {
			// Keeps only digits and dots from the title, so "60 Diamonds" gives 60. Pictures are
			// named Diamond1, Diamond2 and so on.
			diamonds.Add (Regex.Replace(product.title, "[^\\d.\\d]", string.Empty));
			costs.Add (product.price + product.currencySymbol);
			diamondPictures.Add ("Diamond" + (++i));
		}
		Singleton<ClientSocket>.instance.SendMessage ((ushort)MainProtocol.PayProtocol, (byte)PayProtocol.XG_GET_NOW_MB_REQ);
		Singleton<ClientSocket>.instance.SendMessage (5000, 0);
	}

	private void purchaseFailed(string error)
	{
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP2]+" ["+error+"]",-250);
		_purchase = false;
		if (PanelWaiting) {
			PanelWaiting.SetActive (false);
		}
	}
	/// <summary>
	/// Registered as the platform error callback; shows TIP3 with the error text and clears the
	/// pending flag.
	/// </summary>
	private void purchaseCancelled(string error)
	{
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP3]+" ["+error+"]",-250);
		_purchase = false;
		if (PanelWaiting) {
			PanelWaiting.SetActive (false);
		}
	}

	private void purchaseSuccessful(string json)
	{
		_purchase = false;
	}

	private void OnOtherPayPrizeInfoAck (Message message) {
		message.Clear ();
		foreach (int item in firstChargeProducts) {
			byte temp = 0;
			message.Pop (ref temp);
			products.stringContents [productIds.IndexOf (item)] = productState [temp];
		}
		if (PanelWaiting) {
			PanelWaiting.SetActive (false);
		}
	}

	private void OnXGAppStorePayAck (Message message) {
		message.Clear ();
		int value = 0;
		message.Pop (ref value);
		// A result of 0 refreshes the balance and shows TIP4, 1 shows TIP5, 2 shows TIP6, and
		// other values show nothing. The waiting panel is hidden in every case.
		switch (value) {
		case 0:
			Singleton<ClientSocket>.instance.SendMessage ((ushort)MainProtocol.PayProtocol, (byte)PayProtocol.XG_GET_NOW_MB_REQ);
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP4],-250);
			break;
		case 1:
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP5],-250);
			break;
		case 2:
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP6],-250);
			break;
		}
		if (PanelWaiting) {
			PanelWaiting.SetActive (false);
		}

	}

	private void OnXGAppStorePayOKAck (Message message)
	{
		message.Clear ();
		int value = 0;
		message.Pop (ref value);
		// The new balance follows the result only on success.
		if (value == 0) {
			message.Pop (ref currentDiamonds);
			DataShortcut.GetMyDatail().SetDiamondCash(currentDiamonds);
		}
		string[] messages={" ",UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_APP_STORE_TIP9]};
		// Clamp01 maps 0 and negatives to the blank message and any positive result to TIP9.
		PromptDlg.getInstance.initSimple (messages[(int)Mathf.Clamp01(value)],-250);
		Singleton<ClientSocket>.instance.SendMessage (5000, 0);
	}
	/// <summary>
	/// While a purchase is pending, the waiting panel hides on pause and shows again on resume.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if (!_purchase)
			return;
		if (PanelWaiting) {
			PanelWaiting.SetActive (!pause);
		}
	}

	private void OnRefreshMoney (params object[] objs)
	{
		// Runs on the balance acknowledgement event and copies the balance stored in player data.
		currentDiamonds = DataShortcut.GetMyDatail().M_DiamondCash;
		if (PanelWaiting) {
			PanelWaiting.SetActive (false);
		}
	}
}
