/*
 * Extends the bag cell by showing m_MaxSprite only for quality 6, the quality that
 * StarForceControl refuses to star up.
 */
using UnityEngine;

/// <summary>
/// 升星物品资源单元
/// </summary>
public class StarForceResourceCell : BackpackResourceCell
{
    [SerializeField]
    private UISprite m_MaxSprite;

    protected override void RefreshWidgetsByItemID(int itemId)
    {
        base.RefreshWidgetsByItemID(itemId);
        BagInformation info = DataShortcut.M_BagData.GetBagInfoByItemcode(itemId);
        //五星标记
        m_MaxSprite.alpha = info.GetQuality() == 6?1:0;
    }
}
