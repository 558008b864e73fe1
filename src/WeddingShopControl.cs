/*
 * Runs the marry shop screen. On open it points the shared shop data at the marry shop and the
 * player's gender, shows the player's money and a role model, and lists the items that pass
 * ShopFilter. Either selection event rebuilds that list. Buy acks, use clicks and scene changes
 * only redraw the cells. Using an owned item sends a backpack double-click request, and a suit is
 * also put on the preview role. OnInitShop needs kg to be set, since every view call goes through
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 婚礼商城界面控制器: wedding suits and wedding scenes of the marry shop, bought through the shared
/// shop cart, and the owned ones used from the list.
/// </summary>
public class WeddingShopControl : ShopControl<WeddingShopView>
{
    //婚礼场景道具
    private const byte SCENE_BIGTYPE = (byte)AvatarType.MarryScene;

    /// <summary>
    /// Both filters start on, so the first list holds suits and scenes. Reset turns them back on.
    /// </summary>
    private bool m_SuitSel = true;
    private bool m_SceneSel = true;

    protected override void OnInit()
    {
    }

    protected override void OnAddShopEvent()
    {
        AddOpenViewEvent(GameEvent.WEDDING_SHOPVIEW_OPEN);
        AddCloseViewEvent(GameEvent.WEDDING_SHOPVIEW_CLOSE);
        AddSingleViewEvent(GameEvent.WEDDING_SHOPCKBSUIT_SEL, OnSuitSel);
        AddSingleViewEvent(GameEvent.WEDDING_SHOPCKBSCENE_SEL, OnSceneSel);
        AddSingleViewEvent(GameEvent.WEDDING_SHOPLISTUSE_CLICK, OnUseClick);
        AddSingleViewEvent(GameEvent.WEDDING_USE_SCENE, OnSceneChanged);
    }

    protected override void OnInitShop()
    {
        // Without the view, nothing below runs, so the shop type and the shown gender keep their
        // earlier values.
        if (kg == null)
        {
            Singleton<LogManager>.instance.DebugLogError("WeddingShop View Missing!");
            return;
        }
        DataShortcut.M_ShopData.SetShopType(ShopType.Marry);
        // The shown gender starts as the player's own, and ShopFilter reads it to pick which suits
        // to list.
        DataShortcut.M_ShopData.M_GenderShow = DataShortcut.GetMyDatail().M_Gender;
        shopType = ShopType.Marry;

        ResetMoneyLabel();
        CreatRole(GetDefaultRoleInfo(DataShortcut.M_ShopData.M_GenderShow));
        itemsInList = ShopFilter();
        RefreshShopList(itemsInList);
    }

    protected override void OnUpdate()
    {
    }

    public override void Reset()
    {
        base.Reset();
        m_SuitSel = true;
        m_SceneSel = true;
    }

    private void OnSuitSel(params object[] objs)
    {
        // objs[0] must be a bool. The list is rebuilt from all marry shop item codes, not from the
        // current list, so turning a filter back on brings its items back.
        m_SuitSel = (bool)objs[0];
        itemsInList = ShopFilter();
        RefreshShopList(itemsInList);
    }

    private void OnSceneSel(params object[] objs)
    {
        m_SceneSel = (bool)objs[0];
        itemsInList = ShopFilter();
        RefreshShopList(itemsInList);
    }

    /// <summary>
    /// An owned scene is used in the wedding room (the room answers with MR_ITEM_STATUS_CHANGE_ACK);
    /// an owned suit is put on.
    /// </summary>
    private void OnUseClick(params object[] objs)
    {
        int itemCode = (int)objs[0];
        // Scenes and suits differ only in the request's second argument, 1 or 0. Only a suit
        // changes the preview role.
        if (Singleton<ItemInformationManager>.instance[itemCode].bigType == SCENE_BIGTYPE)
        {
            BackPackMessage.HODblClickReq(itemCode, 1);
        }
        else
        {
            BackPackMessage.HODblClickReq(itemCode, 0);
            // The suit goes on the shop's preview role at the item's own quality, and the role is
            // then redrawn with it.
            DataShortcut.M_ShopData.M_AvatarInfoRole.EquipItem(itemCode, Singleton<ItemInformationManager>.instance[itemCode].quality);
            RefreshRoleAvatar(DataShortcut.M_ShopData.M_AvatarInfoRole);
        }
        // After either kind of use, only the cells are redrawn and the item list stays as it was.
        RefreshShopCells();
    }

    private void OnSceneChanged(params object[] objs)
    {
        RefreshShopCells();
    }

    protected override void ResetMoneyLabel()
    {
        kg.SetGoldCount(DataShortcut.GetMyDatail().M_GoldCash);
        kg.SetDiamondCount(DataShortcut.GetMyDatail().M_DiamondCash);
    }

    #region 接收消息
    protected override void BuyItemAck(params object[] objs)
    {
        RefreshShopCells();
    }

    protected override void SendItemAck(int nRet)
    {
    }

    protected override void BillAck(int nRet)
    {
    }

    protected override void BatchBuyAck(int nRet)
    {
        RefreshShopCells();
    }
    #endregion

    #region 视图刷新
    protected override void PopUpMessage(string message)
    {
        kg.PopupMessage(message);
    }

    protected override void PopUpNoticeDlg(string message)
    {
        SingletonBehaviour<GameMainControl>.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, message, "Notice");
    }

    protected override void CreatRole(RoleInfo roleInfo)
    {
        kg.CreatRole(roleInfo);
    }

    protected override void RefreshRoleAvatar(AvatarInfo avatarInfo)
    {
        kg.RefreshRoleAvatar(avatarInfo);
    }

    protected override void RefreshShopCells()
    {
        kg.RefreshShopCells();
    }

    protected override void RefreshShopList(List<int> itemInList)
    {
        kg.RefreshShopList(itemInList);
    }

    /// <summary>
    /// Suits (avatar items of the shown gender or of both) and scenes, as the two boxes select.
    /// </summary>
    protected override List<int> ShopFilter()
    {
        List<int> list = new List<int>();
        Gender gender = DataShortcut.M_ShopData.M_GenderShow;
        // Items whose bigType is neither the scene type nor Avatar are never listed.
        foreach (int itemCode in Singleton<ShopInformationManager>.instance.GetShopItemCodes(ShopType.Marry))
        {
            ItemInformationManager.ItemInformation info = Singleton<ItemInformationManager>.instance[itemCode];
            if (info.bigType == SCENE_BIGTYPE)
            {
                if (m_SceneSel)
                {
                    list.Add(itemCode);
                }
            }
            else if (info.bigType == (byte)AvatarType.Avatar)
            {
                // Gender 0 fits both. Otherwise 1 must match a shown male and 2 a shown female.
                // For example, with a female shown, items of gender 0 or 2 are kept and gender 1
                // is dropped.
                if (m_SuitSel && (info.gender == 0 || info.gender == (gender == Gender.Male ? 1 : 2)))
                {
                    list.Add(itemCode);
                }
            }
        }
        return list;
    }
    #endregion
}
