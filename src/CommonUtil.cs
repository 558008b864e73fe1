/*
 * Parses semicolon-separated text into vectors, int arrays and int lists, and sets one layer on a
 * transform and everything under it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonUtil
{
    public static Vector3 GetVector3ByString(string str)
    {
        // Needs at least three fields: "1;2;3" gives (1, 2, 3), any further fields are ignored,
        // and fewer than three throws an index exception.
        string[] strs = str.Split(';');
        Vector3 v3 = new Vector3(float.Parse(strs[0]), float.Parse(strs[1]), float.Parse(strs[2]));
        return v3;
    }
    public static Vector3 GetVector3ByString(string str1, string str2, string str3)
    {
        return new Vector3(float.Parse(str1), float.Parse(str2), float.Parse(str3));
    }
	
	public static void ChangeLayer(Transform objTran, int targetLayer)
	{
		objTran.gameObject.layer = targetLayer;
		
		// Passing true includes inactive children, and the returned array also holds objTran
		// itself.
		Transform[] transforms = objTran.GetComponentsInChildren<Transform>(true);
		if(transforms.Length > 0)
		{
			foreach(Transform child in transforms)
			{
				child.gameObject.layer = targetLayer;
			}
		}
	}
	
	public static void ChangeLayer(Transform objTran, string layer)
	{
		if(objTran != null && !string.IsNullOrEmpty(layer))
		{
			ChangeLayer(objTran, LayerMask.NameToLayer(layer));
		}
	}
    
    public static int[] GetArrayByString(string str)
    {
        // Unlike GetListByString, an empty field such as in "1;;2" or a trailing ";" reaches
        // int.Parse and throws.
        string[] strs = str.Split(';');
		int[] arrInt = new int[strs.Length];
		
		for(int i = 0; i < strs.Length; i++)
		{
			arrInt[i] = int.Parse(strs[i]);
		}
		
        return arrInt;
    }
	
	public static List<int> GetListByString(string str)
	{
		string[] strs = str.Split(';');
		List<int> listInt = new List<int>();
		for(int i = 0; i < strs.Length; i++)
		{
			// Empty fields are skipped, so "1;;2;" yields [1, 2].
			if(!string.IsNullOrEmpty(strs[i]))
			{
				listInt.Add(int.Parse(strs[i]));
			}
		}
		return listInt;
	}
}
