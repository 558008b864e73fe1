/*
 * Keeps a shopping cart keyed by item code, where each entry (CartInformation) holds the chosen
 * product variant, its day or use limits and a menu of deduction options, and computes totals per
 * cost type. Two kinds of deduction item, small and big, are shared by all entries:
 * _deductionCurUse holds the unclaimed count of each, and _curCartDeduction records which type and
 * how many items each entry has claimed. The selectedDeductions getter builds an entry's menu and
 * takes items from that pool. The selectedDeductionFlag setter hands an entry's claim back through
 * CurCartDeductionChange and raises lastChangeSelectItemCode, lastChangeSelectCount and
 * curCartCount so the following getter passes rebuild the menus. initCart, ResetProduct and
 * ClearDeductionInfo reset the pool and records before menus are rebuilt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using garmemexKit;



/*购物车类*/
public class ShoppingCartManager : Singleton<ShoppingCartManager>, ICollectionSingleton
{
	/// <summary>
	/// Item code of the entry whose deduction choice changed last, or 0 for none. The
	/// selectedDeductionFlag setter sets it. The changed entry's own getter clears it on its second
	/// pass, and initCart and RemoveAll also clear it. Any other entry that sees a non-zero value
	/// not equal to its own code treats it as a signal to rebuild its menu.
	/// </summary>
	public int lastChangeSelectItemCode = 0;
	/// <summary>
	/// The selectedDeductionFlag setter sets this to 2. Each pass through the cached-record branch
	/// of selectedDeductions takes one off, clamped at 0. While it is above 0, that pass clears and
	/// rebuilds the lists, so the next two such passes, for any entries, are forced rebuilds.
	/// </summary>
	public int lastChangeSelectCount = 0;

	/// <summary>
	/// One cart entry. itemValue (labels), selectedDeductionValue (amounts in cost units) and
	/// selectedDeductionType (deduction item code, 0 for none) are parallel lists, and
	/// _selectedDeductionFlag indexes into all three.
	/// </summary>
	public class CartInformation
	{

		public int itemCode; 						// 商品ID
		/// <summary>
		/// -1 means no use limit. productID uses this to decide whether the day flags or the use
		/// flags pick the variant.
		/// </summary>
		public Int16 timesLimit = -1;				// -1 次数限制
		public Int16 dayLimit = -1;					// -1 天数限制
		public bool selected = true;				// 商品是否选中
		public List<int> selectedDeductionType = new List<int>();          // 商品选中的抵扣类型表
		public List<int> selectedDeductionValue = new List<int>();         // 商品选中的抵扣值表
		public List<string> itemValue = new List<string>();                // 抵扣总值表
		/// <summary>
		/// Amount in cost units that this entry currently deducts. selectedDeductionCost writes it
		/// from the selected option, and initCart also writes it. allMoneyM_String and
		/// allMoneyM_DeductionString add it up, so those totals reflect the last time
		/// selectedDeductionCost was read.
		/// </summary>
		public int deductionValue = 0;                                     // 商品正在抵扣值
		public bool isChangeDeductionType = false;                         // 是否改变物品的抵扣类型
		/// <summary>
		/// Number of deduction items, not cost units, that this entry claimed on its last
		/// computation. The refresh branch compares it with the current need to decide whether the
		/// entry wants more.
		/// </summary>
		public int lastChangeDeductionValue = 0;							// 改变物品抵扣类型后的抵扣值
		/// <summary>
		/// While true, the next selectedDeductions pass clears the three lists and recomputes them.
		/// It is set by selectedFlag, by a change on this entry or on another entry, and cleared
		/// once a recompute finishes.
		/// </summary>
		public bool isSelectTypeFlag = false;

		/// <summary>
		/// Stamp compared with the manager's curCartCount. When no rebuild is pending and curCount
		/// &gt;= curCartCount, the getter returns the cached lists. Every compute copies
		/// curCartCount into this field, and each deduction change raises curCartCount, which makes
		/// every entry stale once.
		/// </summary>
		public int curCount = 0;
		/// <summary>
		/// Counts getter passes that saw another entry's change. On the second pass it goes back to
		/// 0, and the setter also zeroes it.
		/// </summary>
		private int RunSelectedDeductionsCount = 0;
		private bool _isHaveDeduction = false;
		private bool _isCanDeduction = false;
		/// <summary>
		/// Set by the setter when the new choice has type 0 or the entry has no claim record. The
		/// getter then returns the cached lists instead of rebuilding on the passes that follow.
		/// </summary>
		private bool isSelectNoUse = false;  										//是否是不使用道具选项
		/// <summary>
		/// Counts getter passes made while this entry is lastChangeSelectItemCode. The second pass
		/// clears that signal.
		/// </summary>
		public int isUpdateCount = 0;
		/// <summary>
		/// Set when this entry rebuilds because of another entry's change. The next setter call
		/// then only stores the index, without handing back claims or raising curCartCount, and
		/// clears this flag.
		/// </summary>
		private bool isOtherChange = false;  										// 是否被其它商品改变
		private int _selectedDeductionFlag = 0;

		//购物车商品ID数据
		public List<int> productIDs {
			get {
				// Product variants for this item code. _selectedFlag indexes this list in
				// selectedProductID.
				return Singleton<ItemInformationManager>.instance [this.itemCode].productIDs;
			}
		}
		//购物车商品
		public List<string> products {
			get {
				// Builds one label per variant: the use-limit text if timesLimit is not -1, else
				// the day-limit text if dayLimit is not -1, else the unlimited text. Example:
				// timesLimit -1 and dayLimit 7 gives 7 followed by the LIMIT_2 text.
				List<string> list = new List<string> ();
				foreach (int current in this.productIDs) {
					ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance [current];
					list.Add ((shopInformation.timesLimit == -1) ? ((shopInformation.dayLimit == -1) ? UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_LIMIT_1] : (shopInformation.dayLimit + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_LIMIT_2])) : (shopInformation.timesLimit + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_LIMIT_3]));
				}
				return list;
			}
		}

		/// <summary>
		/// 获取所有的抵扣选项列表
		/// </summary>
		/// <value>The selected deductions.</value>
		public List<string> selectedDeductions {
			// Returns the option labels. Reading it can also rewrite the value and type lists,
			// this entry's claim record, and the shared pool. In order, it takes the early exits
			// for products without deduction, keeps curCartCount in bounds, handles change
			// signals, decides between cache and rebuild, and then either runs a first-time
			// compute (no record) or refreshes an existing record.
			get {
				// A first deduction type of 0 means the product takes no deduction: one tip1
				// option with value 0 and type 0. The List indexer throws if deductionTypeID is
				// empty, so it must have at least one element.
				if (Singleton<ShopInformationManager>.instance [this.selectedProductID].deductionTypeID [0] == 0) {
					this.itemValue.Clear ();
					this.selectedDeductionValue.Clear ();
					this.selectedDeductionType.Clear ();
					this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP1]);
					this.selectedDeductionValue.Add (0);
					this.selectedDeductionType.Add (0);
					this._isCanDeduction = true;
					return this.itemValue;
				}
				// 这些物品表示无继续增加抵扣选项，直接返回默认的抵扣表
				if (Singleton<ShopInformationManager>.instance [this.selectedProductID].canDeductionValue == 0) {
					this.itemValue.Clear ();
					this.selectedDeductionValue.Clear ();
					this.selectedDeductionType.Clear ();
					this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP1]);
					this.selectedDeductionValue.Add (0);
					this.selectedDeductionType.Add (0);
					this._isCanDeduction = true;
					return this.itemValue;
				}
				//如果此时购物车的商品比此时购物数量已选单位少 以购物车的为主
				if (Singleton<ShoppingCartManager>.instance.selectedProductIDs.Count < Singleton<ShoppingCartManager>.instance.curCartCount) {
					Singleton<ShoppingCartManager>.instance.curCartCount = Singleton<ShoppingCartManager>.instance.selectedProductIDs.Count;
				}
				//只有改变一级商品的时候 选择列表需要刷新
				if (Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode != 0 && Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode != this.itemCode) {
					this.isSelectTypeFlag = true;
					this.isOtherChange = true;
					this.RunSelectedDeductionsCount++;

					// 判断改变的是否是不使用道具选项
					if (RunSelectedDeductionsCount == 2) {
						if (isSelectNoUse) {
							this.RunSelectedDeductionsCount = 0;
							this.isSelectTypeFlag = false;  						//如果不使用的就不需要返回
							this.isOtherChange = false;

							return this.itemValue;
						}

						this.RunSelectedDeductionsCount = 0;
						this.isOtherChange = false;
					}
				} else if (Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode != 0 && Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode == this.itemCode) {
					//当扣减属性需知道是该道具时 需要执行两次
					this.isUpdateCount++;
					if (this.isUpdateCount == 2) {
						Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode = 0;
						this.isUpdateCount = 0;
						this.curCount++;
						return this.itemValue;
					} else {
						if (!isSelectNoUse) {
							isSelectTypeFlag = true;
						} else {
							return this.itemValue;
						}
					}
				}


				// Without a pending rebuild, an entry already stamped with the current
				// curCartCount returns its cached lists. With one, the lists are emptied before
				// recomputing.
				if (!isSelectTypeFlag) {
					if (this.curCount >= Singleton<ShoppingCartManager>.instance.curCartCount) {
						return this.itemValue;
					}
				} else {
					//对此数据进行重置
					this.itemValue.Clear ();
					this.selectedDeductionValue.Clear ();
					this.selectedDeductionType.Clear ();
				}

				//如果下一级抵扣选项的最大数值等于进入商品的计数时，不在执行以下的代码
				if (!isSelectTypeFlag && this.curCount >= Singleton<ShoppingCartManager>.instance.curCartCount) {
					return this.itemValue;
				}
				//下面是遍历抵扣信息，并初始化抵扣列表


				ShoppingCartManager.CartDeduction cartDeduction = new ShoppingCartManager.CartDeduction ();
				// Becomes true once the small branch has produced an option. The big branch then
				// lists its option without claiming, so at most one type takes items from the pool
				// in a pass.
				bool isForceEnterFlag = false;
				// Small items taken from the pool during a refresh rebuild. The end of the refresh
				// branch adds them back to the small pool.
				int changeValue = 0;

				ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance [this.itemCode];
				// These are the owned totals from the bag, while _deductionCurUse holds the part
				// still unclaimed by other entries.
				int smallDeductionCount = DataShortcut.M_BagData.GetSmallDeductionCount (); 			// 得到当前小黑石的个数      
				int bigDeductionCount = DataShortcut.M_BagData.GetBigDeductionCount (); 				// 得到当前大黑石的个数
				int smallDeductionItemCode = ItemHelper.GetSmallDeductionItemcode ();  					//获取小黑石的itemCode
				int bigDeductionItemCode = ItemHelper.GetBigDeductionItemcode ();       				//获取大黑石的itemCode
				//下面一段代码，用于查看此商品是否已经计算，如果计算过就直接添加不计算
				if (!Singleton<ShoppingCartManager>.instance._curCartDeduction.ContainsKey (this.itemCode)) {
					this.isSelectTypeFlag = false;
					this.itemValue.Clear ();
					this.selectedDeductionValue.Clear ();
					this.selectedDeductionType.Clear ();
					// Maximum amount in cost units that the selected product may deduct.
					int curNeedDeductionValue = Singleton<ShopInformationManager>.instance [this.selectedProductID].canDeductionValue;

					// 判断当前拥有的两种石头数量均为0的情况
					if (smallDeductionCount == 0 && bigDeductionCount == 0) {
						this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP2]);
						this._isHaveDeduction = false;
					} else if (((!Singleton<ShoppingCartManager>.instance._deductionCurUse.ContainsKey (smallDeductionItemCode)) || Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] == 0) && ((!Singleton<ShoppingCartManager>.instance._deductionCurUse.ContainsKey (bigDeductionItemCode)) || Singleton<ShoppingCartManager>.instance._deductionCurUse [bigDeductionItemCode] == 0)) {
						this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP5]);
						this._isHaveDeduction = false;
					} else {
						//保存小大黑石的Itemcode
						int itemCode1 = ItemHelper.GetSmallDeductionItemcode ();
						int itemCode2 = ItemHelper.GetBigDeductionItemcode ();
						//遍历购物车对应道具的石头                
						foreach (int cacheDeduction in Singleton<ShopInformationManager>.instance[selectedProductID].deductionTypeID) {
							if (cacheDeduction == 7) {  //小黑石
								if (smallDeductionCount == 0) {
									this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP2]);
									this._isHaveDeduction = false;
									break;
								} else {
									//获得商品的抵扣道具，得到小黑石的抵扣道具
									ItemInformationManager.ItemInformation itemInformation3 = Singleton<ItemInformationManager>.instance [itemCode1];
									// Each small item covers 10 cost units. Example: a need of 35
									// and a pool of 5 gives 35 < 50, so the entry claims 35/10 = 3
									// items, shows 3, stores value 35, and the pool drops to 2.
									if (curNeedDeductionValue < Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode1] * 10) {
										// 大于，直接设置数值，无需额外抵扣
										this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + curNeedDeductionValue / 10 + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation3.itemName);
										this.selectedDeductionValue.Add (curNeedDeductionValue);
										Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode1] -= curNeedDeductionValue / 10;
										isForceEnterFlag = true;

										cartDeduction.deductionType = itemCode1;
										cartDeduction.deductionValue = curNeedDeductionValue / 10;
										this.lastChangeDeductionValue = curNeedDeductionValue / 10;

									} else {
										// The pool cannot cover the whole need, so the entry
										// claims all of it. Example: a need of 80 and a pool of 5
										// claims 5 items worth 50, and the pool becomes 0. A need
										// of exactly 50 also lands here, with the same result.
										cartDeduction.deductionType = itemCode1;
										cartDeduction.deductionValue = Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode1];
										this.lastChangeDeductionValue = Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode1];

										this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation3.itemName);
										this.selectedDeductionValue.Add (Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode1] * 10);

										Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode1] = 0;

										isForceEnterFlag = true;
									}
									this.selectedDeductionType.Add (itemCode1);
									this._isHaveDeduction = true;
								}
							} else if (cacheDeduction == 8) {  //大黑石
								// Each big item covers 1000 cost units, and integer division drops
								// any remainder below 1000.
								if (bigDeductionCount == 0) {
									this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP2]);
									this._isHaveDeduction = false;
									break;
								} else {
									ItemInformationManager.ItemInformation itemInformation4 = Singleton<ItemInformationManager>.instance [itemCode2];
									if (!isForceEnterFlag) {
										// Example: a need of 2500 and a pool of 1 gives 2 > 1, so
										// the entry claims the single item worth 1000. With a pool
										// of 4 it claims 2 items worth 2000, and the pool becomes
										// 2.
										if (curNeedDeductionValue / 1000 > Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2]) {
											this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2] + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation4.itemName);
											this.selectedDeductionValue.Add (1000 * Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2]);
											cartDeduction.deductionType = itemCode2;
											cartDeduction.deductionValue = Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2];
											Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2] = 0;
										} else {
											this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + (curNeedDeductionValue / 1000) + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation4.itemName);
											this.selectedDeductionValue.Add (1000 * (curNeedDeductionValue / 1000));
											cartDeduction.deductionType = itemCode2;
											cartDeduction.deductionValue = curNeedDeductionValue / 1000;

											Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2] -= curNeedDeductionValue / 1000;
										}
									} else {
										// A small claim was already made, so the big option is
										// only listed. The record keeps the small claim, and the
										// pool is not touched.
										if (curNeedDeductionValue / 1000 > Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2]) {
											this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2] + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation4.itemName);
											this.selectedDeductionValue.Add (1000 * Singleton<ShoppingCartManager>.instance._deductionCurUse [itemCode2]);

										} else {
											this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + (curNeedDeductionValue / 1000) + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation4.itemName);
											this.selectedDeductionValue.Add (1000 * (curNeedDeductionValue / 1000));
										}
									}
									this.selectedDeductionType.Add (itemCode2);
									this._isHaveDeduction = true;
								}
							}
						}
					}
					// 如果有可选择的选项则向最后添加一个选项不使用
					if (this._isHaveDeduction) {
						this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP5]);
						this.selectedDeductionValue.Add (0);
						this.selectedDeductionType.Add (0);
					} else {
						this.selectedDeductionValue.Add (0);
						this.selectedDeductionType.Add (0);

						cartDeduction.deductionType = 0;
						cartDeduction.deductionValue = 0;
					}
					// Stamps the entry as up to date, then stores the record. The surrounding
					// ContainsKey check keeps Dictionary.Add from meeting a duplicate key.
					this.curCount = Singleton<ShoppingCartManager>.instance.curCartCount;
					//如果购物车中没存储此商品则存储
					Singleton<ShoppingCartManager>.instance._curCartDeduction.Add (this.itemCode, cartDeduction);
				}

				//如果这个商品的类型已经存储在_curCartDeduction中了则进入该else
				else {
					// The record exists. By default this refresh keeps the lists, and it rebuilds
					// (isReInitFlag) when this entry is flagged or when lastChangeSelectCount
					// still has forced passes left.
					bool isReInitFlag = false;

					if (this.isSelectTypeFlag) {
						isReInitFlag = true;
					}

					if (Singleton<ShoppingCartManager>.instance.lastChangeSelectCount > 0) {
						this.itemValue.Clear ();
						this.selectedDeductionValue.Clear ();
						this.selectedDeductionType.Clear ();
						isReInitFlag = true;
					}
					Singleton<ShoppingCartManager>.instance.lastChangeSelectCount -= 1;
					if (Singleton<ShoppingCartManager>.instance.lastChangeSelectCount < 0) {
						Singleton<ShoppingCartManager>.instance.lastChangeSelectCount = 0;
					}


					// The same two no-option checks as in the first-time branch, now made against
					// the current pool.
					int curNeedDeductionValue1 = Singleton<ShopInformationManager>.instance [this.selectedProductID].canDeductionValue;
					if (smallDeductionCount == 0 && bigDeductionCount == 0) {
						this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP2]);
						this._isHaveDeduction = false;
					}
					//如果小黑石和大黑石都没有抵扣的话
					else if (((!Singleton<ShoppingCartManager>.instance._deductionCurUse.ContainsKey (smallDeductionItemCode)) || (Singleton<ShoppingCartManager>.instance._deductionCurUse.ContainsKey (smallDeductionItemCode) && Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] == 0))
						&& ((!Singleton<ShoppingCartManager>.instance._deductionCurUse.ContainsKey (bigDeductionItemCode)) || (Singleton<ShoppingCartManager>.instance._deductionCurUse.ContainsKey (bigDeductionItemCode) && Singleton<ShoppingCartManager>.instance._deductionCurUse [bigDeductionItemCode] == 0))) {
						this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP5]);
						this._isHaveDeduction = false;
					} else {
						//遍历黑石组合类型列表
						foreach (int current2 in Singleton<ShopInformationManager>.instance[selectedProductID].deductionTypeID) {
							//如果是小黑石
							if (current2 == 7) {
								if (smallDeductionCount == 0) {
									//如果小黑石数量为0
									this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP2]);
									this._isHaveDeduction = false;
									break;
								} else {
									//如果小黑石数量大于0
									if (Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] > 0) {
										ItemInformationManager.ItemInformation itemInformation5 = Singleton<ItemInformationManager>.instance [smallDeductionItemCode];
										// When this condition holds, the lists are emptied and the
										// small option is recomputed, and isReInitFlag is then
										// forced on for the rest of this pass.
										if (isReInitFlag || ((curNeedDeductionValue1 / 10 > this.lastChangeDeductionValue) && (smallDeductionItemCode == this.deductionValue))) {
											this.itemValue.Clear ();
											this.selectedDeductionValue.Clear ();
											this.selectedDeductionType.Clear ();
											isReInitFlag = true;
											//查看小黑石数量是否够支付
											if (curNeedDeductionValue1 <= Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] * 10) {
												if (isReInitFlag) {
													changeValue = curNeedDeductionValue1 / 10;
												}
												this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + curNeedDeductionValue1 / 10 + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation5.itemName);
												this.selectedDeductionValue.Add (curNeedDeductionValue1);
												if (this.isSelectTypeFlag) {
													if (Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionType == smallDeductionItemCode) {
														Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] -= curNeedDeductionValue1 / 10;
														Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionValue = curNeedDeductionValue1 / 10;
														this.lastChangeDeductionValue = curNeedDeductionValue1 / 10;
													}
												} else if (Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode == itemCode) {
													if (Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionType == smallDeductionItemCode) {
														Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] -= curNeedDeductionValue1 / 10;
														Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionValue = curNeedDeductionValue1 / 10;
														this.lastChangeDeductionValue = curNeedDeductionValue1 / 10;
													}
												} else {
													if (Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionType == smallDeductionItemCode) {
														if (this.lastChangeDeductionValue < curNeedDeductionValue1 / 10) {
															Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] -= curNeedDeductionValue1 / 10 - this.lastChangeDeductionValue / 10;
														}
														Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionValue = curNeedDeductionValue1 / 10;
														this.lastChangeDeductionValue = curNeedDeductionValue1 / 10;
													}
												}
												isForceEnterFlag = true;
											} else {
												this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation5.itemName);
												this.selectedDeductionValue.Add (Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] * 10);
												this.lastChangeDeductionValue = Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode];
												Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionValue = Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode];

												if (isReInitFlag) {
													changeValue = Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode];
												}
												Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] = 0;
												isForceEnterFlag = true;
											}
											this.selectedDeductionType.Add (smallDeductionItemCode);
											this._isHaveDeduction = true;
										}

									} else {
										// The pool is empty, but this entry's record already holds
										// small items: when rebuilding, the full-need option is
										// still shown, without claiming anything.
										ItemInformationManager.ItemInformation itemInformation6 = Singleton<ItemInformationManager>.instance [smallDeductionItemCode];
										if (isReInitFlag && Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionType == smallDeductionItemCode) {
											this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + curNeedDeductionValue1 / 10 + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation6.itemName);
											this.selectedDeductionValue.Add (curNeedDeductionValue1);
											isForceEnterFlag = true;
											this.selectedDeductionType.Add (smallDeductionItemCode);
											this._isHaveDeduction = true;
										}
									}
								}
							}
							//小黑石操作完成

							//抵扣类型选择大黑石
							else if (current2 == 8) {
								// Reached for type 8. Claims are only made when no small option
								// was produced in this pass.
								ItemInformationManager.ItemInformation itemInformation6 = Singleton<ItemInformationManager>.instance [bigDeductionItemCode];
								//判断大黑石是否已经计算过
								if (!isForceEnterFlag) {
									if (bigDeductionCount == 0) {
										this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP2]);
										this._isHaveDeduction = false;
										break;
									} else if (Singleton<ShoppingCartManager>.instance._deductionCurUse [bigDeductionItemCode] > 0) {
										if (isReInitFlag || ((curNeedDeductionValue1 / 1000 > this.lastChangeDeductionValue) && (bigDeductionItemCode == this.deductionValue))) {
											this.itemValue.Clear ();
											this.selectedDeductionValue.Clear ();
											this.selectedDeductionType.Clear ();
											isReInitFlag = true;
											int needValue = curNeedDeductionValue1 / 1000;
											ItemInformationManager.ItemInformation itemInformation7 = Singleton<ItemInformationManager>.instance [bigDeductionItemCode];
											// Capped by the owned count, not the pool. Example: a
											// need of 3000 with 2 owned gives an option of 2 items
											// worth 2000. The pool and record change only if the
											// record's type is big.
											if (bigDeductionCount == 0 || needValue > bigDeductionCount) {
												this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + bigDeductionCount + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation7.itemName);
												this.selectedDeductionValue.Add (1000 * bigDeductionCount);

												if (Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionType == bigDeductionItemCode) {
													Singleton<ShoppingCartManager>.instance._deductionCurUse [bigDeductionItemCode] -= bigDeductionCount;
													Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionValue = bigDeductionCount;
												}
											} else {
												this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + needValue + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation7.itemName);
												this.selectedDeductionValue.Add (1000 * needValue);
												if (Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionType == bigDeductionItemCode) {
													Singleton<ShoppingCartManager>.instance._deductionCurUse [bigDeductionItemCode] -= needValue;
													Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionValue = needValue;
												}
											}
											this.selectedDeductionType.Add (bigDeductionItemCode);
											this._isHaveDeduction = true;
										}
									} else {
										// The pool has no big items left: show the amount already
										// in this entry's record, times 1000.
										if (Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionType == bigDeductionItemCode) {
											this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionValue + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation6.itemName);
											this.selectedDeductionValue.Add (1000 * Singleton<ShoppingCartManager>.instance._curCartDeduction [itemCode].deductionValue);
											this.selectedDeductionType.Add (bigDeductionItemCode);

											this._isHaveDeduction = true;
										}
									}
								} else {
									// A small option exists, so the big option is listed for
									// choice without any claim.
									if (isReInitFlag && (Singleton<ShoppingCartManager>.instance._deductionCurUse [bigDeductionItemCode] > 0)) {
										int needValue = curNeedDeductionValue1 / 1000;
										ItemInformationManager.ItemInformation itemInformation7 = Singleton<ItemInformationManager>.instance [bigDeductionItemCode];
										if (bigDeductionCount == 0 || needValue > bigDeductionCount) {
											this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + bigDeductionCount + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation7.itemName);
											this.selectedDeductionValue.Add (1000 * bigDeductionCount);
										} else {
											this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP3] + needValue + UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP4] + itemInformation7.itemName);
											this.selectedDeductionValue.Add (1000 * needValue);
										}
										this.selectedDeductionType.Add (bigDeductionItemCode);
										this._isHaveDeduction = true;
									}
								}
							}
						}
					}
					this.isSelectTypeFlag = false;
					// 如果有可选择的选项则初始化
					if (isReInitFlag) {
						if (this._isHaveDeduction) {
							if (changeValue > 0) {
								Singleton<ShoppingCartManager>.instance._deductionCurUse [smallDeductionItemCode] += changeValue;
							}
							this.itemValue.Add (UserMgr.getInstance.languageReader [LanguageKey.SHOP_MANAGER_DEDUCTIONS_TIP5]);
							this.selectedDeductionValue.Add (0);
							this.selectedDeductionType.Add (0);
						} else {
							this.selectedDeductionValue.Add (0);
							this.selectedDeductionType.Add (0);
						}
					}
					this.curCount = Singleton<ShoppingCartManager>.instance.curCartCount;
				}
				//解决第二第二件物品当前选中处理
				if (Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode == itemCode && isUpdateCount == 2) {
					Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode = 0;
					isUpdateCount = 0;
				}
				return this.itemValue;
			}
		}

		public string selectedDeductionCost {
			// Returns "-" plus the amount of the selected option. As a side effect it writes
			// deductionValue, which is 0 when it returns empty. It returns empty when there are no
			// deduction options, when the index is past the list, or when the amount is 0.
			// Example: values [35, 0] give "-35" at index 0 and empty at index 1. The default
			// case, for index 4 and up, reads element 0.
			get {
				string str = null;
				this.deductionValue = 0;
				if (!this._isHaveDeduction) {
					return string.Empty;
				}
				switch (this._selectedDeductionFlag) {
				case 0:
					if (this.selectedDeductionValue.Count < 1) {
						return string.Empty;
					} else {
						this.deductionValue = this.selectedDeductionValue [0];
						str = "-" + this.selectedDeductionValue [0] + string.Empty;
						break;
					}
				case 1:
					if (this.selectedDeductionValue.Count < 2) {
						return string.Empty;
					} else {
						this.deductionValue = this.selectedDeductionValue [1];
						str = "-" + this.selectedDeductionValue [1] + string.Empty;
						break;
					}
				case 2:
					if (this.selectedDeductionValue.Count < 3) {
						return string.Empty;
					} else {
						this.deductionValue = this.selectedDeductionValue [2];
						str = "-" + this.selectedDeductionValue [2] + string.Empty;
						break;
					}
				case 3:
					if (this.selectedDeductionValue.Count < 4) {
						return string.Empty;
					} else {
						this.deductionValue = this.selectedDeductionValue [3];
						str = "-" + this.selectedDeductionValue [3] + string.Empty;
						break;
					}
				default:
					this.deductionValue = this.selectedDeductionValue [0];
					str = "-" + this.selectedDeductionValue [0] + string.Empty;
					break;
				}
				if (str == "-0") {
					return string.Empty;
				}
				return str;
			}
		}

		//获得当前正在选择的抵扣道具itemCode
		public byte GetDeductionType ()
		{
			// Maps the selected option's item code to 7 (small) or 8 (big). "No use" or an index
			// out of range gives 0.
			if (this._selectedDeductionFlag >= 0 && _selectedDeductionFlag < this.selectedDeductionValue.Count) {
				if (this.selectedDeductionType [this._selectedDeductionFlag] == ItemHelper.GetSmallDeductionItemcode ()) {
					return 7;
				} else if (this.selectedDeductionType [this._selectedDeductionFlag] == ItemHelper.GetBigDeductionItemcode ()) {
					return 8;
				} else {
					return 0;
				}
			} else {
				return 0;
			}
		}

		//获得当前正在选择的抵扣道具值
		public int GetDeductionValue ()
		{
			// Turns the selected amount in cost units into an item count: 35 with the small type
			// gives 3, and 2000 with the big type gives 2. Type 0 gives 0.
			if (this._selectedDeductionFlag >= 0 && _selectedDeductionFlag < this.selectedDeductionType.Count) {
				int deductionValu = 0;
				if (this.selectedDeductionType [this._selectedDeductionFlag] == ItemHelper.GetSmallDeductionItemcode ()) {
					deductionValu = this.selectedDeductionValue [this._selectedDeductionFlag] / 10;
				} else if (this.selectedDeductionType [this._selectedDeductionFlag] == ItemHelper.GetBigDeductionItemcode ()) {
					deductionValu = this.selectedDeductionValue [this._selectedDeductionFlag] / 1000;
				}
				return deductionValu;
			}
			return 0;
		}

		// 抵扣选项是否拥有
		public bool isHaveDeduction {
			get {
				// Also cleared by ResetProduct and set by the selectedDeductions getter.
				return this._isHaveDeduction;
			}
			set {
				this._isHaveDeduction = value;
			}
		}

		// 是否可以抵扣
		public bool isCanDeduction {
			get {
				// Set to true by the selectedDeductions getter when the product takes no
				// deduction, and cleared by ResetProduct.
				return this._isCanDeduction;
			}
			set {
				this._isCanDeduction = value;
			}
		}

		// 当前购物车选中的抵扣类型
		public int selectedDeductionFlag {
			// Setting a different non-negative index counts as a user change. The current claim is
			// handed back to the pool (the record's type is updated first so the right pool gets
			// it), the record takes the new option's type, and the change signals go up so later
			// getter passes rebuild. The record's item count is left for those passes to
			// recompute. When a record exists, value must be a valid index into
			// selectedDeductionType or the indexer throws.
			get {
				return this._selectedDeductionFlag;
			}
			set {
				if ((this._selectedDeductionFlag != value) && (value >= 0)) {

					// Echo of an index set during another entry's rebuild: store it only.
					if (this.isOtherChange) {
						this._selectedDeductionFlag = value;
						this.isOtherChange = false;
						return;
					}

					// The old index is past the list, for example after the lists were cleared.
					// The index is then just reset, and no claim is handed back.
					if (this._selectedDeductionFlag >= this.selectedDeductionType.Count) {
						this._selectedDeductionFlag = 0;
					} else {
						this.RunSelectedDeductionsCount = 0;
						if (Singleton<ShoppingCartManager>.instance._curCartDeduction.ContainsKey (this.itemCode)) {
							//如果此物品的抵扣方式换成 “不使用“ 的话，需要把原来区域回归最初

							if (this._selectedDeductionFlag > -1) {
								Singleton<ShoppingCartManager>.instance._curCartDeduction [this.itemCode].deductionType = this.selectedDeductionType [this._selectedDeductionFlag];
							}
							Singleton<ShoppingCartManager>.instance.CurCartDeductionChange (this.itemCode);
						} else {
							Singleton<ShoppingCartManager>.instance.initdeductionCurUse ();

						}

						//判断类型发生改变并关闭可更新的按钮
						this.isChangeDeductionType = true;
						// Forces the next two cached-record passes to rebuild. Raising
						// curCartCount makes every entry stale.
						Singleton<ShoppingCartManager>.instance.lastChangeSelectCount = 2;
						if (Singleton<ShoppingCartManager>.instance._curCartDeduction.ContainsKey (this.itemCode)) {
							Singleton<ShoppingCartManager>.instance._curCartDeduction [this.itemCode].deductionType = this.selectedDeductionType [value];
						}
						Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode = this.itemCode;
						Singleton<ShoppingCartManager>.instance.curCartCount += 1;
						if (Singleton<ShoppingCartManager>.instance._curCartDeduction.ContainsKey (this.itemCode)) {
							if (Singleton<ShoppingCartManager>.instance._curCartDeduction [this.itemCode].deductionType == 0) {
								isSelectNoUse = true;
							} else {
								isSelectNoUse = false;
							}
						} else {
							isSelectNoUse = true;
						}
					}
				}
				// A negative value selects the last option. Example: 3 labels and -1 gives index
				// 2, with a floor of 0 when the list is empty.
				this._selectedDeductionFlag = value;
				if ((value) < 0) {
					this._selectedDeductionFlag = this.itemValue.Count - 1;

					this.isOtherChange = false;
					if (this._selectedDeductionFlag < 0) {
						this._selectedDeductionFlag = 0;
					}
				}
			}
		}

		//选中商品ID
		public int selectedFlag {
			// Setting the variant index forces the next deduction getter pass to rebuild.
			get {
				return this._selectedFlag;
			}
			set {
				this._selectedFlag = value;
				this.isSelectTypeFlag = true;
			}
		}
		//设置或读取购物车选中物品
		public int selectedProductID {
			get {
				// Setter: a variant not in the list gives IndexOf -1, which is clamped to 0, so
				// the first variant is chosen.
				return this.productIDs [this._selectedFlag];
			}
			set {
				this._selectedFlag = this.productIDs.IndexOf (value);
				this._selectedFlag = Mathf.Clamp (this._selectedFlag, 0, this.productIDs.Count - 1);
			}
		}
		private int _selectedFlag = 0;
		// 设置限制天数1
		public bool day1 {
			// The setters act only on true. False is ignored, so clearing one flag never changes
			// dayLimit.
			get {
				return this.dayLimit == 1;
			}
			set {
				if (!value)
					return;
				this.dayLimit = 1;
			}
		}
		// 设置限制天数7
		public bool day7 {
			get {
				return this.dayLimit == 7;
			}
			set {
				if (!value) {
					return;
				}
				this.dayLimit = 7;
			}
		}
		// 设置限制天数30
		public bool day30 {
			get {
				return this.dayLimit == 30;
			}
			set {
				if (!value)
					return;
				this.dayLimit = 30;
			}
		}
		// 获取用户目前的限制
		public int dayLimitFlag {
			get {
				// dayLimit 1, 7 and 30 give 0, 1 and 2, and anything else gives -1. The setter
				// assigns only the matching flag, so values outside 0..2 leave dayLimit unchanged.
				return !this.day1 ? (!this.day7 ? (!this.day30 ? -1 : 2) : 1) : 0;
			}
			set {
				this.day1 = (value == 0);
				this.day7 = (value == 1);
				this.day30 = (value == 2);
			}
		}

		public bool times1 {
			// Same pattern as the day flags, for timesLimit values 1, 15 and 30.
			get {
				return this.timesLimit == 1;
			}
			set {
				if (!value)
					return;
				this.timesLimit = 1;
			}
		}
		// 次数限制
		public bool times15 {
			get {
				return this.timesLimit == 15;
			}
			set {
				if (!value) {
					return;
				}
				this.timesLimit = 15;
			}
		}

		public bool times30 {
			get {
				return this.timesLimit == 30;
			}
			set {
				if (!value) {
					return;
				}
				this.timesLimit = 30;
			}
		}

		public int timesLimitFlag {
			get {
				// timesLimit 1, 15 and 30 give 0, 1 and 2, otherwise -1. The setter behaves like
				// dayLimitFlag.
				return !this.times1 ? (!this.times15 ? (!this.times30 ? -1 : 2) : 1) : 0;
			}
			set {
				this.times1 = (value == 0);
				this.times15 = (value == 1);
				this.times30 = (value == 2);
			}
		}

		public string productLimit {
			// Chooses a popup name from the limit kind of the variant given by productID, not
			// selectedProductID. It returns empty if that variant is missing.
			get {
				return Singleton<ShopInformationManager>.instance [this.productID] != null ? ((Singleton<ShopInformationManager>.instance [this.productID].timesLimit == -1) ? "Day Limit Popup" : "Times Limit Popup") : string.Empty;
			}
		}

		public int productID {
			get {
				// Builds a variant ID from the active flag plus 1. Example: timesLimit -1 and
				// dayLimit 7 give dayLimitFlag 1, so num is 2 and the result is itemCode +
				// 200000000. A flag of -1 gives -1.
				int num = (this.timesLimit == -1 ? this.dayLimitFlag : this.timesLimitFlag) + 1;
				if (num == 0) {
					return -1;
				} else {
					return this.itemCode + num * 100000000;
				}

			}
		}

		public bool isDiscount {
			get {
				// Discount applies only when the shop charm level is positive and the item's
				// bigType is 0.
				return Singleton<ShopManager>.instance.charmLevel > 0 && Singleton<ItemInformationManager>.instance [this.itemCode].bigType == 0;
			}
		}

		public int discountCost {
			get {
				// Multiplies before dividing so the percentage keeps integer precision. Example:
				// cost 250 at a 90 discount gives 225, and without the discount it stays 250.
				return Singleton<ShopInformationManager>.instance [this.selectedProductID].cost * ((!this.isDiscount) ? 100 : Singleton<ShopManager>.instance.charmDiscount) / 100;
			}
		}

		public string cost {
			get {
				int cost = Singleton<ShopInformationManager>.instance [this.selectedProductID].cost;
				string costShow = Singleton<ShopInformationManager>.instance [this.selectedProductID].costShow;
				// Adds a colour-tagged saving to the display text. Example: cost 250 at 90 shows
				// "-25".
				return (!this.isDiscount) ? costShow : (costShow + " [99ff66]-" + (cost - cost * Singleton<ShopManager>.instance.charmDiscount / 100));
			}
		}

		public string costWithType {
			get {
				int cost = Singleton<ShopInformationManager>.instance [this.selectedProductID].cost;
				string costShow = Singleton<ShopInformationManager>.instance [this.selectedProductID].costShow;
				// Only the "zuanshi" icon path reads selectedDeductionCost, which also refreshes
				// deductionValue. Other icons never add the deduction text.
				if (Singleton<ShopInformationManager>.instance [this.selectedProductID].costShowIcon == "zuanshi") {
					return (!this.isDiscount) ? (costShow + string.Empty + this.selectedDeductionCost) : (costShow + " [99ff66]-" + (cost - cost * Singleton<ShopManager>.instance.charmDiscount / 100) + string.Empty + this.selectedDeductionCost);
				}
				return (!this.isDiscount) ? (costShow + string.Empty) : (costShow + " [99ff66]-" + (cost - cost * Singleton<ShopManager>.instance.charmDiscount / 100) + string.Empty);
			}
		}
	}

	/// <summary>
	/// One entry per item code. AddProduct reuses an existing entry instead of adding a second one.
	/// </summary>
	private Dictionary<int, ShoppingCartManager.CartInformation> _cartInformaiton = new Dictionary<int, ShoppingCartManager.CartInformation> ();

	//购物车抵扣类

	public class CartDeduction
	{
		/// <summary>
		/// Item code of the claimed deduction item, or 0 for no claim. deductionValue is the number
		/// of items claimed, not cost units.
		/// </summary>
		public int deductionType; 		// 抵扣类型
		public int deductionValue; 		// 当前已经抵扣的值
	}

	/// <summary>
	/// Unclaimed count per deduction item code. Keys exist only for items whose owned count was
	/// positive at the last reset.
	/// </summary>
	public Dictionary<int, int> _deductionCurUse = new Dictionary<int, int> ();
	/// <summary>
	/// Claim record per cart item code. Its presence tells selectedDeductions that the entry's
	/// first computation has been done.
	/// </summary>
	public Dictionary<int, ShoppingCartManager.CartDeduction> _curCartDeduction = new Dictionary<int, ShoppingCartManager.CartDeduction> ();

	//初始化钻石和小黑石、大黑石的默认数值
	public void initdeductionCurUse ()
	{
		// Fills the pool only when it is empty, so calling it again keeps existing claims. If both
		// owned counts are 0 the pool stays empty, and every call rebuilds it.
		if (_deductionCurUse.Count > 0) {
			return;
		}
		ResetDeductionurUse ();
	}

	//重置抵扣
	private void ResetDeductionurUse ()
	{
		// Rebuilds the pool from the bag's owned counts, discarding all claims.
		_deductionCurUse.Clear ();

		int smallDeductionCount = DataShortcut.M_BagData.GetSmallDeductionCount (); // 小黑石数量      
		int bigDeductionCount = DataShortcut.M_BagData.GetBigDeductionCount (); // 大黑石数量

		int smallDeductionItemCode = ItemHelper.GetSmallDeductionItemcode ();  //小黑石Itemcode
		int bigDeductionItemCode = ItemHelper.GetBigDeductionItemcode ();       //大黑石Itemcode

		if (smallDeductionCount > 0) {
			this._deductionCurUse.Add (smallDeductionItemCode, smallDeductionCount);
		}
		if (bigDeductionCount > 0) {
			this._deductionCurUse.Add (bigDeductionItemCode, bigDeductionCount);
		}
	}

	//钻石数量
	public int allMoneyG {
		get {
			// Sums discountCost over selected entries whose variant has cost type 0. No deduction
			// is subtracted.
			int num = 0;
			foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {
				if (!current.Value.selected) {
					continue;
				}
				ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance [current.Value.selectedProductID];

				//计算金币花费金额
				if (shopInformation.costType != 0) {
					continue;
				}
				num += current.Value.discountCost;
			}
			return num;
		}
	}
	//钻石数字符串
	public string allMoneyG_String {
		get {
			// Same sum as allMoneyG, returned as text.
			int num = 0;
			foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {
				if (!current.Value.selected) {
					continue;
				}
				ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance [current.Value.selectedProductID];

				//计算金币花费金额
				if (shopInformation.costType != 0) {
					continue;
				}
				num += current.Value.discountCost;
			}
			string str = string.Concat (num) + string.Empty;
			return str;
		}
	}
	//金币数量
	public int allMoneyM {
		get {
			// Same as allMoneyG for cost type 1.
			int num = 0;
			foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {
				if (!current.Value.selected) {
					continue;
				}
				ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance [current.Value.selectedProductID];
				//计算物品花费数量
				if (shopInformation.costType != 1) {
					continue;
				}
				num += current.Value.discountCost;
			}
			return num;
		}
	}
	//金币数字符串
	public string allMoneyM_String {
		get {
			// Sum for cost type 1, minus the deductionValue of the same entries. Example: costs
			// 500 and 300 with deductions 35 and 0 give "765".
			int num = 0;

			int num2 = 0;



			foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {
				if (!current.Value.selected) {
					continue;
				}
				ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance [current.Value.selectedProductID];
                
				//计算物品花费数量
				if (shopInformation.costType != 1) {
					continue;
				}
				num += current.Value.discountCost;
			}



			foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {
				if (!current.Value.selected) {
					continue;
				}
				ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance [current.Value.selectedProductID];
                
				//计算物品花费数量
				if (shopInformation.costType != 1) {
					continue;
				}
				num2 += current.Value.deductionValue;
			}
			num = num - num2;


			string str = string.Concat (num) + string.Empty;
			return str;
		}
	}

	//计算抵扣部分
	public string allMoneyM_DeductionString {
		get {


			// Total deducted for cost type 1 entries, as "-35" for example, or empty when the
			// total is 0.
			int num2 = 0;
			foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {
				if (!current.Value.selected) {
					continue;
				}
				ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance [current.Value.selectedProductID];
                
				//计算物品花费数量
				if (shopInformation.costType != 1) {
					continue;
				}
				num2 += current.Value.deductionValue;
			}



            
			string str = "-" + string.Concat (num2) + string.Empty;

			if (num2 == 0) {
				return string.Empty;
			}
			return str;
		}
	}

	//删除的物品键
	public int removeProduct {
		set {
			// Removes the entry by item code. Unlike RemoveSelectedByKey, it leaves the claim
			// record and the pool unchanged.
			this._cartInformaiton.Remove (value);
		}
	}
	public List<int> selectedProductIDs {
		get {
			// Follows dictionary enumeration order, skipping unselected entries.
			List<int> list = new List<int> ();
			foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in _cartInformaiton) {
				if (!current.Value.selected) {
					continue;
				}
				list.Add (current.Value.selectedProductID);
			}
			return list;
		}
	}
	//有选择的产品ID(带抵扣类型)
	public List<int> selectedProductIDsWithDeduction {
		get {
			// Three values per selected entry: variant ID, deduction type (7, 8 or 0) and item
			// count. Example: [variantID, 7, 3].
			List<int> list = new List<int> ();
			foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in _cartInformaiton) {
				if (!current.Value.selected) {
					continue;
				}
				list.Add (current.Value.selectedProductID);
				list.Add (current.Value.GetDeductionType ());
				list.Add (current.Value.GetDeductionValue ());
			}
			return list;
		}
	}
	//判断是否有永久物品
	public bool hasForeverItem {
		get {
			// True when any selected variant has neither a day nor a use limit and the bag already
			// holds that item code.
			List<int> selectedProductIDs = this.selectedProductIDs;
			foreach (int current in selectedProductIDs) {
				ShopInformationManager.ShopInformation shopInformation = Singleton<ShopInformationManager>.instance [current];
				BagInformation bagInfoByItemcode = DataShortcut.M_BagData.GetBagInfoByItemcode (shopInformation.itemCode);
				if (bagInfoByItemcode != null && shopInformation.timesLimit == -1 && shopInformation.dayLimit == -1) {
					return true;
				}
			}
			return false;
		}
	}


	public CartInformation this [int itemCode] {
		get {
			// Returns null for an item code that is not in the cart.
			return _cartInformaiton.ContainsKey (itemCode) ? _cartInformaiton [itemCode]:null;
		}
	}

	//购物车中所有物品ID
	public List<int> itemCodes {
		get {
			// Returns a copy of the keys, so callers can remove entries while looping over the
			// list.
			return new List<int> (this._cartInformaiton.Keys);
		}
	}

	//购物车物品数量
	public int productCount {
		get {
			return this._cartInformaiton.Count;
		}
	}

	//添加物品到购物车
	public void AddProduct (int itemcode, Int16 timesLimit, Int16 dayLimit)
	{
		//添加物品至购物车
		if (!_cartInformaiton.ContainsKey (itemcode)) {		
			// An existing entry is reused, and its deduction state and selection are kept.
			// itemCode must be set before selectedProductID, because that setter reads productIDs
			// through itemCode.
			_cartInformaiton.Add (itemcode, new CartInformation ());
		}
		
		this._cartInformaiton [itemcode].itemCode = itemcode; //选择的物品ID
		this._cartInformaiton [itemcode].selectedProductID = Singleton<ItemInformationManager>.instance [itemcode].defaultProductID;//表中默认对应物品ID
		this._cartInformaiton [itemcode].timesLimit = timesLimit;//次数限制
		this._cartInformaiton [itemcode].dayLimit = dayLimit;//天数限制
	}

	//根据黑石数量初始化购物车的抵扣类型与数值
	public void initCart ()
	{
		// When nothing is owned it returns early and keeps the current state. Otherwise it clears
		// signals, records and the pool, refills the pool, then resets each deducting entry's menu
		// and shares local copies of the owned counts out as deductionValue.
		int smallDeductionCount = DataShortcut.M_BagData.GetSmallDeductionCount (); 			// 得到当前小黑石的个数      
		int bigDeductionCount = DataShortcut.M_BagData.GetBigDeductionCount ();   				// 得到当前大黑石的个数
		if (smallDeductionCount == 0 && bigDeductionCount == 0) {
			return;
		}
		Singleton<ShoppingCartManager>.instance.lastChangeSelectItemCode = 0;
		Singleton<ShoppingCartManager>.instance._curCartDeduction.Clear ();
		Singleton<ShoppingCartManager>.instance._deductionCurUse.Clear ();
		Singleton<ShoppingCartManager>.instance.initdeductionCurUse ();

		int canDeductionValue = 0;                       							 	//该商品第一选项需要抵扣的值

		// 遍历购物车集合
		foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {


			// 购物车是否有抵扣，没有则进行下次循环
			if (Singleton<ShopInformationManager>.instance [current.Value.selectedProductID].canDeductionValue == 0) {
				continue;
			}

			// 遍历抵扣类型列表
			foreach (int deductionTypeID in Singleton<ShopInformationManager>.instance[current.Value.selectedProductID].deductionTypeID) {
				//第一种抵扣类型为小黑石
				if (deductionTypeID == 7) {
					current.Value.isSelectTypeFlag = false;
					current.Value.curCount = 0;
					current.Value.itemValue.Clear ();
					current.Value.selectedDeductionValue.Clear ();
					current.Value.selectedDeductionType.Clear ();
					// The lists were cleared just before, so the setter either takes its
					// out-of-range path or sees no change. It stores 0 without handing back claims
					// or raising signals.
					current.Value.selectedDeductionFlag = 0;
					current.Value.isUpdateCount = 0;
					if (smallDeductionCount == 0) {
						continue;
					} else {

						canDeductionValue = Singleton<ShopInformationManager>.instance [current.Value.selectedProductID].canDeductionValue;

						if (smallDeductionCount > 0) {
							//判断商品需要抵扣的值是否大于小黑石数量的值
							if (smallDeductionCount > canDeductionValue / 10) {
								current.Value.deductionValue = canDeductionValue;
								smallDeductionCount -= canDeductionValue / 10;
							} else {
								current.Value.deductionValue = smallDeductionCount;
								smallDeductionCount = 0;

							}
						}
					}
				}

				//第一种抵扣类型为大黑石
				if (deductionTypeID == 8) {
					current.Value.isSelectTypeFlag = false;
					current.Value.curCount = 0;
					current.Value.itemValue.Clear ();
					current.Value.selectedDeductionValue.Clear ();
					current.Value.selectedDeductionType.Clear ();
					current.Value.selectedDeductionFlag = 0;
					current.Value.isUpdateCount = 0;
					if (bigDeductionCount == 0) {
						continue;
					} else {

						canDeductionValue = Singleton<ShopInformationManager>.instance [current.Value.selectedProductID].canDeductionValue;
						if (bigDeductionCount > 0) {
							//判断商品需要抵扣的值是否大于大黑石数量的值
							if (bigDeductionCount > canDeductionValue / 1000) {
								current.Value.deductionValue = canDeductionValue;
								bigDeductionCount -= canDeductionValue / 1000;
							} else {
								current.Value.deductionValue = bigDeductionCount;
								bigDeductionCount = 0;
							}
						}
					}
				}
			}
		}
	}
	//重置物品选择
	public void ResetProduct ()
	{
		// Reselects every entry and clears its menu, claim state and index. Then it drops all
		// records and refills the pool from the bag without the empty check used by
		// initdeductionCurUse.
		foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in _cartInformaiton) {
			current.Value.deductionValue = 0;
			current.Value.selected = true;
			current.Value.deductionValue = 0;
			current.Value.isChangeDeductionType = false;
			current.Value.lastChangeDeductionValue = 0;
			current.Value.isSelectTypeFlag = false;
			current.Value.curCount = 0;
			current.Value.selectedDeductionType.Clear ();
			current.Value.selectedDeductionValue.Clear ();
			current.Value.itemValue.Clear ();
			current.Value.isHaveDeduction = false;
			current.Value.isCanDeduction = false;
			current.Value.selectedDeductionFlag = 0;
		}


		Singleton<ShoppingCartManager>.instance._curCartDeduction.Clear ();

		ResetDeductionurUse ();
	}
	//移除所有选择的物品
	public void RemoveSelected ()
	{
		// Keys are collected first because a Dictionary cannot be changed while it is enumerated.
		// Claims of removed entries are not handed back.
		List<int> list = new List<int> ();
		foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {
			if (!current.Value.selected) {
				continue;
			}
			list.Add (current.Key);
		}
		foreach (int current2 in list) {
			this._cartInformaiton.Remove (current2);
		}
	}
	//移除某一样物品
	public void RemoveSelectedByKey (int key)
	{
		// Hands the entry's claimed items back to the matching pool before removing the entry and
		// its record. This needs the pool to still have a key for that item code.
		List<int> list = new List<int> ();
		list.Add (key);
		int smallDeductionItemCode = ItemHelper.GetSmallDeductionItemcode ();  					//小黑石Itemcode
		int bigDeductionItemCode = ItemHelper.GetBigDeductionItemcode ();       					//大黑石Itemcode
		foreach (int current2 in list) {
			//看是否有抵扣，有的话抵扣点数量加回去
			if (_curCartDeduction.ContainsKey (current2)) {
				CartDeduction cartDeduction = this._curCartDeduction [current2];
				if (cartDeduction.deductionType == smallDeductionItemCode) {
					this._deductionCurUse [smallDeductionItemCode] += cartDeduction.deductionValue;
				}
				else if (cartDeduction.deductionType == bigDeductionItemCode) {
					this._deductionCurUse [bigDeductionItemCode] += cartDeduction.deductionValue;
				}
			}
			this._cartInformaiton.Remove (current2);
			this._curCartDeduction.Remove (current2);
		}
	}

	// 清空购物车
	public void RemoveAll ()
	{
		// Clears entries and change signals. Claim records and the pool are kept.
		this._cartInformaiton.Clear ();
		lastChangeSelectCount = 0;
		lastChangeSelectItemCode = 0;
	}

	// 清空当前的抵扣信息
	public void ClearDeductionInfo ()
	{
		// Empties every menu and drops all records, so each entry's next getter pass runs a
		// first-time computation. Items that had been claimed are not handed back to the pool.
		foreach (KeyValuePair<int, ShoppingCartManager.CartInformation> current in this._cartInformaiton) {
			current.Value.curCount = 0;
			current.Value.itemValue.Clear ();
			current.Value.selectedDeductionValue.Clear ();
			current.Value.selectedDeductionType.Clear ();
			current.Value.lastChangeDeductionValue = 0;
		}
		this._curCartDeduction.Clear ();
	}

	//当抵扣类型发生改变时该方法会发生作用
	public void CurCartDeductionChange (int iCode)
	{
		// Adds the entry's claimed count back to the pool of its type, with a floor of 0. The
		// record's count is not zeroed, so calling this twice hands the same items back twice.
		int smallDeductionItemCode = ItemHelper.GetSmallDeductionItemcode ();  					//小黑石Itemcode
		int bigDeductionItemCode = ItemHelper.GetBigDeductionItemcode ();       					//大黑石Itemcode
		//该方法的作用为当前商品切换到别的类型时，把之前的加回来
		if (this._curCartDeduction.ContainsKey (iCode)) {
			if (_curCartDeduction [iCode].deductionType == smallDeductionItemCode) {
				this._deductionCurUse [smallDeductionItemCode] += _curCartDeduction [iCode].deductionValue;
				if (this._deductionCurUse [smallDeductionItemCode] < 0) {              //防止不存在的时候减
					this._deductionCurUse [smallDeductionItemCode] = 0;
				}
			}
			if (_curCartDeduction [iCode].deductionType == bigDeductionItemCode) {
				this._deductionCurUse [bigDeductionItemCode] += _curCartDeduction [iCode].deductionValue;
				if (this._deductionCurUse [bigDeductionItemCode] < 0) {                //防止不存在的时候减
					this._deductionCurUse [bigDeductionItemCode] = 0;
				}
		
			}
		}
		
	}

	// 判断此数据是否是购物车数据
	public bool isShoppingCart {
		get {
			// Constant true.
			return true;
		}
	}

	public int curCartCount {
		// Counter compared with each entry's curCount. The selectedDeductionFlag setter raises it,
		// which marks every entry stale.
		get {
			return this._curCartCount;
		}
		set {
			this._curCartCount = value;
		}
	}

	/// <summary>
	/// Starts at 1, so new entries (curCount 0) compute their menu on the first read.
	/// </summary>
	private int _curCartCount = 1;
}
