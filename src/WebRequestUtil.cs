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
        return StartBackground("HttpRequest", url, () =>
        {
            MemoryStream content = new MemoryStream();
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(url));
            using (WebResponse response = request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                stream.CopyTo(content);
            }
            ok(content);
        }, fail);
    }

    /// <summary>
    /// Runs work on a new background thread, started and returned; if it throws, the error is
    /// logged after what and target, and fail gets target and the error text (on that thread).
    /// WebFileUtil's downloads and extraction run the same way.
    /// </summary>
    internal static Thread StartBackground(string what, string target, Action work, Action<string, string> fail)
    {
        Thread thread = new Thread(() =>
        {
            try
            {
                work();
            }
            catch (Exception e)
            {
                Singleton<LogManager>.instance.DebugLog(what + " " + target + ": " + e.Message);
                fail(target, e.Message);
            }
        });
        thread.IsBackground = true;
        thread.Start();
        return thread;
    }
}
