using System.Collections.Generic;

/// <summary>
/// Achievement table (Achievement), keyed by achievement ID, with the IDs of each type.
/// </summary>
public class AchieveInformationManager : CollectionSingleton<AchieveInformationManager, AchieveInformationManager.AchieveInformation, int>
{
    public enum Mode
    {
        TaskType = 1,
        CollectionType = 2,
    }

    private Dictionary<byte, List<int>> _typeIDs = new Dictionary<byte, List<int>>();

    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the achievement table. Public fields are the table's columns, in order.
    /// </summary>
    public class AchieveInformation
    {
        public int ID;
        public byte type;
        public byte modeType;                   // Mode
        public string content = string.Empty;   // format text, {0} is the progress
        public bool tail;                       // stays listed after it is received
        public int rewardKey;                   // 1 gold, 2 diamonds, 8 none, else an item code
        public int rewardValue;
        public string maleItemCodes = string.Empty;     // ';'-separated
        public string femaleItemCodes = string.Empty;   // ';'-separated

        public Mode mode { get { return (Mode)modeType; } }
        public List<int> maleItems { get { return CommonUtil.GetListByString(maleItemCodes); } }
        public List<int> femaleItems { get { return CommonUtil.GetListByString(femaleItemCodes); } }
    }

    /// <summary>
    /// The achievement IDs of a type, or null.
    /// </summary>
    public List<int> this[byte type]
    {
        get { return _typeIDs.ContainsKey(type) ? _typeIDs[type] : null; }
    }

    protected override bool OnInformationHanlder(AchieveInformation information)
    {
        if (!_typeIDs.ContainsKey(information.type)) _typeIDs[information.type] = new List<int>();
        _typeIDs[information.type].Add(information.ID);
        return base.OnInformationHanlder(information);
    }
}
