/*
 * Uploads files to a picture server by multipart HTTP POST on background threads, then downloads
 * them back into numbered records and saves the bytes to disk. Upload_Request reserves a record
 * index under lock, posts the form, and on a "Success" reply notifies the game server and calls
 * DownloadFile(int, string) to fetch the same file into that record. Callers poll the record
 * through the indexer, whose state moves from InProgress to Success or Error. _records is shared
 * by the main thread and worker threads, so every access to it takes lock(_records).
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Threading;
using System.IO;
using System.Net;
using System.Text;


public class PictureChatManager : Singleton<PictureChatManager>, ICollectionSingleton {
	public enum RecordState {
		InProgress,
		Success,
		Error,
	}

	/// <summary>
	/// One transfer slot. A new Record starts as InProgress because that is the enum's zero value,
	/// and data stays null until a download stores bytes.
	/// </summary>
	public class Record {
		public RecordState state;
		public byte[] data;
		public AudioClip audioClip {
			get {
				return MoPhoGames.USpeak.Core.USpeakAudioClipCompressor.DecompressAudioClip(data, 0, 1, false, BandMode.Narrow, 1f);
			}
		}
	}

	private SortedDictionary<int, Record> _records = new SortedDictionary<int, Record>();
	/// <summary>
	/// Returns null for an unknown index. Assigning null removes the entry, and any non-null
	/// assignment is ignored.
	/// </summary>
	public  Record this[int index] {
		get {
			lock(_records) return _records.ContainsKey(index) ? _records[index] : null;
		}
		set {
			if(value == null) {
				lock(_records) _records.Remove(index);
			}
		}
	}

	//更改了地址指向
	string _url = ServerManager.instance.ReadServerInfoByID(Msg.serverID).charaddress; 
	

	
	/// <summary>
	/// 根据当前服地址修改图片传输地址
	/// </summary>
	private void initUrl()
	{
		if (Msg.address == "203.0.113.1")
		{
			_url = "http://203.0.113.2:8001";
		}
		else if (Msg.address == "203.0.113.3")
		{
			_url = "http://203.0.113.4:8001";
		}
		else if (Msg.address == "203.0.113.5")
		{
			_url = "http://203.0.113.6:8001";
		}
		else if (Msg.address == "203.0.113.7")
		{
			_url = "http://203.0.113.8:8001";
		}
		// This runs after the address checks, so _url always ends up as the charaddress of the
		// server for Msg.serverID.
		_url = ServerManager.instance.ReadServerInfoByID(Msg.serverID).charaddress;
		// singlen() runs Init() only when it first creates the model; the explicit Init() after it
		// recomputes the icon folder from the current Msg.address on every call.
		PictureModel.singlen();
		PictureModel.Init();  // 只Msg.address是初始化用的，所以不能先初始化这个类再改地址
	}

	public Texture2D defaultTexture;

	//上传资源至服务器
	public int Upload_Request(byte[] data, string path, string filename,string nickname=null,byte voiceType=255) {
		int index = 0;
		lock(_records) {
			// SortedDictionary enumerates keys in ascending order, so the last key is the largest.
			// For example, keys {1, 2, 5} give index 6, and an empty table gives 1.
			if(_records.Count == 0) {
				index = 1;
			} else {
				int maxIndex = 0;
				foreach(KeyValuePair<int, Record> pair in _records) {
					maxIndex = pair.Key;
				}
				index = maxIndex + 1;
			}
			// The record exists before the thread starts, so the returned index can be polled at
			// once.
			_records[index] = new Record();
		}
		string savaName = null;

		//实时录音相关代码，savaName作用为为服务端指定文件名
		if (filename.Contains("$"))
		{
			string[] fileNames = filename.Split('$');
			savaName = path+"/"+fileNames[0] + ".txt";
		}
		else
		{
			savaName = path+"/"+filename;
		}
		Singleton<LogManager>.instance.DebugLog("Msg.address"+Msg.address);

		initUrl();

		Singleton<LogManager>.instance.DebugLog("!!updata!! savaName:" + savaName);

		Singleton<LogManager>.instance.DebugLog("!!updata!! _url:" + _url);
		new Thread(() => {
			string boundary = "----------" + 1;
			byte[] noteboundary = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
			StringBuilder sb = new StringBuilder();
			sb.Append("--");
			sb.Append(boundary);
			sb.Append("\r\n");
			sb.Append("Content-Disposition: form-data; name=\"");
			sb.Append("file");
			sb.Append("\"; filename=\"");
			sb.Append(savaName);
			sb.Append("\"");
			sb.Append("\r\n");
			sb.Append("Content-Type: ");
			sb.Append("application/octet-stream");
			sb.Append("\r\n");
			sb.Append("\r\n");

			string fileHeaderTemplate = sb.ToString();

			byte[] firstBoundaryBytes = Encoding.UTF8.GetBytes(fileHeaderTemplate);

			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(_url + "/Default.aspx"));
			httpWebRequest.Method = "POST";
			// With write buffering off, ContentLength must equal the bytes actually written: the
			// header, the payload and the trailing boundary.
			httpWebRequest.AllowWriteStreamBuffering = false;
			httpWebRequest.Timeout = 300000;
			httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
			httpWebRequest.ContentLength = data.Length + firstBoundaryBytes.Length + noteboundary.Length;
			try {
				// The payload goes out in slices of at most 512 bytes; for example, 1300 bytes are
				// written as 512, 512 and 276.
				int perWrite = 512;
				int writeIndex = 0;
				Stream output = httpWebRequest.GetRequestStream();
				output.Write(firstBoundaryBytes, 0, firstBoundaryBytes.Length);
				while(writeIndex != data.Length) {
					int length = Mathf.Min(data.Length - writeIndex, perWrite);
					output.Write(data, writeIndex, length);
					writeIndex += length;
				}
				output.Write(noteboundary, 0, noteboundary.Length);
				output.Close();

				WebResponse response = httpWebRequest.GetResponse();
				Stream returnResult = response.GetResponseStream();
				StreamReader streamReader = new StreamReader(returnResult);
				// Only the first line of the reply is checked, and only the exact text "Success"
				// counts.
				string value = streamReader.ReadLine();
				returnResult.Close();
				streamReader.Close();
				if(value == "Success") {
					// An empty nickname sends a GameWorld picture-state broadcast. Otherwise a
					// private-chat tellOtherSpec message carries voiceType, nickname and filename.
					if (string.IsNullOrEmpty(nickname))
					{//根据判断，是实时传的时候不需要通知状态
						Singleton<ClientSocket>.instance.SendMessage(ClientCmd.GameWorld, (int)GWmessage.broadcast_SendPictureChangeState, filename);
					} else {
						//发送消息
						Singleton<ClientSocket>.instance.SendMessage(ClientCmd.prvChart, (int)PrivateChartMgr.ServerCmd.tellOtherSpec, voiceType, nickname, filename);
					}
					
					// The record is set to InProgress before the file is fetched back, so the wait
					// below lasts until DownloadFile(int, string) sets Success or Error.
					lock(_records) _records[index].state = RecordState.InProgress;
					DownloadFile(index, filename);
					// 等待下载
					while(this[index].state == RecordState.InProgress) { }
					// Server command 32, deleting the temp photo and clearing imageStreaming
					// happen only after the round-trip download succeeds.
					if (this[index].state == RecordState.Success)
					{// 玩家上传头像成功回调
						Singleton<ClientSocket>.instance.SendMessage(ClientCmd.file, 32, filename);                      // 通知服务器客户端再次设置缓存是否为0
						File.Delete(Singleton<Config>.instance.photoTempPath);//清除temp路径的头像png
						PictureModel.singlen().imageStreaming = null; //清除缓存的头像图片
					}
				} else {
					lock(_records) _records[index].state = RecordState.Error;
				}
			} catch(Exception err) {
				// A failure while posting, reading the reply or waiting marks the record Error and
				// logs the exception.
				lock(_records) _records[index].state = RecordState.Error;
				Singleton<LogManager>.instance.DebugLogException(err);
			}

		}){ IsBackground = true}.Start();
		return index;
	}
	/// <summary>
	/// Accepts only a bare file name. It rejects null or empty names, either slash, characters
	/// invalid in file names, "." and "..", and anything Path.GetFileName would shorten. It runs
	/// inside the download threads, so a rejected name reaches their catch blocks instead of the
	/// caller.
	/// </summary>
	private static void CheckFileName(string filename) {
		if (string.IsNullOrEmpty(filename) || filename.IndexOf('/') >= 0 || filename.IndexOf('\\') >= 0
			|| filename.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0
			|| filename == "." || filename == ".." || Path.GetFileName(filename) != filename) {
			throw new ArgumentException("Invalid file name: " + filename);
		}
	}

	/// <summary>
	/// Fetches from the server's SaveDir/allIcon folder and saves the bytes under the original
	/// filename, not the mapped name used in the URL. LoadResult gets 0 on success and 1 on any
	/// exception, and the thread is returned so the caller can wait on it.
	/// </summary>
	public Thread DownloadFile(string filename, Action<int> LoadResult = null) {
		Thread t = new Thread(() => {
			try {
				CheckFileName(filename);
				//返回流用来读数据
				string fileNames;
				if (filename.Contains("$"))
				{
					string[] tempStr = filename.Split('$');
					fileNames = tempStr[0] + ".txt";
				}
				else
				{
					fileNames = filename;
				}
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(_url + "/SaveDir/allIcon/" + fileNames));

				Stream returnData = req.GetResponse().GetResponseStream();
				List<byte> data = new List<byte>();
				byte[] buffer = new byte[512];
				int length;
				// Read may return fewer than 512 bytes, so a short read is copied into an
				// exact-size array. The final read of 0 appends nothing and ends the loop; for
				// example, 700 bytes might arrive as 512, 188, then 0.
				do {
					length = returnData.Read(buffer, 0, 512);
					byte[] wholeBuffer = buffer;
					if(length != 512) {
						wholeBuffer = new byte[length];
						System.Array.Copy(buffer, wholeBuffer, length);
					}
					data.AddRange(wholeBuffer);
				} while(length > 0);
				Singleton<IOImageFile>.instance.savePictureByteToFile(data.ToArray(), filename);
				returnData.Close();		// 关流再解fileByte锁        
				
				if (LoadResult != null) {
					LoadResult(0);
				}
			} catch(Exception err) {
				Singleton<LogManager>.instance.DebugLogException(err);
				if(LoadResult != null) {
					LoadResult(1);
				}
			}
		});
		t.IsBackground = true;
		t.Start();
		return t;
	}
	public void DownloadFile(int index, string filename) {
		new Thread(() => {
			try {
				CheckFileName(filename);
				String fileNames;
				//返回流用来读数据
				if (filename.Contains("$"))
				{
					string[] tempStr = filename.Split('$');
					fileNames = tempStr[0] + ".txt";
				}
				else
				{
					fileNames = filename;
				}
				HttpWebRequest req = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(_url + "/SaveDir/allIcon/" +fileNames));  // 有可能address是外网，ip不一定是地址了
				
				Stream returnData = req.GetResponse().GetResponseStream();
				List<byte> data = new List<byte>();
				byte[] buffer = new byte[512];
				int length;
				do {
					length = returnData.Read(buffer, 0, 512);
					byte[] wholeBuffer = buffer;
					if(length != 512) {
						wholeBuffer = new byte[length];
						System.Array.Copy(buffer, wholeBuffer, length);
					}
					data.AddRange(wholeBuffer);
				} while(length > 0);
				// The record is updated only if it still exists. Success is set before the file is
				// written, so a thread waiting on this record can resume before the save finishes.
				lock(_records) if(_records.ContainsKey(index)) {
					_records[index].data = data.ToArray();
					_records[index].state = RecordState.Success;
				}
				Singleton<IOImageFile>.instance.savePictureByteToFile(data.ToArray(), filename);
				returnData.Close();				// 关流再解fileByte锁              
			} catch(Exception err) {
				lock(_records) if(_records.ContainsKey(index)) {
					_records[index].state = RecordState.Error;
				}
				Singleton<LogManager>.instance.DebugLogException(err);
			}
		}){ IsBackground = true}.Start();
	}

	public static void DeleteFile(string uploadUrl) {
	}

	/// <summary>
	/// Throws KeyNotFoundException for an unknown index, and returns null while the record has no
	/// downloaded data.
	/// </summary>
	public byte[] getRecords(int index) {
		lock(_records) return _records[index].data;
	}
}
