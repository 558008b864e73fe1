/*
 * Indexed data source exposing count, capacity, a selected index and a DataChanged action.
 */
using System;
using UnityEngine;

public interface IDataCollection
{
    Action DataChanged { get; set; }
    int count { get; }
    int capacity { get; }
    int selectIndex { get; set; }
    bool FillData();

    object GetDataValueAt(int index);
    object GetLastDataValueAt(int index);
}
