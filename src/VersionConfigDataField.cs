using LitJson;
using UnityEngine;

public class VersionConfigDataField
{
	/// <summary>
	/// The configurat data version.
	/// </summary>
	public int ConfigDataVersion;
	/// <summary>
	/// The configurat data UR.
	/// </summary>
	public string ConfigDataURL_1;
	public string ConfigDataURL_2;

	/// <summary>
	/// The configurat data MD.
	/// </summary>
	public string ConfigDataMD5;

	/// <summary>
	/// The res version.
	/// </summary>
	public int ResVer;
	/// <summary>
	/// The res UR.
	/// </summary>
	public string ResURL;
	public string ResBackURL;

	/// <summary>
	/// The res patches.
	/// </summary>
	public JsonData ResPatches;

	public int PackagesVersion;

	public int PackagesMethod;

	public string PackagesURL;

	public string PackagesMD5;
	
	public string OBBURL;
	
	public string OBBMD5;

	/// <summary>
	/// The verson config data version field_config data name.
	/// </summary>
	public string ConfigDataVersionName = "cdv.txt";
	/// <summary>
	/// The verson config data version field_res name.
	/// </summary>
	public string ResVersionName = "rpv.txt";

	public bool PackagesOpenRecharge = true;

	/// <summary>
	/// Constructing this has side effects beyond parsing. It sets the partner recharge flag,
	/// replaces the ServerManager server list, and sets the AssetUpdate version.
	/// </summary>
	public VersionConfigDataField(JsonData jData)
	{
		ConfigDataVersion 	= jData ["ConfigDataVersion"].ToInt ();
		ConfigDataURL_1 	= jData ["ConfigDataURL_1"].ToString ();
		ConfigDataURL_2 	= jData ["ConfigDataURL_2"].ToString ();
		ConfigDataMD5 		= jData ["ConfigDataMD5"].ToString ();
		
		ResVer 				= jData ["ResVer"].ToInt ();
		ResURL 				= jData ["ResURL"].ToString ();
		ResBackURL 			= jData ["BACKUP_ResURL"].ToString ();
		
		ResPatches 			= jData ["ResPatches"];

		PackagesVersion 	= jData ["PackagesVersion"].ToInt ();
		
		PackagesMethod 		= jData ["PackagesMethod"].ToInt ();
		
		PackagesURL 		= jData ["PackagesURL"].ToString ();
		
		PackagesMD5 		= jData ["PackagesMD5"].ToString ();
		
		OBBURL 				= jData ["OBBURL"].ToString ();
		
		OBBMD5 				= jData ["OBBMD5"].ToString ();

		// 包级开关
		PackagesOpenRecharge = true;
		// The package-level recharge switch defaults to open when the key is absent.
		if (jData.ContainsKey("PackagesOpenRecharge"))
		{
			PackagesOpenRecharge = jData ["PackagesOpenRecharge"].ToBoolean();
		}

		// 渠道充值开启判断,(按平台游戏区服控制充值)
		Singleton<RechargeSwitch>.instance.SetRechargeOpenPartnerFlag(PackagesOpenRecharge);
		// This clears and refills the server list from "serverStatus". Merging from the patchlist
		// file must run after it.
		Singleton<ServerManager>.instance.SetServerStatusData(jData ["serverStatus"]);

		// e.g. RequestVer 32 and ResVer 25 give "32.25".
		SingletonBehaviour<AssetUpdate>.instance.version = VersionConfig.RequestVer + "." + this.ResVer;
	}
	
	/// <summary>
	/// Patch entries are keyed by the version as a decimal string, e.g. 26 becomes "26".
	/// </summary>
	public bool HasPatchVer (int ver)
	{
		return ResPatches.ContainsKey (ver.ToString ());
	}
	
	public string GetResPatchFileName (int ver)
	{
		JsonData field = ResPatches [ver.ToString ()];
		
		if (field != null) {
			return field ["ResPatchFileName"].ToString ();
		}
		
		return string.Empty;
	}
	
	public string GetResPatchMD5 (int ver)
	{
		JsonData field = ResPatches [ver.ToString ()];
		
		if (field != null) {
			return field ["MD5"].ToString ();
		}
		return string.Empty;
	}
}
