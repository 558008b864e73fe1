/*
 * Keeps a keyed table of T2 records inside a singleton. The table is filled either from a Message
 * through ParseMessage, or from a binary table stream through ParseCSVStreaming, which the
 * streamReader setter runs only while the table is empty. Both loaders build each record by
 * reflection. They take its key either from the field that indexerFieldID names or from a running
 * counter, and pass the record through OnInformationHanlder. Positional access goes through a
 * fresh copy of the dictionary keys, so position order is the dictionary's enumeration order.
 * DataChanged fires only when a caller runs AcceptChanges.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public abstract class CollectionSingleton<T1, T2, T3> : Singleton<T1>, IDataCollection, ICollectionSingleton, IDataCollection<T2> where T1 : new() where T2 : class, new()
{
	/// <summary>
	/// Records keyed by T3; subclasses read and filter this dictionary directly.
	/// </summary>
	protected Dictionary<T3, T2> _informations = new Dictionary<T3, T2>();
	private Action dataChanged;

	/// <summary>
	/// 0 means keys come from each record's position in the input; any other value is a 1-based
	/// index into typeof(T2).GetFields(), so 1 picks the first public field returned.
	/// </summary>
	protected abstract int indexerFieldID  { get; }


	#region DataCollection
	object IDataCollection.GetDataValueAt(int index)
	{
		return GetDataValueAt(index);
	}
	object IDataCollection.GetLastDataValueAt(int lastIndex)
	{
		// Counts back from the end: with count 5, lastIndex 0 gives position 4, and lastIndex 5
		// gives -1, which returns null.
		int i = count - lastIndex - 1;
		return i < 0 ? null : GetDataValueAt(i);
	}

	T2 IDataCollection<T2>.GetDataValueAt(int index)
	{
		return GetDataValueAt(index);
	}
	T2 IDataCollection<T2>.GetLastDataValueAt(int lastIndex)
	{
		int i = count - lastIndex - 1;
		return i < 0 ? null : GetDataValueAt(i);
	}
	#endregion


	#region Implementation of ICollectionSingleton
	public Action DataChanged
	{
		get
		{
			return dataChanged;
		}
		set
		{
			dataChanged = value;
		}
	}

	public virtual int capacity { get { return count; } }
	public virtual int selectIndex
	{
		get { return -1; }
		set { }
	}
	public virtual bool FillData() { return false; }
	#endregion

	#region IDataCollection Methods
	public T2 GetDataValueAt(int index)
	{
		// Each call copies all keys through the keys property; an index at or past the key count
		// yields null rather than throwing.
		return index < keys.Count ? _informations[keys[index]] : null;
	}
	public T2 GetLastDataValueAt(int lastIndex)
	{
		int i = count - lastIndex - 1;
		return i < 0 ? null : GetDataValueAt(i);
	}
	
	public T2 this[T3 index]
	{
		// A missing key gives null instead of the dictionary's KeyNotFoundException.
		get { return _informations.ContainsKey(index) ? _informations[index] : null; }
	}
	
	public virtual List<T3> keys { get { return new List<T3>(_informations.Keys); } }
	public virtual int count { get { return _informations.Count; } }
	public byte[] streamReader
	{
		// A stream is loaded only into an empty table; once data is present, later assignments are
		// ignored.
		set { if (_informations.Count == 0) ParseCSVStreaming(value); }
	}
	

	protected virtual bool OnInformationHanlder(T2 information)
	{
		return true;
	}



	public void ParseMessage(Message message)
	{
		int count = 0;
		message.Pop(ref count);
		// Fields are popped in the order GetFields returns them, so the sender must write them in
		// that order; each field's current value is handed to Pop and the popped value is stored
		// back.
		FieldInfo[] fields = typeof(T2).GetFields();
		for (int i = 0; i != count; ++i)
		{
			var info = new T2();
			foreach (var field in fields)
			{
				object value = field.GetValue(info);
				message.Pop(ref value);
				field.SetValue(info, value); ;
			}
			// With indexerFieldID 0 the key is the zero-based loop position; otherwise it is the
			// value of field indexerFieldID - 1, converted to T3.
			T3 index = (T3)Convert.ChangeType(indexerFieldID == 0 ? i : fields[indexerFieldID - 1].GetValue(info), typeof(T3));
			if (indexerFieldID == 0)
			{
				// When keys are positional, a property named index on the record, if there is one,
				// receives the same position.
				PropertyInfo property = typeof(T2).GetProperty("index");
				if (property != null) property.SetValue(info, i, null);
			}
			// A record is stored only when the hook returns true, and a repeated key overwrites
			// the earlier record.
			if (OnInformationHanlder(info)) _informations[index] = info;
		}
	}

	public void ParseCSVStreaming(byte[] streaming)
	{
		int offset = 0;
		// Stream header: the record count, then the length of a byte list of field definitions
		// that readFields uses to decode every record.
		int count = BytesReader.ReadInt32(streaming, ref offset);
		int fieldsDefinitionCount = BytesReader.ReadInt32(streaming, ref offset);
		byte[] fieldsDefinitions = new byte[fieldsDefinitionCount];
		for (int i = 0; i < fieldsDefinitionCount; ++i)
			fieldsDefinitions[i] = BytesReader.ReadUInt8(streaming, ref offset);

		// Positions here start at 1, while ParseMessage starts at 0, so positional keys differ
		// between the two loaders.
		for (int i = 1; i <= count; ++i)
		{
			T2 item = new T2();

			if (BytesReader.readFields(item, streaming, ref offset, fieldsDefinitions, fieldsDefinitionCount))
			{
				var fieldInfos = typeof(T2).GetFields();
				T3 index = (T3)Convert.ChangeType(indexerFieldID == 0 ? i : fieldInfos[indexerFieldID - 1].GetValue(item), typeof(T3));
				if (indexerFieldID == 0)
				{
					PropertyInfo property = typeof(T2).GetProperty("index");
					if (property != null) property.SetValue(item, i, null);
				}
				// Here the record is stored before the hook runs, and the hook's result is
				// ignored.
				_informations[index] = item;
				OnInformationHanlder(item);
			}
		}
		// Runs once after the whole stream, for subclasses that need every record loaded.
		AllInformationHanlder();
	}

	protected virtual void AllInformationHanlder()
	{
	}
	public bool ContainsKey(T3 index)
	{
		return _informations.ContainsKey(index);
	}
	public void AddInformation(T3 index, T2 information)
	{
		if (_informations.ContainsKey(index)) _informations[index] = information;
		else _informations.Add(index, information);
	}
	public void Remove(T3 index)
	{
		_informations.Remove(index);
	}
	public void RemoveAt(int pos)
	{
		// pos counts in keys order, and removing an entry shifts the later positions down.
		_informations.Remove(keys[pos]);
	}
	public virtual void Clear()
	{
		_informations.Clear();
	}
	public void AcceptChanges()
	{
		// None of the mutators above raise DataChanged themselves, so callers must run this after
		// changing the table.
		if (DataChanged != null) DataChanged();
	}
	#endregion
}
