/*
 * Fetches a URL on a new background thread and hands the whole body, decoded as UTF-8, to a
 * callback, after passing the URL through URLConvert.GetURLByIPType. Both callbacks run on that
 * worker thread. Any exception, even one thrown by the success callback, goes to the failure
 * callback, or is dropped when none was given.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Text;
using System.Collections.Generic;

public class HttpSocket : Singleton<HttpSocket> {
	public delegate void OnDownloadSuccess(string content);
	public delegate void OnDownloadFailure(Exception e);
	
	public Thread Request(string url, OnDownloadSuccess onDownloadSuccess, OnDownloadFailure onDownloadFailure = null) {
		Thread thread = new Thread(delegate() {
			try {
				HttpWebRequest httpWebRequest = (HttpWebRequest)HttpWebRequest.Create(URLConvert.GetURLByIPType(url));
				WebResponse webResponse = httpWebRequest.GetResponse();
				Stream stream = webResponse.GetResponseStream();

                int lenth = 0;
                List<byte> ResultData = new List<byte>();
		        do
		        {
			        byte[] data = new byte[1024];
			        lenth = stream.Read(data, 0, data.Length);
                    ResultData.AddRange(data);
          
                    // Each pass appends the full 1024-byte block, so a short read is trimmed back:
                    // reading 300 bytes appends 1024 and removes 724. A read of 0 trims the whole
                    // block and ends the loop.
                    if (lenth < 1024)//数据长度不够1024，去掉null
                    {
                        int dataSub = 1024 - lenth;
                        ResultData.RemoveRange(ResultData.Count - dataSub, dataSub);
                    }
	            } while (lenth>0);
				
				stream.Close();
				
				onDownloadSuccess(Encoding.UTF8.GetString(ResultData.ToArray()));
			}
			catch(Exception exception) {
				if(onDownloadFailure != null) {
					onDownloadFailure(exception);
				}
			}
		});
		
		thread.IsBackground = true;
		thread.Start();
		
		return thread;
	}
}
