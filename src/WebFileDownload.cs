using System;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WebFileDownload : MonoBehaviour
{
	#region Props
	/// <summary>
	/// The multi URL group.
	/// </summary>
	private List<string> m_URLGroup = new List<string>();
	/// <summary>
	/// The index of the current UR.
	/// </summary>
	private int m_iCurURLIndex;

	/// <summary>
	/// The MD5.
	/// </summary>
	private string m_MD5;	
	/// <summary>
	/// The size of the download file.
	/// </summary>
	private long m_DownloadFileSize;
	/// <summary>
	/// The download dir.
	/// </summary>
	private string m_DownloadDir;
	/// <summary>
	/// The unzip dir.
	/// </summary>
	private string m_UnzipDir;
	/// <summary>
	/// Name of the file.
	/// </summary>
	private string m_FileName;
	private string m_FileFullName;
	private bool m_bIsStartUnzip;
	public bool M_IsStartUnzip {
		get {
			return m_bIsStartUnzip;
		}
	}

	/// <summary>
	/// The m_ cur unzip download precent.
	/// </summary>
	private float m_UnzipCurDownloadPrecent;
	public float M_UnzipCurDownloadPrecent {
		get {
			return m_UnzipCurDownloadPrecent;
		}
	}


	/// <summary>
	/// The size of the M_ download file.
	/// </summary>
	public long M_DownloadFileSize
	{
		get{
			return m_DownloadFileSize;
		}
	}	
	/// <summary>
	/// The cur download percent.
	/// </summary>
	private float m_CurDownloadPercent;
	public float M_CurDownloadPercent
	{
		get{
			return m_CurDownloadPercent;
		}
	}
		
	
	public int M_CurDownloadSize
	{
		get{
			return (int)(m_DownloadFileSize * m_CurDownloadPercent);
		}
	}
	/// <summary>
	/// The cur downloadpeed.
	/// </summary>
	private int m_iDownloadpeed;
	/// <summary>
	/// Gets the M_iDownloadpeed.
	/// </summary>
	public int M_iDownloadpeed
	{
		get{
			return m_iDownloadpeed;
		}
	}	
	/// <summary>
	/// Clears the sdownloadpeed.
	/// </summary>
	public void ClearSDownloadpeed()
	{
		m_iDownloadpeed = 0;
	}
	
	/// <summary>
	/// The final sucess.
	/// </summary>
	private PatchDownloadCtrl.CommonCallback m_FinalSucess;
	/// <summary>
	/// The final failure.
	/// </summary>
	private PatchDownloadCtrl.CommonCallback m_FinalFailure;
	#endregion
	
	#region Public Methodes
	private bool m_bIsNeedUnzip;
	public void Init (string url1, string url2, string md5, string downloadDir, bool needUnzip, string unzipDir, string fileFullName = "")
	{
		m_FileFullName = fileFullName;
		m_URLGroup.Add(url1);
		m_URLGroup.Add(url2);
		m_MD5 = md5;
		m_DownloadDir = downloadDir;
		m_UnzipDir = unzipDir;

		//获取下载文件的大小
		m_DownloadFileSize = WebFileUtil.GetDownloadFileSize (url1);

		if (!m_DownloadDir.EndsWith ("/")) {
			m_DownloadDir = m_DownloadDir + "/";
		}
		
		m_bIsNeedUnzip = needUnzip;
	}

	private int m_iVersionID;
	private string m_iVersionFileName;
	public void InitVersionInfo(int ver,string path)
	{
		m_iVersionID = ver;
		m_iVersionFileName = path;
	}

	private void DelDownloadFile()
	{
		if (System.IO.Directory.Exists (this.m_DownloadDir)) {
			System.IO.Directory.Delete(this.m_DownloadDir, true);
		}
	}

	public void Begin (PatchDownloadCtrl.CommonCallback sucess, PatchDownloadCtrl.CommonCallback failure)
	{
		m_FinalSucess = sucess;
		m_FinalFailure = failure;
		BeginDownloadStep ();
	}

	private void UpdateErrorMsg(ErrorCode code)
	{
		DelDownloadFile ();
		StateUpdate.instance.UpdateErrorMsg_Code (code);
	}

	private void StepInterrupt (ErrorCode code,params object[] args)
	{
		m_bIsStartUnzip = false;		
		DelDownloadFile ();
		
		if (m_iCurURLIndex < m_URLGroup.Count) {
			BeginDownloadStep ();
		} else if(code != ErrorCode.Invaild) {
			UpdateErrorMsg(code);	
		} else if(m_FinalFailure != null) {
			m_FinalFailure(args);
		}
	}

	#endregion

	private void BeginDownloadStep()
	{
		if (m_iCurURLIndex >= m_URLGroup.Count) {
			return;
		}
		//开始下载
		string url = m_URLGroup[ m_iCurURLIndex++];

		if (!string.IsNullOrEmpty (url)) {
		
			if (string.IsNullOrEmpty (m_FileFullName)) {
				string[] paths = url.Split('/');
				m_FileName = paths [paths.Length - 1];
			} else {
				m_FileName = m_FileFullName;
			}

#if UNITY_ANDROID
			if (Application.platform == RuntimePlatform.Android)
			{
				AndroidJavaClass jc = new AndroidJavaClass("android.util.Log");
				jc.CallStatic<int>("i", "TestinExternalLog", "TestinLog-Event>>>> ID BeginDownloadStep, Key FileName-" + m_FileName + "-Time, Value " + Time.time);
			}

#endif				
			m_CurDownloadPercent = 0.0f;
			m_iDownloadpeed = 0;
			m_DownloadFileSize = WebFileUtil.GetDownloadFileSize (url);


			StartCoroutine (DownloadFileCommon (url, 
			                                    OnDownloadProcessing,
				delegate
				{
					FinishDownloadStep();
				},
				delegate(object[] arg) {
					StepInterrupt(ErrorCode.Invaild,arg);
				}, 3, 1.0f));
		} else {
			StepInterrupt(ErrorCode.Invaild, url, string.Empty);
		}
	}
	
	private void FinishDownloadStep()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("android.util.Log");
			jc.CallStatic<int>("i", "TestinExternalLog", "TestinLog-Event>>>> ID FinishDownloadStep, Key FileName-"+ m_FileName + "-Time, Value " + Time.time);
		}

		BeginCheckMD5Step ();
	}

	/// <summary>
	/// Downloads the file common.
	/// </summary>
	/// <returns>The file common.</returns>
	/// <param name="url">URL.</param>
	/// <param name="progressDelegate">Progress delegate.</param>
	/// <param name="nextSucessFun">Next sucess fun.</param>
	/// <param name="nextFailFun">Next fail fun.</param>
	/// <param name="failureNum">Failure number</param>
	/// <param name="index">Index.</param>
	private IEnumerator DownloadFileCommon (string url, WebFileUtil.OnProcessing progressDelegate, PatchDownloadCtrl.CommonCallback nextSucessFun, PatchDownloadCtrl.CommonCallback nextFailFun,
		int maxFailure, float interval = 1f)
	{
		int failureTime = 0;
		bool shouldCheck = true;
		string exception = string.Empty;

		Singleton<LogManager>.instance.DebugLog ("DownloadFileCommon Start:" + this.m_DownloadDir + m_FileName + "    " + Time.realtimeSinceStartup);

		while (shouldCheck) {
			Thread _thread = WebFileUtil.DownloadFile(url, this.m_DownloadDir, m_FileName, 
			   delegate {
				   shouldCheck = false;
				   failureTime = 100;
			   }, delegate(string url1, string msg) {
				   failureTime ++;
				   if(failureTime >=  maxFailure){
					   shouldCheck = false;
					   exception = msg;
				   }
			   }, progressDelegate);
			
			while(_thread.IsAlive){
				yield return 1;
			}

			if(shouldCheck == false) {
				break;
			}

			yield return new WaitForSeconds(interval);
		}
	
		if (nextSucessFun != null && failureTime == 100) {
			Singleton<LogManager>.instance.DebugLog ("DownloadFileCommon Sucess:" + this.m_DownloadDir + m_FileName +"    "+ Time.realtimeSinceStartup);
			object[] objs = new object[3]{url, this.m_DownloadDir, m_FileName};
			nextSucessFun(objs);
		} else if (nextFailFun != null && failureTime != 100){
			Singleton<LogManager>.instance.DebugLog ("DownloadFileCommon Failure:" + this.m_DownloadDir + m_FileName +"    "+ Time.realtimeSinceStartup);
			object[] objs = new object[2]{url, exception};
			nextFailFun(objs);
		}
	}
	/// <summary>
	/// Raises the download processing event.
	/// </summary>
	/// <param name="precent">Precent.</param>
	private void OnDownloadProcessing(float percent)
	{
		Singleton<LogManager>.instance.DebugLog ("OnDownloadProcessing:" + percent);
		
		m_CurDownloadPercent = percent;
		m_iDownloadpeed++;
	}
	
	private void BeginCheckMD5Step()
	{
		Singleton<LogManager>.instance.DebugLog ("CheckMD5AndUnzipFile:" + m_FileName +"    " + Time.realtimeSinceStartup);
		
		if (WebFileUtil.CheckMD5 (this.m_DownloadDir + m_FileName, this.m_MD5)) {
			FinishCheckMD5Step();
		} else {
			StepInterrupt(ErrorCode.MD5);
		}
	}

	private void FinishCheckMD5Step()
	{
		Singleton<LogManager>.instance.DebugLog ("FinishCheckMD5Step" + Time.realtimeSinceStartup);
		
		BeginUnzipStep ();
	}

	private void BeginUnzipStep()
	{
		if (!m_bIsNeedUnzip) {
			FinishUnzipStep();
			return;
		}
		if (!CanUnzip ()) {
			StepInterrupt(ErrorCode.Unzip);
			return;
		}
		if (!StorageUtil.HasEnoughfStorage (GetUnzipSize ())) {
			UpdateErrorMsg (ErrorCode.NotEnoughSpace);
			return;
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("android.util.Log");
			jc.CallStatic<int>("i", "TestinExternalLog", "TestinLog-Event>>>> ID BeginUnzipStep, Key FileName-" + m_FileName + "-Time, Value " + Time.time);
		}

		
		StartCoroutine (UnzipFile (m_DownloadDir + m_FileName, m_UnzipDir, 
		                           delegate {
			FinishUnzipStep();
		}, 
		delegate {
			StepInterrupt(ErrorCode.Unzip);
		},UnzipProcessing));
	}

	private void FinishUnzipStep()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("android.util.Log");
			jc.CallStatic<int>("i", "TestinExternalLog", "TestinLog-Event>>>> ID FinishUnzipStep, Key FileName-"+ m_FileName + "-Time, Value " + Time.time);
		}

		this.m_bIsStartUnzip = false;
		BeginFinalStep ();
	}

	private IEnumerator UnzipFile(string fromDir, string toDir, PatchDownloadCtrl.CommonCallback onSucess, PatchDownloadCtrl.CommonCallback onFailure, WebFileUtil.OnProcessing progressDelegate)
	{
		m_bIsStartUnzip = true;
		m_UnzipCurDownloadPrecent = 0f;
			
		bool result = false;
		while (true) {
			Thread thread = WebFileUtil.Unzip(fromDir, toDir, delegate {
				result = true;		
			}, delegate(string url1, string msg) {
				result = false;
			}, progressDelegate);
			while (thread.IsAlive) {
				yield return 1;
			}
			break;
		}
		if(result) {
			if(onSucess != null) {
				onSucess();
			}
		} else {
			if(onFailure != null) {
				onFailure();
			}
		}
	}

	private void UnzipProcessing(float percent)
	{
		m_bIsStartUnzip = true;
		m_UnzipCurDownloadPrecent = percent;
	}

	/// <summary>
	/// Gets the size of the unzip.
	/// </summary>
	/// <returns>The unzip size.</returns>
	private long GetUnzipSize()
	{
		return WebFileUtil.GetUnzipSize (m_DownloadDir + m_FileName);

	}
	private bool CanUnzip()
	{
		return WebFileUtil.CanUnzip (m_DownloadDir + m_FileName);
	}	

	private void BeginFinalStep()
	{
		SaveVersionInfoToFile();
		if (m_FinalSucess != null) {
			object[] objs =new object[3]{m_UnzipDir, this.m_DownloadDir, m_FileName};
			m_FinalSucess(objs);
		}

	}

	private void SaveVersionInfoToFile()
	{
		if (!string.IsNullOrEmpty(m_iVersionFileName)) {
			WebFileUtil.SaveIntToFile(m_iVersionID, m_iVersionFileName);
		}
	}
}
