// Stand-in for NGUI's UIPopupList: a list of choices holding the selected one; selecting reports it.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
    public delegate void OnSelectionChange(string item);

    public List<string> items = new List<string>();
    public OnSelectionChange onSelectionChange;

    [SerializeField] string mSelectedItem;

    string selection
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
            if (onSelectionChange != null) onSelectionChange(mSelectedItem);
        }
    }

    /// <summary>The index of the selection in items (-1 when none); setting selects that item.</summary>
    public int selectionIndex
    {
        get { return items.IndexOf(mSelectedItem); }
        set { if (value >= 0 && value < items.Count) selection = items[value]; }
    }
}
