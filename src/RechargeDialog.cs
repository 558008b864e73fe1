/*
 * Drives the recharge screen. On start it listens for the diamond-balance ack and for platform
 * recharge callbacks, sends two requests to the server, and shows a shared waiting panel until the
 * balance ack arrives. Picking a cost starts a store purchase for the matching product identifier.
 * Server acks fill first-charge labels, month-card state and the diamond count.
 * Recharge(Dictionary) merges caller values with user, price and server fields, turns them into
 * JSON with LitJson and hands the JSON to the platform. The cost, diamond and product grids must
 * keep the same index order as productIds and productIdentifiers.
 */
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
/// 充值中心界面
/// <summary>
/// 充值中心页面类,一堆操作
/// </summary>
public class RechargeDialog : EventBehaviour {
	private enum Product {
		Product_1 = 0,
		Product_5 = 1,
		Product_10 = 2,
		Product_20 = 3,
		Product_50 = 4,
		Product_100 = 5,
		Card_Month = 6,
	}

	/// <summary>
	/// Maps a grid selection index to a product id; with this order index i gives id i, e.g. the
	/// third cost (index 2) is Product_10.
	/// </summary>
	readonly List<int> productIds = new List<int>(){ (int)Product.Product_1, 
		(int)Product.Product_5, 
		(int)Product.Product_10, 
		(int)Product.Product_20, 
		(int)Product.Product_50,
		(int)Product.Product_100,
	};
	/// <summary>
	/// OnOtherPayPrizeInfoAck reads one state byte for each entry, in exactly this order.
	/// </summary>
	readonly int[] firstChargeProducts = new int[]{ (int)Product.Product_1,
	                                               (int)Product.Product_10,
	                                               (int)Product.Product_50};

	/// <summary>
	/// Indexed by the state byte from the server: 0 shows FirstCharge and 1 shows Normal.
	/// </summary>
	readonly string[] productState = new string[] { "FirstCharge", "Normal" };

	/// <summary>
	/// Store identifiers by grid index; Start overwrites all six entries, so these initial values
	/// are replaced.
	/// </summary>
	public string[] productIdentifiers = new string[]{
		"se.sexw.1usd",
		"se.sexw.5usd",
		"se.sexw.10usd",
		"se.sexw.20usd",
		"se.sexw.50usd",
		"se.sexw.100usd",
	};

	public GridStringContents costs;
	public GridStringContents diamonds;
	public GridStringContents products;

	/// <summary>
	/// Because it is static, every instance shares one waiting panel; it is optional and checked
	/// for null before each use.
	/// </summary>
	public static GameObject PanelWaiting;

	/// <summary>
	/// Set from the balance ack in OnRefreshMoney and from the delivery ack in
	/// OnXGAppStorePayOKAck.
	/// </summary>
	[HideInInspector]
	/// 当前钻石数量
	public int currentDiamonds;
	/// <summary>
	/// True only when the month-card ack's flag byte equals 1; cardRemainingTime is read from the
	/// same ack.
	/// </summary>
	[HideInInspector]
	public bool hasCard;
	[HideInInspector]
	public int cardRemainingTime;

	[SerializeField]
	private GameObject m_ServiceDialog;
	[SerializeField]
	private GameObject m_ServiceBtn;

	/// <summary>
	/// Handlers added here are removed in OnDestroy, and the waiting panel shown at the end stays
	/// up until OnRefreshMoney hides it.
	/// </summary>
	void Start() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(GameEvent.XG_GET_NOW_MB_ACK, OnRefreshMoney);
		productIdentifiers[0] = "se.sexwa.1usd";
		productIdentifiers[1] = "se.sexwa.5usd";
		productIdentifiers[2] = "se.sexwa.10usd";
		productIdentifiers[3] = "se.sexwa.20usd";
		productIdentifiers[4] = "se.sexwa.50usd";
		productIdentifiers[5] = "se.sexwa.100usd";
		// These are static events, so OnDestroy must unsubscribe; otherwise they would keep
		// pointing at a destroyed dialog.
		PlatformListener.OnRechargeSuccessHandler += OnRechargeSuccess;
		PlatformListener.OnRechargeErrorHandler += OnRechargeError;
		
		//获取首充奖励信息

		Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, 0x00);
		GameCommonMessage.XG_GET_NOW_MB_REQ ();
		if (PanelWaiting != null) {
			PanelWaiting.SetActive (true);
		}
	}

	void OnDestroy() {
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(GameEvent.XG_GET_NOW_MB_ACK, OnRefreshMoney);
		PlatformListener.OnRechargeSuccessHandler -= OnRechargeSuccess;
		PlatformListener.OnRechargeErrorHandler -= OnRechargeError;
	}

	/// <summary>
	/// The balance is taken from the cached user detail, not from objs.
	/// </summary>
	void OnRefreshMoney(params object[] objs) {
		currentDiamonds = DataShortcut.GetMyDatail().M_DiamondCash;
		if(PanelWaiting != null){
			PanelWaiting.SetActive (false);
		}
	}

	/// <summary>
	/// 选择钻石
	/// </summary>
	void OnDiamondSelect() {
		// When recharge is switched off, this shows a localized prompt and starts no purchase.
		if (!Singleton<RechargeSwitch>.instance.IsRechargeOpen()) {
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.PLATFORM_NOT_PAY], -250);
			return;
		}
		// The costs grid's selection index picks the identifier, so the grid must list costs in
		// productIdentifiers order.
		StoreKitBinding.purchaseProduct (productIdentifiers[costs.resourceGrid.selectionIndex], -1);
	}

	void Recharge() {
	}

	/// <summary>
	/// Copies every caller entry first and then writes the standard fields. A caller key such as
	/// order or signature therefore survives unless a field below has the same name; accessToken is
	/// the one standard field that keeps a caller value.
	/// </summary>
	void Recharge(Dictionary<string, object> authorization) {
		Dictionary<string, object> values = new Dictionary<string, object>();
		if(authorization != null) {
			foreach(string key in authorization.Keys) {
				values[key] = authorization[key];
			}
		}
		UserDetail me = DataShortcut.GetMyDatail();
		// uid is the text after the first underscore of strUserId: "12_345" gives index 2 and
		// Substring(3, 3) = "345". An id with no underscore is used whole.
		int index = me.strUserId.IndexOf("_");
		int productId = productIds[costs.resourceGrid.selectionIndex];
		values["uid"] = index == -1 ? me.strUserId : me.strUserId.Substring(index + 1, me.strUserId.Length - index - 1);
		values["userId"] = me.strUserId;
		values["userName"] = me.M_NickName;
		// The regex removes every character except digits and dots before int.Parse, so a label
		// like "500 diamonds" becomes 500.
		values["coins"] = int.Parse(Regex.Replace((string)diamonds.selectedItem, "[^\\d.\\d]", string.Empty)); // 获得钻石
		values["money"] = int.Parse(Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty)); // 花掉的金额
		values["productId"] = productId;
		values["productName"] = (Singleton<Platform>.instance.platform.platformName == "OPPO" ? " x" : string.Empty) + (productId == (int)Product.Card_Month ? UserMgr.getInstance.languageReader[LanguageKey.RCHG_CRD_M] : (string)diamonds.selectedItem + UserMgr.getInstance.languageReader[LanguageKey.RECHARGE_DIALOG_TIP1]);
		// The extInfo format depends on the platform. It is either the host only plus "*0", host
		// and port with dots and colon turned into underscores plus "_0", host:port*userIndex*0,
		// or by default host:port*userId*0.
		if (Singleton<Platform>.instance.platform.platformName == "91")
		{
			values["extInfo"] = ModelLocator.getInstance.strIpPort.Split(':')[0] + "*0";
		}
		else if (Singleton<Platform>.instance.platform.platformName == "4399")
		{
			values["extInfo"] = ModelLocator.getInstance.strIpPort.Replace(".", "_").Replace(":", "_") + "_0";
		}
		else if (Singleton<Platform>.instance.platform.platformName == "WoGame")
		{
			values["extInfo"] = ModelLocator.getInstance.strIpPort + "*" + me.userIndex + "*0";
		}
		else
		{
			values["extInfo"] = ModelLocator.getInstance.strIpPort + "*" + me.strUserId + "*0";
		}

		// strIpPort must contain a colon, since index 1 is read as the port.
		string[] dbIpPort = ModelLocator.getInstance.strIpPort.Split(':');
		values["dbAddress"] = dbIpPort[0];
		values["dbPort"] = dbIpPort[1];
		values["rechargeFlag"] = "0";   //充值自动结算的话：0，非充值其他场景自动结算：1
		values["serverName"] = Msg.name;   //wogame新增参数
		values["level"] = me.M_Level.ToString();   //wogame新增参数
		values["openId"] = ModelLocator.getInstance.openappid;
		// A token passed in by the caller, as OnGWRefreshTokenAck does, wins; otherwise the stored
		// refresh token is sent.
		values["accessToken"] = values.ContainsKey("accessToken") ? values["accessToken"] : ModelLocator.getInstance.refreshToken;
		values["notify_ip"] = Singleton<ServerManager>.instance.GetNotifyAddress();

		// Stores on the shared user manager the same parsed cost that values["money"] holds.
		UserMgr.getInstance.rechargeMoney = int.Parse(Regex.Replace((string)costs.selectedItem, "[^\\d.\\d]", string.Empty));
		Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, 0x42, values["money"]);
		Singleton<Platform>.instance.platform.recharge(JsonMapper.ToJson(values));
		// Clears the cost selection once the request is handed off. The next Recharge or
		// OnDiamondSelect reads this index, so a cost must be picked again first.
		costs.resourceGrid.selectionIndex = -1;
		UICamera.selectedObject = null;
		
		// Set before the final message and cleared only in OnApplicationPause when the app
		// resumes.
		Singleton<ClientSocket>.instance.background = true;
		Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, 0x4c, (int)values["money"]);
	}

	void OnRechargeSuccess(string json) {
	}

	void OnRechargeError(string json) {
	}


	/// <summary>
	/// With firstChargeProducts {0, 2, 4}, the three bytes fill product labels 0, 2 and 4 in turn.
	/// </summary>
	void OnOtherPayPrizeInfoAck(Message message) {
		message.Clear();
		foreach(int productId in firstChargeProducts) {
			byte stateIndex = 0;
			message.Pop(ref stateIndex);
			products.stringContents[productIds.IndexOf(productId)] = productState[stateIndex];
		}
	}

	/// <summary>
	/// Reads a flag byte and then the remaining time straight into cardRemainingTime; the two pops
	/// must follow the message layout.
	/// </summary>
	void OnOtherYKInfoAck(Message message) {
		message.Clear();
		byte isYK = 0;
		message.Pop(ref isYK).Pop(ref cardRemainingTime);
		hasCard = (isYK == 1);
	}

	/// <summary>
	/// A zero result means success. The message then carries a new access token followed by the
	/// refresh token, which goes straight into ModelLocator before Recharge runs with the access
	/// token. Any other result only shows a prompt.
	/// </summary>
	void OnGWRefreshTokenAck(Message message) {
		message.Clear();
		int isSucc = 0;
		message.Pop(ref isSucc);
		if(isSucc == 0) {
			string accessToken = string.Empty;
		
			message.Pop(ref accessToken).Pop(ref ModelLocator.getInstance.refreshToken);
			Dictionary<string, object> parameter = new Dictionary<string, object>();
			parameter["accessToken"] = accessToken;
			Recharge(parameter);
		} else {
			PromptDlg.getInstance.initSimple(LanguageKey.RECHARGE_DIALOG_TIP2, -250);
		}

	}

	/// <summary>
	/// On a zero result, the order and signature from the message go into Recharge as caller
	/// values; otherwise a prompt is shown.
	/// </summary>
	void OnXGPayOrderCheckAck(Message message) {
		message.Clear();
		int isSucc = 0;
		message.Pop(ref isSucc);
		if(isSucc == 0) {
			string order = string.Empty;
			string signature = string.Empty;
			message.Pop(ref order).Pop(ref signature);
			Dictionary<string, object> parameter = new Dictionary<string, object>();
			parameter["order"] = order;
			parameter["signature"] = signature;
			parameter["subtime"] = signature;
			Recharge(parameter);
		} else {
			PromptDlg.getInstance.initSimple(LanguageKey.RECHARGE_DIALOG_TIP3, -250);
		}
	}

	//苹果发货---用户返回确认
	void OnXGAppStorePayOKAck(Message message) {
		message.Clear();
		int isSucc = 0;
		message.Pop(ref isSucc);
		if(isSucc == 0) {
			// On success the new diamond total overwrites currentDiamonds and the shared user
			// detail, and the OTHER_BASE request from Start is sent again. A non-zero result
			// changes nothing.
			message.Pop(ref currentDiamonds);
			DataShortcut.GetMyDatail().SetDiamondCash(currentDiamonds);
			Singleton<ClientSocket>.instance.SendMessage((int)Major.OTHER_BASE, 0x00);
		}
	}

	/// <summary>
	/// Only resuming (pause false) clears the background flag that Recharge sets.
	/// </summary>
	void OnApplicationPause(bool pause) {
		if(!pause) {
			Singleton<ClientSocket>.instance.background = false;
		}
	}

}
