using System.Collections.Generic;

/// <summary>
/// 花园种子列表: the flowers a pot can grow (items 800001-800008, their charm in StateGarden's
/// CHARM_VALUE by the last digit) and the garden materials each one takes: a seed and a fertilizer,
/// and a gem for the dearer flowers (charm 120 and up).
/// </summary>
public class FlowerInfo : Singleton<FlowerInfo>
{
    public class FlowerInfomation
    {
        public int nItemcode;
        public int nMaterialIDA;
        public int nMaterialIDB;
        public int nMaterialIDC;    //0: none
        public int byMaterialNumA;
        public int byMaterialNumB;
        public int byMaterialNumC;
    }

    private const int FIRST_FLOWER = 800001;
    private const int LAST_FLOWER = 800008;

    private List<FlowerInfomation> m_Flowers = new List<FlowerInfomation>();

    public FlowerInfomation this[int index]
    {
        get { return m_Flowers[index]; }
    }

    public int GetFlowerManagerCount()
    {
        return m_Flowers.Count;
    }

    /// <summary>
    /// Builds the list once from the flowers the item table holds.
    /// </summary>
    public void AddFlowerInfomation()
    {
        if (m_Flowers.Count > 0)
        {
            return;
        }
        for (int itemCode = FIRST_FLOWER; itemCode <= LAST_FLOWER; itemCode++)
        {
            if (Singleton<ItemInformationManager>.instance[itemCode] == null)
            {
                continue;
            }
            int digit = itemCode % 10;
            bool needGem = digit == 4 || digit == 5 || digit == 7 || digit == 8;
            FlowerInfomation info = new FlowerInfomation();
            info.nItemcode = itemCode;
            info.nMaterialIDA = ItemHelper.ITEMCODE_GARDEN_MATERIAL_ZHONGZI;
            info.byMaterialNumA = 1;
            info.nMaterialIDB = ItemHelper.ITEMCODE_GARDEN_MATERIAL_HUAFEI;
            info.byMaterialNumB = 1;
            info.nMaterialIDC = needGem ? ItemHelper.ITEMCODE_GARDEN_MATERIAL_BAOSHI : 0;
            info.byMaterialNumC = needGem ? 1 : 0;
            m_Flowers.Add(info);
        }
    }
}
