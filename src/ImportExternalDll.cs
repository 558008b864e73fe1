/*
 * Opens a URL through a static Java helper on Android, passing the platform's SDK object.
 */
using UnityEngine;

public class ImportExternalDll
{
	public static void PopupBox0(string url)
	{
	    using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.util.BaseUtil")) {
	     	jc.CallStatic("OpenURL", Singleton<AndroidPlatform>.instance.androidSDK, url);
        }	
	}
}
