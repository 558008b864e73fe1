using System.Collections.Generic;

/// <summary>
/// Task-side tables: the ring prices RingPriceText reads from the Global table (ringcost_N), keyed
/// by row index, each row's comma-separated fields.
/// </summary>
public class TaskMgr
{
    private static TaskMgr instance;
    public static TaskMgr getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new TaskMgr();
            }
            return instance;
        }
    }

    public Dictionary<int, string[]> _discreteRingPrice = new Dictionary<int, string[]>();
}
