using Common.Utility;
using Common.Log;
using Common.Ini;

public class Family_boxCSV
{
    public byte chestID;
    public byte actparam;
    public string rewardkey;
}

/// <summary>
/// Chest rows keyed by their first field, chestID.
/// </summary>
public class Family_boxCSVModel : CollectionSingleton<Family_boxCSVModel, Family_boxCSV, int>
{
    protected override int indexerFieldID { get { return 1; } }
}
