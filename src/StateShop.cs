using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[AddComponentMenu("State/State Shop")]
public class StateShop : EventBehaviour
{
	public GameObject[] ShopGameObject;
	/// <summary>
	/// Holds the item codes shown in the mall grid. SelectType and RefreshShopItemList replace its
	/// intContents, and the click handlers read an item code from it by the clicked cell's grid
	/// index.
	/// </summary>
	public GridIntContents mallContents;
	
	public GameObject player;
	public GameObject popupParent;
	public GameObject panelWaiting;
	public GameObject buttonRecharge;
	
	/// <summary>
	/// Holds the active list filters. quality and permissions are the last two keys SelectType
	/// passes to the ShopInformationManager indexer.
	/// </summary>
	class ShopData
	{
		public byte quality;
		public byte permissions;
		
		/// <summary>
		/// OnQualityClick compares pre_quality with quality to tell a repeat click on the same
		/// quality box from a new choice.
		/// </summary>
		public byte pre_quality;
		public byte pre_permissions;
	}
	
	ShopData data = new ShopData();
	
	public class User
	{
		public byte byRingLevel = 255;
		
		public int revertDiff;		
		public int userIndex;
		public string  strHeadTime;
		public string  strNick;
		public ushort  wLevel;
		public byte    bySex;
		public byte    byReady;
		public List<int> badgeAdornList=new List<int>();
		public int[]    itemsEquiped;
		public int[]  defaultAvatar=new int[23];
		public int[]  defaultavatarEft;
		public byte   isFriend;
		public byte   bySlot;
		public int    dwDJItemcode;
		public int    diamondvip;
		public byte   byVIP;	
		public byte  byPlatformVIP;
		public byte byCharmLv;
	}
	
	User user;
	
	/// <summary>
	/// Index of the current category. SelectType uses it to index _selectedParts, which has 9
	/// slots, so it must stay in 0..8.
	/// </summary>
	int _shopType;
	int[] _parts = new int[23];
	int[] _partsEft = new int[23];
	/// <summary>
	/// One remembered item code per category, with 0 meaning nothing selected. SelectType reads it
	/// to reselect an item when a category is shown again.
	/// </summary>
	int[] _selectedParts = new int[9];
	/// <summary>
	/// One item code per avatar slot, indexed by smallType % 100 in SetParts, with 0 meaning empty.
	/// OnSetPurchase turns the non-zero entries into cart entries.
	/// </summary>
	int[] _setParts = new int[23];
	
	int m_ndefaultCoatOld;
	int m_ndefaultPantsOld;
	
	PlayerField _playerField = new PlayerField();
	
	/// <summary>
	/// True as soon as any category has a non-zero selection. For example, all nine slots at 0
	/// gives false, and one slot at 5001 gives true.
	/// </summary>
	public bool selectedItem
	{
		get
		{
			foreach(int itemCode in _selectedParts)
			{
				if(0 != itemCode)
				{
					return true;
				}
			}
			
			return false;
		}
	}
	
	UIResourceGrid _mallGrid;
	/// <summary>
	/// Grid panel position and clip range taken in Awake. Every list refresh writes them back, so
	/// each new list starts from the scroll position the grid had at load.
	/// </summary>
	Vector3 _mallGridPositoin;
	Vector4 _mallGridClipRange;
	
	/// <summary>
	/// Fetches the grid component once and caches it. It returns null when mallContents is
	/// unassigned, and Awake dereferences it at once, so mallContents must be set in the scene.
	/// </summary>
	UIResourceGrid mallGrid
	{
		get
		{
			if(null == mallContents)
			{
				return null;
			}
			if(null == _mallGrid)
			{
				_mallGrid = mallContents.GetComponent<UIResourceGrid>();
			}
			return _mallGrid;
		}
	}
	
	//----------------------------------------------------------新手引导图片--
	public GameObject PanelGuide;
	public GameObject[] PanelGuideShop;
	public GameObject PanelExitGame;
	
	public Popup popupTips;
	
	/// <summary>
	/// Filled by DetailClickCommon, which looks up the popup's child labels and buttons by name
	/// each time it opens the item tip.
	/// </summary>
	UILabel TipName;
	UILabel TipDescribe;
	UIButton ButtonTipUse;
	UIButton ButtonTipUnUse;
	
	/// <summary>
	/// Decremented after a successful single purchase of a bigType 0 item, with a floor of 0.
	/// OnCharacterRestore and a successful batch purchase reset it to 0.
	/// </summary>
	public int nTryOnItem;
	public int initEquipDJ;
	
	//----------------------------------------------------------为打折商店添加参数--
	public GameObject VIPButton;
	public GameObject ShopRightParent;
	public GameObject ShopLeftParent;
	public GameObject ShopBackParent;
	public GameObject ShopTopRightParent;
	public GameObject ShopResource;
	public GameObject RedPacket;
	public UILabel redPacketLab;

	private GameObject ShopRight;
	private GameObject ShopLeft;
	private GameObject ShopBack;
	private GameObject ShopTopRight;
	public GameObject NewPicture;
	
	/// <summary>
	/// Null until the detail prefab finishes loading. SelectType and RefreshShopItemList check for
	/// null, but OnAvatarChange and OnDetailClickByItemId use it directly, so they depend on the
	/// load having completed.
	/// </summary>
	private ShopDetailNormalCtrl _shopDetailNormalCtrl;
	/// <summary>
	/// The cell whose normal panel was hidden to show the detail view. The next click restores that
	/// panel.
	/// </summary>
	private ShopResourceCell _preCell;

	#region Cart

	/// <summary>
	/// ClosePanel_Cart looks for the cart popup under this transform by child name.
	/// </summary>
	public Transform panelCart_Parent;
		
	#endregion
	
	#region 测试代码
	
	/// <summary>
	/// Show the small and large deduction ticket counts from the bag. ResetTicketCount updates
	/// them.
	/// </summary>
	public UILabel labelTenTicketCount;
	public UILabel labelHundredTicketCount;
	
	#endregion

	/// <summary>
	/// Asset-load callback for the layout prefabs. args arrive in the order of the trailing
	/// LoadAsset arguments in Awake: the parent transform first, then the layer as an int. The
	/// layer is set on the root only, and the local transform is reset so the prefab sits at its
	/// parent's origin.
	/// </summary>
	void OnShopPrefabLoadFinish(GameObject asset, params object[] args)
	{
		GameObject shopPrefab = Instantiate(asset) as GameObject;
		shopPrefab.transform.parent = (Transform)args[0];
		shopPrefab.layer = (int)args[1];
		shopPrefab.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		shopPrefab.transform.localEulerAngles = new Vector3(0.0f, 0.0f);
		shopPrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	/// <summary>
	/// Same placement as OnShopPrefabLoadFinish. It also keeps the detail controller and hides the
	/// detail view until a cell is selected.
	/// </summary>
	void OnShopDetailNoramlPrefabLoadFinish(GameObject asset, params object[] args)
	{
		GameObject shopDetailPrefab = Instantiate(asset) as GameObject;
		shopDetailPrefab.transform.parent = (Transform)args[0];
		shopDetailPrefab.layer = (int)args[1];
		shopDetailPrefab.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		shopDetailPrefab.transform.localEulerAngles = new Vector3(0.0f, 0.0f);
		shopDetailPrefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		_shopDetailNormalCtrl = shopDetailPrefab.GetComponent<ShopDetailNormalCtrl>();
		shopDetailPrefab.SetActive(false);
		
		//始终刷新shopResource，以解决加载延迟的情况，以至出现第一时间显示不出商品详细信息
		ShopResource.GetComponent<UIPanel>().Refresh(); 
	}
	
	/// <summary>
	/// Runs before Start. It captures the grid's scroll state, announces the state object to
	/// ShopManager, shows the waiting panel and starts the asynchronous prefab loads, whose
	/// callbacks can arrive after Start.
	/// </summary>
	void Awake()
	{	
		popupTips.resource.dynamicLoading = true;

		// Popup.popupParent is static, so any popup opened from now on is parented here.
		Popup.popupParent = popupParent;
		
		// Must run before any list refresh, because SelectType and RefreshShopItemList restore
		// these values.
		_mallGridPositoin = mallGrid.panel.transform.localPosition;
		_mallGridClipRange = mallGrid.panel.clipRange;
		Singleton<ClientSocket>.instance.SendMessage(700, 101);  
		// Starts the friend-list request with offset 1. OnFriendListAck sends the same request
		// with iOffset + 1 to fetch the following pages.
		Singleton<ClientSocket>.instance.SendMessage(700, 21, 1); 

		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
		Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_PROP_DATA);
		
		// The browsed sex starts as the player's own gender. SelectType uses it to choose the item
		// keys, and OnSexChange changes it.
		Singleton<ShopManager>.instance.state = gameObject;
		Singleton<ShopManager>.instance.sex = (byte)DataShortcut.GetMyDatail().M_Gender;
		
		m_ShareBtn.SetActive(false);
		
		// Start hides the panel again. LateUpdate passes it to ClientSocket.SwitchWaiting on every
		// frame after that.
		panelWaiting.SetActive(true);
		
		// These statics let the recharge dialogs show the same waiting panel.
		RechargeDialog.PanelWaiting = panelWaiting;
		RechargeAppStore.PanelWaiting = panelWaiting;

		// 为打折商店添加事件
		if(ModelLocator.getInstance.ShopType == 0)
		{
			//加载预置
			Singleton<AssetManager<GameObject>>.instance.folder = "Data";
			// ShopType 0 loads the Normal set. The background goes on the Default layer, while the
			// other parts use this object's layer. A ShopType other than 0, 1 or 2 loads nothing,
			// which leaves _shopDetailNormalCtrl null.
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopRightNormal","ShopRightNormal",OnShopPrefabLoadFinish,ShopRightParent.transform, gameObject.layer);
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopLeftNormal","ShopLeftNormal",OnShopPrefabLoadFinish,ShopLeftParent.transform, gameObject.layer);
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopBackgroundNormal","ShopBackgroundNormal",OnShopPrefabLoadFinish,ShopBackParent.transform, LayerMask.NameToLayer("Default"));
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopTopRightNormal","ShopTopRightNormal",OnShopPrefabLoadFinish,ShopTopRightParent.transform, gameObject.layer);
			
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopDetailNormal","ShopDetailNormal",OnShopDetailNoramlPrefabLoadFinish,ShopResource.transform, gameObject.layer);
			
			ShopResource.GetComponent<Resource>().resourcePath = @"Shopping Mall/Main/ItemNormal.prefab";			
		}
		else if(ModelLocator.getInstance.ShopType == 1)
		{
			//加载VIP预置
			Singleton<AssetManager<GameObject>>.instance.folder = "Data";
			// ShopType 1 uses its own VIP right, left and background prefabs, but shares the
			// Normal top-right and detail prefabs. OnDestroy unloads the same Normal top-right
			// name.
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopRightVIP","ShopRightVIP",OnShopPrefabLoadFinish,ShopRightParent.transform, gameObject.layer);
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopLeftVIP","ShopLeftVIP",OnShopPrefabLoadFinish,ShopLeftParent.transform, gameObject.layer);
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopBackgroundVIP","ShopBackgroundVIP",OnShopPrefabLoadFinish,ShopBackParent.transform, LayerMask.NameToLayer("Default"));
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopTopRightNormal","ShopTopRightNormal",OnShopPrefabLoadFinish,ShopTopRightParent.transform, gameObject.layer);
			
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopDetailNormal","ShopDetailNormal",OnShopDetailNoramlPrefabLoadFinish,ShopResource.transform, gameObject.layer);
			
			ShopResource.GetComponent<Resource>().resourcePath = @"Shopping Mall/Main/ItemNormal.prefab";
		}
		else if(ModelLocator.getInstance.ShopType == 2)
		{
			// ShopType 2 loads the Rift set, including its own detail prefab, which goes through
			// the same detail callback.
			Singleton<AssetManager<GameObject>>.instance.folder = "Data";
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopRightRift","ShopRightRift",OnShopPrefabLoadFinish,ShopRightParent.transform, gameObject.layer);
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopLeftRift","ShopLeftRift",OnShopPrefabLoadFinish,ShopLeftParent.transform, gameObject.layer);
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopBackgroundRift","ShopBackgroundRift",OnShopPrefabLoadFinish,ShopBackParent.transform, LayerMask.NameToLayer("Default"));
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopTopRightRift","ShopTopRightRift",OnShopPrefabLoadFinish,ShopTopRightParent.transform, gameObject.layer);
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this,"Prefabs/Shop/ShopDetailRift","ShopDetailRift",OnShopDetailNoramlPrefabLoadFinish,ShopResource.transform, gameObject.layer);
			
			ShopResource.GetComponent<Resource>().resourcePath = @"Shopping Mall/Main/ItemNormal.prefab";
		}
		
		// Paired with the removal in OnDestroy, so the listener does not outlive this component.
		m_BtnRoleRotate.onDrag += OnAvatarDrag; // Event add
	}
	
	//若屏蔽商店场景的美体ui，添加roleRoot的写法
	#region Living
	#region Player
	
	[SerializeField]
	RoleShowRule roleShowRule;
	[SerializeField]
	UIPlayerRotate playerRotate;
	
	[SerializeField]
	RenderShow m_RenderShowRole;
	
	[SerializeField]
	UIEventListener m_BtnRoleRotate;
	
	/// <summary>
	/// The avatar currently on display. CreatPlayer replaces it, and the equip and drag handlers
	/// act on it.
	/// </summary>
	RoleGroup roleGroup;
	
	#endregion
	#endregion
	
	[SerializeField]
	private GameObject m_ShareBtn;
	
	/// <summary>
	/// Hides the waiting panel that Awake showed. It then builds the player's own avatar and clears
	/// the selections before sending the lock request and loading the change sound and effect.
	/// </summary>
	void Start()
	{	
		panelWaiting.SetActive(false);
		
		HideSceneLoad.ShowScene = true;
		
		OnCharacterRestore();
		
		// 物品锁
		Singleton<ClientSocket>.instance.SendMessage(15000, 18, DataShortcut.GetMyDatail().M_NickName);

		OnClearCartDeduction();
		
		loadHuanYiFuSound();
		loadHuanYiFuEffect();
		
		// Fills the ticket labels once. The successful purchase replies refresh them again.
		ResetTicketCount();
	}
	
	private AudioSource HuanYiFuSound;
	private AudioClip HuanYiFuClip;
	
	/// <summary>
	/// The folder is a shared setting on the loader singleton, so it is set just before this load.
	/// OnDestroy unloads the clip by the same name and callback.
	/// </summary>
	private void loadHuanYiFuSound()
	{
		Singleton<AssetManager<AudioClip>>.instance.folder = "SoundEffect";
		Singleton<AssetManager<AudioClip>>.instance.LoadAsset(this, "happybag_christmas", OnClipFinish);	
	}
	
    private void OnClipFinish(AudioClip asset, params object[] args)
	{
		HuanYiFuClip = asset;
	}
	
	/// <summary>
	/// Instantiated once when loaded, then kept inactive. PlayHuanYiFuEffect turns it on, and
	/// OnDestroy destroys it.
	/// </summary>
	private GameObject HuanYiFuEffect;
	
	private void loadHuanYiFuEffect()
	{
		Singleton<AssetManager<GameObject>>.instance.folder = "EffectPrefab/notesP";
		Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, "P_change", OnHuanYiFuEffectLoadFinish);
	}
	
	/// <summary>
	/// The instance is activated first because GetComponentsInChildren without includeInactive
	/// skips objects that are inactive in the hierarchy. Each found child is moved to the Player
	/// layer, and the instance is hidden again until played.
	/// </summary>
	private void OnHuanYiFuEffectLoadFinish(GameObject asset, params object[] args)
	{
		HuanYiFuEffect = Instantiate(asset) as GameObject;
		HuanYiFuEffect.SetActive(true);
		HuanYiFuEffect.layer = LayerMask.NameToLayer("Player");
		Transform[] transChilds = HuanYiFuEffect.GetComponentsInChildren<Transform>();
		foreach (Transform child in transChilds)
		{
			child.gameObject.layer = LayerMask.NameToLayer("Player");
		}
		HuanYiFuEffect.SetActive(false);
	}
	
	/// <summary>
	/// On Android the back key opens the exit confirmation, with ExitGame as the confirm callback.
	/// </summary>
	void Update()
	{
		if(RuntimePlatform.Android == Application.platform && Singleton<Platform>.instance.isEscapeDown())
		{
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,UserMgr.getInstance.languageReader[LanguageKey.LANGUUAGE_KEY_197],ExitGame,null,false);
		}		
	}
	
	void LateUpdate()
	{
		Singleton<ClientSocket>.instance.SwitchWaiting(panelWaiting);
	}
	
    /// <summary>
    /// Loops until stopped, calling Resources.UnloadUnusedAssets every 20 seconds.
    /// </summary>
    IEnumerator ResourcesUnload()
	{
		while(true)
		{
            yield return new WaitForSeconds(20.0f);
			
            Resources.UnloadUnusedAssets();
		}
	}
	
	/// <summary>
	/// Unloads the assets that Awake and Start requested, using the same names and callbacks. The
	/// ShopType branch must mirror Awake's branch so that each loaded prefab name is released.
	/// </summary>
	void OnDestroy()
	{
		#region Cart
		
		StopCoroutine("CartPurchaseEnter"); //Destroy Coroutine To Send Message
		
		#endregion
		
		// 销毁声音文件
		Singleton<AssetManager<AudioClip>>.instance.Unload("happybag_christmas", OnClipFinish);

		// The effect was created with Instantiate, so it is destroyed here apart from the asset
		// unload.
		if (HuanYiFuEffect != null)
		{
			DestroyImmediate(HuanYiFuEffect);
		}
		
		Singleton<AssetManager<GameObject>>.instance.Unload("P_change", OnHuanYiFuEffectLoadFinish);
		
		if(ModelLocator.getInstance.ShopType == 0)
		{
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopRightNormal","ShopRightNormal",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopLeftNormal","ShopLeftNormal",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopBackgroundNormal","ShopBackgroundNormal",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopTopRightNormal","ShopTopRightNormal",OnShopPrefabLoadFinish);
		}
		else if(ModelLocator.getInstance.ShopType == 1)
		{
			// 销毁VIP预置
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopRightVIP","ShopRightVIP",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopLeftVIP","ShopLeftVIP",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopBackgroundVIP","ShopBackgroundVIP",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopTopRightNormal","ShopTopRightNormal",OnShopPrefabLoadFinish);
		}
		else if(ModelLocator.getInstance.ShopType == 2)
		{
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopRightRift","ShopRightRift",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopLeftRift","ShopLeftRift",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopBackgroundRift","ShopBackgroundRift",OnShopPrefabLoadFinish);
			Singleton<AssetManager<GameObject>>.instance.Unload("Prefabs/Shop/ShopTopRightRift","ShopTopRightRift",OnShopPrefabLoadFinish);
		}
		
		m_BtnRoleRotate.onDrag -= OnAvatarDrag; 
	}
	
	/// <summary>
	/// Called from Start and after successful purchases, so the labels follow the bag's deduction
	/// ticket counts.
	/// </summary>
	void ResetTicketCount()
	{
		labelTenTicketCount.text = DataShortcut.M_BagData.GetSmallDeductionCount().ToString();
		labelHundredTicketCount.text = DataShortcut.M_BagData.GetBigDeductionCount().ToString();
	}

	/// <summary>
	/// Rebuilds the grid for one category. It looks up the item codes, resets the scroll state,
	/// reselects the remembered item and hides the detail view.
	/// </summary>
	void SelectType(int shopType)
	{
		List<int> itemCodes = null;
		// Browsed sex 0 adds an offset of 100 to the slot key, and any other sex adds 0. For
		// example, Coat with sex 0 queries slot 102, and with sex 1 it queries slot 2.
		byte sex = (Singleton<ShopManager>.instance.sex == 0) ? (byte)100 : (byte)0;
		
		switch(shopType)
		{
			// Each single avatar category queries group 0 with its slot number plus the sex
			// offset.
			case (int)DisplayType.Hair: 
				itemCodes = Singleton<ShopInformationManager>.instance[(byte)0, (byte)(sex + 0), data.quality, data.permissions]; 
				break;
			case (int)DisplayType.Face: 
				itemCodes = Singleton<ShopInformationManager>.instance[(byte)0, (byte)(sex + 1), data.quality, data.permissions]; 
				break;
			case (int)DisplayType.Coat: 
				itemCodes = Singleton<ShopInformationManager>.instance[(byte)0, (byte)(sex + 2), data.quality, data.permissions]; 
				break;
			case (int)DisplayType.Pants: 
				itemCodes = Singleton<ShopInformationManager>.instance[(byte)0, (byte)(sex + 3), data.quality, data.permissions]; 
				break;
			case (int)DisplayType.Shoes: 
				itemCodes = Singleton<ShopInformationManager>.instance[(byte)0, (byte)(sex + 4), data.quality, data.permissions]; 
				break;
			case (int)DisplayType.Decoration: 
				itemCodes = new List<int>();
				/// 增加饰品显示价格排序功能
				/// 说明：遍历各类饰品，将所有并入一个列表中并按优先级排序
				for(byte i = 5; i < 22; i++)
				{
					// Decoration merges the lists of slots 5 through 21 (17 lookups), skipping
					// slots that return null.
					if(null != Singleton<ShopInformationManager>.instance[(byte)0, (byte)(i + sex), data.quality, data.permissions])
						itemCodes.AddRange(Singleton<ShopInformationManager>.instance[(byte)0, (byte)(i + sex), data.quality, data.permissions]); 
				}
				// Sorts by the priority of each item's default product, higher priority first,
				// because s2 is compared with s1.
				itemCodes.Sort(delegate(int s1, int s2) {
                    int f = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[s2].defaultProductID].priority.CompareTo(Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[s1].defaultProductID].priority);
					if(s1 != s2 && f == 0)
					{
						return -1;
					}
					return f;
				});
				break;
			case (int)DisplayType.Prop: 
				itemCodes = new List<int>();
				// Props query group 1, slots 0 to 8, with no sex offset, and are sorted the same
				// way as decorations.
				for(byte i = 0; i < 9; i++)
				{
					if(null != Singleton<ShopInformationManager>.instance[(byte)1, i, data.quality, data.permissions])
						itemCodes.AddRange(Singleton<ShopInformationManager>.instance[(byte)1, i, data.quality, data.permissions]); 
				}
				/// 增加道具显示价格排序功能
				/// 说明：遍历各类道具，将所有并入一个列表中并按优先级排序
				itemCodes.Sort(delegate(int s1, int s2) {
                    int f = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[s2].defaultProductID].priority.CompareTo(Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[s1].defaultProductID].priority);
					if(s1 != s2 && f == 0)
					{
						return -1;
					}
					return f;
				});
				break;
			case (int)DisplayType.Exhibition: 
				// Exhibition uses the fixed slot 8 with no sex offset.
				itemCodes = Singleton<ShopInformationManager>.instance[(byte)0, (byte)8, data.quality, data.permissions]; 				
				break;
			case (int)DisplayType.NotForSale: 
				// Not-for-sale items use a different indexer: the key 2000 plus the sex offset, a
				// bool flag and quality, with no permissions filter.
				itemCodes = Singleton<ShopInformationManager>.instance[2000 + sex, true, data.quality]; 
				break;
		}
	
		// Stops any spring animation still running, so it cannot move the panel after the position
		// is reset.
		SpringPanel springPanel = mallGrid.panel.GetComponent<SpringPanel>();
		if(springPanel)
		{
			springPanel.enabled = false;
		}
		mallGrid.panel.transform.localPosition = _mallGridPositoin;
		mallGrid.panel.clipRange = _mallGridClipRange;
		
		// A null lookup gives an empty list and a refresh count of 0 instead of failing.
		mallContents.intContents = ((object)itemCodes == null) ? (new List<int>()) : itemCodes;		
		mallGrid.Reset();
		mallGrid.refreshCount = ((object)itemCodes == null) ? 0 : itemCodes.Count;
		// IndexOf returns -1 when the remembered item is not in the new list. The shared selected
		// item is then cleared to 0.
		mallGrid.selectionIndex = mallContents.intContents.IndexOf(_selectedParts[shopType]);
		Singleton<ShopManager>.instance.selectedItemCode = (mallGrid.selectionIndex == -1) ? 0 : _selectedParts[shopType];
		
		_shopType = shopType;
		if(null != _shopDetailNormalCtrl)
		{
			_shopDetailNormalCtrl.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows a list supplied by the caller in the current category. It repeats SelectType's reset
	/// and reselection steps but leaves _shopType unchanged.
	/// </summary>
	public void RefreshShopItemList(List<int> itemCodes)
	{
		SpringPanel springPanel = mallGrid.panel.GetComponent<SpringPanel>();
		if(springPanel)
		{
			springPanel.enabled = false;
		}
		mallContents.intContents = ((object)itemCodes == null) ? (new List<int>()) : itemCodes;		
		mallGrid.panel.transform.localPosition = _mallGridPositoin;
		mallGrid.panel.clipRange = _mallGridClipRange;
		mallGrid.Reset();
		mallGrid.refreshCount = ((object)itemCodes == null) ? 0 : itemCodes.Count;
		mallGrid.selectionIndex = mallContents.intContents.IndexOf(_selectedParts[_shopType]);
		Singleton<ShopManager>.instance.selectedItemCode = (mallGrid.selectionIndex == -1) ? 0 : _selectedParts[_shopType];
		if(null != _shopDetailNormalCtrl)
		{
			_shopDetailNormalCtrl.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// isChecked true stands for sex 1. A toggle that matches the current browsed sex does nothing.
	/// </summary>
	void OnSexChange(bool isChecked)
	{
		if(isChecked == (Singleton<ShopManager>.instance.sex != 0))
		{
			return; // 同样性别, 跳过
		}
		byte sex = isChecked ? (byte)1 : (byte)0;
		// Browsing the player's own gender shows their real avatar. The other gender gets the
		// default avatar from GetDefaultRoleInfo.
		if((byte)DataShortcut.GetMyDatail().M_Gender == sex)
		{
			RoleInfo roleInfo=SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().GetMyRoleInfo(false);
			CreatPlayer(roleInfo);
		}
		else
		{
			RoleInfo roleInfo = GetDefaultRoleInfo((Gender)sex);
			CreatPlayer(roleInfo);
		}
		
		// Set before SelectType, because the sex offset it uses for the item keys depends on this
		// value.
		Singleton<ShopManager>.instance.sex = Convert.ToByte(isChecked);
		SelectType(_shopType);
	}
	
	/// <summary>
	/// Rebuilds the player's own avatar and clears all per-category and per-slot selections. The
	/// grid's selection is not touched here.
	/// </summary>
	void OnCharacterRestore()
	{
		RoleInfo roleInfo=SingletonBehaviour<GameMainControl>.instance.GetGameData().GetUserData().GetMyRoleInfo(false);
		
		CreatPlayer(roleInfo);
		
		Singleton<ShopManager>.instance.sex = (byte)DataShortcut.GetMyDatail().M_Gender;
		
		for(int i = 0; i != _selectedParts.Length; i++)
		{
			_selectedParts[i] = 0;
		}
			
		for(int i = 0; i != _setParts.Length; i++)
		{
			_setParts[i] = 0;
		}
		
		nTryOnItem = 0;
	}
	
	/// <summary>
	/// Deletes the previous role first, then builds a new one only when roleInfo is non-null and
	/// links it to the render view.
	/// </summary>
	void CreatPlayer(RoleInfo roleInfo)
	{
		SingletonBehaviour<RoleFactory>.instance.DeleteRole(roleGroup);
		
		if(roleInfo!=null)
		{
			roleGroup = SingletonBehaviour<RoleFactory>.instance.CreateRole(roleInfo,true,roleShowRule);
			RoleShowHelper.Link(roleGroup, m_RenderShowRole, null);
		}
	}	

	/// <summary>
	/// Passes the horizontal drag distance, negated, to the avatar's rotation.
	/// </summary>
	void OnAvatarDrag(GameObject  obj, Vector2 delta)
	{
		roleGroup.RotatePlayer(-delta.x);
	}
	
	public void OnHoWardrobeAck(Message message)
	{
		
	}
	
	// category
	public void OnActivate1(bool mChecked)
	{
		// Toggle callbacks fire on both check and uncheck, and only the checked one reloads.
		// OnActivate1 selects category 7, and OnActivate2 to OnActivate8 select 0 to 6.
		if(mChecked)
		{
			_shopType = 7;
			SelectType(_shopType);
		}
	}
	
	public void OnActivate2(bool mChecked)
	{
		if(mChecked)
		{
			_shopType = 0;
			SelectType(_shopType);
		}
	}
	
	public void OnActivate3(bool mChecked)
	{
		if(mChecked)
		{
			_shopType = 1;
			SelectType(_shopType);
		}
	}
	
	public void OnActivate4(bool mChecked)
	{
		if(mChecked)
		{
			_shopType = 2;
			SelectType(_shopType);
		}
	}
	
	public void OnActivate5(bool mChecked)
	{
		if(mChecked)
		{
			_shopType = 3;
			SelectType(_shopType);
		}
	}
	
	public void OnActivate6(bool mChecked)
	{
		if(mChecked)
		{
			_shopType = 4;
			SelectType(_shopType);
		}
	}
	
	public void OnActivate7(bool mChecked)
	{
		if(mChecked)
		{
			_shopType = 5;
			SelectType(_shopType);
		}
	}
	
	public void OnActivate8(bool mChecked)
	{
		if(mChecked)
		{
			_shopType = 6;
			SelectType(_shopType);
		}
	}
	
	/// <summary>
	/// Handles a click on a grid cell. A new item is selected and shown in the detail view, while a
	/// second click on the selected item deselects it. It then tries the item on the avatar when it
	/// can be worn.
	/// </summary>
	void OnAvatarChange(GameObject gameObject)
	{
		// The shared detail view is moved under the clicked cell's parent, at its origin.
		_shopDetailNormalCtrl.transform.parent = gameObject.transform.parent;
		_shopDetailNormalCtrl.transform.localPosition = Vector3.zero;
		
		int itemCode = (int)mallContents[mallGrid.IndexOf(gameObject.transform)];
				
		// Clicking the item that is already selected gives false. For example, with 5001 selected,
		// clicking 5001 again sets the grid selection to -1 and the selected item code to 0.
		bool chooseFlag = !(itemCode == Singleton<ShopManager>.instance.selectedItemCode);
		mallGrid.selectionIndex = chooseFlag ? mallGrid.IndexOf(gameObject.transform) : -1;
		Singleton<ShopManager>.instance.selectedItemCode = chooseFlag ? itemCode : 0;
		
		// Restores the normal panel of the cell that was expanded before, whichever branch
		// follows.
		if(null != _preCell)
		{
			_preCell.RecoverNormalPanel();
		}
		if(chooseFlag)
		{
			_shopDetailNormalCtrl.RefreshValue(itemCode);
			
			// Deactivating before activating makes Unity run OnDisable and OnEnable on the view's
			// components, even when it was already active.
			_shopDetailNormalCtrl.gameObject.SetActive(false);
			_shopDetailNormalCtrl.gameObject.SetActive(true);
			
			ShopResourceCell mark = gameObject.transform.GetComponentInParent<ShopResourceCell>();
			if(null != mark)
			{
				mark.SetActive_NormalPanel(false);
			}
			
			_preCell = mark;
		}
		else
		{
			_shopDetailNormalCtrl.gameObject.SetActive(false);
			_preCell = null;
		}

		// Toggles the remembered selection for this category: the same code goes back to 0, and
		// any other code replaces it.
		_selectedParts[_shopType] = (_selectedParts[_shopType] == itemCode) ? 0 : itemCode;
		
		// Products with criticalFlag 2 also open the avatar tip popup.
		if(Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[itemCode].defaultProductID].criticalFlag == 2)
		{
			OnItemClick(itemCode);
		}
		
		// bigType 1 items stop here, so they are not equipped and do not go into _setParts.
		if(Singleton<ItemInformationManager>.instance[itemCode].bigType == 1)
		{
			return;
		}		
		
		roleGroup.Equip(RoleGroup.PLAYER_TYPE.MAIN_ROLE_1, itemCode);
		SetParts(itemCode);
	}
	
	/// <summary>
	/// Looks up the object tagged PromptAudioSource on each call and plays the loaded clip on its
	/// AudioSource.
	/// </summary>
	private void PlayHuanYiFuSound()
	{
   		HuanYiFuSound = GameObject.FindGameObjectWithTag("PromptAudioSource").audio;
		HuanYiFuSound.clip = HuanYiFuClip;
		HuanYiFuSound.Play();
	}

	/// <summary>
	/// Does nothing while the effect is already active, so overlapping calls do not restart it.
	/// </summary>
	private IEnumerator PlayHuanYiFuEffect()
	{
		if (HuanYiFuEffect.activeInHierarchy == false)
		{
			HuanYiFuEffect.SetActive(true);
			// Waits a frame after activation before polling the particle system, then hides the
			// effect once the child P-eft-002 stops playing.
			yield return 1;
			GameObject kk = HuanYiFuEffect.transform.Find("P-eft-002").gameObject;
			ParticleSystem prt = kk.GetComponent<ParticleSystem>();
			while (prt.isPlaying)
				yield return 1;
			HuanYiFuEffect.SetActive(false);
		}
	}
	
	void OnPurchase()
	{
	}
	
	void OnSetPurchase()// 点击“一键购物”按钮
	{
		// Adds every filled avatar slot to the cart, skipping empty slots and bigType 1 items.
		foreach(int itemCode in _setParts)
		{
			if(0 == itemCode)
			{
				continue;
			}
			if(Singleton<ItemInformationManager>.instance[itemCode].bigType == 1)
			{
				continue;
			}
			
			Singleton<ShoppingCartManager>.instance.AddProduct(itemCode, -1, 7);
			// The entry is marked selected unless experience mode is on and the product's
			// canExperience is 0.
			Singleton<ShoppingCartManager>.instance[itemCode].selected = (Singleton<ShopManager>.instance.experience == false) || 
														Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[itemCode].defaultProductID].canExperience != 0;
		}
		
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SETPURCHASE_PROMPT], -250f);
	}
	
	void OnCartPurchase(GameObject gameObject)
	{
		// Asks for confirmation first. The delegate captures the row's gameObject, so the confirm
		// button buys that row.
		SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_CART_PURCHASE_TIP],
			                                                                           (NoticeDlgControl.NoticeBtnClick)delegate(){ CartPurchaseEnter(gameObject);},(NoticeDlgControl.NoticeBtnClick)null,false);
	}
	
	void OnCartItemRemoveSelectedByGameObject(GameObject gameObject)
	{
		UIResourceGrid resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
		// Maps the row's grid index to a cart item code, fetches the cart entry and removes it by
		// its itemCode. The cart's itemCodes order must match the grid rows.
		Singleton<ShoppingCartManager>.instance.RemoveSelectedByKey(Singleton<ShoppingCartManager>.instance[Singleton<ShoppingCartManager>.instance.itemCodes[resourceGrid.IndexOf(gameObject.transform)]].itemCode);
	}
	
	void CartPurchaseEnter(GameObject gameObject)
	{
		UIResourceGrid resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
		// Resolves the same row three times to send its selected product ID, deduction type and
		// deduction value.
		Singleton<ClientSocket>.instance.SendMessage(1500, 0, 
			Singleton<ShoppingCartManager>.instance[Singleton<ShoppingCartManager>.instance.itemCodes[resourceGrid.IndexOf(gameObject.transform)]].selectedProductID,
			Singleton<ShoppingCartManager>.instance[Singleton<ShoppingCartManager>.instance.itemCodes[resourceGrid.IndexOf(gameObject.transform)]].GetDeductionType(),
			Singleton<ShoppingCartManager>.instance[Singleton<ShoppingCartManager>.instance.itemCodes[resourceGrid.IndexOf(gameObject.transform)]].GetDeductionValue());
	}
	
	void ClosePanel_Cart()
	{
		// Does nothing when the cart panel or its Close child is absent.
		Transform trans = panelCart_Parent.FindChild("Panel - Cart");
		if(null!=trans)
		{
			if(null!=trans.FindChild("Close"))
			{
				trans.FindChild("Close").GetComponent<PopupClose>().Close();
			}
		}
	}
	
	void OnCartEntry()
	{
		// Refuses while the player browses the other gender, whatever the item type. OnCartClick
		// makes an exception for bigType 1 items.
		if(Singleton<ShopManager>.instance.sex != (byte)DataShortcut.GetMyDatail().M_Gender)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_CART_ENTRY_TIP1], -250f);
			return;
		}
		PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_CART_ENTRY_TIP2], -250f);
		// Adds the shared selected item with the shared times and day limits.
		Singleton<ShoppingCartManager>.instance.AddProduct(Singleton<ShopManager>.instance.selectedItemCode, Singleton<ShopManager>.instance.selectedTimesLimit, Singleton<ShopManager>.instance.selectedDayLimit);
	}
	
	void OnCartItemRemove(GameObject gameObject)
	{
		UIResourceGrid resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
		// Only sets removeProduct on the cart manager with the row's item code. The removal itself
		// happens there.
		Singleton<ShoppingCartManager>.instance.removeProduct = Singleton<ShoppingCartManager>.instance.itemCodes[resourceGrid.IndexOf(gameObject.transform)];
	}
	
	void OnCartItemRemoveSelected()
	{
		Singleton<ShoppingCartManager>.instance.RemoveSelected();
	}
	
	void OnCartPurchaseSelected()
	{
		// An empty selection sends nothing. A cart holding a permanent item gets an OK-only notice
		// instead of a request.
		if(Singleton<ShoppingCartManager>.instance.selectedProductIDs.Count == 0)
		{
			return;
		}
		if(Singleton<ShoppingCartManager>.instance.hasForeverItem)
		{
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_CART_PURCHASE_SELECTED_TIP],NoticeDlgState.STATE_OK_ONLY,null,false);
		}
		else
		{
			Singleton<ClientSocket>.instance.SendMessage(1500, 8, Singleton<ShoppingCartManager>.instance.selectedProductIDs.Count, Singleton<ShoppingCartManager>.instance.selectedProductIDsWithDeduction);
		}
	}
	
	void OnCartSendClick()
	{
	}
	
	void OnSendConfirmClick()
	{
		// The recipient name must be non-empty, and the confirmation must equal it, with or
		// without a trailing "|". For example, the name abc accepts abc or abc|.
		if(string.Empty == Singleton<ShopManager>.instance.presentPlayer)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_PRESENT_ERROR1], -250f);
			return;
		}
		if((Singleton<ShopManager>.instance.presentPlayer != Singleton<ShopManager>.instance.presentPlayerConfirm) && (Singleton<ShopManager>.instance.presentPlayer + "|" != Singleton<ShopManager>.instance.presentPlayerConfirm))
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_PRESENT_ERROR2], -250f);
			return;
		}
		// The product count is sent as a byte, so it has to stay below 256 to match the list that
		// follows.
		Singleton<ClientSocket>.instance.SendMessage(1500, 2, Singleton<ShopManager>.instance.presentPlayer, (byte)Singleton<ShoppingCartManager>.instance.selectedProductIDs.Count, Singleton<ShoppingCartManager>.instance.selectedProductIDs);
	}
	
	void OnExperiencePurchaseSelected()
	{
		if(Singleton<ShoppingCartManager>.instance.selectedProductIDs.Count == 0)
		{
			return;
		}
		// Sends every selected product in one request. OnExperiencePurchase sends the same request
		// with a count of 1 for the single selected product.
		Singleton<ClientSocket>.instance.SendMessage(1500, 10, Singleton<ShoppingCartManager>.instance.selectedProductIDs.Count, Singleton<ShoppingCartManager>.instance.selectedProductIDs);
	}
	
	void OnExperienceClear()
	{
		Singleton<ShoppingCartManager>.instance.RemoveAll();
	}
	
	void OnExperiencePurchase()
	{
		Singleton<ClientSocket>.instance.SendMessage(1500, 10, 1, Singleton<ShopManager>.instance.selectedProductID);
	}
	
	void OnPresent()
	{
		if(string.Empty == Singleton<ShopManager>.instance.presentPlayer)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_PRESENT_ERROR1], -250f);
			return;
		}
		// Same recipient checks as OnSendConfirmClick, but it sends only the single selected
		// product.
		if((Singleton<ShopManager>.instance.presentPlayer != Singleton<ShopManager>.instance.presentPlayerConfirm) && (Singleton<ShopManager>.instance.presentPlayer + "|" != Singleton<ShopManager>.instance.presentPlayerConfirm))
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_PRESENT_ERROR2], -250f);
			return;
		}
		Singleton<ClientSocket>.instance.SendMessage(1500, 2, Singleton<ShopManager>.instance.presentPlayer, (byte)1, Singleton<ShopManager>.instance.selectedProductID);
	}
	
	void OnBill(GameObject gameObject)
	{
		// Allowed when the player browses their own gender or the category is 0. The friend's
		// nickname comes from FriendManager by grid row index.
		if((Singleton<ShopManager>.instance.sex == (byte)DataShortcut.GetMyDatail().M_Gender) || (_shopType == 0))
		{
			UIResourceGrid resourceGrid = NGUITools.FindInParents<UIResourceGrid>(gameObject);
			Singleton<ClientSocket>.instance.SendMessage(1500, 4, Singleton<FriendManager>.instance.nicknames[resourceGrid.IndexOf(gameObject.transform)],  Singleton<ShopManager>.instance.selectedProductID);
		}
		else
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_CART_ENTRY_TIP1], -250f);
		}
	}
	
	//退出商城场景，回到主场景
	public void ExitShop()
	{
		Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
	}
	
	//进入合成界面
	void GoToStateCompose()
	{
		Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCompose);
	}
	
	//进入商城界面（暂时不用）
	void GoToStateShop()
	{
		Singleton<SwitchSceneManager>.instance.BackToPreviousScene();
	}
	
	/// <summary>
	/// Reads four fields in reply order and keeps none of them. Pop order must follow the reply
	/// layout even when the values go unused.
	/// </summary>
	void OnXGLevelDiscountInfoAck(Message message)
	{
		message.Clear();
		
		byte bResult = 0;
		int iTimeLeft = 0;
		byte bLevel = 0;
		int curExerience = 0;
		
		message.Pop(ref bResult).Pop(ref iTimeLeft).Pop(ref bLevel).Pop(ref curExerience);
	}
	
	void OnFriendListAck(Message message)
	{
		message.Clear();
		
		byte bResult = 0;
		message.Pop(ref bResult);
		// Only result 0 carries a friend page: a header with bIsEnd, iOffset and iLength, followed
		// by iLength records.
		if(0 == bResult)
		{
			byte bIsEnd = 0;
			int iOffset= 0;
			int iLength= 0;
			message.Pop(ref bIsEnd).Pop(ref iOffset).Pop(ref iLength);
			
			for(int i = 0; i < iLength; i++)
			{
				int uin = 0;
				string nickName = string.Empty;
				byte sex = 0;
				ushort level = 0;
				byte byIsOnline = 1;
				byte byGroupid = 0;
				byte isplayerpc = 0;
				string Location = string.Empty;
				string state = string.Empty;
				string eventString = string.Empty;
				string vipString = string.Empty;
				byte addValuetype = 0;
				
				// Each record has twelve fields that must be read in this order. Only the
				// nickname, sex and level are stored.
				message.Pop(ref uin).Pop(ref nickName).Pop(ref sex).Pop(ref level).Pop(ref byIsOnline).Pop(ref byGroupid).Pop(ref isplayerpc).Pop(ref Location).Pop(ref state).Pop(ref eventString).Pop(ref vipString).Pop(ref addValuetype);
				Singleton<FriendManager>.instance.AddFriend(nickName, sex, level);
			}
			
			// When bIsEnd is 1, the next request uses iOffset + 1. For example, a page with offset
			// 1 triggers a request for offset 2.
			if(1 == bIsEnd)
			{
				Singleton<ClientSocket>.instance.SendMessage(700, 21, (iOffset + 1));
			}
		}
	}
	
	void OnShBuyItemAck(Message message)
	{
		message.Clear();
		
		int result = 0;
		message.Pop(ref result);
		switch(result)
		{
			// Success reads five fields, then updates the cash, removes the bought item from the
			// cart and clears the deduction data.
			case 0:
				int itemCurCode = 0;
				int diamond = 0;
				int gold = 0;
				byte deduction_goodsId = 0;
				int deductionSurplus = 0;
				message.Pop(ref itemCurCode).Pop(ref diamond).Pop(ref gold).Pop(ref deduction_goodsId).Pop(ref deductionSurplus);     // 商品码；钻石；金币 抵扣商品ID 抵扣券额度
				
				DataShortcut.GetMyDatail().SetDiamondCash(diamond);
				DataShortcut.GetMyDatail().SetGoldCash(gold);

				// The used tickets were taken off by ShopMessage.OnSHBuyItemAck, which gets this
				// reply first.
				int itemCode = Singleton<ShopInformationManager>.instance[itemCurCode].itemCode;
				Singleton<ShoppingCartManager>.instance.RemoveSelectedByKey(itemCode);
				Singleton<ShoppingCartManager>.instance.ClearDeductionInfo();
				if(Singleton<ItemInformationManager>.instance[itemCode].bigType == 0)
				{
					// Kept at 0 or above, so replies with no matching try-on do not make it
					// negative.
					--nTryOnItem;
					if(nTryOnItem < 0)
					{
						nTryOnItem = 0;
					}
					
					DataShortcut.GetMyDatail().SetDiamondCash(diamond);
				}
				
				string notePurchaseSucceed = Singleton<ItemInformationManager>.instance[itemCode].itemName;
				// Suffix by limit: both -1 gives TIP1, only times -1 gives a space, the day count
				// and TIP2, and only day -1 gives " x" and the times count. When both limits are
				// set, the prompt is the bare item name.
				if((Singleton<ShopInformationManager>.instance[itemCurCode].timesLimit == -1) && (Singleton<ShopInformationManager>.instance[itemCurCode].dayLimit == -1))
				{
					notePurchaseSucceed += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP1];
				}
				else if(Singleton<ShopInformationManager>.instance[itemCurCode].timesLimit == -1)
				{
					notePurchaseSucceed = notePurchaseSucceed + " " + Singleton<ShopInformationManager>.instance[itemCurCode].dayLimit + UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP2];
				}
				else if(Singleton<ShopInformationManager>.instance[itemCurCode].dayLimit == -1)
				{
					// For example, timesLimit 5 with dayLimit -1 shows the item name followed by
					// x5.
					notePurchaseSucceed = notePurchaseSucceed + " x" + Singleton<ShopInformationManager>.instance[itemCurCode].timesLimit;
				}
				PromptDlg.getInstance.initSimple(notePurchaseSucceed, -250f);
				
				Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);

				ResetTicketCount();
				break;
			case 1: // 异常
			case 2: // 异常
			case 3: // 异常
				// The key is built from the result: results 1 to 3 map to TIP4 to TIP6, and 5 and
				// 6 to TIP8 and TIP9.
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BUY_ITEM_ACK_TIP" + (3 + result)], -250f);
				break;
			// Result 4 shows an OK-only dialog instead of a short prompt.
			case 4:
				SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_ACK_TIP7],NoticeDlgState.STATE_OK_ONLY,null,false);
				break;
			case 5: // 异常
			case 6: // 异常
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BUY_ITEM_ACK_TIP" + (3 + result)], -250f);
				break;
			// Results 7 and 8 share TIP10.
			case 7: 
			case 8:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BUY_ITEM_ACK_TIP10"], -250f); // 抵扣券已失效
				break;
			case 9: // 异常
			case 10: // 异常
			case 11: // 异常
			case 12: // 异常
			case 13: // 异常
			case 14:
				// Results 9 to 14 map to TIP11 to TIP16.
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BUY_ITEM_ACK_TIP" + (2 + result)], -250f);
				break;
			// The VIP case carries one more product code. Its permissions value, 1 to 4, chooses
			// the middle part of the message, and other values leave only the opening and closing
			// texts. Confirming opens the VIP panel.
			case 15: // vip
				int itemCurCode1 = 0;
				message.Pop(ref itemCurCode1);
				string buyVip2 = UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP1];
				if(Singleton<ShopInformationManager>.instance[itemCurCode1].permissions == 1)
				{
					buyVip2 += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP2];
				}
				else if(Singleton<ShopInformationManager>.instance[itemCurCode1].permissions == 2)
				{
				    buyVip2 += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP3];
				}
				else if(Singleton<ShopInformationManager>.instance[itemCurCode1].permissions == 3)
				{
				  	buyVip2 += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP4];
				}
				else if(Singleton<ShopInformationManager>.instance[itemCurCode1].permissions == 4)
				{
				  	buyVip2 += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP5];
				}
				buyVip2 += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP6];
				SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
				        buyVip2,
					    (NoticeDlgControl.NoticeBtnClick)VIPOpen,
					    (NoticeDlgControl.NoticeBtnClick)null,false);
				break;
			default:
			  // Result codes not listed above show a generic prompt.
			  PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUG_ITEM_ACK_VIP_TIP7], -250f);
				break;
	    }
	}
	
	void OnShSendItemAck(Message message)
	{
		message.Clear();
		
		int result = 0;
		message.Pop(ref result);
		
		// Result 0 carries the new diamond balance. Results 1 to 11 map to TIP2 to TIP12. 12 opens
		// the VIP dialog, 13 and 14 use their own keys, and other codes show nothing.
		switch(result)
		{
			case 0: // 成功
				int sendsucceedDiamond = 0;
				message.Pop(ref sendsucceedDiamond);
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_SEND_ITEM_ACK_TIP1], -250f);
				DataShortcut.GetMyDatail().SetDiamondCash(sendsucceedDiamond);
				break;
		    case 1: // 异常
			case 2: // 异常
			case 3: // 异常
			case 4:
			case 5: // 异常
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_SEND_ITEM_ACK_TIP" + (result + 1)], -250f);
				break;
			case 12:
				SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
				        UserMgr.getInstance.languageReader[LanguageKey.SHOP_BILL_00],
					    (NoticeDlgControl.NoticeBtnClick)VIPOpen,
					    (NoticeDlgControl.NoticeBtnClick)null,false);
				break;
			case 13:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_SEND_ITEM_ACK_TIP13"], -250f);
				break;
			case 14:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_SEND_ITEM_ACK_TIP14"], -250f);
				break;
		}
	}
	
	void OnShBillAck(Message message)
	{
		message.Clear();
		int result = 0;
		message.Pop(ref result);
		// Results 1 to 7 map to TIP2 to TIP8. 8 opens the VIP dialog, and 9, 10 and 11 use fixed
		// keys. Other codes show nothing.
		switch(result)
		{
			case 0: // 成功
				int billsucceedNum = 0;
				// The count is read to advance past it but is not shown.
				message.Pop(ref billsucceedNum);
			  	PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BILL_ACK_TIP1], -250f);
				break;
			case 1: // 异常
			case 2: // 异常
			case 3: // 异常
			case 4: // 异常
			case 5: // 异常
			case 6: // 异常
			case 7: // 异常
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BILL_ACK_TIP" + (result + 1)], -250f);
				break;
			case 8:
				SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
				        UserMgr.getInstance.languageReader[LanguageKey.SHOP_BILL_00],
					    (NoticeDlgControl.NoticeBtnClick)VIPOpen,
					    (NoticeDlgControl.NoticeBtnClick)null,false);
				break;
			case 9:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.SHOP_BILL_01], -250f);
				break;
			case 10:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BILL_ACK_TIP9], -250f);
				break;
			case 11: // 异常
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BILL_ACK_TIP10], -250f);
				break;
		}
	}
	
	/// <summary>
	/// Closes the cart popup first, then sends OnClick to the VIP button so the VIP panel opens as
	/// if the button had been clicked.
	/// </summary>
	void VIPOpen()
	{
		ClosePanel_Cart();
		VIPButton.SendMessage("OnClick");
	}
	
	/// <summary>
	/// Reply to a batch purchase. On success the whole cart is emptied (the used tickets are taken off
	/// by ShopMessage.OnBatchBuyAck).
	/// </summary>
	void OnShBatchBuyAck(Message message)
	{
		message.Clear();
		
		int result = 0;
		int countCode = 0;
		List<byte> goods = new List<byte>();
		List<int> goodsCount = new List<int>();
		
		int gold = 0;
		int diamond = 0;
		
		message.Pop(ref result);
		
		switch(result)
		{
			case 0:
				// Success carries diamond then gold, then a count and that many pairs of a byte ID
				// and an int count.
				message.Pop(ref diamond).Pop(ref gold);
				DataShortcut.GetMyDatail().SetGoldCash(gold);
				DataShortcut.GetMyDatail().SetDiamondCash(diamond);
				
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_TIP1], -250f);
				
				Singleton<EventControlSingleton<GameEventControl,GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_RESET_AVATAR_DATA);
				
				message.Pop(ref countCode);
				for(int i = 0; i < countCode; i++)
				{
					byte goodId = 0;
					int count = 0;
					message.Pop(ref goodId).Pop(ref count);
					goods.Add(goodId);
					goodsCount.Add(count);
					// ShopMessage.OnBatchBuyAck, which gets this reply first, took the used tickets off.
				}
				/// dalaba不能试装，所以应该自动清空nTryOnItem
				nTryOnItem = 0;
				// Clears the deduction data and empties the whole cart, not only the selected
				// entries.
				Singleton<ShoppingCartManager>.instance.ClearDeductionInfo();
				Singleton<ShoppingCartManager>.instance.RemoveAll();
				DataShortcut.GetMyDatail().SetDiamondCash(diamond);
			
				ResetTicketCount();
				break;
			case 1: // 异常
			case 2: // 异常
			case 3: // 异常
			case 4: // 异常
			case 5: // 异常
			case 6: // 异常
				// Results 1 to 6 map to TIP2 to TIP7, and 7 reuses TIP5.
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader["STATE_SHOP_SH_BATCH_BUY_TIP" + (result + 1)], -250f);
				break;
			case 7:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_TIP5], -250f);
				break;
			case 8:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_TIP8], -250f);
				break;
			case 9:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_TIP9], -250f);
				break;
			case 10:
				PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_TIP10], -250f);
				break;
			// The VIP case lists product codes and keeps the highest permissions value among them.
			// For example, codes with 1, 3 and 2 give 3, which adds VIP_TIP4.
			case 11: // vip
				int num = 0;
				int code = 0;
				int vip_shop = 0;
				message.Pop(ref num);
				for(int i = 0; i < num; i++)
				{
					message.Pop(ref code);
					vip_shop = (Singleton<ShopInformationManager>.instance[code].permissions > vip_shop) ? Singleton<ShopInformationManager>.instance[code].permissions : vip_shop;
				}
				string buyVip = UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_VIP_TIP1];
				if(vip_shop == 1)
				{
					buyVip += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_VIP_TIP2];
				}
				else if(vip_shop == 2)
				{
				    buyVip += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_VIP_TIP3];
				}
				else if(vip_shop == 3)
				{
				  	buyVip += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_VIP_TIP4];
				}
				else if(vip_shop == 4)
				{
				  	buyVip += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_VIP_TIP5];
				}
				buyVip += UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BATCH_BUY_VIP_TIP6];
				SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
				        buyVip,
					    (NoticeDlgControl.NoticeBtnClick)VIPOpen,
					    (NoticeDlgControl.NoticeBtnClick)null,false);
				break;
		}
	}
	
	void OnShBuyItem3DayAck(Message message)
	{
		message.Clear();
		int result = 0;
		message.Pop(ref result);
		string[] temp = new string[11] 
		{UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE1],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE2],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE3],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE4],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE5],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE6],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE7],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE8],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE9],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE10],
		 UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SH_BUY_ITEM_3DAY_ACK_NOTICE11]};
		
		// The result is clamped into the table, so codes below 0 show the first notice and codes
		// above 10 show the last. For example, 15 shows NOTICE11.
		PromptDlg.getInstance.initSimple(temp[Mathf.Clamp(result, 0, temp.Length - 1)], -250f);
	}
	
	void ExitGame() 
	{
		Application.Quit();
	}

	void OpenPuchase()
	{
	}
	
	void MSG_GUIDE_GET_STEP_ID_ACK(Message msg)	
	{
	}
	
	public void OnBuyClick()
	{
		OpenPuchase();
	}
	
	public void OnCartClick()
	{
		// Refuses only when the player browses the other gender and the item is not bigType 1, so
		// bigType 1 items can be added from either gender's view.
		if(Singleton<ShopManager>.instance.sex != (byte)DataShortcut.GetMyDatail().M_Gender && Singleton<ItemInformationManager>.instance[Singleton<ShopManager>.instance.selectedItemCode].bigType != 1)
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_CART_CLICK_TIP1], -250f);
		}
		else
		{
			PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_CART_CLICK_TIP2], -250f);
			Singleton<ShoppingCartManager>.instance.AddProduct(Singleton<ShopManager>.instance.selectedItemCode, Singleton<ShopManager>.instance.selectedTimesLimit, Singleton<ShopManager>.instance.selectedDayLimit);
		}
	}
	
	public void OnDetailClickByItemId(int itemCode)
	{
		if(Singleton<ItemInformationManager>.instance[itemCode] == null)
		{
			return;
		}
		// Both detail handlers return for a missing item or a bigType 0 item, and a click on the
		// selected item clears the selection.
		if(Singleton<ItemInformationManager>.instance[itemCode].bigType == 0)
		{
			return;
		}
		// The grid index is taken from the detail view's transform, not from a cell.
		mallGrid.selectionIndex = (Singleton<ShopManager>.instance.selectedItemCode == itemCode) ? -1 : mallGrid.IndexOf((_shopDetailNormalCtrl.transform));
		Singleton<ShopManager>.instance.selectedItemCode = (Singleton<ShopManager>.instance.selectedItemCode == itemCode) ? 0 : itemCode;

		DetailClickCommon(itemCode);
	}
	
	public void OnDetailClick(GameObject gameObject)
	{
		// The item code comes from the clicked cell's grid index.
		int itemCode = (int)mallContents[mallGrid.IndexOf(gameObject.transform)];
		
		if(Singleton<ItemInformationManager>.instance[itemCode] == null)
		{
			return;
		}
		if(Singleton<ItemInformationManager>.instance[itemCode].bigType == 0)
		{
			return;
		}
		mallGrid.selectionIndex = (Singleton<ShopManager>.instance.selectedItemCode == itemCode) ? -1 : mallGrid.IndexOf(gameObject.transform);
		Singleton<ShopManager>.instance.selectedItemCode = (Singleton<ShopManager>.instance.selectedItemCode == itemCode) ? 0 : itemCode;
		
		DetailClickCommon(itemCode);
	}
	
	/// <summary>
	/// Opens the item tip popup for the clicked item, then toggles the category selection and the
	/// outfit slot.
	/// </summary>
	void DetailClickCommon(int itemCode)
	{
		if(Singleton<ItemInformationManager>.instance[itemCode].bigType == 1)
		{
			PopupMask.autoCheckUp = false;

			// The resource path is set before OnClick is sent to the popup: a plain tip for
			// bigType 1 items, an avatar tip for bigType 0.
			popupTips.GetComponent<Resource>().resourcePath = @"Tips/PanelNoticeTip.prefab";
			
			popupTips.SendMessage("OnClick");
			popupTips.GetComponentInChildren<UILabel>().text = Singleton<ItemInformationManager>.instance[itemCode].tips;
			
			// The popup's labels and buttons are found by child name. The Use and UnUse buttons
			// are hidden for shop tips.
			foreach(UILabel label in popupTips.GetComponentsInChildren<UILabel>())
			{
				if(label.name == "Labelname")
				{
					TipName = label;	
				}
				if(label.name == "LabelTips")
				{
					TipDescribe = label;
				}
			}
			foreach(UIButton button in popupTips.GetComponentsInChildren<UIButton>())
			{
				if(button.name == "ButtonUse")
				{
					ButtonTipUse = button;	
				}
				if(button.name == "ButtonUnUse")
				{
					ButtonTipUnUse = button;
				}
			}

			ButtonTipUse.gameObject.SetActive(false);
			ButtonTipUnUse.gameObject.SetActive(false);
			TipName.text = Singleton<ItemInformationManager>.instance[itemCode].itemName;
			TipDescribe.text = Singleton<ItemInformationManager>.instance[itemCode].tips;
			
			// Moves the popup so the top-right corner of its widget bounds sits at the mouse
			// position in world space.
			Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(popupTips.transform,false, false);
			Vector3 worldMousePos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
			popupTips.transform.position += new Vector3( worldMousePos.x - b.max.x, worldMousePos.y - b.max.y);
		}
		else if ( Singleton<ItemInformationManager>.instance[itemCode].bigType == 0 )
		{
			PopupMask.autoCheckUp = false;

			popupTips.GetComponent<Resource>().resourcePath = @"Tips/PanelNoticeTipAvatar.prefab";
			
			popupTips.SendMessage("OnClick");
			popupTips.GetComponentInChildren<UILabel>().text = Singleton<ItemInformationManager>.instance[itemCode].tips;
			// The Avatar2D loader gets the item code as its resource name, so the tip shows that
			// item's picture.
			foreach ( ResourceLoad load in popupTips.GetComponentsInChildren<ResourceLoad>() )
			{
				if( load.name == "Avatar2D")
				{
					load.resourceName = itemCode.ToString();
				}
			}
			
			foreach ( UILabel label in popupTips.GetComponentsInChildren<UILabel>() )
			{
				if ( label.name == "Labelname" )
				{
					label.text = Singleton<ItemInformationManager>.instance[itemCode].itemName;
				}
				
				if ( label.name == "LabelTips" )
				{
					label.text = Singleton<ItemInformationManager>.instance[itemCode].tips;
				}
			}
			
			foreach ( UIButton button in popupTips.GetComponentsInChildren<UIButton>() )
			{
				if ( button.name == "ButtonShop" )
				{
					button.gameObject.SetActive( false );
				}
			}
			
			Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds( popupTips.transform, false, false );	
			Vector3		worldMousePos = UICamera.currentCamera.ScreenToWorldPoint( Input.mousePosition );
			
			popupTips.transform.position += new Vector3( worldMousePos.x - b.max.x, worldMousePos.y - b.max.y );
		}
		
		// Toggles like OnAvatarChange: the same code goes back to 0, and any other code replaces
		// it.
		_selectedParts[_shopType] = (_selectedParts[_shopType] == itemCode) ? 0 : itemCode;

		SetParts(itemCode);
	}
	
	/// <summary>
	/// Records or clears an item in its avatar slot. Nothing happens for a missing item, a missing
	/// product or criticalFlag 2.
	/// </summary>
	void SetParts(int itemCode)
	{
		ItemInformationManager.ItemInformation iteminfo = Singleton<ItemInformationManager>.instance[itemCode];
		if(iteminfo == null)
		{
			return;
		}
		
		ShopInformationManager.ShopInformation info = Singleton<ShopInformationManager>.instance[iteminfo.defaultProductID];
		if(info == null || info.criticalFlag == 2)
		{
			return;
		}

		// The slot is smallType % 100, so smallType 102 and 2 both fill slot 2. The result must be
		// below 23, the length of _setParts.
		int itemSerialNumber = iteminfo.smallType % 100;
		_setParts[itemSerialNumber] = _setParts[itemSerialNumber] == itemCode ? 0 : itemCode;
	}
	
	void OnShowAllFinish()
	{
		if(Singleton<ShopManager>.instance.experience)
		{
			// Only in experience mode. It takes 13 characters from index 5 of expiryDate and
			// removes the spaces, so the string must be at least 18 characters long.
			SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty,
			       string.Format(UserMgr.getInstance.languageReader[LanguageKey.STATE_SHOP_SHOW_ALL_FINISH_TIP],Singleton<ShopManager>.instance.expiryDate.Substring(5, 13).Replace(" ", string.Empty)),
				   NoticeDlgState.STATE_OK_ONLY,null,false);
		}
	}

	void OnClearCartDeduction()
	{
		Singleton<ShoppingCartManager>.instance.initdeductionCurUse();	
	}
	
	void OpenCart()
	{
		Singleton<ShoppingCartManager>.instance.initCart();
	}
	
	/// <summary>
	/// Shows the avatar tip for an item, as in DetailClickCommon's bigType 0 branch.
	/// </summary>
	void OnItemClick(int tNoticeTipsItemcode)
	{
		
		int iTipsItemcode = tNoticeTipsItemcode;
		
        PopupMask.autoCheckUp = false;

		popupTips.GetComponent<Resource>().resourcePath = @"Tips/PanelNoticeTipAvatar.prefab";

		popupTips.SendMessage("OnClick");
		popupTips.GetComponentInChildren<UILabel>().text = Singleton<ItemInformationManager>.instance[iTipsItemcode].tips;
		foreach ( ResourceLoad load in popupTips.GetComponentsInChildren<ResourceLoad>() )
		{
			if( load.name == "Avatar2D")
			{
				load.resourceName = iTipsItemcode.ToString();
			}
		}
		
		foreach ( UILabel label in popupTips.GetComponentsInChildren<UILabel>() )
		{
			if ( label.name == "Labelname" )
			{
				label.text = Singleton<ItemInformationManager>.instance[iTipsItemcode].itemName;
			}
			
			if ( label.name == "LabelTips" )
			{
				label.text = Singleton<ItemInformationManager>.instance[iTipsItemcode].tips;
			}
		}
		
		foreach ( UIButton button in popupTips.GetComponentsInChildren<UIButton>() )
		{
			if ( button.name == "ButtonShop" )
			{
				button.gameObject.SetActive( false );
			}
		}
		
		Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds( popupTips.transform, false, false );	
		Vector3		worldMousePos = UICamera.currentCamera.ScreenToWorldPoint( Input.mousePosition );
		
		// Unlike DetailClickCommon, this aligns the popup's bottom edge (b.min.y) with the cursor,
		// which places the popup above it.
		popupTips.transform.position += new Vector3( worldMousePos.x - b.max.x, worldMousePos.y - b.min.y );
	
	}
	
	void OnQualityClick(GameObject go)
	{
		// pre_quality equal to quality means the box was clicked again with no new choice: it is
		// unchecked, both values go back to 0 and the list reloads. Otherwise pre_quality catches
		// up with quality, so the next click without a change takes this branch.
		if(data.pre_quality == data.quality)
		{
			string str = @go.name.Substring(@go.name.Length - 1, 1);
			
			go.GetComponent<UICheckbox>().SetState(false);
			
			data.pre_quality = data.quality = 0;
			
			SelectType(_shopType);
			
		}
		else 
		{
			data.pre_quality = data.quality;
		}
	}
	
	/// <summary>
	/// Each quality toggle sets its fixed value, 1 to 6, and reloads the current category. The VIP
	/// toggles below do the same for permissions 1 to 4.
	/// </summary>
	public void OnActivateQuality1(bool isAct)
	{
		if(isAct)
		{
			data.quality = 1;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateQuality2(bool isAct)
	{
		if(isAct)
		{
			data.quality = 2;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateQuality3(bool isAct)
	{
		if(isAct)
		{
			data.quality = 3;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateQuality4(bool isAct)
	{
		if(isAct)
		{
			data.quality = 4;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateQuality5(bool isAct)
	{
		if(isAct)
		{
			data.quality = 5;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateQuality6(bool isAct)
	{
		if(isAct)
		{
			data.quality = 6;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateVIP1(bool isAct)
	{
		if(isAct)
		{
			data.permissions = 1;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateVIP2(bool isAct)
	{
		if(isAct)
		{
			data.permissions = 2;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateVIP3(bool isAct)
	{
		if(isAct)
		{
			data.permissions = 3;
			SelectType(_shopType);
		}
	}
	
	public void OnActivateVIP4(bool isAct)
	{
		if(isAct)
		{
			data.permissions = 4;
			SelectType(_shopType);
		}
	}
	
	//---------------------------------------------------------------------交易砸-----------------------------------------
	public void OnBuyRiftClick()
	{
		// Sends the Rift product ID that _saleInformationsRiftPID holds for the selected item
		// code.
		Singleton<ClientSocket>.instance.SendMessage(12000, 12, Singleton<ShopInformationManager>.instance._saleInformationsRiftPID[Singleton<ShopManager>.instance.selectedItemCode]);
	}
	
	private void TUITU_BUY_ACK(Message msg)
	{
		// The six result messages, indexed directly by the reply's result code.
		string[] TUITU_BUY_RESULT = new string[6]
		{
			UserMgr.getInstance.languageReader[LanguageKey.TUITU_BUY_ERROR_0],
			UserMgr.getInstance.languageReader[LanguageKey.TUITU_BUY_ERROR_1],
			UserMgr.getInstance.languageReader[LanguageKey.TUITU_BUY_ERROR_2],
			UserMgr.getInstance.languageReader[LanguageKey.TUITU_BUY_ERROR_3],
			UserMgr.getInstance.languageReader[LanguageKey.TUITU_BUY_ERROR_4],
			UserMgr.getInstance.languageReader[LanguageKey.TUITU_BUY_ERROR_5],
			
		};
		

		msg.Clear();
		int nResult = 0;
		int yCash = 0;
		int count = 0;
		msg.Pop(ref nResult);
		if (0 == nResult)
		{
			// Success carries two ints. Only the second one is stored through SetRCash.
			msg.Pop(ref yCash).Pop(ref count);
			DataShortcut.GetMyDetail().SetRCash(count);

			PromptDlg.getInstance.initSimple(TUITU_BUY_RESULT[nResult], -250f);
		}
		else
		{
			PromptDlg.getInstance.initSimple(TUITU_BUY_RESULT[nResult], -250f);
		}
		
	}
	
	#region 一键购票 - 婴儿潮
	
	public void OnActivateAll(GameObject go)
	{
	}
	
	#endregion
	
	
	#region 新手引导-也是广告
	
	/// <summary>
	/// Hides the NewPicture panel through SetGameObjectActive, and OpenHelpDlg shows it the same
	/// way.
	/// </summary>
	void CloseNewPicture()
	{
		SetGameObjectActive(NewPicture,false,string.Empty);
	}
	
	void OpenHelpDlg()
	{
		SetGameObjectActive(NewPicture,true,string.Empty);
	}

	#endregion


	#region 红包-限时
	
	void MSG_REDPACKET_BROADCAST_ACK(Message msg)
	{
		// RedpacketManager reads the broadcast and returns the banner text. IERedPacket hides the
		// banner after 3 seconds.
		string str = Singleton<RedpacketManager>.instance.MSG_REDPACKET_BROADCAST_ACK(msg);
		RedPacket.SetActive(true);
		redPacketLab.text = str;
		StartCoroutine(IERedPacket());
	}
	
	IEnumerator IERedPacket()
	{
		yield return new WaitForSeconds(3f);
		RedPacket.SetActive(false);
		StopCoroutine("IERedPacket");
	}
	
	void onClickRedPacket()
	{
		RedPacket.SetActive(false);
		// Clicking the banner hides it and sends the red packet request.
		Singleton<ClientSocket>.instance.SendMessage(17000, 0);
	}
	
	#endregion
	
	#region 自动挡外壳功能

	/// <summary>
	/// Returns the player's own role for their own gender. Otherwise it builds a default role from
	/// the global default parts string for that gender.
	/// </summary>
	protected RoleInfo GetDefaultRoleInfo(Gender gender)
	{
		if(gender == DataShortcut.GetMyDatail().M_Gender)
		{
			RoleInfo roleInfo= DataShortcut.M_UserData.GetMyRoleInfo(false);
			
			return roleInfo;
		}
		
		string[] parts;
		
		// Any gender other than Male uses the female default string.
		if(gender == Gender.Male)
		{
			parts = Singleton<GlobalManager>.instance.defaultMaleAvatatParts.Split(';');
		}
		else
		{
			parts = Singleton<GlobalManager>.instance.defaultFemaleAvatarParts.Split(';');
		}
		
		int[] nParts = new int[5];
		
		// The string must hold at least five semicolon-separated integers. Only the first five are
		// used, and a missing or non-numeric field makes Parse or the indexing throw.
		for(int i = 0; i < 5; i++)
		{
			nParts[i]=int.Parse(parts[i]);
		}			
		
		RoleInfo roleInfo1 = new RoleInfo();
		roleInfo1.InitMainRoleInfo((int)gender,string.Empty);
		roleInfo1.EquipMainRoleDefaultParts(nParts[0], nParts[1], nParts[2], nParts[3], nParts[4]); 

		return roleInfo1;
	}
	
	#endregion
}
