// Stand-in for the iTween library: RotateBy turns an object by whole turns over time, with a delay
// and a ping-pong loop; easing is linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Vector3 m_From, m_By;
    float m_Time = 1f, m_Delay, m_Elapsed;
    bool m_PingPong, m_Forward = true;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_From = target.transform.localEulerAngles;
        tween.m_By = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z")) * 360f;
        if (args.ContainsKey("time")) tween.m_Time = Number(args, "time");
        tween.m_Delay = Number(args, "delay");
        tween.m_PingPong = "pingPong".Equals(args["loopType"]);
    }

    static float Number(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0f;
    }

    void Update()
    {
        if (m_Delay > 0f) { m_Delay -= Time.deltaTime; return; }
        m_Elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(m_Elapsed / m_Time);
        transform.localEulerAngles = m_From + m_By * (m_Forward ? t : 1f - t);
        if (t < 1f) return;
        if (!m_PingPong) { Destroy(this); return; }
        m_Forward = !m_Forward;
        m_Elapsed = 0f;
    }
}
