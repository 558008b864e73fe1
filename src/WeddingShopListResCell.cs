/*
 * Draws one wedding-shop cell: item name, icon, gold or diamond price, discount badge, new or hot
 * tag, and owned, in-use or selected marks. RefreshValue reads the cell's item code and resolves
 * the item's default product for the Marry shop. SetPanelBuyItemCell then combines the item table,
 * the shop table, the bag contents and the shop data's selected item code. Ownership is checked
 * after the price block, so the ownership branch decides the final state of the discount block,
 * the marks and the name alpha.
 */
using UnityEngine;

public class WeddingShopListResCell : ResourceCell {

    [SerializeField]	ResourceLoad resLoadItemIcon; 

    [SerializeField]	UILabel labelPrice;
    [SerializeField]	UILabel labelDiscountPrice;
    [SerializeField]	UISprite spriteDiscountLine;
    [SerializeField]	UILabel labelItemName;

    [SerializeField]	GameObject objEffect;

    [SerializeField]	UISprite spriteDiscouont;
    [SerializeField]	UISprite m_SpriteOwnMark;		//is my commodity,已使用覆盖
    [SerializeField]	GameObject objNormalItem;
    
    [SerializeField]	GameObject objNotForSaleItem;
    [SerializeField]	UISprite spriteGold;
    [SerializeField]	UISprite spriteDiamond;
    [SerializeField]	UISprite spriteHot;
    [SerializeField]	UISprite spriteNew;
    [SerializeField]	GameObject m_ObjSelectionUseMark;	//正在使用标志

    [SerializeField]	GameObject m_ObjSelectionBuyMark;	//购买标志

    [SerializeField]	UISprite m_SpriteQuality;		//quality sprite like: Quality_1

    [SerializeField]	GameObject m_ObjDiscount;		//discount

    [SerializeField]	UILabel m_LabelUse;				//物品状态显示

    [SerializeField]	GameObject m_ObjItemDetail;		//商品的详细信息

    [SerializeField]	UISprite m_SpriteDiscountBG;   //折扣背景框

    [SerializeField]	UILabel m_LabelBackPack;		//显示在背包的标签

    [SerializeField]  GameObject m_ObjSellInfo;       //销售信息

    /// <summary>
    /// Re-read from DataShortcut.M_ShopData on each refresh; only its m_ItemCodeSelected is used.
    /// </summary>
    ShopData shopData;

    public override void RefreshValue() {
        shopData = DataShortcut.M_ShopData;
        base.RefreshValue();
        int itemCode = (int)this._ResourceGridReadReceiver.content;

        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        SetPanelBuyItemCell(itemCode, itemInfo.GetDefaultProductId(ShopType.Marry));
    }

    #region 购买界面的商品格子改变时所要进行的设置操作

    //设置购买界面格子信息
    public void SetPanelBuyItemCell(int itemCode, int productID) {
        shopData = DataShortcut.M_ShopData;
        ItemInformationManager.ItemInformation itemInfo = Singleton<ItemInformationManager>.instance[itemCode];
        ShopInformationManager.ShopInformation shopInfo = Singleton<ShopInformationManager>.instance[productID];
    
        // Items of big type 7 hide the quality sprite and use the other own-mark sprite and tip
        // text. Every other type shows "Quality_" plus its quality, so quality 3 gives Quality_3.
        if (itemInfo.bigType == 7) {
            m_SpriteQuality.alpha = 0;
            m_SpriteOwnMark.spriteName = "Shiyongzhong";
            m_LabelUse.text = UserMgr.getInstance.languageReader["SHOP_MANAGER_DEDUCTIONS_TIP3"];
        } else {
            m_SpriteQuality.spriteName = "Quality_" + itemInfo.quality;
            m_SpriteOwnMark.spriteName = "Yichuandai";
            m_LabelUse.text = UserMgr.getInstance.languageReader["MARRYSHOP_TIP1"];
        }
        
        labelItemName.text = itemInfo.itemName;
        labelItemName.alpha = 1f;
        resLoadItemIcon.resourceName = itemCode.ToString();
        objEffect.SetActive(itemInfo.hasEffect == 1);
        // criticalFlag 1 shows the normal price block and criticalFlag 2 shows the not-for-sale
        // block. Any other value leaves both blocks, and the price widgets, as the reused cell
        // last had them.
        if (shopInfo.criticalFlag == 1) {
            objNormalItem.SetActive(true);
            objNotForSaleItem.SetActive(false);
        	// costType 0 shows the gold icon; any other value shows the diamond icon.
        	if (shopInfo.costType == 0) {
       			spriteGold.alpha = 1f;
                spriteDiamond.alpha = 0f;
        	} else {
             	spriteGold.alpha = 0f;
				spriteDiamond.alpha = 1f;
        	}
        	labelPrice.text = shopInfo.cost.ToString();

        	// discount is a percentage where 100 means no discount. labelPrice always shows cost;
        	// a discounted item also shows costMoney, the line sprite, the badge and its
        	// background.
        	if (shopInfo.discount != 100) {
               	labelDiscountPrice.alpha = 1f;
               	labelDiscountPrice.text = shopInfo.costMoney.ToString();
               	spriteDiscountLine.alpha = 1f;
               	spriteDiscouont.alpha = 1f;
               	m_SpriteDiscountBG.alpha = 1;
               	// Only the multiples of ten from 10 to 90 have a badge sprite. Any other value,
               	// such as 75, keeps whatever sprite the badge already had.
               	switch (shopInfo.discount) {
				case 10:spriteDiscouont.spriteName = "YiZhe";
					break;
				case 20:spriteDiscouont.spriteName = "ErZhe";
					break;
				case 30:spriteDiscouont.spriteName = "SanZhe";
					break;
				case 40:spriteDiscouont.spriteName = "SiZhe";
					break;
				case 50:spriteDiscouont.spriteName = "WuZhe";
					break;
				case 60:spriteDiscouont.spriteName = "LiuZhe";
					break;
				case 70:spriteDiscouont.spriteName = "QiZhe";
					break;
				case 80:spriteDiscouont.spriteName = "BaZhe";
					break;
				case 90:spriteDiscouont.spriteName = "JiuZhe";
					break;
               	}
        	}
        	else {
             	labelDiscountPrice.alpha = 0f;
             	spriteDiscountLine.alpha = 0f;
             	spriteDiscouont.alpha = 0f;
               	m_SpriteDiscountBG.alpha = 0;
        	}
		} else if (shopInfo.criticalFlag == 2) {
       		objNormalItem.SetActive(false);
            objNotForSaleItem.SetActive(true);
        }
        // newFlag 1 shows the new tag, 2 shows the hot tag, and any other value shows neither.
        if (shopInfo.newFlag == 1) {
       		spriteNew.alpha = 1f;
            spriteHot.alpha = 0f;
		} else if (shopInfo.newFlag == 2) {
      		spriteNew.alpha = 0f;
            spriteHot.alpha = 1f;
		} else {
       		spriteNew.alpha = 0f;
            spriteHot.alpha = 0f;
        }

        // The selection marks and the backpack label start hidden here; the ownership branch below
        // turns on only the ones that apply.
        m_ObjSelectionBuyMark.SetActive(false);
        m_ObjSelectionUseMark.SetActive(false);
        m_LabelBackPack.alpha = 0;

        //是否是自己的物品 -1标示在新商品 设计意图：new的商品有可能是已购的商品，先是我拥有，这样考虑
        BagInformation _item = DataShortcut.M_BagData.GetBagInfoByItemcode(itemCode);
        // An item is treated as owned when the bag holds its item code. Owned items hide the sell
        // info and buy mark, while unowned ones show the sell info.
        if (_item != null) {
            m_ObjSellInfo.SetActive(false);
            m_ObjSelectionBuyMark.SetActive(false);
            // An owned item counts as in use when it is equipped or is the wedding data's current
            // scene item. It then shows the own mark and hides the discount block and the use
            // mark.
            if (_item.GetEquiped() == 1 || DataShortcut.M_WeddingData.GetCurrentUseSceneItemID() == itemCode) {  

                    m_SpriteOwnMark.alpha = 1f;//标示正在使用的
                    m_ObjDiscount.SetActive(false);//商品是我的，不显示打折
                    m_ObjSelectionUseMark.SetActive(false); // 提示正在使用

                    labelItemName.alpha = 1f;//选中
                    m_LabelBackPack.alpha = 0;
            } else {
                    m_LabelBackPack.alpha = 1;
                    m_SpriteOwnMark.alpha = 0f;//标示不是正在使用
                //判断是否打折
                if (shopInfo.discount != 100) {
                        m_ObjDiscount.SetActive(true);
                } else {
                    m_ObjDiscount.SetActive(false);
                }

                // An owned item that is not in use but is the selected item shows the use mark and
                // hides its name.
                if (shopData.m_ItemCodeSelected == itemCode) {
                    m_ObjSelectionUseMark.SetActive(true);// 提示正在使用
                    labelItemName.alpha = 0f;//选中
                } else {
                    m_ObjSelectionUseMark.SetActive(false);// 提示正在使用
                    labelItemName.alpha = 1f;//选中
                }
            }
        } else {
            m_ObjSellInfo.SetActive(true);
            m_SpriteOwnMark.alpha = 0f;//标示不是正在使用
            m_ObjSelectionUseMark.SetActive(false); // 提示正在使用

            // An unowned selected item shows the buy mark unless it is not for sale (criticalFlag
            // 2), in which case its name stays visible.
            if (shopData.m_ItemCodeSelected == itemCode && shopInfo.criticalFlag != 2) {
                m_ObjSelectionBuyMark.SetActive(true);
                labelItemName.alpha = 0f;
            } else {
                m_ObjSelectionBuyMark.SetActive(false);
                labelItemName.alpha = 1f;
            }
            // When not owned, m_ObjDiscount shows only for discounted items.
            if (shopInfo.discount != 100) {
                m_ObjDiscount.SetActive(true);
            } else {
                m_ObjDiscount.SetActive(false);
            }
        }
        // The detail object shows only for the selected item, and only when its big type is 1,
        // whether the item is owned or not.
        if (shopData.m_ItemCodeSelected == itemCode && itemInfo.bigType == 1) {
            m_ObjItemDetail.SetActive(true);
        } else {
            m_ObjItemDetail.SetActive(false);
        }
    }
    #endregion

}
