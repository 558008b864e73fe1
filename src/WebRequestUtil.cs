using System;
using System.IO;
using System.Net;
using System.Threading;

/// <summary>
/// HTTP GET on a background thread: ok gets the whole reply body, fail gets the URL and the error
/// text. Both are called on that thread; callers poll the returned thread.
/// </summary>
public static class WebRequestUtil
{
    public static Thread HttpRequest(string url, Action<MemoryStream> ok, Action<string, string> fail)
    {
        Thread thread = new Thread(() =>
        {
            try
            {
                MemoryStream content = new MemoryStream();
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(url));
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    stream.CopyTo(content);
                }
                ok(content);
            }
            catch (Exception e)
            {
                Singleton<LogManager>.instance.DebugLog("HttpRequest " + url + ": " + e.Message);
                fail(url, e.Message);
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return thread;
    }
}
