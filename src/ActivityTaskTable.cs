/// <summary>
/// Keyed singleton table holding ActivityTaskInformation rows by int key.
/// </summary>
public class ActivityTaskTable : CollectionSingleton<ActivityTaskTable, ActivityTaskInformation, int>
{
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}
