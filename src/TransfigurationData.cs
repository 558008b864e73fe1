/*
 * Groups change-model shop items by shop title for a selection screen. On first access, the title
 * table and the per-title item lists are built together from the shop's change-model item codes
 * and then cached. Callers receive copies of the sorted titles and item lists, so changing those
 * copies leaves the cache intact. m_TypeSelected holds the chosen title, and Reset returns it to
 * -1.
 */
using System;
using System.Collections.Generic;

public class TransfigurationData : BaseData
{
    /// <summary>
    /// -1 means no title is selected.
    /// </summary>
    public int m_TypeSelected = -1;
    private Dictionary<int, TypeCell> m_DicTypes;
    private Dictionary<int, List<int>> m_DicItemsByType = new Dictionary<int, List<int>>();
    private List<int> m_SortedTitles;

    private Dictionary<int, TypeCell> M_DicTypes
    {
        get
        {
            // Built only once, so shop data that changes afterward is not reflected here.
            if (null == m_DicTypes)
            {
                m_DicTypes = new Dictionary<int, TypeCell>();
                var itemCodes = Singleton<ShopInformationManager>.instance.GetChangeModelItemCodes();
                foreach (var itemCode in itemCodes)
                {
                    // Each item's default change-model product decides its title. Items sharing a
                    // title keep the order the shop returned them in.
                    var shopInfo = Singleton<ShopInformationManager>.instance[Singleton<ItemInformationManager>.instance[itemCode].GetDefaultProductId(ShopType.ChangeModel)];
                    if (!m_DicItemsByType.ContainsKey(shopInfo.title))
                    {
                        List<int> itemCodesByType = new List<int>();
                        m_DicItemsByType.Add(shopInfo.title, itemCodesByType);
                    }
                    m_DicItemsByType[shopInfo.title].Add(itemCode);

                    // The first item seen for a title supplies that title's display name.
                    if (!m_DicTypes.ContainsKey(shopInfo.title))
                    {
                        TypeCell type = new TypeCell();
                        type.m_Title = shopInfo.title;
                        type.m_TitleName = shopInfo.titleName;
                        m_DicTypes.Add(type.m_Title, type);
                    }
                }
            }
            return m_DicTypes;
        }
    }

    public List<int> GetTypeTitles()
    {
        if (null == m_SortedTitles)
        {
            m_SortedTitles = new List<int>(M_DicTypes.Keys);
            // Ascending numeric order: titles 3, 1, 2 become 1, 2, 3.
            m_SortedTitles.Sort((a, b) => a.CompareTo(b));
        }
        return new List<int>(m_SortedTitles);
    }

    public string GetTypeTitleName(int title)
    {
        if (M_DicTypes.ContainsKey(title))
        {
            return M_DicTypes[title].m_TitleName;
        }
        return string.Empty;
    }

    public List<int> GetItemsByType(int type)
    {
        // Checks the type table, but both tables get the same keys during the build, so the
        // item-list lookup cannot miss.
        if (M_DicTypes.ContainsKey(type))
        {
            return new List<int>(m_DicItemsByType[type]);
        }
        return new List<int>();
    }

    public void Reset()
    {
        m_TypeSelected = -1;
    }

    public class TypeCell
    {
        public int m_Title;
        public string m_TitleName;
    }
}
