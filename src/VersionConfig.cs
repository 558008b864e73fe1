/*
 * Static source of local file paths and server request URLs. Paths are built lazily from Unity's
 * persistent data path and cached, e.g. the server list file is that path plus "/Data/patchlist".
 * Request URLs join BaseURL with RequestVer and a suffix.
 */
using UnityEngine;

public static class VersionConfig
{
	private static string _BaseURL = "http://serverlist.example:8082/c/v";
	public static readonly int RequestVer = 32;
	public static readonly string platform = "Android";

	private static string _assetRoot		= null;
	private static string _basePath			= null;
	public static readonly string assetFolder			= "ttxw/";
	private static readonly string dataFolder			= "Data/";
	public static readonly string stateFolder			= "Scene/";

	public static readonly int PackagesVer = 4;

	private static readonly string MyServerFileName   	= "MySer.txt";
	private static readonly string ServerListFileName 	= "patchlist";
	private static readonly string ActivityFileName 	= "act.sav";

	public static readonly string IconUploadPath		= "allIcon";
	private static readonly string URLFileName			= "BaseURL.txt";
	public static readonly int ResVersion 				= 25;

	private static string _streamingPath				= string.Empty;

	public static  string BaseURL {
		get {
			return _BaseURL;
		}
	}
	public static string GetAssetRoot()
	{
		// Cached only once a non-empty value is built.
		if (string.IsNullOrEmpty (_assetRoot)) {
			_assetRoot = GetBasePath () + assetFolder;
		}
		return _assetRoot;
	}

	public static string GetStreamingPath()
	{
		if (string.IsNullOrEmpty (_streamingPath)) {
			// Unity's Android streaming-assets form, pointing inside the application package;
			// logged on every call.
			_streamingPath = "jar:file://" + Application.dataPath + "!/assets/";
		}
		Singleton<LogManager>.instance.DebugLog (_streamingPath);
		return _streamingPath;
	}

	public static string GetAssetRootStreaming()
	{
		return GetStreamingPath () + assetFolder;
	}

	public static string TitleURL{
		get{
			// The version number is appended straight after BaseURL, e.g. BaseURL +
			// "32/StepString".
			return BaseURL+RequestVer+"/StepString";
		}
	}

	public static string ErrorURL{
		get{
			return BaseURL+RequestVer+"/ErrorCode?id=";
		}
	}

	public static string CurURL{
		get{
			return BaseURL+RequestVer+"?"+GetPlatformString();
		}
	}

	private static string GetPlatformString() {
		Singleton<LogManager>.instance.DebugLog ("CurURL:");
		// The query ends with the platform name plus "_A".
		string platorm = "platform="+platform+"&platformName="+Singleton<Platform>.instance.platform.platformName;
		Singleton<LogManager>.instance.DebugLog (platorm);
		Singleton<LogManager>.instance.DebugLog (platorm+"_A");
		return platorm+"_A";
	}

	public static string GetBasePath()
	{
		if (string.IsNullOrEmpty (_basePath)) {
			_basePath = Application.persistentDataPath + "/";
		}
		return _basePath;
	}

	public static string GetDataPath()
	{
		return GetBasePath () + dataFolder;
	}

	public static string GetMyServerFileName()
	{
		return GetBasePath () + MyServerFileName;
	}

	public static string GetServerListFileName()
	{
		return GetDataPath () + ServerListFileName;
	}

	public static string GetActivityFileName()
	{
		return GetBasePath () + ActivityFileName;
	}
}
