// Stand-in for NGUI's UpdateManager: late-update callbacks of behaviours, called each frame in
// their order until their behaviour is destroyed, and delayed destroys.
using System.Collections.Generic;
using UnityEngine;

public class UpdateManager : MonoBehaviour
{
    public delegate void OnUpdate(float delta);

    class Entry { public int order; public MonoBehaviour mb; public OnUpdate func; }

    static UpdateManager mInst;
    readonly List<Entry> mLate = new List<Entry>();

    /// <summary>Calls func in every late update while mb lives; adding the same func again does nothing.</summary>
    public static void AddLateUpdate(MonoBehaviour mb, int updateOrder, OnUpdate func)
    {
        if (mInst == null)
        {
            GameObject go = new GameObject("_UpdateManager");
            DontDestroyOnLoad(go);
            mInst = go.AddComponent<UpdateManager>();
        }
        if (mInst.mLate.Exists(e => e.func == func)) return;
        mInst.mLate.Add(new Entry { order = updateOrder, mb = mb, func = func });
        mInst.mLate.Sort((a, b) => a.order.CompareTo(b.order));
    }

    /// <summary>Destroys obj after delay seconds.</summary>
    public static void AddDestroy(Object obj, float delay)
    {
        Destroy(obj, delay);
    }

    void LateUpdate()
    {
        mLate.RemoveAll(e => e.mb == null);
        foreach (Entry e in mLate.ToArray())
        {
            if (e.mb != null && e.mb.enabled) e.func(Time.deltaTime);
        }
    }
}
