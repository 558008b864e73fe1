/*
 * Keeps the player's compose products as ComposeData records keyed by product ID. It builds their
 * display text from the shop, item and compose tables, and exchanges request and acknowledgement
 * messages with the server under major protocol 5000. The info acknowledgement rebuilds the whole
 * collection, while the reward, complete-task and complete-all acknowledgements change one record
 * in place and deduct currency locally. selectedProductID and selectedConditionIndex are shared
 * state: the selected* properties and the reward and complete requests read them. Each record's
 * progresses list is filled by OnInformationHanlder, so condition properties can index it only
 * after that has run.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 组合空间Manager
/// </summary>
public class ComposeManager : CollectionSingleton<ComposeManager, ComposeManager.ComposeData, int> {
	/// <summary>
	/// Major code for every request this manager sends; SendMessage pairs it with an OTHER_BASE
	/// minor code.
	/// </summary>
	private const int major_protocol = 5000;

	/// <summary>
	/// Product that the selected* properties and the reward and complete requests act on; each info
	/// acknowledgement resets it to the first key.
	/// </summary>
	public int selectedProductID;
	/// <summary>
	/// Condition slot, 0 to 5, used to index prices, Params and progresses of the selected product.
	/// </summary>
	public int selectedConditionIndex;
	/// <summary>
	/// Products unlocked by the last level-up; emptied on each info acknowledgement and by Clear,
	/// and refilled only when the level rose.
	/// </summary>
	public List<int> newOpenProductIDs = new List<int>();

	/// <summary>
	/// One product's server state: the six progress fields arrive from the message and are copied
	/// into progresses, and everything else is looked up by productID.
	/// </summary>
	public class ComposeData 
	{
		public int productID;
		public int stateFlag;
		public int progress0;
		public int progress1;
		public int progress2;
		public int progress3;
		public int progress4;
		public int progress5;


		/// <summary>
		/// Casts the raw stateFlag without a range check, so a flag outside 0 to 3 is kept as an
		/// unnamed state.
		/// </summary>
		public ComposeState state 
		{
			get { return (ComposeState) stateFlag; }
			set { this.stateFlag = (int) value; }
		}

		public int itemCode 
		{
			get { return Singleton<ShopInformationManager>.instance[productID].itemCode; }
		}

		private List<int> _progresses = new List<int>();

		public string productName 
		{
			get { return Singleton<ItemInformationManager>.instance[itemCode].itemName; }
		}
		
		/// <summary>
		/// 产品完整名称(含次数或天数限制)
		/// </summary>
		public string productFormatName 
		{
			// timesLimit takes priority: timesLimit 3 gives name + "x3"; timesLimit -1 with
			// dayLimit 7 gives name + "(7" + the LANGUUAGE_KEY_18 text + ")"; both -1 appends the
			// LANGUUAGE_KEY_17 text.
			get { 
				var nameString = Singleton<ItemInformationManager>.instance[itemCode].itemName;
				var sCIns = Singleton<ShopInformationManager>.instance[productID];
				var limit = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_17];
				var limit1 = UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_18];
				return nameString + (sCIns.timesLimit == -1 ? (sCIns.dayLimit == -1 ? limit : "(" + sCIns.dayLimit + limit1 + ")") : "x" + sCIns.timesLimit);
			}
		}
		
		public bool unopened { get { return state == ComposeState.Unopened; } }
		public bool opened { get { return state != ComposeState.Unopened; } }
		public bool inProgress { get { return state == ComposeState.InProgress; } }
		/// <summary>
		/// achieved covers both Completed and Received, whereas uncompleted is also true for
		/// Received because it only excludes Completed.
		/// </summary>
		public bool achieved { get { return state == ComposeState.Completed || state == ComposeState.Received; } }
		public bool completed { get { return state == ComposeState.Completed; } }
		public bool uncompleted { get { return state != ComposeState.Completed; } }
		public bool received { get { return state == ComposeState.Received; } }
		public bool unreceived { get { return state != ComposeState.Received; } }
		/// <summary>
		/// Holds the six progress values in condition order once OnInformationHanlder has run; a
		/// new record starts with an empty list.
		/// </summary>
		public List<int> progresses { get { return this._progresses; } }

		public ComposeInformationManager.ComposeInformation composeInformation
		{
			get { return Singleton<ComposeInformationManager>.instance[productID]; }
		}
		
		public int costKey
		{
			get { return this.composeInformation.costKey; }
		}
		
		public int costValue
		{
			get { return this.composeInformation.costValue; }
		}
		
		/// <summary>
		/// A condition slot counts as present when its first type field, e.g. type20 for slot 2, is
		/// nonzero.
		/// </summary>
		public bool hasCondition0 { get { return this.composeInformation.type00 != 0; } }
		public bool hasCondition1 { get { return this.composeInformation.type10 != 0; } }
		public bool hasCondition2 { get { return this.composeInformation.type20 != 0; } }
		public bool hasCondition3 { get { return this.composeInformation.type30 != 0; } }
		public bool hasCondition4 { get { return this.composeInformation.type40 != 0; } }
		public bool hasCondition5 { get { return this.composeInformation.type50 != 0; } }

		public string condition0 { get { return this.GetCondition(0); } }
		public string condition1 { get { return this.GetCondition(1); } }
		public string condition2 { get { return this.GetCondition(2); } }
		public string condition3 { get { return this.GetCondition(3); } }
		public string condition4 { get { return this.GetCondition(4); } }
		public string condition5 { get { return this.GetCondition(5); } }

		public bool directComplete0 { get { return this.DirectComplete(0); } }
		public bool directComplete1 { get { return this.DirectComplete(1); } }
		public bool directComplete2 { get { return this.DirectComplete(2); } }
		public bool directComplete3 { get { return this.DirectComplete(3); } }
		public bool directComplete4 { get { return this.DirectComplete(4); } }
		public bool directComplete5 { get { return this.DirectComplete(5); } }

		public bool isCompletedCondition0 { get { return this.IsConditionCompleted(0); } }
		public bool isCompletedCondition1 { get { return this.IsConditionCompleted(1); } }
		public bool isCompletedCondition2 { get { return this.IsConditionCompleted(2); } }
		public bool isCompletedCondition3 { get { return this.IsConditionCompleted(3); } }
		public bool isCompletedCondition4 { get { return this.IsConditionCompleted(4); } }
		public bool isCompletedCondition5 { get { return this.IsConditionCompleted(5); } }
		
		/// <summary>
		/// Plain negations of IsConditionCompleted, so they index progresses just as it does.
		/// </summary>
		public bool inProgressCondition0 { get { return !this.IsConditionCompleted(0); } }
		public bool inProgressCondition1 { get { return !this.IsConditionCompleted(1); } }
		public bool inProgressCondition2 { get { return !this.IsConditionCompleted(2); } }
		public bool inProgressCondition3 { get { return !this.IsConditionCompleted(3); } }
		public bool inProgressCondition4 { get { return !this.IsConditionCompleted(4); } }
		public bool inProgressCondition5 { get { return !this.IsConditionCompleted(5); } }
		
		/// <summary>
		/// Builds colour-tagged text: a cyan name, white brackets, and the count in green when done
		/// or red otherwise, closed by [-]. For example, progress 3 of target 5 gives
		/// "[00FFFF]name[FFFFFF]([FF0000]3/5[-])".
		/// </summary>
		private string GetCondition(int index)
		{
			var conditionName = UserMgr.getInstance.languageReader[this.composeInformation.conditions[index]];
			var colorFlag = this.IsConditionCompleted(index) ? "[00FF00]" : "[FF0000]";
			return "[00FFFF]" + conditionName + "[FFFFFF](" + colorFlag + this.progresses[index] + "/" + this.composeInformation.Params[index] + "[-])";
		}
		
		public string GetConditionText(int index)
		{
			var conditionName = UserMgr.getInstance.languageReader[this.composeInformation.conditions[index]];
			return conditionName;
		}
		
		/// <summary>
		/// Uncoloured count text, e.g. "(3/5)".
		/// </summary>
		public string GetProgressText(int index)
		{
			return "(" + this.progresses[index] + "/" + this.composeInformation.Params[index] + ")";
		}
		
		/// <summary>
		/// Offers direct completion only for an unfinished condition that has a nonzero price.
		/// </summary>
		public bool DirectComplete(int index)
		{
			return !this.IsConditionCompleted(index) && this.composeInformation.prices[index] != 0;
		}

		/// <summary>
		/// A condition is done once its progress reaches its target; progress above the target,
		/// e.g. 6 of 5, still counts.
		/// </summary>
		public bool IsConditionCompleted(int index)
		{
			return this.progresses[index] >= this.composeInformation.Params[index];
		}
	}
	
	public enum ComposeState 
	{
		Unopened = 0,
		InProgress = 1,
		Completed = 2,
		Received = 3
	}

	public int newOpenCount
	{
		get { return this.newOpenProductIDs.Count; }
	}

	protected override int indexerFieldID
	{
		get { return 1; }
	}

	public ComposeInformationManager.ComposeInformation selectedComposeInformation
	{
		get { return Singleton<ComposeInformationManager>.instance[selectedProductID]; }
	}
	
	/// <summary>
	/// Returns null when the selected product is not in the collection, otherwise the condition
	/// name with its "(3/5)" style count on a second line.
	/// </summary>
	public string selectedCondition
	{
		get {
			if(this._informations.ContainsKey(selectedProductID)) {
				var c = this._informations[selectedProductID].GetConditionText(selectedConditionIndex);
				var p = this._informations[selectedProductID].GetProgressText(selectedConditionIndex);
				return c + "\n" + p;
			}
			
			return null;
		}
	}
	
	/// <summary>
	/// These return 0, false or -1 when the selected product has no compose information, instead of
	/// reading from a null entry.
	/// </summary>
	public int selectedCost
	{
		get { return this.selectedComposeInformation == null ? 0 : this.selectedComposeInformation.prices[selectedConditionIndex]; }
	}
	public int selectedProductCost
	{
		get { return this.selectedComposeInformation == null ? 0 : this.selectedComposeInformation.price; }
	}
		public bool selectedPruductConsume
	{
		get { return this.selectedComposeInformation != null && this.selectedComposeInformation.costValue != 0; }
	}
		public bool selectedProductNoConsume
	{
		get { return this.selectedComposeInformation != null && this.selectedComposeInformation.costValue == 0; }
	}
		public int selectedProductConsumeKey
	{
		get {  return this.selectedComposeInformation == null ? -1 : this.selectedComposeInformation.costKey; }
	}
	public int selectedProductConsumeValue
	{
		get {  return this.selectedComposeInformation == null ? 0 : this.selectedComposeInformation.costValue; }
	}

	/// <summary>
	/// Accepts a record only if the compose table knows its product, and logs otherwise. On
	/// acceptance it clears and refills progresses in slot order, so index n matches progressn and
	/// handling the same record again does not grow the list past six.
	/// </summary>
	protected override bool OnInformationHanlder(ComposeData information) {
		bool rtv = (Singleton<ComposeInformationManager>.instance[information.productID] != null);
		if (rtv) {
			information.progresses.Clear();
			information.progresses.Add(information.progress0);
			information.progresses.Add(information.progress1);
			information.progresses.Add(information.progress2);
			information.progresses.Add(information.progress3);
			information.progresses.Add(information.progress4);
			information.progresses.Add(information.progress5);
		} else {
			Singleton<LogManager>.instance.DebugLogError("Compose Error(5037): PID " + information.productID + " DONT EXIST");
		}
		return rtv;
	}

	/// <summary>
	/// Empties the level-up list along with the base collection.
	/// </summary>
	public override void Clear() {
		base.Clear();
		this.newOpenProductIDs.Clear();
	}

	/// <summary>
	/// args travel as the payload after the minor code, which is cast to int.
	/// </summary>
	private void SendMessage(OTHER_BASE minor_protocol, params object[] args)
	{
		Singleton<ClientSocket>.instance.SendMessage(major_protocol, (int) minor_protocol, args);
	}

	public void OnComposeRewardGetInfoReq()
	{
		this.SendMessage(OTHER_BASE.COMPOSE_REWARD_GET_INFO_REQ);
	}
	
	/// <summary>
	/// 领取组合空间其中一个产品奖励
	/// </summary>
	public void OnComposeGetRewardReq()
	{
		// Sends the selected product; on success its acknowledgement marks that record Received.
		this.SendMessage(OTHER_BASE.COMPOSE_GET_REWARD_REQ, new object[] { this.selectedProductID });
	}
	
	public void OnComposeRefreshReq()
	{
		this.SendMessage(OTHER_BASE.COMPOSE_REFRESH_REWARD_REQ);
	}

	/// <summary>
	/// Requires selectedProductID to be a key of the collection. Sends only for an unfinished
	/// condition with a nonzero price, so a free or finished condition sends nothing.
	/// </summary>
	public void OnComposeCompleteTaskReq()
	{
		if (!this._informations[selectedProductID].IsConditionCompleted(selectedConditionIndex)) {
			if(this.selectedCost != 0) {
				this.SendMessage(OTHER_BASE.COMPOSE_COMPLETE_TASK_REQ, new object[] { this.selectedProductID, this.selectedConditionIndex});
			}
		}
	}
	
	/// <summary>
	/// Sends only when the whole product has a positive price; with no compose information
	/// selectedProductCost is 0 and nothing is sent.
	/// </summary>
	public void OnComposeCompleteAllTaskReq()
	{
		if(this.selectedProductCost > 0) {
			this.SendMessage(OTHER_BASE.COMPOSE_COMPLETE_ALL_TASK_REQ, new object[] { this.selectedProductID });
		}
	}
	
	/// <summary>
	/// Overload that discards the level-up flag and the refresh values.
	/// </summary>
	public int OnComposeRewardGetInfoAck(Message message)
	{
		bool outl;
		int refreshCost;
		string refreshTime;
		return this.OnComposeRewardGetInfoAck(message, out outl, out refreshCost, out refreshTime);
	}

	/// <summary>
	/// Reads in a fixed order: previous level, current level, refresh cost, refresh time, then the
	/// product records through ParseMessage. For example, levels 4 then 6 make levelUP true and
	/// fetch the products opened between them.
	/// </summary>
	public int OnComposeRewardGetInfoAck(Message message, out bool levelUP, out int refreshCost, out string refreshTime)
	{
		message.Clear();
		
		var preLevel = 0;
		var currentLevel = 0;
		refreshCost = 0;
		refreshTime = string.Empty;
		
		message.Pop(ref preLevel).Pop(ref currentLevel).Pop(ref refreshCost).Pop(ref refreshTime);
		// Stores the new level narrowed to ushort.
		DataShortcut.GetMyDatail().SetLevel((ushort) currentLevel);

		levelUP = currentLevel > preLevel;
		this.newOpenProductIDs.Clear();

		if (levelUP) {
			this.newOpenProductIDs = Singleton<ComposeInformationManager>.instance.GetNewOpenProductIDs(preLevel, currentLevel);
		}
		
		// Emptied before parsing so that products the server no longer sends are dropped instead
		// of lingering.
		this._informations.Clear();
		ParseMessage(message);
		
		// Pads the list to three entries with blank records keyed 0, 1, 2 so the view always has
		// three slots. If three or more records arrive, no blank record is added.
		for (var i = this._informations.Count; i < 3; ++i) {
			this._informations[i] = new ComposeData();
		}

		// Selection moves to the first key on each refresh, while selectedConditionIndex keeps its
		// old value.
		this.selectedProductID = this.keys[0];
		return 0;
	}

	/// <summary>
	/// The result code picks a notice by position, so the order of notices must match the server
	/// codes. On 0 the product ID follows and its record becomes Received; on 3, the generic
	/// failure, the info is requested again to resync.
	/// </summary>
	public int OnComposeGetRewardAck(Message message)
	{
		message.Clear();
		var notices = new LanguageKey[] {
			LanguageKey.COMPOSE_DES_00, // 成功领取奖励
			LanguageKey.COMPOSE_ERR_01, // 请等待进度全部完成
			LanguageKey.COMPOSE_ERR_02, // 重复领取奖励
			LanguageKey.COMPOSE_ERR_00, // 操作失败
			LanguageKey.COMPOSE_ERR_12  // 角色等级不满足
		};
		
		var result = ShowMessage(message, notices);
		if (result == 0) {
			var productID = 0;
			message.Pop(ref productID);
			if (this._informations.ContainsKey(productID)) {
				this._informations[productID].state = ComposeState.Received;
			} else {
				Singleton<LogManager>.instance.DebugLogError("Compose Error(5039): PID " + productID + " DONT EXIST");
			}
		} else if (result == 3) {
			this.SendMessage(OTHER_BASE.COMPOSE_REWARD_GET_INFO_REQ);
		}
		
		return result;
	}

	/// <summary>
	/// Overload that discards the refreshed cost and time.
	/// </summary>
	public int OnComposeRefreshAck(Message message)
	{
		var refreshCost = 0;
		var refreshTime = string.Empty;
		return this.OnComposeRefreshAck(message, ref refreshCost, ref refreshTime);
	}
	
	/// <summary>
	/// On success the refs receive the new cost and time; for any other code they keep the caller's
	/// values. Success and code 2, the generic failure, both request fresh info, because
	/// OnComposeRewardGetInfoReq sends the same message.
	/// </summary>
	public int OnComposeRefreshAck(Message message, ref int refreshCost, ref string refreshTime)
	{
		message.Clear();
		var notices = new LanguageKey[] {
			LanguageKey.COMPOSE_DES_01, // 积分任务刷新成功
			LanguageKey.COMPOSE_ERR_03, // 已经领取了刷新奖励
			LanguageKey.COMPOSE_ERR_00, // 操作失败
			LanguageKey.COMPOSE_ERR_04, // 没有可以刷新的任务
			LanguageKey.COMPOSE_ERR_10  // 钻石杯不足
		};
		
		var result = this.ShowMessage(message, notices);
		if (result == 0) {
			message.Pop(ref refreshCost).Pop(ref refreshTime);
			this.OnComposeRewardGetInfoReq();
		} else if (result == 2) {
			this.SendMessage(OTHER_BASE.COMPOSE_REWARD_GET_INFO_REQ);
		}
		
		return result;
	}

	/// <summary>
	/// On success reads the product ID, the condition index and the record's new stateFlag in that
	/// order. It then sets that condition's progress to its target so IsConditionCompleted holds,
	/// and deducts its price; for example, prices[2] of 30 subtracts 30 diamonds. Code 5, the
	/// generic failure, triggers a resync.
	/// </summary>
	public int OnComposeCompleteTaskAck(Message message)
	{
		message.Clear();
		var notices = new LanguageKey[] {
			LanguageKey.COMPOSE_DES_02, // 任务完成
			LanguageKey.COMPOSE_ERR_05, // 任务已完成
			LanguageKey.COMPOSE_ERR_06, // 奖励已经领取
			LanguageKey.COMPOSE_ERR_07, // 重复操作
			LanguageKey.COMPOSE_ERR_08, // 钻石不足
			LanguageKey.COMPOSE_ERR_00, // 操作失败
			LanguageKey.COMPOSE_ERR_09  // 角色等级不满足该产品的需求
		};
		
		var result = this.ShowMessage(message, notices);
		if (result == 0) {
			var productID = 0;
			var conditionIndex = 0;
			
			message.Pop(ref productID).Pop(ref conditionIndex);
			
			if (this._informations.ContainsKey(productID)) {
				message.Pop(ref this._informations[productID].stateFlag);
				var cfIns = Singleton<ComposeInformationManager>.instance[productID];
				this._informations[productID].progresses[conditionIndex] = cfIns.Params[conditionIndex];
				DataShortcut.GetMyDatail().AddDiamondCash(-cfIns.prices[conditionIndex]);
			} else {
				Singleton<LogManager>.instance.DebugLogError("Compose Error(5043): PID " + productID + " DONT EXIST");
			}
		} else if (result == 5) {
			this.SendMessage(OTHER_BASE.COMPOSE_REWARD_GET_INFO_REQ);
		}
		
		return result;
	}

	/// <summary>
	/// On success fills every progress slot to its target, marks the record Completed and deducts
	/// the product price in diamonds. It also deducts costValue in gold for costKey 1 or in
	/// diamonds for costKey 2, and nothing extra for other keys. For example, price 50 with costKey
	/// 2 and costValue 20 removes 70 diamonds. Code 4 triggers a resync.
	/// </summary>
	public int OnComposeCompleteAllTaskAck(Message message)
	{
		message.Clear();
		var notices = new LanguageKey[] {
			LanguageKey.COMPOSE_DES_02, // 任务完成
			LanguageKey.COMPOSE_ERR_11, // 该产品奖励已达上限
			LanguageKey.COMPOSE_ERR_06, // 奖励已经领取
			LanguageKey.COMPOSE_ERR_07, // 重复操作
			LanguageKey.COMPOSE_ERR_00  // 操作失败
		};
		
		var result = this.ShowMessage(message, notices);
		if (result == 0) {
			var productID = 0;
			message.Pop(ref productID);
			
			if (this._informations.ContainsKey(productID)) {
				var infoIns = this._informations[productID];
				var cfIns = Singleton<ComposeInformationManager>.instance[productID];
				
				for (var i = 0; i != infoIns.progresses.Count; ++i) {
					infoIns.progresses[i] = cfIns.Params[i];
				}
				
				this._informations[productID].state = ComposeState.Completed;
				DataShortcut.GetMyDatail().AddDiamondCash(-cfIns.price);
				switch (cfIns.costKey) {
					case 1: DataShortcut.GetMyDatail().AddGoldCash(-cfIns.costValue); break;
					case 2: DataShortcut.GetMyDatail().AddDiamondCash(-cfIns.costValue); break;
				}
			} else {
				Singleton<LogManager>.instance.DebugLogError("Compose Error(5069): PID " + productID + " DONT EXIST");
			}
		} else if (result == 4) {
			this.SendMessage(OTHER_BASE.COMPOSE_REWARD_GET_INFO_REQ);
		}
		
		return result;
	}

	/// <summary>
	/// Pops the leading result code, leaving the payload next in the message for the caller. A code
	/// below notices.Length shows that prompt, a larger one only logs a warning with the protocol,
	/// and the code is returned either way.
	/// </summary>
	public int ShowMessage(Message message, LanguageKey[] notices)
	{
		var result = 0;
		
		message.Pop(ref result);
		
		if (result < notices.Length) {
            PromptDlg.getInstance.initSimpleByTag(notices[result], -250f);
		} else {
			Singleton<LogManager>.instance.DebugLogWarning("Unhandled Protocol " + message.protocol + " result code: " + result);
		}
		
		return result;
	}
}
