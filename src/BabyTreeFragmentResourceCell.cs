using UnityEngine;


/// <summary>
/// A wish tree fragment cell. A fragment whose unlocked flag is true shows its portrait, price and
/// pray button; otherwise it shows the lock cover with the unlock level.
/// </summary>
public class BabyTreeFragmentResourceCell : ResourceCell
{
    public ResourceLoad avatar2D;
    public UILabel formulaName;//碎片名
    public UILabel tip;
    public UILabel costLabel; //消耗G币多少
    public UISprite gCashIcon;

    public UISprite wishbtnSprite; //祈福按钮
    public UISprite wishbtnMaskSprite;//祈福按钮悬浮效果
    public UILabel wishBtnLabel; //按钮文字 祈福，祈福中

    public UISprite lockSprite;
    public UISprite zhezhaoSprite;//遮罩
    public UILabel zhezhaoLabel;//文字
    
    #region public property

    public int itemId { get; set; }
	private BabyTreeFragmentManager.FragmentInfo fragmentInfo
	{	
	    get 
	    {
	        return Singleton<BabyTreeFragmentManager>.instance[itemId];
	    }
	}
	
	private ItemInformationManager.ItemInformation itemInformation
	{	
	    get 
	    {
	        return Singleton<ItemInformationManager>.instance[itemId];
	    }
	}
	#endregion

	public override void RefreshValue ()
	{
		int id = (int)_ResourceGridReadReceiver.content;
		RefreshWidgetsByItemID(id);
	}
	
	protected void RefreshWidgetsByItemID(int itemID)
	{
		this.itemId = itemID;

        formulaName.text = fragmentInfo.itemName;
        tip.text = itemInformation.tips;

        string level = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_UNLOCKLEVLE], fragmentInfo.unlockLv);
        zhezhaoLabel.text = level;

        string cost = string.Format(UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_GETMUST_2], fragmentInfo.price);

        costLabel.text = fragmentInfo.price.ToString();
        // The hover mask is shown only while the tree is praying.
        wishbtnMaskSprite.alpha = Singleton<BabyTreeManager>.instance.IsPray == false? 0 : 1;//祈福按钮显示状态为非祈福状态

        UpdateUI();
        isPray(itemId);
	}


    /// <summary>
    /// The pray label and price color are updated only when the fragment's unlocked flag is true;
    /// otherwise the hidden widgets keep their old values.
    /// </summary>
    private void isPray(int itemCode)
    {
        if (fragmentInfo.unlocked)
        {
            //判断祈福状态，用itemCode与祈福的碎片作比较
            if (Singleton<BabyTreeManager>.instance.wishTree.itemCode == itemCode)
            {
                wishBtnLabel.text = UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_PRAYING];//祈福中
            }
            else
            {
                wishBtnLabel.text = UserMgr.getInstance.languageReader[LanguageKey.SCENE_BABYTREE_PRAY];//祈福
            }

            // The price turns red when the player's G cash cannot cover it.
            if (DataShortcut.GetMyDatail().M_GoldCash < fragmentInfo.price)
            {
                costLabel.color = new Color(1, 0, 0);
            }
            else
            {
                costLabel.color = new Color(0.84313726F, 0.41568628F, 0);
            }
        }
    }

    //显示碎片祈福部分（正常状态或祈福状态）
    private void UpdateUI()
    {
        if (fragmentInfo.unlocked)
       {
            avatar2D.resourceName = itemId.ToString();//立绘显示

       		formulaName.alpha = 1;
	       	tip.alpha = 1;
	       	gCashIcon.alpha = 1;
	       	costLabel.alpha = 1;
	       	wishbtnSprite.alpha = 1;
	       	wishBtnLabel.alpha = 1;

	       	lockSprite.alpha = 0;
	       	zhezhaoSprite.alpha = 0;
	       	zhezhaoLabel.alpha = 0;
        }
        else
        {
            // Clearing the name releases the previous portrait.
            avatar2D.resourceName = string.Empty;//立绘显示

       		formulaName.alpha = 0;
	       	tip.alpha = 0;
	       	gCashIcon.alpha = 0;
	       	costLabel.alpha = 0;
	       	wishbtnSprite.alpha = 0;
            wishbtnMaskSprite.alpha = 0;
	       	wishBtnLabel.alpha = 0;

	       	lockSprite.alpha = 1;
	       	zhezhaoSprite.alpha = 1;
	       	zhezhaoLabel.alpha = 1;
        }

    }

	
}
