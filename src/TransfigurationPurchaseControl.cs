/*
 * Runs the transfiguration purchase panel. It subscribes to the panel's create, open and close
 * events and to the type and item cell clicks that TransfigurationPurchaseView raises. It fills
 * kg's lists from DataShortcut.M_TransfigurationData and handles a chosen item. An owned item goes
 * to a change-model request after one confirm. An unowned one first sends a shop buy request, and
 * the buy ack chains into the same change-model request.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransfigurationPurchaseControl : BaseViewControl<TransfigurationPurchaseView>
{
	#region OVERRIDE

	protected override void OnInit()
	{
		
	}

	protected override void AddEvent()
	{
		AddCreateViewEvent(GameEvent.PANELTRANSFIGURATION_VIEW_CREATE);
		AddOpenViewEvent(GameEvent.PANELTRANSFIGURATION_VIEW_OPEN);
		AddCloseViewEvent(GameEvent.PANELTRANSFIGURATION_VIEW_CLOSE);

		AddSingleViewEvent(GameEvent.PANELTRANSFIGURATION_ITEMCELL_CLICK, OnItemCellClick);
		AddSingleViewEvent(GameEvent.PANELTRANSFIGURATION_TYPECELL_CLICK, OnTypeCellClick);
		AddSingleViewEvent(GameEvent.SHOP_BUYTRANSFIGURATION_ACK, OnBuyTransfigurationAck);
		AddSingleViewEvent(GameEvent.PANELTRANSFIGURATION_CHANGEMODEL_ACK, OnChangeModelAck);
	}

	protected override void OnCreateView (params object[] objs)
	{
	}

	protected override void OnInitView (params object[] objs)
	{
		if (kg != null)
		{
			// GetTypeTitles is called twice; the first list only feeds the type grid and the
			// second drives the initial selection.
			kg.SetTypeList(DataShortcut.M_TransfigurationData.GetTypeTitles());

			List<int> typeTitles = DataShortcut.M_TransfigurationData.GetTypeTitles();
			// With no type titles nothing is selected, and the item list is left unset.
			if (typeTitles.Count > 0)
			{
				//获取首个Title的物品列表
				OnTypeCellClick(typeTitles[0]);
			}
		}
		else
		{
			Singleton<LogManager>.instance.DebugLogError("PanelTransfiguration View Missing!");
		}
	}

	protected override void OnUpdate ()
	{
		
	}

	public override void Reset ()
	{
		
	}
	#endregion

	#region EVENT CALLBACK

	private void OnTypeCellClick(params object[] objs)
	{
		int itemType = (int)objs[0];
		// The selection is stored before RefreshTypeList because TransfigurationTypeCell.SetCell
		// compares each cell's title with m_TypeSelected to choose which sprites to show.
		DataShortcut.M_TransfigurationData.m_TypeSelected = itemType;

		kg.RefreshTypeList();
		kg.SetItemList(DataShortcut.M_TransfigurationData.GetItemsByType(itemType));
	}

	private void OnItemCellClick(params object[] objs)
	{
		int itemcode = (int)objs[0];

		ItemInformationManager.ItemInformation iteminfo = Singleton<ItemInformationManager>.instance[itemcode];

		//检查道具库是否已有该题型
		if (DataShortcut.M_BagData.GetBagInfoByItemcode(itemcode) == null)
		{
			// No bag entry means the item is not owned. The price comes from its default
			// ChangeModel shop product, and the currency label is LANGUUAGE_KEY_12 when costType
			// is 0 and LANGUUAGE_KEY_13 otherwise.
			ShopInformationManager.ShopInformation shopinfo = Singleton<ShopInformationManager>.instance[iteminfo.GetDefaultProductId(ShopType.ChangeModel)];

			string strTip = string.Format(UserMgr.getInstance.languageReader["CHANGE_MODEL_TIP2"], shopinfo.cost.ToString(), shopinfo.costType == 0 ? UserMgr.getInstance.languageReader["LANGUUAGE_KEY_12"]: UserMgr.getInstance.languageReader["LANGUUAGE_KEY_13"], iteminfo.itemName, DataShortcut.M_RoomData.GetNickName(DataShortcut.M_RoomData.M_SlotSelected));
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, strTip, OnBuyconfirmClick, null, false);
			// The item code is stored as text through SetParam; both confirm callbacks parse their
			// string argument back with int.Parse.
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().SetParam(itemcode.ToString());
		}
		else
		{
			string strTip = string.Format(UserMgr.getInstance.languageReader["CHANGE_MODEL_TIP1"], DataShortcut.M_RoomData.GetNickName(DataShortcut.M_RoomData.M_SlotSelected), iteminfo.itemName);
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, strTip, OnUseConfirmClick, null, false);
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().SetParam(itemcode.ToString());
		}
	}

	#endregion

	#region METHOD CALLBACK

	private void OnUseConfirmClick(string param)
	{
		// The (byte) cast keeps only the low 8 bits of the slot, e.g. 257 is sent as 1.
		TransfigurationMessage.ChangeModelReq((byte)DataShortcut.M_RoomData.M_SlotSelected, int.Parse(param));
	}

	private void OnBuyconfirmClick(string param)
	{
		ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[int.Parse(param)];

		ShopMessage.SHBuyItemReq(itemInfo.GetDefaultProductId(ShopType.ChangeModel), 0, 0);
	}

	private void OnBuyTransfigurationAck(params object[] objs)
	{
		int productid = (int)objs[0];

		// The bought product's item code is applied right away, so buying and changing the model
		// need a single confirmation.
		OnUseConfirmClick(Singleton<ShopInformationManager>.instance[productid].itemCode.ToString());
	}

	private void OnChangeModelAck(params object[] objs)
	{
		int resultcode = (int)objs[0];

		// Result 0 closes the panel; any other code is shown as its error text and the panel stays
		// open.
		if (resultcode == 0)
		{
			kg.ClosePanelPurchase();
		}
		else
		{
			PromptDlg.getInstance.initSimple(MessageErrorHandler.GetErrorString(resultcode), "Notice");
		}
	}

	#endregion
}
