/*
 * A plain record of one wedding commemoration entry, plus a singleton collection of these records
 * keyed by int, whose indexer field id is 1.
 */
using UnityEngine;

public class MarryCommemorateInfo
{
    public int index;
    public string weddingDate;
    public string weddingSceneIcon;
    public string playerName;
    public string playerCoupleName;
    public int blessing;  //是否祝福 0 未显示状态 1显示
}


public class MarryCommemorateInfoCollection : CollectionSingleton<MarryCommemorateInfoCollection, MarryCommemorateInfo, int>
{
    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
