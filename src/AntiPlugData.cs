/*
 * Records recent touch positions for each of three keys and flags a key whose last m_maxPointCount
 * presses all landed on exactly the same point. Reset must run before Add, because it creates the
 * point lists and reads the count and factor from GlobalManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class AntiPlugData : BaseData
{
    private const int m_KeyNum = 3;//有效的按键数目
    
    private float m_factor;//屏幕次数因子
    
    /// <summary>
    /// The slots stay null until Clear runs.
    /// </summary>
    private List<Vector2>[] m_points = new List<Vector2>[m_KeyNum];    
    /// <summary>
    /// This stays int.MaxValue until Init runs, so no key can fill up and nothing is flagged before
    /// Reset.
    /// </summary>
    private int m_maxPointCount = int.MaxValue;    
    
    private void Init()
    {
        m_maxPointCount = Singleton<GlobalManager>.instance.AntiPluginCheckCount;
        m_factor = Singleton<GlobalManager>.instance.AntiPluginCheckFactor;
    }
    
    public bool Add(float x, float y, int keyIndex)
    {
        Singleton<LogManager>.instance.DebugLog("Antiplugin: x -> " + x + " y -> " + y);
        // keyIndex must be 0, 1 or 2.
        m_points[keyIndex].Add(new Vector2(x, y));
        // Drops the oldest points so each list keeps at most m_maxPointCount entries.
        while (m_points[keyIndex].Count > m_maxPointCount)
        { 
            m_points[keyIndex].RemoveAt(0);
        }
        return CheckPoints();
    }
    
    private bool CheckPoints()
    {
        bool ret = false;
        for (int i = 0; i < m_KeyNum; i++)
        {
            ret = false;
            // Only a full list is checked. With a count of 3, presses at (10,20), (10,20) and
            // (10,20) are flagged, while any differing point stops the scan early.
            if (m_points[i].Count == m_maxPointCount)
            {
                float off = Screen.width * m_factor;
                float lastX = m_points[i][0].x;
                float lastY = m_points[i][0].y;
                    
                int j = 1;
                for (j = 1; j < m_points[i].Count; j++)
                {
                    Vector2 cur = m_points[i][j];
                        
                    // Differences below float.Epsilon count as the same point.
                    if (System.Math.Abs(cur.x - lastX) >= float.Epsilon)
                        break;
                    if (System.Math.Abs(cur.y - lastY) >= float.Epsilon)
                        break;       
                }
                    
                // j reaches the count only when no point differed from the first one.
                if (j == m_points[i].Count)
                {
                    ret = true;
                }
                    
                if (ret)
                    break;
            }
        }
        return ret;
    }

    public void Clear()
    {
        for (int i = 0; i < m_points.Length; i++)
        {
            // New lists replace the old ones rather than the old ones being emptied.
            m_points[i] = new List<Vector2>();
        }
    }
    
    public void Reset()
    {
        Clear();
        Init();
    }
    
    public string dump()
    {
        string ret = string.Empty;
        for (int i = 0; i < m_points.Length; i++)
        {
            ret = ret + "KeyIndex: " + i;
            ret += "\n";
            for (int j = 1; j < m_points[i].Count; j++)
            {
                Vector2 cur = m_points[i][j];
                ret += string.Format("({0}, {1}), ", cur.x, cur.y);
            }
            ret += "\n";
        }
        return ret;
    }
}
