// Stand-in for NGUI's UITable: Reposition lays its children out in columns sized by their widgets' bounds.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
    public delegate void OnReposition();

    public enum Direction
    {
        Down,
        Up,
    }

    /// <summary>Children per row; 0 for a single row.</summary>
    public int columns;
    public Direction direction = Direction.Down;
    /// <summary>Space around each child.</summary>
    public Vector2 padding = Vector2.zero;
    /// <summary>Orders the children by name.</summary>
    public bool sorted;
    /// <summary>Leaves inactive children out.</summary>
    public bool hideInactive = true;
    /// <summary>Set to lay the children out on the next frame.</summary>
    public bool repositionNow;
    /// <summary>Called after each layout.</summary>
    public OnReposition onReposition;

    bool mStarted;

    void Start()
    {
        mStarted = true;
        Reposition();
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    /// <summary>
    /// Each column is as wide as its widest child and each row as tall as its tallest, plus padding on
    /// every side; children are placed by their bounds' top-left corner, rows going down (or up).
    /// </summary>
    public void Reposition()
    {
        if (!mStarted)
        {
            repositionNow = true;
            return;
        }
        List<Transform> list = UIGrid.ChildList(transform, hideInactive, sorted);

        int cols = columns > 0 ? columns : Mathf.Max(list.Count, 1);
        int rows = (list.Count + cols - 1) / cols;
        Bounds[] bounds = new Bounds[list.Count];
        float[] colWidth = new float[cols];
        float[] rowHeight = new float[Mathf.Max(rows, 1)];
        for (int i = 0; i < list.Count; i++)
        {
            bounds[i] = NGUIMath.CalculateRelativeWidgetBounds(list[i], list[i]);
            Vector3 size = bounds[i].size;
            colWidth[i % cols] = Mathf.Max(colWidth[i % cols], size.x);
            rowHeight[i / cols] = Mathf.Max(rowHeight[i / cols], size.y);
        }

        for (int i = 0; i < list.Count; i++)
        {
            int col = i % cols, row = i / cols;
            float left = padding.x;
            for (int c = 0; c < col; c++) left += colWidth[c] + padding.x * 2f;
            float top = padding.y;
            for (int r = 0; r < row; r++) top += rowHeight[r] + padding.y * 2f;

            Vector3 min = bounds[i].min;
            Vector3 max = bounds[i].max;
            Vector3 pos = list[i].localPosition;
            pos.x = left - min.x;
            pos.y = direction == Direction.Down ? -top - max.y : top - min.y;
            list[i].localPosition = pos;
        }

        if (onReposition != null) onReposition();
    }
}
