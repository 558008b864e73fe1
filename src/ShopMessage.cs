using System.Collections.Generic;

/// <summary>
/// Shop requests (SH_BASE) and the replies GameMessageControl hands over. Wire layouts follow the
/// legacy shop (StateShop): a purchase is productID, byte stone goods (0 none, 7 small, 8 big)
/// and int stone count; a batch line (as the legacy cart's) is productID, int stone goods, int
/// stone count. A successful purchase, gift or bill sets the balances, takes the used
/// stones from the bag and removes the products sent from the cart before the event is raised.
/// </summary>
public static class ShopMessage
{
	// The product IDs of the last buy, gift or bill request; the reply carries no list.
	private static List<int> s_SentProductIDs = new List<int>();

	public static void SHBuyItemReq(int productId, int deductionType, int count)
	{
		s_SentProductIDs = new List<int> { productId };
		Singleton<ClientSocket>.instance.SendMessage((int)Major.SH_BASE, (int)SH_BASE.SH_BUYITEM_REQ, productId, (byte)deductionType, count);
	}

	/// <summary>
	/// ten and hundred are the small and big stones to use in all; they are spread over the
	/// products in order, each taking stones of its own deductionType ("7" small, "8" big) as far
	/// as its canDeductionValue allows (10 and 1000 cost units a stone).
	/// </summary>
	public static void SHBatchBuyReq(List<int> ids, int ten, int hundred)
	{
		s_SentProductIDs = new List<int>(ids);
		List<object> args = new List<object>();
		args.Add(ids.Count);
		foreach (int id in ids)
		{
			ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[id];
			int value = info == null ? 0 : info.canDeductionValue;
			string kind = info == null ? "" : info.deductionType;
			int type = 0;
			int stones = 0;
			if (kind == "7" && ten > 0 && value / 10 > 0)
			{
				type = 7;
				stones = System.Math.Min(ten, value / 10);
				ten -= stones;
			}
			else if (kind == "8" && hundred > 0 && value / 1000 > 0)
			{
				type = 8;
				stones = System.Math.Min(hundred, value / 1000);
				hundred -= stones;
			}
			args.Add(id);
			args.Add(type);
			args.Add(stones);
		}
		Singleton<ClientSocket>.instance.SendMessage((int)Major.SH_BASE, (int)SH_BASE.SH_BATCHBUY_REQ, args.ToArray());
	}

	public static void SHSendItemReq(string nick, List<int> ids)
	{
		SendWithNick((int)SH_BASE.SH_SENDITEM_REQ, nick, ids);
	}

	public static void SHBillReq(string nick, List<int> ids)
	{
		SendWithNick((int)SH_BASE.SH_BILL_REQ, nick, ids);
	}

	// nick, byte count, product IDs (as StateShop's gift).
	private static void SendWithNick(int minor, string nick, List<int> ids)
	{
		s_SentProductIDs = new List<int>(ids);
		List<object> args = new List<object>();
		args.Add(nick);
		args.Add((byte)ids.Count);
		foreach (int id in ids)
			args.Add(id);
		Singleton<ClientSocket>.instance.SendMessage((int)Major.SH_BASE, minor, args.ToArray());
	}

	/// <summary>
	/// 0: productID, diamond, gold, byte stone goods, int stones used. 15 (VIP tier needed):
	/// productID. Raises SHOP_SHBUYITEM_ACK(result[, productID]), and for a change-model card
	/// SHOP_BUYTRANSFIGURATION_ACK(productID).
	/// </summary>
	public static void OnSHBuyItemAck(Message message)
	{
		message.Clear();
		int result = 0;
		message.Pop(ref result);
		if (result == 0)
		{
			int productId = 0;
			int diamond = 0;
			int gold = 0;
			byte goodsId = 0;
			int stones = 0;
			message.Pop(ref productId).Pop(ref diamond).Pop(ref gold).Pop(ref goodsId).Pop(ref stones);
			DataShortcut.GetMyDatail().SetDiamondCash(diamond);
			DataShortcut.GetMyDatail().SetGoldCash(gold);
			UseStones(goodsId, stones);
			RemoveSentFromCart();
			GameEventControl.instance.TriggerEvent(GameEvent.SHOP_SHBUYITEM_ACK, result, productId);

			ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[productId];
			ItemInformationManager.ItemInformation item = info == null ? null : Singleton<ItemInformationManager>.instance[info.itemCode];
			if (item != null && item.ProductIDs(ShopType.ChangeModel).Contains(productId))
				GameEventControl.instance.TriggerEvent(GameEvent.SHOP_BUYTRANSFIGURATION_ACK, productId);
		}
		else if (result == 15)
		{
			int productId = 0;
			message.Pop(ref productId);
			GameEventControl.instance.TriggerEvent(GameEvent.SHOP_SHBUYITEM_ACK, result, productId);
		}
		else
		{
			GameEventControl.instance.TriggerEvent(GameEvent.SHOP_SHBUYITEM_ACK, result);
		}
	}

	/// <summary>
	/// 0: diamond, gold, then a count of (byte stone goods, int stones used). Raises
	/// SHOP_SHBATCHBUY_ACK(result).
	/// </summary>
	public static void OnBatchBuyAck(Message message)
	{
		message.Clear();
		int result = 0;
		message.Pop(ref result);
		if (result == 0)
		{
			int diamond = 0;
			int gold = 0;
			int count = 0;
			message.Pop(ref diamond).Pop(ref gold).Pop(ref count);
			DataShortcut.GetMyDatail().SetDiamondCash(diamond);
			DataShortcut.GetMyDatail().SetGoldCash(gold);
			for (int i = 0; i < count; i++)
			{
				byte goodsId = 0;
				int stones = 0;
				message.Pop(ref goodsId).Pop(ref stones);
				UseStones(goodsId, stones);
			}
			RemoveSentFromCart();
		}
		GameEventControl.instance.TriggerEvent(GameEvent.SHOP_SHBATCHBUY_ACK, result);
	}

	/// <summary>0: diamond. Raises SHOP_SHSENDITEM_ACK(result).</summary>
	public static void OnSHSendItemAck(Message message)
	{
		message.Clear();
		int result = 0;
		message.Pop(ref result);
		if (result == 0)
		{
			int diamond = 0;
			message.Pop(ref diamond);
			DataShortcut.GetMyDatail().SetDiamondCash(diamond);
			RemoveSentFromCart();
		}
		GameEventControl.instance.TriggerEvent(GameEvent.SHOP_SHSENDITEM_ACK, result);
	}

	/// <summary>0: the number of bills sent. Raises SHOP_SHBILL_ACK(result).</summary>
	public static void OnSHBillAck(Message message)
	{
		message.Clear();
		int result = 0;
		message.Pop(ref result);
		if (result == 0)
		{
			int billCount = 0;
			message.Pop(ref billCount);
			RemoveSentFromCart();
		}
		GameEventControl.instance.TriggerEvent(GameEvent.SHOP_SHBILL_ACK, result);
	}

	/// <summary>The star-fashion notice: StarEffectControl plays the star effect on it.</summary>
	public static void SHGetStarFashionAck(Message message)
	{
		GameEventControl.instance.TriggerEvent(GameEvent.SHOP_STARFASHION_ACK);
	}

	private static void UseStones(byte goodsId, int stones)
	{
		if (goodsId == 7)
			DataShortcut.M_BagData.AddSmallDeduction(-stones);
		else if (goodsId == 8)
			DataShortcut.M_BagData.AddBigDeduction(-stones);
	}

	private static void RemoveSentFromCart()
	{
		foreach (int id in s_SentProductIDs)
			DataShortcut.M_ShopData.RemoveProduct(id);
		s_SentProductIDs.Clear();
	}
}
