// Stand-in for ShareSDK's Unity plugin: a sharing service that shares nothing. No platform is
// valid, and a share answers Fail at once with "not available".
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
        TencentWeibo = 2,
        QZone = 6,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24,
        Facebook = 10,
        Twitter = 11,
    }

    public enum ContentType
    {
        Auto = 0,
        Text = 1,
        Image = 2,
        News = 3,
    }

    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3,
    }

    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    public static class ShareSDK
    {
        private static string callbackObjectName = "ShareSDK";

        public static void open(string appKey) { }
        public static void close() { }
        public static void prepare() { }
        public static void setCallbackObjectName(string objectName) { callbackObjectName = objectName; }
        public static void setPlatformConfig(PlatformType type, Hashtable configInfo) { }

        /// <summary>
        /// Always false in this stub, unlike ShareSDK, which asks its native SDK.
        /// </summary>
        public static bool isPlatformValid(PlatformType type)
        {
            return false;
        }

        /// <summary>
        /// Answers Fail at once, inside this call, without sharing anything; ShareSDK shares
        /// through its native SDK and reports the result later.
        /// </summary>
        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            if (resultHandler != null)
            {
                Hashtable error = new Hashtable();
                error["error_code"] = -1;
                error["error_msg"] = "not available";
                resultHandler(ResponseState.Fail, type, null, error, true);
            }
        }

        public static void savePNGToAlbum() { }
    }

    /// <summary>ShareSDK's JSON helper: writes tables, lists, strings, numbers and booleans.</summary>
    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            var builder = new StringBuilder();
            Write(json, builder);
            return builder.ToString();
        }

        private static void Write(object value, StringBuilder builder)
        {
            if (value == null) { builder.Append("null"); return; }
            // Only backslash and quote are escaped here; MiniJSON also escapes control characters
            // such as newlines.
            if (value is string) { builder.Append('"').Append(((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"'); return; }
            if (value is bool) { builder.Append((bool)value ? "true" : "false"); return; }
            if (value is IDictionary)
            {
                builder.Append('{');
                bool first = true;
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    if (!first) builder.Append(',');
                    first = false;
                    Write(entry.Key.ToString(), builder);
                    builder.Append(':');
                    Write(entry.Value, builder);
                }
                builder.Append('}');
                return;
            }
            if (value is IEnumerable)
            {
                builder.Append('[');
                bool first = true;
                foreach (object item in (IEnumerable)value)
                {
                    if (!first) builder.Append(',');
                    first = false;
                    Write(item, builder);
                }
                builder.Append(']');
                return;
            }
            builder.Append(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }
    }
}
