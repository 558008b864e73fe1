/*
 * Holds compose recipes keyed by the value of the first public field that GetFields returns,
 * because indexerFieldID is 1. Each loaded record is expanded into six condition strings and six
 * parameters, one per slot from 0 to 5. Slots 4 and 5 are properties fixed at 0.
 * GetNewOpenProductIDs filters the recipes by level range and by a gender derived from the
 * produced item, looked up through the shop and item tables.
 */
using System.Collections.Generic;

public class ComposeInformationManager : CollectionSingleton<ComposeInformationManager, ComposeInformationManager.ComposeInformation, int>
{
	public class ComposeInformation
	{
		public int productID;	//载入项目
		public int level;		//等级
		public int weight;		//权重
		public int costKey;		//道具IDXX
		public int costValue;	//道具数量

		public int type00;		//类型
		public int param00;		//参数
		public int type01;		//类型
		public int param01;		//参数
		public int type02;		//类型
		public int param02;		//参数
		/// <summary>
		/// Private, so the reflection loaders, which read only public fields, skip it;
		/// OnInformationHanlder fills it.
		/// </summary>
		private List<int> _params = new List<int>();

		public int type10;		//类型
		public int param10;		//参数
		public int type11;		//类型
		public int param11;		//参数
		public int type12;		//类型
		public int param12;		//参数

		public int type20;		//类型
		public int param20;		//参数
		public int type21;		//类型
		public int param21;		//参数
		public int type22;		//类型
		public int param22;		//参数

		public int type30;		//类型
		public int param30;		//参数
		public int type31;		//类型
		public int param31;		//参数
		public int type32;		//类型
		public int param32;		//参数

		/// <summary>
		/// Slots 4 and 5 are read-only properties, not fields, so the loaders never fill them and
		/// they always read 0.
		/// </summary>
		public int type40
		{
			get{ return 0; }
		}
		public int param40
		{
			get{ return 0; }
		}
		public int type41
		{
			get{ return 0; }
		}
		public int param41
		{
			get{ return 0; }
		}
		public int type42
		{
			get{ return 0; }
		}
		public int param42
		{
			get{ return 0; }
		}

		public int type50
		{
			get{ return 0; }
		}
		public int param50
		{
			get{ return 0; }
		}
		public int type51
		{
			get{ return 0; }
		}
		public int param51
		{
			get{ return 0; }
		}
		public int type52
		{
			get{ return 0; }
		}
		public int param52
		{
			get{ return 0; }
		}

		public int price;		//道具价钱

		/// <summary>
		/// Resolved through the shop table on every read.
		/// </summary>
		public int itemCode
		{
			get{ return Singleton<ShopInformationManager>.instance[productID].itemCode; }
		}

		public string productName
		{
			get{ return Singleton<ItemInformationManager>.instance[itemCode].itemName; }
		}
		public List<int> Params
		{
			get { return _params;}
		}
		private List<int> _prices = new List<int>();
		public List<int> prices
		{
			get { return _prices;}
		}
		private List<string> _conditions = new List<string>();
		public List<string> conditions
		{
			get { return _conditions;}
		}
	}

	protected override int indexerFieldID { get { return 1; } }


	protected override bool OnInformationHanlder(ComposeInformation information)
	{
		information.conditions.Clear();
		const string NAME = "COMPOSE_";
		// Each string joins a slot's first type with its second and third type and param pairs.
		// For example, type00 3, type01 1, param01 5, type02 0 and param02 0 give
		// "COMPOSE_3_1_5_0_0"; slots 4 and 5 always give "COMPOSE_0_0_0_0_0".
		information.conditions.Add(NAME+information.type00+"_"+information.type01+"_"+information.param01+"_"+information.type02+"_"+information.param02);
		information.conditions.Add(NAME+information.type10+"_"+information.type11+"_"+information.param11+"_"+information.type12+"_"+information.param12);
		information.conditions.Add(NAME+information.type20+"_"+information.type21+"_"+information.param21+"_"+information.type22+"_"+information.param22);
		information.conditions.Add(NAME+information.type30+"_"+information.type31+"_"+information.param31+"_"+information.type32+"_"+information.param32);
		information.conditions.Add(NAME+information.type40+"_"+information.type41+"_"+information.param41+"_"+information.type42+"_"+information.param42);
		information.conditions.Add(NAME+information.type50+"_"+information.type51+"_"+information.param51+"_"+information.type52+"_"+information.param52);
		// Params takes the first param of each slot, which the condition strings leave out.
		information.Params.Clear();
		information.Params.Add(information.param00);
		information.Params.Add(information.param10);
		information.Params.Add(information.param20);
		information.Params.Add(information.param30);
		information.Params.Add(information.param40);
		information.Params.Add(information.param50);

		// Appends six zero prices, one per slot, on each call.
		information.prices.Add(0);
		information.prices.Add(0);
		information.prices.Add(0);
		information.prices.Add(0);
		information.prices.Add(0);
		information.prices.Add(0);
		// The base returns true, so ParseMessage keeps every record.
		return base.OnInformationHanlder(information);
	}

	public List<int> GetNewOpenProductIDs(int minLevel,int maxLevel)
	{
		// Copies the dictionary into a list of pairs, keeps the matching pairs and returns their
		// keys, in the dictionary's enumeration order.
		return new List<KeyValuePair<int,ComposeInformation>>(_informations).FindAll(
			obj=> {
				var shop = Singleton<ShopInformationManager>.instance[obj.Value.productID];
				if(shop == null)
				{
					// A recipe whose product or item is missing is logged and left out, and the
					// search continues.
					Singleton<LogManager>.instance.DebugLogError("Compose Error: Opening PID["+obj.Value.productID+"] Not Existed.");
					return false;
				}
				var item = Singleton<ItemInformationManager>.instance[shop.itemCode];
				if(item == null)
				{
					Singleton<LogManager>.instance.DebugLogError("Compose Error: Opening ItemCode["+shop.itemCode+"] Not Existed.");
					return false;
				}
				// An item smallType under 100 gives gender 1 and anything else gives 0; for
				// example, smallType 40 matches only a player whose M_Gender is 1.
				byte gender = (byte)(item.smallType < 100 ? 1 : 0);
				// The range excludes minLevel and includes maxLevel: with 10 and 20, levels 11
				// through 20 pass.
				return obj.Value.level > minLevel && obj.Value.level <= maxLevel && gender == (byte)DataShortcut.GetMyDatail().M_Gender;
			}).ConvertAll<int>(input=>input.Key);
	}
}
