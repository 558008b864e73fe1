/*
 * Fills a backpack grid cell from the bag entry for an item. It runs the base item refresh, then
 * overwrites the name, equipped mark, quality frame, avatar and star text with values chosen by
 * the bag entry's quality.
 */
using UnityEngine;

public class BackpackResourceCell :  ItemResourceCell
{
    [SerializeField]
    UISprite m_EquipSprite;
    
    protected override void RefreshWidgetsByItemID(int itemId) 
    {
        base.RefreshWidgetsByItemID(itemId);
        
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemId];
        
        BagInformation bagInfo = DataShortcut.M_BagData.GetBagInfoByItemcode(itemId);
        
        ItemNameLabel.text = bagInfo.GetDisplayName();
        
        m_EquipSprite.alpha = bagInfo.GetEquiped();

        QualitySprite.spriteName = "Quality" + bagInfo.GetQuality().ToString();
        
        // The avatar name is the item info entry indexed by bag quality. It replaces the plain
        // item id the base refresh set.
        AvatarResource.resourceName = itemInfo[bagInfo.GetQuality()].ToString();
        
        _itemId = itemId;

        StarLabel.text = itemInfo.starArray(bagInfo.GetQuality()).ToString();

    }
}
