/*
 * Compares a requested size with the free space reported by a static Java helper on Android,
 * logging both values.
 */
using UnityEngine;

public class StorageUtil
{
	public StorageUtil()
	{
	}
	
	private static long GetAvailableStorage()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.util.StorageUtil")) 
		{
			return jc.CallStatic<long>("GetFreeDiskSpace");	
		}
	}
	
	public static bool HasEnoughfStorage(long value)
	{
		// A zero request counts as not enough and skips the device query.
		if(value == 0)
		{
			return false;
		}
		
		long curStorage = StorageUtil.GetAvailableStorage();
		Singleton<LogManager>.instance.DebugLog("curStorage:" + curStorage );
		Singleton<LogManager>.instance.DebugLog("filesize:" + value );
		Singleton<LogManager>.instance.DebugLog("1  curStorage >= value:"  +  (curStorage >= value));
		Singleton<LogManager>.instance.DebugLog("2  curStorage >= value:"  +  (curStorage >= (long)value));
		
		// Equal values count as enough.
		return curStorage >= value;
	}
	
}
