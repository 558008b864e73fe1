/*
 * Interfaces and base classes for list-like data sources. IDataCollection exposes positional
 * access, counts and a DataChanged callback. DataCollection<T> supplies empty defaults, while
 * DataCollection<T1, T2> stores items in a dictionary and maps positions to items through keys,
 * which subclasses override to fix an order. AcceptChanges raises DataChanged after edits.
 */
using System;
using System.Collections.Generic;

public interface ICollectionSingleton { }

public interface IDataCollection
{
    Action DataChanged { get; set; }

    object GetDataValueAt(int index);

    object GetLastDataValueAt(int lastIndex);

    int count { get; }

    int capacity { get; }

    int selectIndex { get; set; }

    void AcceptChanges();

    bool FillData();
}

public interface IDataCollection<T>
{
    T GetDataValueAt(int index);

    T GetLastDataValueAt(int index);
}

public abstract class DataCollection<T> : IDataCollection, IDataCollection<T>
{
    private Action dataChanged;
    public Action DataChanged
    {
        get { return dataChanged; }
        set { dataChanged = value; }
    }

    object IDataCollection.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    object IDataCollection.GetLastDataValueAt(int lastIndex)
    {
        // Counts from the end: with a count of 5, lastIndex 0 is index 4 and lastIndex 1 is index
        // 3. Running past the front gives the default value.
        int index = count - lastIndex - 1;
        return index < 0 ? default(T) : GetDataValueAt(index);
    }

    T IDataCollection<T>.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    T IDataCollection<T>.GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return index < 0 ? default(T) : GetDataValueAt(index);
    }

    public virtual T GetDataValueAt(int index)
    {
        return default(T);
    }

    public virtual int count
    {
        // -1 marks a collection that does not report a size.
        get { return -1; }
    }

    public void AcceptChanges()
    {
        if (DataChanged != null)
        {
            DataChanged();
        }
    }

    public virtual bool FillData()
    {
        return false;
    }

    public virtual int capacity
    {
        // Capacity equals count unless a subclass overrides it.
        get
        {
            return count;
        }
    }

    public virtual int selectIndex
    {
        get
        {
            return -1;
        }
        set
        {

        }
    }
}

public abstract class DataCollection<T1, T2> : IDataCollection, IDataCollection<T1> where T1 : class, new()
{
    /// <summary>
    /// Keyed storage; position order comes only from keys.
    /// </summary>
    protected Dictionary<T2, T1> _informations = new Dictionary<T2, T1>();

    private Action dataChanged;
    public Action DataChanged
    {
        get { return dataChanged; }
        set { dataChanged = value; }
    }

    public virtual int capacity
    {
        get
        {
            return count;
        }
    }

    public virtual int selectIndex
    {
        get
        {
            return -1;
        }
        set
        {

        }
    }

    public virtual bool FillData()
    {
        return false;
    }

    object IDataCollection.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    object IDataCollection.GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return index < 0 ? null : GetDataValueAt(index);
    }

    T1 IDataCollection<T1>.GetDataValueAt(int index)
    {
        return GetDataValueAt(index);
    }

    T1 IDataCollection<T1>.GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return index < 0 ? null : GetDataValueAt(index);
    }

    public T1 GetDataValueAt(int index)
    {
        // Returns null past the end. Each call reads keys, which may copy or sort.
        return index < keys.Count ? _informations[keys[index]] : null;
    }

    public T1 GetLastDataValueAt(int lastIndex)
    {
        int index = count - lastIndex - 1;
        return index < 0 ? null : GetDataValueAt(index);
    }

    public T1 this[T2 index]
    {
        get { return _informations.ContainsKey(index) ? _informations[index] : null; }
    }

    public virtual List<T2> keys
    {
        get
        {
            // Builds a fresh copy on each call, in dictionary enumeration order, which is not a
            // defined order; subclasses override it to give sorted views.
            return new List<T2>(_informations.Keys);
        }
    }

    public virtual int count
    {
        get { return _informations.Count; }
    }

    public bool ContainsKey(T2 index)
    {
        return _informations.ContainsKey(index);
    }

    public void AddInformation(T2 index, T1 information)
    {
        // Upsert: a duplicate key replaces the stored item.
        if (_informations.ContainsKey(index))
        {
            _informations[index] = information;
        }
        else
        {
            _informations.Add(index, information);
        }
    }

    public void Remove(T2 index)
    {
        _informations.Remove(index);
    }

    public void RemoveAt(int pos)
    {
        // The position is resolved through keys, so it follows the same order as GetDataValueAt.
        _informations.Remove(keys[pos]);
    }

    public virtual void Clear()
    {
        _informations.Clear();
    }

    /// <summary>
    /// Calls DataChanged when a handler is set and does nothing otherwise.
    /// </summary>
    public void AcceptChanges()
    {
        if (DataChanged != null)
        {
            DataChanged();
        }
    }
}
