/*
 * Offers ready-made tooltip calls for common cases. Each looks up item text by item code, chooses
 * the style, button text and callback, and then calls TipsControl.ShowTips. An unknown item code
 * shows nothing, except through ShowTips, which takes its text directly.
 */
using System;
using UnityEngine;

public class TipsSystem : BaseSystem<TipsControl>
{
    public TipsSystem(TipsControl tipsControl)
        : base(tipsControl)
    { }

    public event TipsControl.TipsBtnClick BtnClicked
    {
        add
        {
            // Adds to the same delegate field that TipsControl.ShowTips assigns and clears after a
            // click. A handler added before a ShowTips call is replaced by that call's callback.
            control.m_BtnClick += value;
        }
        remove
        {
            control.m_BtnClick -= value;
        }
    }

    public void ShowItemTips(int itemCode, string layerName = TipsControl.Default_Layer, float depth = 0)
    {
        var info = Singleton<ItemInformationManager>.instance[itemCode];
        if (null != info)
        {
            control.ShowTips(info.itemName, info.tips, layerName, string.Empty, TipsStyle.None, null, itemCode, depth);
        }
    }

    public void ShowPackageTips(int itemCode, byte equip, Action<int> callBack, string layerName = TipsControl.Default_Layer, float depth = 0)
    {
        var info = Singleton<ItemInformationManager>.instance[itemCode];
        if (info != null)
        {
            // Garden materials always get a use button, whatever the equip value.
            if (ItemHelper.IsGardenMaterial(itemCode))
            {
                control.ShowTips(info.itemName, info.tips, layerName, UserMgr.getInstance.languageReader[LanguageKey.PANEL_NOTICE_TIP_USE_LABEL], TipsStyle.Btn,
                      (what) => callBack(itemCode)
                      , itemCode, depth);
            }
            else if (info.useType == 0 || itemCode == Singleton<GlobalManager>.instance.CommemorativeCoinItemCode)
            {
                control.ShowTips(info.itemName, info.tips, layerName, string.Empty, TipsStyle.None, null, itemCode, depth);

            }
            else
            {
                // An equip value of 0 gives the discard label with the normal button style; any
                // other value gives the equip label with the red style. In both cases the callback
                // ignores its string argument and passes only the item code.
                LanguageKey left = 0 == equip ? LanguageKey.PANEL_NOTICE_TIP_USE_DISCARD : LanguageKey.PANEL_NOTICE_TIP_USE_EQUIP;
                control.ShowTips(info.itemName, info.tips, layerName, UserMgr.getInstance.languageReader[left], 0 == equip ? TipsStyle.Btn : TipsStyle.BtnRed, (what) => callBack(itemCode), itemCode, depth);
            }
        }
    }

    public void ShowAvatarTip(int itemCode, TipsControl.TipsBtnClick callBack, string layerName = TipsControl.Default_Layer)
    {
        var info = Singleton<ItemInformationManager>.instance[itemCode];
        // The button text is looked up even when the item turns out to be unknown.
        string btnText = UserMgr.getInstance.languageReader["PANEL_NOTICE_TIP_AVATAR_SHOP_TIP"];
        if (info != null)
        {
            // Avatar tooltips always use depth 0.
            control.ShowTips(info.itemName, info.tips, layerName, btnText, TipsStyle.Avatar, callBack, itemCode, 0);
        }
    }

    public void ShowTips(string name, string content, string layerName = TipsControl.Default_Layer)
    {
        // Plain text tooltip with no button, item code 0 and depth 0.
        control.ShowTips(name, content, layerName, string.Empty, TipsStyle.None, null,0,0);
    }

    public void SetParams(string what)
    {
        control.SetParams(what);
    }
}
