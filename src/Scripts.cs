/*
 * Android test panel that gets the current Unity activity in Start, shows its log and login name
 * on each GUI pass, and calls showLoginView when send is pressed. Update asks isLogined every
 * frame.
 */
using UnityEngine;


public class Scripts : MonoBehaviour {
	private AndroidJavaObject	sdk;

	string username;
	void Start () {
		sdk = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		
	}
	
	void OnGUI () {
		GUILayout.Label("     " + sdk.Call<string>("GetLog") + "\n");
		GUILayout.Label("     " + username);
		if (GUI.Button(new Rect(240,250,100,40), "send")) {
			showLoginView();
		}
	}
	
	/// <summary>
	///  并且调用显示登录界面
	/// </summary>
	private void showLoginView(){
		sdk.Call("showLoginView");
	}
	
	
	void Update () {
		if (sdk.Call<bool>("isLogined")) {
			username = sdk.Call<string>("GetLoginName");
		}
	}
}
