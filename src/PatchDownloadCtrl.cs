/*
 * Drives the startup update sequence: it fetches and unzips a remote version description, then
 * checks in turn the installed package, the config tables, the OBB file and the resource patches,
 * and finally hands control to the next game state. Each step starts the next from its success
 * callback, so order is fixed: version file, package, config tables, OBB, resources. Network work
 * runs in coroutines or WebFileDownload components, and results come back through CommonCallback
 * handlers that read their data by array index. Failures go to StateUpdate.CheckException, and the
 * shared m_CurFlow tells StateUpdate which step raised an error message.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using LitJson;
using SimpleJSON;

public class PatchDownloadCtrl : MonoBehaviour
{
	/// <summary>
	/// Results travel as object arrays: RequestURLCommon passes [url, bytes] on success and [url,
	/// message] on failure, so every failure handler here reads the message from index 1.
	/// </summary>
	public delegate void CommonCallback(params object[] args);
	private const string CONST_ERROR = "Netword Error";

	/// <summary>
	/// Set in Awake, so the most recently awoken controller is the one other code reaches.
	/// </summary>
	public static PatchDownloadCtrl instance = null;
	
	/// <summary>
	/// Each Begin step sets this first, so error messages sent to StateUpdate name the step that is
	/// running.
	/// </summary>
	private Flow m_CurFlow = Flow.VersionCompare;

	/// <summary>
	/// Parsed in FinishURLVersionStep; every later step reads it, so none of them may run before
	/// the version file has arrived.
	/// </summary>
	private VersionConfigDataField m_versionConfigData;

	private WebFileDownload m_PkgDownload;
	private WebFileDownload m_ConfigDataDownload;

	/// <summary>
	/// One downloader per needed resource patch, in ascending version order; only the entry at
	/// m_CurResIndex is running at a time.
	/// </summary>
	private List<WebFileDownload> m_ResDownloadList;
	private WebFileDownload m_OBBDownload;
	private int m_CurResIndex;
	
	private long m_ResTotalSize;
	/// <summary>
	/// Sum of the file sizes of patches already finished, used as the base of the overall progress
	/// figure.
	/// </summary>
	private long m_ResCurDownloadSize;

	public Flow M_CurFlow
	{
		get 
		{
			return m_CurFlow;
		}
	}

	public int M_CurResIndex
	{
		get 
		{
			return m_CurResIndex;
		}
	}

	public long M_ResTotalSize
	{
		get 
		{
			return m_ResTotalSize;
		}
	}

	/// <summary>
	/// This and the other properties that index m_ResDownloadList are only valid once DownLoadAsset
	/// has built a non-empty list.
	/// </summary>
	public float M_ResCurDownloadPrecent
	{
		get 
		{
			return m_ResDownloadList[m_CurResIndex].M_CurDownloadPercent;
		}
	}

    public float M_UnzipCurDownloadPrecent
    {
        get
        {
            return m_ResDownloadList[m_CurResIndex].M_UnzipCurDownloadPrecent;
        }
    }
    public bool M_IsStartUnzip
    {
        get
        {
            return m_ResDownloadList[m_CurResIndex].M_IsStartUnzip;
        }
    }

	public float M_ResTotalDownloadPercent
	{
		get 
		{
			// Finished patch sizes plus the running patch's progress, over the total: with patches
			// of 100, 200 and 300 bytes and 50 bytes of the second one done, (100 + 50) / 600 =
			// 0.25.
			return (m_ResCurDownloadSize + m_ResDownloadList[m_CurResIndex].M_CurDownloadSize) * 1.0f / m_ResTotalSize;
		}
	}
	
	public int M_ResPatchCount
	{
		get 
		{
			return m_ResDownloadList.Count;
		}
	}
	
	/// <summary>
	/// The package properties need m_PkgDownload, which only exists after a package download has
	/// started.
	/// </summary>
	public float M_PkgCurDownloadPercent
	{
		get 
		{
			return m_PkgDownload.M_CurDownloadPercent;
		}
	}
	
	public int M_iPkgSDownloadpeed
	{
		get 
		{
			return m_PkgDownload.M_iDownloadpeed;
		}
	}
		
	public float M_OBBCurDownloadPercent
	{
		get 
		{
			return m_OBBDownload.M_CurDownloadPercent;
		}
	}
	
	public int M_OBBDownloadpeed
	{
		get 
		{
			return m_OBBDownload.M_iDownloadpeed;
		}
	}
	
	public float M_ConfigDataDownloadPercent
	{
		get 
		{
			return m_ConfigDataDownload.M_CurDownloadPercent;
		}
	}
	
    public int M_iResDownloadSpeed
    {
        get
        {
            return m_ResDownloadList[m_CurResIndex].M_iDownloadpeed;
        }
    }

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		// The whole update chain starts one second after Start, by method name.
		Invoke("BeginURLVersionStep", 1.0f);
	}

	void OnDestroy()
	{
		contentLengthTable.Clear();
	}

    /// <summary>
    /// Static, so every controller shares one table, and destroying any controller empties it.
    /// </summary>
    public static Dictionary<string, long> contentLengthTable = new Dictionary<string, long>();
	
	/// <summary>
	/// Passes null instead of an array when the request errors, which lets CheckConfigDataVersion
	/// treat a missing local file as version -1.
	/// </summary>
	private IEnumerator GetFileText(string filePath, CommonCallback callback)
	{
		object[] objs = null;	
        WWW www = new WWW(filePath);
        using (www)
        {
            yield return www;

            if (www.error == null)
            {
                objs = new object[] { www.text };
            }
            www.Dispose();
        }
		callback(objs);
	}
	
	/// <summary>
	/// The result array has two slots, so at most two paths can be read; a failed read stores "-1",
	/// which DownLoadAsset parses as version -1.
	/// </summary>
	private IEnumerator GetFileTextGroup(string[] filePaths, CommonCallback callback)
	{
		object[] objs = new object[2] { string.Empty, string.Empty };
		for (int index = 0; index < filePaths.Length; index++)
		{
            string filePath = filePaths[index];
            WWW www = new WWW(filePath);
            using (www)
            {
                yield return www;
                if (www.error == null)
                {
                    objs[index] = www.text;
                }
                else
                {
                    objs[index] = "-1";
                }

                www.Dispose();
            }
		}
		callback(objs);
	}
	
	/// <summary>
	/// Retries until success or maxFailure failures. Success sets failureTime to 100 as a marker;
	/// the final branch tests for that marker to choose which callback runs. With maxFailure 3,
	/// three failed attempts end the loop and report the last error message.
	/// </summary>
	private IEnumerator RequestURLCommon(string url, CommonCallback nextSucessFun, CommonCallback nextFailFun, int maxFailure, float interval = 1.0f)
    {
        Singleton<LogManager>.instance.DebugLog("RequestURLCommon Start:" + url + "    " + Time.realtimeSinceStartup);

		int failureTime = 0;

		byte[] webContent = null;
		bool isEnd = false;
		string exception = string.Empty;
		
		while (true)
		{
			// Each attempt runs on its own thread; the coroutine polls once per frame until that
			// thread ends.
			Thread thread = WebRequestUtil.HttpRequest(url,
				    (content) => { webContent = content.ToArray(); failureTime = 100; isEnd = true; },
                    (url1, msg) => { failureTime++; if (failureTime >= maxFailure) { isEnd = true; exception = msg; } });
			
			while (thread.IsAlive)
			{
				yield return 0;
			}
			
			if (isEnd) break;

			// Only a failed attempt below the limit gets here, so the next attempt waits interval
			// seconds.
			yield return new WaitForSeconds(interval);
		}
		
		if (nextSucessFun != null && failureTime == 100)
		{
			object[] objs = new object[2] { url, webContent as byte[] };

            Singleton<LogManager>.instance.DebugLog("RequestURLCommon Sucess:" + url + "    " + Time.realtimeSinceStartup);

			nextSucessFun(objs);
		}
		else if (nextFailFun != null && failureTime != 100)
		{
			object[] objs = new object[2] { url, exception };

            Singleton<LogManager>.instance.DebugLog("RequestURLCommon Failure:" + url + "    " + Time.realtimeSinceStartup);

			nextFailFun(objs);
		}
	}

	private void BeginURLVersionStep()
	{
		m_CurFlow = Flow.VersionCompare;
        Singleton<LogManager>.instance.DebugLog("BeginURLVersionStep:" + Time.realtimeSinceStartup);

		// Gives the remote version file up to three attempts before reporting failure.
		StartCoroutine(RequestURLCommon(VersionConfig.CurURL, FinishURLVersionStep, OnRequestURLVersionFailure, 3));	
	}

	private void OnRequestURLVersionFailure(params object[] args)
	{
        Singleton<LogManager>.instance.DebugLog("RequestURLVersionFailure:" + Time.realtimeSinceStartup);
		string ex = (string)args[1];
        StateUpdate.instance.CheckException(ex);
	}

	private void FinishURLVersionStep(params object[] args)
	{
        Singleton<LogManager>.instance.DebugLog("FinishURLVersionStep:" + Time.realtimeSinceStartup);
		byte[] gzip = (byte[])args[1];
		// The version file arrives gzip-compressed; if unzipping yields null, no later step is
		// started.
		byte[] content = WebFileUtil.UnzipBytes(gzip);

		if (content != null)
		{
			string json = Encoding.UTF8.GetString(content);
			m_versionConfigData = new VersionConfigDataField(JsonMapper.ToObject(json));
			BeginPackageVersionStep();
		}
	}

    void ClearPrePkgDir()
    {
    }

	private void BeginPackageVersionStep()
	{
		m_CurFlow = Flow.PkgUpdate;
        Singleton<LogManager>.instance.DebugLog("BeginPackageVersionStep：" + m_versionConfigData.PackagesVersion + "  " + VersionConfig.PackagesVer + " " + m_versionConfigData.PackagesMethod + "    " + Time.realtimeSinceStartup);
		// A package update is handled only when the remote package version is higher than the
		// built-in one; otherwise the flow moves on to the config tables.
		if (m_versionConfigData.PackagesVersion > VersionConfig.PackagesVer)
		{
            ClearPrePkgDir();
            // The remote method value picks the handling: 0 shows an error message, 1 and 3 send
            // the player to the package URL in two different ways, and 2 downloads the package in
            // the app. Other values do nothing.
            switch (m_versionConfigData.PackagesMethod)
			{
			case 0:
                Singleton<LogManager>.instance.DebugLog("Popup");
				StateUpdate.instance.UpdateErrorMsg(m_CurFlow, ErrorCode.UpdatePkgError, string.Empty, false);
				break;
			case 1:
                Singleton<LogManager>.instance.DebugLog("JumpTo 1");
                ImportExternalDll.PopupBox0(m_versionConfigData.PackagesURL);
                break;
			case 2:
				//开始下载
                Singleton<LogManager>.instance.DebugLog("BeginDownloadPackage:" + m_versionConfigData.PackagesURL + "    " + Time.realtimeSinceStartup);
				m_PkgDownload = gameObject.AddComponent<WebFileDownload>();
				m_PkgDownload.Init(m_versionConfigData.PackagesURL, string.Empty,
				                   m_versionConfigData.PackagesMD5, 
                                   WebFileUtil.GetDownloadPackageDir(),
				                   false,
				                   string.Empty, string.Empty);
                // The flow continues only through these callbacks; a successful download ends in
                // APK installation rather than in the next step.
                m_PkgDownload.Begin(OnDownloadPackageSucess, OnDownloadPackageFailure);
				
				//等待下载开始
				StateUpdate.instance.BeginDownloadPackage();
				break;
			case 3:
                Singleton<LogManager>.instance.DebugLog("JumpTo 2");
				StateUpdate.instance.JumpToPackageUrl(m_versionConfigData.PackagesURL);
				break;
			}
		}
		else
		{
			FinishPackageVersionStep();
		}
	}

	public void ClearPkgSDownloadpeed()
	{
		m_PkgDownload.ClearSDownloadpeed();
	}
	
	private void OnDownloadPackageSucess(params object[] objs)
	{
		StateUpdate.instance.FinishDownloadPackage();
		Singleton<LogManager>.instance.DebugLog("OnDownloadPackageSucess");

		//开始安装
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.util.Download"))
		{
            // The downloader's success arguments give the saved file path at index 1 and a second
            // string at index 2, both passed on to the Java installer.
            string path = (string)objs[1];
            string param1 = (string)objs[2];
            jc.CallStatic("InstallAPK", path, param1);
		}
	}

	private void OnDownloadPackageFailure(params object[] objs)
	{
		Singleton<LogManager>.instance.DebugLog("OnDownloadPackageFailure");
		 string ex = (string)objs[1];
         StateUpdate.instance.CheckException(ex);
	}

	private void FinishPackageVersionStep()
	{
		Singleton<LogManager>.instance.DebugLog("FinishPackageVersionStep");

		// Once no package update is needed, a leftover package file from an earlier download is
		// removed.
		string fileName = WebFileUtil.GetDownloadPackageDir();
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}

		BeginConfigDataVersionStep();
	}

	private void BeginConfigDataVersionStep()
	{
		m_CurFlow = Flow.ConfigTabelUpdate;
        StateUpdate.instance.BeginConfigDataVersion();
		
		string configDataName = "file:///" + GetConfigDataVersionName(); ;
		
		StartCoroutine(GetFileText(configDataName, CheckConfigDataVersion));
	}
	
	private string GetConfigDataVersionName()
    {
        return VersionConfig.GetBasePath() + m_versionConfigData.ConfigDataVersionName;
	}

	private void CheckConfigDataVersion(params object[] objs)
	{
		//检查版本
        Singleton<LogManager>.instance.DebugLog("CheckConfigDataVersion    " + Time.realtimeSinceStartup);
        // A missing file gives -1, so any remote version of 0 or more triggers a download; with
        // remote 5 and local 3 the difference is 2 and the tables are downloaded.
        int versionPC = (objs != null) ? int.Parse((string)objs[0]) : -1;
        if (m_versionConfigData.ConfigDataVersion - versionPC > 0)
        {
            // The old download directory and the unpacked data directory are both removed, so the
            // new zip unpacks into empty folders.
            string downLoadPath = WebFileUtil.GetDownloadConfigTabelsDir();
            if (Directory.Exists(downLoadPath))
            {
                //由下面的新版zip文件解压生成
                Directory.Delete(downLoadPath, true);
            }

            downLoadPath = VersionConfig.GetDataPath();
            if (Directory.Exists(downLoadPath))
            {
                Directory.Delete(downLoadPath, true);
            }

            //下载
            m_ConfigDataDownload = gameObject.AddComponent<WebFileDownload>();
            // The downloader gets both configured URLs, the expected MD5 and a download directory,
            // and is told to unzip into the data path.
            m_ConfigDataDownload.Init(m_versionConfigData.ConfigDataURL_1, m_versionConfigData.ConfigDataURL_2,
				                          m_versionConfigData.ConfigDataMD5,
                                          WebFileUtil.GetDownloadConfigTabelsDir(),
				                          true,
                                          VersionConfig.GetDataPath(),
				                          string.Empty);

            m_ConfigDataDownload.InitVersionInfo(m_versionConfigData.ConfigDataVersion, GetConfigDataVersionName());
            
            m_ConfigDataDownload.Begin(OnGetConfigDataURLFileSucess, OnGetConfigDataURLFileFailure);
            //等待下载开始
            StateUpdate.instance.BeginDownloadConfigData();
        }
        else
        {
            FinishConfigDataVersionStep();
        }
	}

	private void FinishConfigDataVersionStep()
	{
        Singleton<LogManager>.instance.DebugLog("FinishConfigDataVersionStep    " + Time.realtimeSinceStartup);
		
		StateUpdate.instance.FinishConfigDataVersion();

		ConfigTableDataMgr mgr = gameObject.AddComponent<ConfigTableDataMgr>();
		
		// The OBB step starts only when the tables load; on failure the flow stops here.
		if (mgr.LoadConfigTableData())
		{
            BeginOBBStep();
            Singleton<IndexTableModel>.instance.DeleteFile();
		}
	}

	private void OnGetConfigDataURLFileSucess(params object[] objs)
	{
        Singleton<LogManager>.instance.DebugLog("OnGetConfigDataURLFileSucess    " + Time.realtimeSinceStartup);
		FinishConfigDataVersionStep();
	}

	private void OnGetConfigDataURLFileFailure(params object[] objs)
	{
        Singleton<LogManager>.instance.DebugLog(string.Format("Login:OnRequestConfigDataURLFailure"));
		string ex = (string)objs[1];
        StateUpdate.instance.CheckException(ex);
	}

	/// <summary>
	/// Removes the whole asset root, including every resource patch applied before.
	/// </summary>
	private void ClearRes()
	{
		string assetPath = VersionConfig.GetAssetRoot();
		if (Directory.Exists(assetPath))
		{
			Directory.Delete(assetPath, true);
		}
	}

	private string GetResVerionFileName()
    {
        return VersionConfig.GetBasePath() + m_versionConfigData.ResVersionName;
	}

	private void BeginCheckAssetStep()
	{
		m_CurFlow = Flow.ResUpdate;
		string localVersionFilePathStreamingAssets = VersionConfig.GetStreamingPath() + m_versionConfigData.ResVersionName;
		string localVersionFilePathPersistentDataPath = "file:///" + GetResVerionFileName();
		// Order matters: DownLoadAsset reads index 0 as the packaged version and index 1 as the
		// persistent one.
		string[] localVersionFilePaths = new string[2] { localVersionFilePathStreamingAssets, localVersionFilePathPersistentDataPath };

		StartCoroutine(GetFileTextGroup(localVersionFilePaths, DownLoadAsset));
	}

	private void FinishCheckAssetStep()
	{
		FinishAllStep();
	}

	private void DownLoadAsset(params object[] args)
	{
		string streamPath = (string)args[0];
        string assetPath = (string)args[1];
		
		int versionStream = int.Parse(streamPath);
        int versionAsset = int.Parse(assetPath);

		// When the packaged version is newer, for example after a new package was installed, older
		// patched assets are wiped and the persistent version file is reset to the packaged
		// version.
		if (versionStream > versionAsset)
		{
			ClearRes();
            versionAsset = versionStream;
			WebFileUtil.SaveIntToFile(versionStream, GetResVerionFileName());
		}

        if (m_versionConfigData.ResVer > versionAsset)
        {
            if (m_ResDownloadList == null)
            {
                m_ResDownloadList = new List<WebFileDownload>();
            }
            else
            {
                m_ResDownloadList.Clear();
            }
            List<int> keys = new List<int>();
            
            JsonData obj = m_versionConfigData.ResPatches;
            // Patch keys are version numbers stored as JSON keys; they are parsed and sorted as
            // integers so that 10 comes after 9.
            foreach (KeyValuePair<string, JsonData> item in obj)
            {
                keys.Add(int.Parse(item.Key));
            }
            keys.Sort((x, y) => x.CompareTo(y));
            
            string downLoadResPath = WebFileUtil.GetDownloadResDir();
            bool hasKeyRes = false;
            for (int i = 0; i < keys.Count; i++)
            {
                // Only patches above the local version and up to the remote version are queued:
                // with local 3, remote 6 and keys 1, 2, 4, 5, 6, patches 4, 5 and 6 download in
                // that order.
                if (keys[i] > versionAsset && keys[i] <= m_versionConfigData.ResVer)
                {
                    WebFileDownload resDld = gameObject.AddComponent<WebFileDownload>();
                    InitResDownloadInfo(keys[i], resDld);
                    m_ResDownloadList.Add(resDld);
                    if (!hasKeyRes)
                    {
                        hasKeyRes = keys[i] == m_versionConfigData.ResVer;
                    }
                }
            }
            keys.Clear();
            keys = null;
            

            // A patch keyed exactly at the remote version must exist; with keys 4 and 5 only, the
            // flow stops with ResPatchKeyMissing.
            if (!hasKeyRes)
            {
                StateUpdate.instance.UpdateErrorMsg(m_CurFlow, ErrorCode.ResPatchKeyMissing, string.Empty, false);
                return;
            }
        }
        
        if (m_ResDownloadList != null && m_ResDownloadList.Count > 0)
        {
	        m_ResTotalSize = 0;

            for (int i = 0; i < m_ResDownloadList.Count; i++)
            {
                // The total is summed before the first download starts, so the overall progress
                // figure has a fixed base.
                m_ResTotalSize += m_ResDownloadList[i].M_DownloadFileSize;
            }

            m_CurResIndex = 0;
            // Patches download one at a time; each success callback starts the next.
            m_ResDownloadList[m_CurResIndex].Begin(OnGetResURLFileSucess, OnGetResURLFileFailure);

            StateUpdate.instance.BeginDownloadRes();
        }
        else
        {
	        FinishCheckAssetStep();    
        }
	}

    void InitResDownloadInfo(int key, WebFileDownload resDld)
	{
        string resFileName = m_versionConfigData.GetResPatchFileName(key);
        resDld.Init(m_versionConfigData.ResURL + resFileName, m_versionConfigData.ResBackURL + resFileName,
                    m_versionConfigData.GetResPatchMD5(key),
                    WebFileUtil.GetDownloadResDir(),
				    true,
                    VersionConfig.GetAssetRoot(),
				    string.Empty);
        resDld.InitVersionInfo(key, GetResVerionFileName());
	}
	
	public void ClearResSpeed()
	{
        m_ResDownloadList[m_CurResIndex].ClearSDownloadpeed();
	}

	private class ResDownloadInfo
	{
		public string FileName;
		public long FileSize;
		public string URL;
		public string BackURL;
		public string MD5;
		public string ZipFullName;
		public long UnzipFileSize;
	}

	private void OnGetResURLFileSucess(params object[] objs)
	{
        if (m_CurResIndex + 1 < m_ResDownloadList.Count)
        {
            // The finished patch's size is added before the index moves on, so the overall
            // progress neither skips it nor counts it twice.
            m_ResCurDownloadSize += m_ResDownloadList[m_CurResIndex].M_DownloadFileSize;

            m_CurResIndex++;
            
            m_ResDownloadList[m_CurResIndex].Begin(OnGetResURLFileSucess, OnGetResURLFileFailure);
        }
        else
        {
            FinishDownloadRes();
        }
	}

    void FinishDownloadRes()
	{
		StateUpdate.instance.FinishDownloadRes();
        FinishCheckAssetStep();
	}

	private void OnGetResURLFileFailure(params object[] objs)
	{
		string ex = (string)objs[1];
        StateUpdate.instance.CheckException(ex);
	}

	private void BeginOBBStep()
	{
		m_CurFlow = Flow.OBBUpdate;
        Singleton<LogManager>.instance.DebugLog("BeginOBBDownload:" + Time.realtimeSinceStartup);
		
		// The Java side is given the resource version, as a number and as a string, before it
		// reports the data path and the OBB path.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.util.Download");
		jc.SetStatic<int> ("versionRes",VersionConfig.ResVersion);
		jc.SetStatic<string> ("versionName",VersionConfig.ResVersion.ToString());
		
		string path = jc.CallStatic<string>("GetDataPath");
		string file = jc.CallStatic<string>("getObbFullPath");
		
		//清理目录
        EmptyDirectory(path, file);

        // The OBB is downloaded when the file on disk fails the MD5 check against the remote
        // value.
        if (!WebFileUtil.CheckMD5(file, m_versionConfigData.OBBMD5))
        {
            Singleton<LogManager>.instance.DebugLog("OBB check md5 :false");

            //下载
            m_OBBDownload = gameObject.AddComponent<WebFileDownload>();
            m_OBBDownload.Init(m_versionConfigData.OBBURL,
                                string.Empty,
                                m_versionConfigData.OBBMD5,
                                path,
                                false,
                                string.Empty,
                                file.Replace(path, string.Empty));

            m_OBBDownload.Begin(OnDownloadOBBSucess, OnDownloadOBBFailure);


            //等待下载开始
            StateUpdate.instance.BeginDownloadOBB();
        }
        else
        {
            Singleton<LogManager>.instance.DebugLog("OBB check md5 :true");
            FinishOBBStep();
        }
	}

	private void FinishOBBStep()
	{
		BeginCheckAssetStep();
	}
	
	private void OnDownloadOBBSucess(params object[] objs)
	{
		StateUpdate.instance.FinishDownloadOBB();

        // After an OBB download the flow does not go on to the resource step; a notice message is
        // shown instead.
        StateUpdate.instance.UpdateErrorMsg(m_CurFlow, ErrorCode.OBBUpdatefinishNoctice, string.Empty, false);       
	}

	private void OnDownloadOBBFailure(params object[] objs)
	{
		Singleton<LogManager>.instance.DebugLog("OnDownloadOBBFailure");
		string ex = (string)objs[1];
		StateUpdate.instance.CheckException(ex);
	}

	/// <summary>
	/// Deletes only files directly in source, not subdirectories, and skips the entry whose path as
	/// returned by GetFiles equals fileNotDel.
	/// </summary>
	private void EmptyDirectory(string source, string fileNotDel)
	{
        Singleton<LogManager>.instance.DebugLog("Empty Dir: " + source);
		if (!Directory.Exists(source))
		{
			UnityEngine.Debug.LogError("Can Not empty " + source);
			return;
		}
		string[] files = Directory.GetFiles(source);
		foreach (string file in files)
		{
			string name = file.Replace(@"\","/");
			if (fileNotDel.Equals(file)) continue;

            Singleton<LogManager>.instance.DebugLog("del file:" + name);
			File.Delete(name);
		}
	}
	
	public void ClearOBBDownloadpeed()
	{
		m_OBBDownload.ClearSDownloadpeed();
	}

	private void FinishAllStep()
	{
        // The last step; it runs once the resource step has no more patches to download.
        StateUpdate.instance.GotoNextState();
	}
}
