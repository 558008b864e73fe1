/*
 * Shows a picture file by name, downloading it into the local icon folder first when it is
 * missing. Setting textureName starts a coroutine. If the file is absent, the coroutine shows the
 * shared default texture and waits on the download thread. It then reads the file through WWW and
 * applies it only if the name is unchanged. Loading the default name stores the result as the
 * shared default, and a failed read falls back to that default.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Threading;
using System.IO;

public class UIPhoto : UIDynamicTexture {

	private string mTextureName;
	public string textureName
	{
		set 
		{
			if(string.IsNullOrEmpty(value))
			{
				value = PictureModel.DEFINE_FILENAME;
			}
			// Reassigning the same name does not reload. Each change starts a new coroutine, and
			// name checks drop results from older ones.
			if(mTextureName != value)
			{
				mTextureName = value;
				StartCoroutine( LoadTexture(mTextureName, HandlePhotoLoadSuccessed));
			}
		}
		get
		{
			return mTextureName;
		}
	}

	private void HandlePhotoLoadSuccessed(Texture2D texture2D, string tName)
	{
		// A stale load finishing after the name has changed is ignored.
		if(mTextureName == tName)
		{
			mainTexture = texture2D;
			if(tName == PictureModel.DEFINE_FILENAME)
			{
				Singleton<PictureChatManager>.instance.defaultTexture = texture2D;
				Singleton<LogManager>.instance.DebugLogError("..............defaultTexture...........");
			}
		}
	}
	
	private void HandlePhotoLoadFailed()
	{
		mainTexture = Singleton<PictureChatManager>.instance.defaultTexture;
	}

	void OnDestroy()
	{
		if (mainTexture != null && SingletonBehaviour<AssetUpdate>.instance != null)
		{
			SingletonBehaviour<AssetUpdate>.instance.waitingUnload++;
			SingletonBehaviour<AssetUpdate>.instance.waitingUnload--;
		}
		base.OnDestroy();

	}

	private IEnumerator LoadTexture (string tName, Action<Texture2D, string> LoadSuccessed)
	{
		PictureModel.singlen();
		string path = PictureModel.selfIconPathNoName + tName;
		//本地还没有此文件
		if(!System.IO.File.Exists(path))
		{
			if(Singleton<PictureChatManager>.instance.defaultTexture != null)
			{
				mainTexture = Singleton<PictureChatManager>.instance.defaultTexture;
			}

			// -1 means no result yet. The loop yields each frame until the callback sets a value
			// or the thread ends, and any value other than -1 ends the wait whether the download
			// worked or not.
			int result = -1;
			Thread thread = Singleton<PictureChatManager>.instance.DownloadFile(tName, (int arg) =>
			{
				result = arg;
			});
			while(thread.IsAlive && result == -1)
			{
				yield return 1;
			}

			Singleton<LogManager>.instance.DebugLogError("Download sucess:" + tName + "result:" + result);
		}
		Singleton<LogManager>.instance.DebugLogError("Begin Read:" + tName);
		// Stops if another name was set while the download was running.
		if(tName != mTextureName)
		{
			yield break;
		}
		using (WWW www = new WWW("file:///" + path))
		{

			Singleton<LogManager>.instance.DebugLogError("www 1:" + tName);
			yield return www;
			Singleton<LogManager>.instance.DebugLogError("www 2:" + tName);
			if ((www.isDone) && (string.IsNullOrEmpty(www.error)))
			{
				LoadSuccessed(www.texture, tName);
				Singleton<LogManager>.instance.DebugLog("LoadTexture sucess:" + tName);
			}
			else
			{
				Singleton<LogManager>.instance.DebugLogError("LoadTexture fail 1:" + tName + "  www.isDone:" + www.isDone + "  www.error:" + www.error);
				// Waits one frame before falling back to the shared default texture, which can be
				// null.
				yield return 1;
				HandlePhotoLoadFailed();
				Singleton<LogManager>.instance.DebugLogError("LoadTexture fail 2:" + tName + "  www.isDone:" + www.isDone + "  www.error:" + www.error);
			}
		}
	}
}
