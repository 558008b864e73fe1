/// <summary>
/// 道具马数据结构
/// </summary>
public class CharactorHostActionInfo
{
    /// <summary>
    /// 道具Id
    /// </summary>
    public int itemCode;

    /// <summary>
    /// 单人动作
    /// </summary>
    public string motionSingle;
    /// <summary>
    /// 双人动作1
    /// </summary>
    public string motion_1;
    /// <summary>
    /// 双人动作2
    /// </summary>
    public string motion_2;
    /// <summary>
    /// 坐骑自身动作
    /// </summary>
    public string motionHost;

    /// <summary>
    /// 坐骑自身是否前后循环 (0 不循环  1循环)
    /// </summary>
    public byte loop;

    /// <summary>
    /// 坐骑自身坐标(goto runto)
    /// </summary>
    public string locationHost;

    /// <summary>
    /// 双人坐骑的Baby佣人坐骑动作
    /// </summary>
    public string babyMotion;
    /// <summary>
    /// 双人动作对应的Baby佣人坐骑双人动作1
    /// </summary>
    public string babyMotion_1;
    /// <summary>
    /// 双人动作对应的Baby佣人坐骑双人动作2
    /// </summary>
    public string babyMotion_2;

}

/// <summary>
/// Mount action table, keyed by the field at index 1.
/// </summary>
public class CharactorHostActionModel : CollectionSingleton<CharactorHostActionModel, CharactorHostActionInfo, int>
{
    protected override int indexerFieldID
    {
        // Rows are indexed by field 1, assumed to be itemCode; changing the column order changes
        // the key.
        get { return 1;}
    }
}
