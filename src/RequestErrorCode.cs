/*
 * Looks up the title and message text shown for update errors: the title comes from a JSON array
 * indexed by the flow, and the message from a per-code URL or a local cache. UpdateCurFailureStep
 * starts a coroutine that makes these requests on worker threads, polls them each frame and then
 * calls back with the title and message plus extra text. Start fills the cache for two
 * network-related codes so they can be shown when the network is down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using LitJson;

public class RequestErrorCode : MonoBehaviour
{
    public delegate void ErrorCodeDelegate(string title, string error);

    private const string CONST_StrDefaultNeTworkError = "NetworkError";

    private Dictionary<ErrorCode, string> m_dicErrorString = new Dictionary<ErrorCode, string>();

    /// <summary>
    /// Preloads these texts while the network works, so later requests for them skip the network.
    /// </summary>
    void Start()
    {
        InitErrorString(ErrorCode.NetworkError);
        InitErrorString(ErrorCode.serverNoticeContext);
    }

    /// <summary>
    /// Uses Flow.Invaild so no title is fetched; only this callback writes into the cache.
    /// </summary>
    void InitErrorString(ErrorCode code)
    {
        if (!m_dicErrorString.ContainsKey(code))
            UpdateCurFailureStep(Flow.Invaild, code, string.Empty,
                                 delegate(string title, string error)
                                               {
                                                   m_dicErrorString.Add(code, error);
                                               }); 
	}

    public void UpdateCurFailureStep(Flow flow, ErrorCode code, string ex, ErrorCodeDelegate callback)
    {
        Singleton<LogManager>.instance.DebugLog("UpdateCurFailureStep:" + code.ToString());
		StartCoroutine(BeginRequestErrorYield(flow, code, ex, callback));
	}

    IEnumerator BeginRequestErrorYield(Flow flow, ErrorCode errorCode, string ex, ErrorCodeDelegate callback)
	{
		bool isEnd = false;
		byte[] webContent = null;
		
        string titleUrl = VersionConfig.TitleURL;
        // The error text URL is the base error URL with the numeric code appended.
        string errorCodeUrl = VersionConfig.ErrorURL + (int)errorCode;
		string title = string.Empty;
		string error = string.Empty;

        if (flow != Flow.Invaild)
        {
            // Both callbacks set isEnd, so this loop runs a single request whatever the outcome.
            while (!isEnd)
            {
                Thread thread = WebRequestUtil.HttpRequest(titleUrl,
                  (content) => 
                {                     
                    webContent = content.ToArray();
                    string txt = Encoding.UTF8.GetString(webContent);
                    JsonData obj = JsonMapper.ToObject(txt);
                    // Flows count from 1 and the title array from 0: flow 2 takes entry 1.
                    int index = (int)flow - 1;
                    title = obj[index].ToString();
                    isEnd = true;
                },
                (url, msg) => 
                {                        
                    isEnd = true;
                    // On failure the flow number itself becomes the title.
                    title = ((int)flow).ToString(); //默认用流程号显示标题
                });
			
                while (thread.IsAlive)
                {
                    yield return 0;
                }
            }
        }
		
		if (errorCode != ErrorCode.Invaild)
        {
            if (m_dicErrorString.ContainsKey(errorCode))
            {
                error = m_dicErrorString[errorCode];
            }
            else
            {
                isEnd = false;
                int code = (int)errorCode;
                // A code of 0 or less skips the request, leaving the message empty.
                while (!isEnd && (code > 0))
                {
                    Thread thread = WebRequestUtil.HttpRequest(errorCodeUrl,
                        (content) =>
                        {
                            webContent = content.ToArray();
                            error = Encoding.UTF8.GetString(webContent);
                            isEnd = true;
                        }, 
                        (url, msg) =>
                        {
                                // On failure the two network codes fall back to the fixed default
                                // text, and other codes show their enum name.
                                isEnd = true;
                                //如果请求错误内容失败了，这里只能手动设置成默认的"网络超时"
                                if (errorCode == ErrorCode.NetworkError
                                    || errorCode == ErrorCode.serverNoticeContext)
                                {
                                    //无网络的时候，不显示错误号
                                    error = CONST_StrDefaultNeTworkError;
                                }
                                else
                                {
                                    error = errorCode.ToString();
                                }
                        });

                    while (thread.IsAlive)
                    {
                        yield return 0;
                    }
                }
            }
        }
		
		// The extra text is appended directly to the message with no separator.
		callback(title, error + ex);
	}
}
