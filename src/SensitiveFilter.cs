/// <summary>
/// 2014.6.17
/// 检查玩家输入的词汇是否包含敏感词汇 包含的话在和服务器交互时无法显示
/// </summary>


using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.Text;

/// <summary>
/// Masks keywords with asterisks. Keywords are grouped by first character. At each input position,
/// Filter tries that character's group in listed order and replaces the first complete match.
/// </summary>
public class WordSearch
{

    // 通过Dictionary来提高搜索效率
    Dictionary<char, IList<string>> keyDict;
    
    // 通过关键词串构造函数来加载关键词库
    public WordSearch(string keyList)
    {
        HandleKeyWords(keyList);
    }

    private void HandleKeyWords(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            keyDict = new Dictionary<char, IList<string>>();
        }
        else
        {
            // Keywords are separated by |. Empty entries are skipped and duplicates are kept.
            string[] sKeys = text.Split('|');

            // The capacity is only a hint, for example 40 entries reserve 10 slots.
            keyDict = new Dictionary<char, IList<string>>(sKeys.Length / 4);    // 大约是4个关键词一组
            foreach (string w in sKeys)
            {
                if (w == string.Empty) continue;
                if (keyDict.ContainsKey(w[0]))
                {
                    keyDict[w[0]].Add(w);
                }
                else
                {
                    keyDict.Add(w[0], new List<string>() { w });
                }
            }
        }
    }

    // 关键词搜索 查找到返回 *， 没有返回 原词组
    public string Filter(string str)
    {
        // Null and empty input both return an empty string.
        if (string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }
        int strLen = str.Length;
        StringBuilder sb = new StringBuilder(strLen);
        bool isKeyWord = true;
        for (int i = 0; i < strLen; i++)
        {
            if (keyDict.ContainsKey(str[i]))
            {
                foreach (string key in keyDict[str[i]])
                {
                    isKeyWord = true;
                    int iIndex = i;

                    foreach (char ch in key)
                    {
                        // A key fails if it would run past the end of the input, for example abc
                        // checked at the last two characters.
                        if (iIndex >= strLen || ch != str[iIndex++])
                        {
                            isKeyWord = false;
                            break;
                        }
                    }
                    if (isKeyWord)
                    {
                        // Jumps past the matched text, with the loop's own increment taking the
                        // last step. Because the first match wins, an earlier-listed key is used
                        // where keys overlap.
                        i += key.Length - 1;
                        sb.Append('*', key.Length);  // 找到关键词，就用*号替换
                        break;
                    }
                }
                // isKeyWord ends false when no key in the group matched, so the character is
                // copied through unchanged.
                if (!isKeyWord)
                {
                    sb.Append(str[i]);
                }
            }
            else
            {
                sb.Append(str[i]);
            }
        }
        return sb.ToString();
    }

}

public class SensitiveFilter
{
    WordSearch ws;

    TextAsset filter;

    public SensitiveFilter()
    {
        
    }
 
    

    public void Init(MonoBehaviour monoBehaviour)
    {
        Singleton<AssetManager<TextAsset>>.instance.folder = "Data";
        Singleton<AssetManager<TextAsset>>.instance.LoadAsset(monoBehaviour, "Sensitivefilter", OnTextLoadFinish);
    }

    void OnTextLoadFinish(TextAsset asset, object[] args)
    {
        filter = asset;
        // Only CRLF pairs are turned into separators before the text is split.
        string filterString = filter.text.Replace("\r\n", "|");
        ws = new WordSearch(filterString);
        filter = null;
        Singleton<AssetManager<TextAsset>>.instance.Unload("Sensitivefilter", OnTextLoadFinish);
    }
    
    public string filterProcess(string word)
    {
        // ws is null until the asset load has finished, so Init must have completed before
        // filtering.
        return ws.Filter(word);
    }

    public void unload()
    {
        filter = null;
        Singleton<AssetManager<TextAsset>>.instance.Unload("Sensitivefilter", OnTextLoadFinish);
    }
}
