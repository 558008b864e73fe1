using UnityEngine;

/// <summary>
/// The lobby's room list (StateLobby.Grid): StateLobby sends it the room count before it looks the
/// rows up by name, so the rows ItemRoom_0.. are made up to the count, each new one a copy of
/// ItemRoom_0; rows past the count are hidden.
/// </summary>
public class GridSort : MonoBehaviour
{
    private int m_Count;

    void SetGridSort(int count)
    {
        m_Count = count;
        Transform first = transform.Find("ItemRoom_0");
        for (int i = 0; i < count; i++)
        {
            if (transform.Find("ItemRoom_" + i) == null)
            {
                GameObject row = (GameObject)Instantiate(first.gameObject);
                row.name = "ItemRoom_" + i;
                row.transform.parent = transform;
                row.transform.localScale = first.localScale;
            }
        }
        for (int i = 0; transform.Find("ItemRoom_" + i) != null; i++)
        {
            transform.Find("ItemRoom_" + i).gameObject.SetActive(i < count);
        }
        UIGrid grid = GetComponent<UIGrid>();
        if (grid != null)
        {
            grid.repositionNow = true;
        }
    }

    /// <summary>One room more: its row is the new last one.</summary>
    void AddGridSort()
    {
        SetGridSort(m_Count + 1);
    }

    void RemoveGridSort(int count)
    {
        SetGridSort(count);
    }
}
