/*
 * Presents the star-up panel: an item grid, the selected item's icon and star value, gold and two
 * material cost rows, a force button and a tip panel. Grid selections, the force button and
 * category toggles are turned into GameEvents (BAG_ITEM_SELECT, STARFORCE_BTNFORCE_CLICK,
 * BACKPACK_TYPE_SELECT), and no game data changes here. The public setters only change widgets.
 * Rows are hidden by setting alpha to 0 rather than deactivating objects.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 升星界面
/// </summary>
public class StarForceView : BaseView
{
    [SerializeField]
    private GridIntContents m_GridIntContents;              // 装饰物品栏

    [SerializeField]
    private PopupClose m_PopupClose;                        // 关闭IPAD面板

    [SerializeField]
    private Animation m_AnimationForceSuccess;              //确认消耗面板特效

    [SerializeField]
    private UILabel m_LabelSuccessPrompt;                   //成功提示

    [SerializeField]
    private UILabel m_LabelForceTitle;                      // 升星标题

    [SerializeField]
    private UILabel m_LabelGold;                            // 消耗gold

    [SerializeField]
    private UILabel m_LabelMat1;                            // 材料1

    [SerializeField]
    private UILabel m_LabelMat2;                            // 材料2

    [SerializeField]
    private UILabel m_LabelGoldCost;                        // 数量

    [SerializeField]
    private UILabel m_LabelMat1Cost;                        // 材料1数量

    [SerializeField]
    private UILabel m_LabelMat2Cost;                        // 材料2数量

    [SerializeField]
    private UILabel m_LabelNoForce;                         //提示无法消耗

    /// <summary>
    /// Hidden only through alpha; SetItem names it "Quality" plus the quality and sets alpha to 1.
    /// </summary>
    [SerializeField] private UISprite m_SpriteQuality;

    [SerializeField]
    private UIEventListener m_ButtonForce;                  // 渡过升星按钮

    [SerializeField]
    private ResourceLoad m_ResItemIcon;                     // 图标

    /// <summary>
    /// Deactivated by ResetMatPanel and activated again by SetItem.
    /// </summary>
    [SerializeField]
    private GameObject m_ObjStarFashion;                    // 升星显示

    [SerializeField]
    private UILabel m_LabelStarFashionValue;                // 升星显示值

    [SerializeField]
    private UIEventListener m_ButtonTip;                    // 提示按钮

    /// <summary>
    /// Toggled by the tip and close-tip buttons.
    /// </summary>
    [SerializeField]
    private GameObject m_PanelTip;                          // 提示面板

    [SerializeField]
    private UIEventListener m_ButtonCloseTip;               // 提示面板关闭按钮

    /// <summary>
    /// Player total set by SetStarFashion, separate from the per-item m_LabelStarFashionValue.
    /// </summary>
    [SerializeField]
    private UILabel m_LabelTotalStarFashion;                // 升星值总数

    /// <summary>
    /// Cached in Awake from the force button; SetForceButtonActive swaps its sprites.
    /// </summary>
    private UIImageButton m_ImageButton;

    void Awake()
    {
        // Fetched before ResetMatPanel below, which needs it to grey out the button.
        m_ImageButton = m_ButtonForce.GetComponent<UIImageButton>();
        // Assigned with =, not +=, so this handler replaces any earlier grid selection callback.
        m_GridIntContents.resourceGrid.ItemSelected = OnSelectItem;
        m_ButtonForce.onClick += OnButtonForceClick;
        m_ButtonTip.onClick += OnButtonTipClick;
        m_ButtonCloseTip.onClick += OnButtonCloseTipClick;

        ResetMatPanel();
        // Raised last, so listeners find the panel already reset and its handlers attached.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARFORCE_VIEW_OPEN, this);
    }


    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARFORCE_VIEW_CLOSE);
        // Detaches the three button handlers added in Awake.
        m_ButtonForce.onClick -= OnButtonForceClick;
        m_ButtonTip.onClick -= OnButtonTipClick;
        m_ButtonCloseTip.onClick -= OnButtonCloseTipClick;
    }

	#region EVENT
    private void OnButtonTipClick(GameObject obj)
    {
        m_PanelTip.SetActive(true);
    }

    private void OnButtonCloseTipClick(GameObject obj)
    {
        m_PanelTip.SetActive(false);
    }

    private void OnSelectItem(object content, Transform trans)
    {
        // Forwards the cell content as BAG_ITEM_SELECT's only argument, which StarForceControl
        // unboxes as an int item code.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BAG_ITEM_SELECT, content);
    }

    private void OnBackBtnClick()
    {
        m_PopupClose.Close();
    }

   

    private void OnButtonForceClick(GameObject obj)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.STARFORCE_BTNFORCE_CLICK);
    }
	#endregion


    /// <summary>
    /// 为升星特效的形象值
    /// </summary>
    /// <param name="value"></param>
    public void SetStarFashion(int value)
    {
        m_LabelTotalStarFashion.text = value.ToString();
    }

    /// <summary>
    /// 升星成功提示
    /// </summary>
    /// <param name="promptMessage"></param>
    public void ShowForceAnima(string promptMessage)
    {
        m_AnimationForceSuccess.enabled = true;
        m_AnimationForceSuccess.Play();
        m_LabelSuccessPrompt.text = promptMessage;
    }

    /// <summary>
    /// 设置升星面板标题
    /// </summary>
    /// <param name="title"></param>
    public void SetForceTitle(string title)
    {
        m_LabelForceTitle.text = title;
    }

    /// <summary>
    /// 设置物品
    /// </summary>
    /// <param name="itemCode"></param>
    /// <param name="quality"></param>
    /// <param name="starFashion"></param>
    public void SetItem(int itemCode,int quality,int starFashion)
    {
        ItemInformationManager.ItemInformation bd = Singleton<ItemInformationManager>.instance[itemCode];
        // The indexer result for the quality, turned into text, becomes the icon resource name.
        m_ResItemIcon.resourceName = bd[quality].ToString();
        m_LabelStarFashionValue.text = starFashion.ToString();
        m_ObjStarFashion.SetActive(true);
        // E.g. quality 3 selects the sprite "Quality3".
        m_SpriteQuality.spriteName = "Quality" + quality;
        m_SpriteQuality.alpha = 1;                                                          // 显示
    }


    /// <summary>
    /// 设置需要的Gold数量
    /// </summary>
    /// <param name="cost"></param>
    /// <param name="isEnough"></param>
    public void SetForceGoldCost(int cost, bool isEnough=true)
    {
        // A cost of 0 or less hides both gold labels, which is how ResetMatPanel and SetNoForce
        // clear the row. A false isEnough turns only the number red.
        if (cost > 0)
        {
            m_LabelGold.alpha = 1;
            m_LabelGoldCost.alpha = 1;
            m_LabelGoldCost.text = cost.ToString();
            m_LabelGoldCost.color = isEnough ? Color.white : Color.red;
        }
        else
        {
            m_LabelGold.alpha = 0;
            m_LabelGoldCost.alpha = 0;
        }
    }
    /// <summary>
    /// 设置需要的材料1数量
    /// </summary>
    /// <param name="matName"></param>
    /// <param name="cost"></param>
    /// <param name="total"></param>
    public void SetMat1Cost(string matName,int cost,int total)
    {
        SetMatCost(matName,cost,total,m_LabelMat1,m_LabelMat1Cost);
    }

    /// <summary>
    /// 设置需要的材料２数量
    /// </summary>
    /// <param name="matName"></param>
    /// <param name="cost"></param>
    /// <param name="total"></param>
    public void SetMat2Cost(string matName,int cost,int total)
    {
        SetMatCost(matName, cost, total, m_LabelMat2, m_LabelMat2Cost);
    }

    /// <summary>
    /// 设置需要的材料数量
    /// </summary>
    /// <param name="matName"></param>
    /// <param name="cost"></param>
    /// <param name="total"></param>
    /// <param name="labelMat"></param>
    /// <param name="labelMatCost"></param>
    private void SetMatCost(string matName, int cost, int total, UILabel labelMat, UILabel labelMatCost)
    {
        // An empty name or a non-positive cost hides the row. Otherwise it shows cost/total, e.g.
        // 3 needed with 2 owned reads "3/2" in red, and 2 needed with 5 owned reads "2/5" in
        // white.
        if (string.IsNullOrEmpty(matName) || cost <= 0)
        {
            labelMat.alpha = 0;
            labelMatCost.alpha = 0;
        }
        else
        {
            labelMat.alpha = 1;
            labelMatCost.alpha = 1;
            labelMat.text = matName;
            // 大于拥有数量
            labelMatCost.text = cost + @"/" + total;
            labelMatCost.color = (cost > total) ? Color.red : Color.white;
        }
    }
  
    public void SetForceButtonActive(bool active)
    {
        // Disabling the collider blocks clicks. The sprite name goes to both the current target
        // and normalSprite, so the shown sprite and the normal one match.
        m_ButtonForce.collider.enabled = active;
        m_ImageButton.target.spriteName = (active ? "ibtn_image_button_qianwang_pressed" : "灰色按钮");
        m_ImageButton.normalSprite = (active ? "ibtn_image_button_qianwang_pressed" : "灰色按钮");
    }

    /// <summary>
    /// 不能升星
    /// </summary>
    public void SetNoForce()
    {
        // Shows the no-force message in place of the title and zeroes every cost row; the caller
        // disables the button separately.
        m_LabelNoForce.alpha = 1;
        m_LabelForceTitle.alpha = 0;
        SetForceGoldCost(0);
        SetMat1Cost(string.Empty,0,0);
        SetMat2Cost(string.Empty,0,0);
    }

    /// <summary>
    /// 收起消耗材料界面
    /// </summary>
    public void ResetMatPanel()
    {
        // Hides every cost row and disables the button, and shows the title again.
        m_ObjStarFashion.SetActive(false);
        m_LabelNoForce.alpha = 0;
        m_LabelForceTitle.alpha = 1;
        SetForceGoldCost(0);
        SetMat1Cost(string.Empty, 0, 0);
        SetMat2Cost(string.Empty, 0, 0);
        SetForceButtonActive(false);
    }

    /// <summary>
    /// 刷新物品列表
    /// 因为tableView的特殊性，需要判断列表大小是否更改，来判断选择赋值哪个方法
    /// </summary>
    /// <param name="itemList"></param>
    public void RefreshItemList(List<int> itemList)
    {
        // When the count changes, the grid is reset and given the new count; otherwise the cells
        // are only redrawn in place. E.g. 12 items replacing 10 takes the reset path, and 10
        // replacing 10 takes the redraw path. A null list takes the redraw path and is still
        // stored.
        if (itemList != null && itemList.Count != m_GridIntContents.intContents.Count)
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.Reset();
            m_GridIntContents.resourceGrid.refreshCount = itemList.Count;
        }
        else
        {
            m_GridIntContents.intContents = itemList;
            m_GridIntContents.resourceGrid.RefreshCells();
        }
    }

    #region 回调函数
    /// <summary>
    /// 激活装饰分类时
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivateDecoration(bool mChecked)
    {
        // Only a true argument raises BACKPACK_TYPE_SELECT, so an uncheck sends nothing. The boxed
        // DisplayType is unboxed as int in StarForceControl.OnTypeSelect; the other category
        // callbacks below follow the same rule.
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Decoration);
        }
    }

    /// <summary>
    /// 激活头发分类时
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivateHair(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Hair);
        }
    }

    /// <summary>
    /// 激活衣服分类时
    /// </summary>
    public void OnActivateCoat(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Coat);
        }
    }

    /// <summary>
    /// 激活裤子分类时
    /// </summary>
    /// <param name="mChecked"></param>
    public void OnActivatePants(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Pants);
        }
    }
    
   /// <summary>
   /// 激活鞋子分类时
   /// </summary>
   /// <param name="mChecked"></param>
    public void OnActivateShoes(bool mChecked)
    {
        if (mChecked)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.BACKPACK_TYPE_SELECT, DisplayType.Shoes);
        }
    }
    #endregion
 }
