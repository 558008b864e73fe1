/*
 * Base grid cell for one item. It reads the item id held by the grid receiver and fills the
 * avatar, quality frame, star count, permission badge and effect object from the item information
 * table. Subclasses override RefreshWidgetsByItemID and call this version first.
 */
using UnityEngine;

public class ItemResourceCell : ResourceCell
{
	public UILabel ItemNameLabel;
	public ResourceLoad AvatarResource;
	public UISprite QualitySprite;
	public GameObject StarObj;
	public UILabel StarLabel;
	public UISprite PermissionSprite;
	
	[SerializeField] GameObject m_ObjEffect;
	/// <summary>
	/// Stays -1 until the first refresh; CurrItemId returns it.
	/// </summary>
	protected int _itemId = -1;

	/// <summary>
	/// The itemId of the currnet cell
	/// </summary>
	public int CurrItemId
	{
		get
		{
			return _itemId;
		}
	}
	
	public override void RefreshValue ()
	{
		int id = (int)_ResourceGridReadReceiver.content;
		RefreshWidgetsByItemID(id);
	}
	
	protected virtual void RefreshWidgetsByItemID(int itemId)
	{
		ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemId];
		_itemId = itemId;

		AvatarResource.resourceName = itemId.ToString();
		QualitySprite.spriteName = itemInfo.strquality;
		// A star value of 0 hides the star object. The label is written only while it shows, so a
		// hidden star keeps its old text.
		StarObj.SetActive(itemInfo.star != 0);
		if(StarObj.activeSelf){
			StarLabel.text = itemInfo.star.ToString();
		}
		
		// The badge is optional: with no sprite assigned, this step is skipped. Permission 0 hides
		// it.
		if(PermissionSprite != null)	//干部标志等
		{
			if(itemInfo.permissions == 0)
			{
				PermissionSprite.enabled = false;
			}
			else
			{
				PermissionSprite.spriteName = itemInfo.strpermissions;
				PermissionSprite.enabled = true;
			}
		}

		m_ObjEffect.SetActive(itemInfo.hasEffect == 1);
	}
}
