/*
 * Keyed table of ActivityInformation rows held in the base singleton's _informations. ActSort
 * rewrites that collection so its rows run from the largest period string to the smallest.
 */
using System.Collections.Generic;

public class ActivityInfoTable : CollectionSingleton<ActivityInfoTable, ActivityInformation, int>
{
	public void ActSort()
	{
		// The pairs are copied out first so _informations can be cleared and refilled in sorted
		// order below.
		List<KeyValuePair<int,ActivityInformation>> infoList = new List<KeyValuePair<int,ActivityInformation>>(this._informations);
		
		infoList.Sort(delegate(KeyValuePair<int,ActivityInformation> s1,KeyValuePair<int,ActivityInformation> s2) { 
		              // Comparing s2 to s1 makes the string order descending.
		              return s2.Value.period.CompareTo(s1.Value.period);
		          });
		
		this._informations.Clear();
		foreach(KeyValuePair<int,ActivityInformation> kvp in infoList)
		{
			this._informations.Add(kvp.Key,kvp.Value);
		}
	}

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }
}
