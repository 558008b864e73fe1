/*
 * Appends device details to a local log file at login. Android helper calls supply the device
 * name, system version, network state, DNS and IP, and each line is written with a timestamp
 * through AppendLog.
 */
using System.IO;
using System;
using UnityEngine;

public class LoginLog:Singleton<LoginLog>
{
	public bool log_flag = true;
	
	public string logFile;
	
	#region func
	void AddDeviceName()
	{
		string deviceName = "";//设备名称
		deviceName =  "DeviceName:" + new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("GetDeviceName");
        AppendLog(deviceName);
	}
	
	void AddSystemVersion()
	{
		string deviceVersion = "";//设备版本
		deviceVersion = "DeviceVersion:" + new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("GetSystemVersion");
        AppendLog(deviceVersion);
	}
	//手机网络状态Log
	void AddNetState()
	{
		string netState = "";
		string ConnectedMsg = "";
		string[] ConnectState = new string[]{"0" , ""};
		
		ConnectedMsg = new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("isConnected",new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject> ("currentActivity"));
		// The helper returns fields separated by '|'. The first is a numeric network code and the
		// second is shown in parentheses, so a reply of "5|x" logs NET_WIFI(x).
		ConnectState = ConnectedMsg.Split('|');
		Debug.Log(ConnectedMsg);
		// An empty code is treated as 0 (NET_NO), while a non-numeric one makes int.Parse throw.
		if (string.IsNullOrEmpty(ConnectState[0]))
			ConnectState[0] = "0";
		switch (int.Parse(ConnectState[0])) {
		case 0:
			netState = "NET_NO";
			break;
		case 1:
			netState = "NET_UNKNOWN";
			break;
		case 2://2g network
			netState = "NET_2G("+ConnectState[1]+")";
			break;
		case 3://3g network
			netState = "NET_3G("+ConnectState[1]+")";
			break;
		case 4://4g network
			netState = "NET_4G("+ConnectState[1]+")";
			break;
		case 5://wifi network
			netState = "NET_WIFI("+ConnectState[1]+")";
			break;
		case 11:
			netState = "NET_UNKNOWN("+ConnectState[1]+")";
			break;
		default:
			netState = "No phone!";
			break;
		}		
        AppendLog(netState);

	}
	//手机dns和ip地址
	void GetDNSAddHostIP()
	{
		string AndroidDNSIP = "";
		string AndroidHostIP = "";
		AndroidDNSIP = "DNS:" + new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("GetAndroidDNS");
		AndroidHostIP = "IP:" + new AndroidJavaClass("com.unity3d.util.BaseUtil").CallStatic<string>("GetAndroidIP");		
        AppendLog(AndroidDNSIP);
        AppendLog(AndroidHostIP);
	}
	#endregion
	
	#region public
	
	public void AddDeviceInfo()
	{
		AddDeviceName();
		AddSystemVersion();
		AddNetState();
		GetDNSAddHostIP();
	}
	
	public void AppendLog(string message)
	{
		// Exceptions from path resolution or file writes are caught and passed to LogManager,
		// whose DebugLog does nothing, so a failed write does not reach the caller.
		try
		{
			// The path is resolved on first use and then reused.
			if(string.IsNullOrEmpty(logFile))
			{
				logFile = VersionConfig.GetBasePath() + "test.log";
			}
			Singleton<LogManager>.instance.DebugLog("logFile: " + logFile);
			if (!File.Exists(logFile))
			{
				File.CreateText(logFile).Close();
			}
			
			// Each entry is "[local time] message" followed by CRLF.
			File.AppendAllText(logFile, "[" + DateTime.Now + "] "+ message +"\r\n");
		}
		catch(Exception e)
		{
			Singleton<LogManager>.instance.DebugLog(e);
        }
	}
	#endregion
}
