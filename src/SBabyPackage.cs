/*
 * Shows the baby's package. Start requests its contents and shows the avatar star count. The five
 * category checkboxes set the big and small item type on the shared BabyPackageMangager. Clicking
 * an item either opens a tips popup for props or requests an avatar change. Components are found
 * lazily on the items array and cached in a PackageData instance, and OnDestroy clears the
 * manager.
 */
using UnityEngine;

public class SBabyPackage : EventBehaviour{
	/// <summary>
	/// Caches the two components looked up from items, so GetComponent runs only on first access.
	/// </summary>
	class PackageData {
		public GridIntContents intContents;
        public Popup popupTips;
    }

	/// <summary>
	/// Indexes into items: slot 0 must hold the GridIntContents and slot 1 the Popup.
	/// </summary>
	enum ItemFlag {
		GRID_PACAKAGE			= 0,
		POPUP_TIPS				= 1,
	}

	public GameObject[] items;

	public string[] extraFields;
	public GameObject[] extraItems;

	[SerializeField]
	private UILabel m_LabelStarFashion;

	PackageData data
		= new PackageData();

	public GridIntContents IntContents {
		get {
			if(data.intContents == null) {
				data.intContents = items[
					(int)ItemFlag.GRID_PACAKAGE
				].GetComponent<GridIntContents>();
			}
			return data.intContents;
		}
	}

    public Popup popupTips
    {
        get
        {
            if (data.popupTips == null)
            {
                data.popupTips = items[
                    (int)ItemFlag.POPUP_TIPS
                ].GetComponent<Popup>();
            }
            return data.popupTips;
        }
    }


	void Start() {
		Singleton<BabyPackageMangager>.instance.OnBabyPackageReq();
		m_LabelStarFashion.text = DataShortcut.GetMyDatail().GetAvatarStar().ToString();
	}

	void OnDestroy() {
		Singleton<BabyPackageMangager>.instance.Clear();
	}

	/// <summary>
	/// Each handler acts only when its box becomes checked, so a box that is unchecked while
	/// switching tabs does not fire a second selection.
	/// </summary>
	public void OnPackageActivate0(bool mChecked) {
        if (mChecked)
		    CheckBoxEvent(DisplayType.Hair);
	}
	public void OnPackageActivate1(bool mChecked) {
        if (mChecked)
		    CheckBoxEvent(DisplayType.Coat);
	}
	public void OnPackageActivate2(bool mChecked) {
        if (mChecked)
		    CheckBoxEvent(DisplayType.Shoes);
	}
	public void OnPackageActivate3(bool mChecked) {
        if (mChecked)
		    CheckBoxEvent(DisplayType.Decoration);
	}
	public void OnPackageActivate4(bool mChecked) {
        if (mChecked)
		    CheckBoxEvent(DisplayType.Prop);
	}

	/// <summary>
	/// Props select small type 0. Avatar categories map to a small type, and for a female baby the
	/// female offset is added, e.g. Hat plus AvatarOffset.Female.
	/// </summary>
	public void CheckBoxEvent(DisplayType displayType) {
		if(displayType == DisplayType.Prop) {
			Singleton<BabyPackageMangager>.instance.selectedBigType = (int)ItemType.Prop;
			Singleton<BabyPackageMangager>.instance.selectedSmallType = 0;
		} else {
			Singleton<BabyPackageMangager>.instance.selectedBigType = (int)ItemType.Avatar;
			switch(displayType) {
				case DisplayType.Hair:
					Singleton<BabyPackageMangager>.instance.selectedSmallType = (int)SmallType.Hat;
					break;
				case DisplayType.Coat:
					Singleton<BabyPackageMangager>.instance.selectedSmallType = (int)SmallType.Body;
					break;
				case DisplayType.Shoes:
					Singleton<BabyPackageMangager>.instance.selectedSmallType = (int)SmallType.Shoes;
					break;
				case DisplayType.Decoration:
					Singleton<BabyPackageMangager>.instance.selectedSmallType = (int)SmallType.Decoration;
					break;
			}
			Gender gender = DataShortcut.M_UserData.GetMyBabyDetail().M_Gender;
			if(gender == Gender.Female)
				Singleton<BabyPackageMangager>.instance.selectedSmallType += (int)AvatarOffset.Female;

        }
        
		// Returns the grid to its first item after every category change.
		IntContents.resourceGrid.selectionIndex = 0;
	}

	public void OnClickPackageItem() {
        // With nothing selected, no popup opens and no request is sent.
        if (IntContents.selection == null)
            return;

		int itemId = (int)IntContents.selection;
		if(Singleton<BabyPackageMangager>.instance.selectedBigType == (int)ItemType.Prop) {
			// The mask depth is set to the popup's z plus 0.01, and inside a room the mask moves
			// to the BAG layer.
			PopupMask.instance.depth = popupTips.transform.position.z + 0.01f;
			PopupMask.autoCheckUp = false;
            if (Singleton<SwitchSceneManager>.instance.GetCurState() == State.StateRoom)
            {
                PopupMask.instance.gameObject.layer = LayerMask.NameToLayer("BAG");
            }
			popupTips.Open();
			UILabel lblName = popupTips.transform.GetChild(0).Find("Labelname").GetComponent<UILabel>();
			UILabel lblTips = popupTips.transform.GetChild(0).Find("LabelTips").GetComponent<UILabel>();
			
            // Both use buttons are hidden, so the popup shows only the item name and tips.
            Transform Btn_Use = popupTips.transform.GetChild(0).Find("ButtonUse");
            Transform Btn_UnUse = popupTips.transform.GetChild(0).Find("ButtonUnUse");
           
            Btn_Use.gameObject.SetActive(false);
            Btn_UnUse.gameObject.SetActive(false);
            ItemInformationManager.ItemInformation itemInformation = Singleton<ItemInformationManager>.instance[itemId];
            lblName.text = itemInformation.itemName;
            lblTips.text = itemInformation.tips;
			// Anchors the popup at the cursor. In the left half of the viewport its left edge
			// moves to the mouse, in the right half its right edge, and the same holds for bottom
			// and top, so it opens toward the screen centre. For example, the mouse at viewport x
			// 0.3 shifts it by mouseWPos.x minus wb.min.x.
			Bounds wb = NGUIMath.CalculateAbsoluteWidgetBounds(popupTips.transform,false,false);
			Vector3 mouseWPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
			Vector3 mouseViewPos= UICamera.currentCamera.ScreenToViewportPoint(Input.mousePosition);
			popupTips.transform.position+=new Vector3(mouseViewPos.x < 0.5f ? mouseWPos.x - wb.min.x : mouseWPos.x - wb.max.x, mouseViewPos.y < 0.5f ? mouseWPos.y - wb.min.y : mouseWPos.y - wb.max.y);
		} else {
			Singleton<BabyManager>.instance.OnBabyAvatarChangeReq(itemId);
		}
	}

	/// <summary>
	/// Passes the message on unchanged to BabyPackageMangager.
	/// </summary>
	public void OnBabyPackageAck(Message message) {
		Singleton<BabyPackageMangager>.instance.OnBabyPackageAck(message);
	}

	
}
