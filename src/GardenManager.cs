using System.Collections.Generic;

/// <summary>
/// What the seed panel shows for each flower: whether the bag holds its materials and the
/// "name have/need" text.
/// </summary>
public class GardenManager : Singleton<GardenManager>
{
    public class SeedInfo
    {
        public int itemCode;
        public bool canPlant;
        public string materialText;
    }

    private Dictionary<int, SeedInfo> m_Seeds = new Dictionary<int, SeedInfo>();

    /// <summary>
    /// Replaces the entry of the flower, so the panel can be refilled each time it opens.
    /// </summary>
    public void AddFlowerInfo(int itemCode, bool canPlant, string materialText)
    {
        SeedInfo info = new SeedInfo();
        info.itemCode = itemCode;
        info.canPlant = canPlant;
        info.materialText = materialText;
        m_Seeds[itemCode] = info;
    }

    public SeedInfo GetFlowerInfo(int itemCode)
    {
        return m_Seeds.ContainsKey(itemCode) ? m_Seeds[itemCode] : null;
    }
}
