/*
 * Ties one row transform to a UIDataView and turns the view's events into per-row events for
 * sibling components. When CellChanged names this transform, the cell stores the index and raises
 * IndexChanging, then ELementChanging with the data at that index, then ElementChanged, then
 * IndexChanged. ViewChanged raises only the element pair again, and only while the view still
 * lists this transform. Input callbacks go back to the view with this cell.
 */
using System;

using UnityEngine;

public class UIDataCell : MonoBehaviour
{
    public Action<object> IndexChanging;
    public Action IndexChanged;

    public Action<object> ELementChanging;
    public Action ElementChanged;

    public Action ViewSelected;

    private UIDataView dataView;

    public UIDataView DataView
    {
        get
        {
            return dataView;
        }
        set
        {
            // Moves the subscriptions from the old view to the new one; assigning the same view
            // again does nothing, so handlers are not added twice.
            if (dataView != value)
            {
                RemoveEventHandler(dataView);
                AddEventHandler(value);
                dataView = value;
            }
        }
    }

    private Transform cachedTransform;

    public Transform CachedTransform
    {
        get
        {
            if (cachedTransform == null)
            {
                cachedTransform = transform;
            }
            return cachedTransform;
        }
    }

    /// <summary>
    /// Stays -1 until the first CellChanged for this transform.
    /// </summary>
    private int cellIndex = -1;

    public int CellIndex
    {
        get { return cellIndex; }
    }

    private bool dataEvent;

    void Awake()
    {
        // Unity's object-to-bool test makes dataEvent true only when no UIDataEvent sits on this
        // object, since that component forwards input with its own message.
        dataEvent = !(bool)GetComponent<UIDataEvent>();
    }

    void OnEnable()
    {
        AddEventHandler(dataView);
    }

    void OnDisable()
    {
        RemoveEventHandler(dataView);
    }

    public void AddEventHandler(UIDataView dataView)
    {
        if (dataView != null)
        {
            dataView.ViewChanged += HandleViewChanged;
            dataView.CellChanged += HandleCellChanged;
            // ViewSelected is passed to the view as it stands at subscribe time, so handlers added
            // to it later reach the view only after a resubscribe.
            if (ViewSelected != null)
            {
                dataView.ViewSelected += ViewSelected;
            }
        }
    }

    public void RemoveEventHandler()
    {
        RemoveEventHandler(dataView);
    }

    public void RemoveEventHandler(UIDataView dataView)
    {
        if (dataView != null)
        {
            dataView.ViewChanged -= HandleViewChanged;
            dataView.CellChanged -= HandleCellChanged;
            if (ViewSelected != null)
            {
                dataView.ViewSelected -= ViewSelected;
            }
        }
    }

    void HandleViewChanged()
    {
        if (IsValidData())
        {
            ElementHasChange();
        }
    }

    void HandleCellChanged(int cellIndex, Transform cellTransform)
    {
        if (CachedTransform == cellTransform)
        {
            this.cellIndex = cellIndex;
            IndexBeginChange();
            ElementHasChange();
            IndexHasChange();
        }
    }

    void IndexBeginChange()
    {
        if (IndexChanging != null)
        {
            // Handlers run only for a non-null data item; a null item skips them.
            object element = dataView.GetViewDataAt(cellIndex);
            if (element != null)
            {
                IndexChanging(element);
            }
        }
    }

    void ElementHasChange()
    {
        if (ELementChanging != null)
        {
            object element = dataView.GetViewDataAt(cellIndex);
            if (element != null)
            {
                ELementChanging(element);
            }
        }

        if (ElementChanged != null)
        {
            ElementChanged();
        }
    }

    void IndexHasChange()
    {
        if (IndexChanged != null)
        {
            IndexChanged();
        }
    }

    /// <summary>
    /// Gives the data one row up, or null for row 0 and the unset -1; cellIndex 3 returns the item
    /// at 2.
    /// </summary>
    public object PreviousData()
    {
        return cellIndex < 1 ? null : dataView.GetViewDataAt(cellIndex - 1);
    }

    public bool IsValidData()
    {
        return dataView.cellCollection.Contains(CachedTransform);
    }

    void OnPress(bool pressed)
    {
        if (!enabled)
            return;
        if (dataEvent)
        {
            OnItemPress(pressed, string.Empty);
        }
    }

    void OnClick()
    {
        if (!enabled)
            return;
        if (dataEvent)
        {
            OnItemClick(string.Empty);
        }
    }

    void OnSelect(bool isSelected)
    {
        if (!enabled)
            return;
        if (dataEvent)
        {
            OnItemSelect(isSelected, string.Empty);
        }
    }

    public void OnItemPress(bool pressed, string message)
    {
        // Only the press-down reaches the view; the release is dropped.
        if (pressed)
        {
            dataView.OnItemTouch(this, message);
        }
    }

    public void OnItemClick(string message)
    {
        dataView.OnItemClick(this, message);
    }

    public void OnItemSelect(bool isSelected, string message)
    {
        if (isSelected)
        {
            dataView.OnItemSelect(this, message);
        }
    }
}
