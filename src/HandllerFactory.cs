/*
 * Creates handler objects of type T by reflection from a type name with an optional prefix.
 * GetHandller builds a new instance from the executing assembly on every call.
 * GetSingletonHandller creates from _NewGuideDef.currentAssembly, caches one instance per name and
 * refreshes the name list. A name that does not resolve to a T yields null and is not cached.
 */
using System.Collections.Generic;
using System.Reflection;

public class HandllerFactory<T> where T : class
{
    Dictionary<string, T> handllerDic;
    private List<string> _handllerNames;
    public List<string> handllerNames
    {
        get
        {
            // Built lazily from the cache keys, and rebuilt each time GetSingletonHandller adds an
            // entry.
            if (_handllerNames == null)
                _handllerNames = new List<string>(handllerDic.Keys);
            return _handllerNames;
        }
    }

    public HandllerFactory()
    {
        handllerDic = new Dictionary<string, T>();
    }

    public T GetHandller(string handllerName, string preFix = "")
    {
        Assembly instance = Assembly.GetExecutingAssembly();
        // CreateInstance needs the full type name, so preFix must carry any namespace. An unknown
        // type gives null, which fails the T test and returns null.
        object obj = instance.CreateInstance(preFix + handllerName);
        if (obj is T)
        {
            T handller = (T)obj;
            return handller;
        }
        else
        {
            return null;
        }
    }

    public T GetSingletonHandller(string handllerName, string preFix = "")
    {
        // The cache key is the bare name without the prefix, so the same name with a different
        // prefix returns the first cached object.
        if (handllerDic.ContainsKey(handllerName))
        {
            Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: " + handllerDic[handllerName].ToString() + " is created");
            return handllerDic[handllerName];
        }
        else
        {
            object obj = _NewGuideDef.currentAssembly.CreateInstance(preFix + handllerName);
            if (obj is T)
            {
                T handller = (T)obj;
                handllerDic.Add(handllerName, handller);
                _handllerNames = new List<string>(handllerDic.Keys);
                Singleton<LogManager>.instance.DebugLog("NewPlayerGuide: " + handller.ToString() + " is created");
                return handller;
            }
            else
            {
                return null;
            }
        }
    }

    public void ClearHandllerDic()
    {
        handllerDic.Clear();
    }
}
