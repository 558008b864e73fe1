/*
 * Keeps a count for each item code. addMaterial replaces the stored count rather than adding to
 * it, so addMaterial(5, 3) followed by addMaterial(5, 2) leaves this[5] at 2, and any code never
 * added reads as 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialInfoMangager : StateManager<MaterialInfoMangager>
{    
    private Dictionary<int,int> _MaterialInfos = new Dictionary<int,int>();    
	
    public int this[int bySlot]
    {
        get
        {
            if (_MaterialInfos.ContainsKey(bySlot))
                return _MaterialInfos[bySlot];
            else
                return 0;
        }
    }
       
    public void clear()
    {
        _MaterialInfos.Clear();
    }
    
    public void addMaterial(int itemCode , int count)
    {
        _MaterialInfos[itemCode] = count;
    }
}
