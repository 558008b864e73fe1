/*
 * Copies ring-cost rows from GlobalManager into TaskMgr's _discreteRingPrice dictionary. Start, or
 * a finished text-asset load, calls importCSVStreamReader. It reads rows by increasing index until
 * getRingCost returns an empty string, splits each row on commas and stores it under its index.
 */
using UnityEngine;

public class RingPriceText : MonoBehaviour {
    private string[] ringcost = new string[16];
	// Use this for initialization
	void Start () {
        importCSVStreamReader();
	}

    private void OnTextLoadFinish(TextAsset asset, object[] args)
    {
        TextAsset text = asset;
        Singleton<GlobalManager>.instance.streamReader = text.bytes;
        importCSVStreamReader();
        text = null;
        Singleton<AssetManager<TextAsset>>.instance.Unload("Global", OnTextLoadFinish);
    }
	// Update is called once per frame
	void Update () {
	
	}

    void OnDestroy()
    {
    }

    public void importCSVStreamReader()
    {
        int i = 0;
        while (true)
        {
            string tempLine = Singleton<GlobalManager>.instance.getRingCost(i);
            if (tempLine == string.Empty)
            {
                break;
            }
            readLine(tempLine.Split(','), i);
            i++;
        }
    }

    private void readLine(string[] discreteInfo, int index)
    {
        // A row whose first field contains // is skipped but still uses up an index, so the stored
        // keys can have gaps.
        if (discreteInfo[0].IndexOf("//") < 0)
        {
            // An index that is already present keeps its first row, so repeated imports never
            // overwrite it.
            if (!TaskMgr.getInstance._discreteRingPrice.ContainsKey(index))
            {
                TaskMgr.getInstance._discreteRingPrice.Add(index, discreteInfo);
            }
        }
    }
}
