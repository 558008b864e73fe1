// Stand-in for NGUI's UIGrid: Reposition lays its children out in cells, row by row or column by column.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    /// <summary>Cells per row (Horizontal) or column (Vertical); 0 for a single line.</summary>
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    /// <summary>Orders the children by name.</summary>
    public bool sorted;
    /// <summary>Leaves inactive children out.</summary>
    public bool hideInactive = true;
    /// <summary>Set to lay the children out on the next frame.</summary>
    public bool repositionNow;

    bool mStarted;

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>Puts the i-th child at (cellWidth * column, -cellHeight * row), keeping its z.</summary>
    public void Reposition()
    {
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }
        List<Transform> list = ChildList(transform, hideInactive, sorted);

        int x = 0, y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }

    /// <summary>The children to lay out, in child order or by name; UITable's too.</summary>
    internal static List<Transform> ChildList(Transform myTrans, bool hideInactive, bool sorted)
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; i++)
        {
            Transform t = myTrans.GetChild(i);
            if (t != null && (!hideInactive || t.gameObject.activeSelf)) list.Add(t);
        }
        if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list;
    }
}
