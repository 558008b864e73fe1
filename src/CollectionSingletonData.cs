using UnityEngine;
using System;
using System.Reflection;

/// <summary>
/// Collection Singleton to Game Object, should be Add as component and set the varible 
/// collectionSingletonName、index、dataField and get or set the data value;
/// </summary>
[AddComponentMenu("System/Collection Singleton Data")]
public class CollectionSingletonData : MonoBehaviour
{
	#region Parameters
	/// <summary>
	/// CollectionSingleton Type Name and Specific the single instance Class Name ,eg "ItemInformationManager".
	/// </summary>
	public string collectionSingletonName;
	/// <summary>
	/// To query and set the value by dataField.the value is the field's name、 Property's name(not include index ) or 
	/// "Indexer" which is the built-in identify,and The relevant data is accessed by index.
	/// </summary>
	public string dataField;
	/// <summary>
	/// The key of collectionSingletonName
	/// </summary>
	private object _index;
	/// <summary>
	/// CollectionSingleton Type
	/// </summary>
	private Type _collectionSingletonType;

	/// <summary>
	/// CollectionSingleton Single Instance
	/// </summary>
	private object _collectionSingleton;

	private PropertyInfo _indexerInfo;
	private FieldInfo _dataFieldInfo;
	private PropertyInfo _dataPropertyInfo;
	#endregion

	#region Property
	private Type collectionSingletonType
	{
		get
		{
			// Type.GetType needs a name it can resolve, for example "ItemInformationManager"; when
			// it fails, every accessor returns null.
			if (_collectionSingletonType == null) _collectionSingletonType = Type.GetType(collectionSingletonName);
			return _collectionSingletonType;
		}
	}
	private object collectionSingleton
	{
		get
		{
			if (collectionSingletonType == null) return null;

			if (_collectionSingleton == null)
			{
				var flag = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
				// Reads a public static "instance" property, which may be inherited from the
				// singleton base; the result is cached after the first call.
				_collectionSingleton = collectionSingletonType.GetProperty("instance", flag).GetValue(null, null);
			}
			return _collectionSingleton;
		}
	}
	/// <summary>
	/// The Key Same to Method collectionSingletonName[key] ;
	/// </summary>
	public object index
	{
		set
		{
			if (collectionSingletonType == null || collectionSingleton == null) return;
			// Reflection lookups are rebuilt only when a different non-null key is set. A null key
			// clears _index but keeps the old lookups.
			if (value != null && !object.Equals(_index, value))
			{
				// Looks up the indexer whose parameter type exactly matches the runtime key type,
				// so an int key will not match a long indexer.
				_indexerInfo = collectionSingletonType.GetProperty("Item", new Type[] { value.GetType() });
				var indexerType = _indexerInfo == null ? null : _indexerInfo.PropertyType;
				_dataFieldInfo = indexerType == null ? null : indexerType.GetField(dataField);
				// A field takes precedence over a property of the same name; "Item" is never bound
				// as a property.
				_dataPropertyInfo = indexerType == null || _dataFieldInfo != null || dataField=="Item" ? null : indexerType.GetProperty(dataField);
			}
			_index = value;
		}
	}
	/// <summary>
	/// collectionSingletonName[key].datavalue;
	/// </summary>
	public object dataValue
	{
		get
		{
			if (_index == null || _indexerInfo == null) return null;
			object value = _indexerInfo.GetValue(collectionSingleton, new object[] { _index });
			if (value != null)
			{
				// "Indexer" returns the whole row instead of a single member.
				if (dataField == "Indexer") return value;
				if (_dataFieldInfo != null) return _dataFieldInfo.GetValue(value);
				if (_dataPropertyInfo != null && dataField!="Item") return _dataPropertyInfo.GetValue(value, null);
			}
			return null;
		}
		set
		{
			if (_index == null || _indexerInfo == null || value == null) return;
			object info = _indexerInfo.GetValue(collectionSingleton, new object[] { _index });
			if (info == null) return;
			if (dataField == "Indexer")
			{
				// This replaces the row through the indexer and then carries on to set a member on
				// the previously fetched row.
				_indexerInfo.SetValue(collectionSingleton, value, new object[] { _index });
			}
			if (_dataFieldInfo != null)
			{
				if (value.GetType() != _dataFieldInfo.FieldType) {
					// Converts, for example, a string "12" into an int field; an unconvertible
					// value throws.
					value = Convert.ChangeType (value, _dataFieldInfo.FieldType);
					if(value == null)
						return;
				}
				_dataFieldInfo.SetValue(info, value);
			}
			else if (_dataPropertyInfo != null && dataField!="Item")
			{
				if (value.GetType() != _dataPropertyInfo.PropertyType) {
					value = Convert.ChangeType (value, _dataPropertyInfo.PropertyType);
					if(value == null)
						return;
				}
				_dataPropertyInfo.SetValue(info, value, null);
			}
		}
	}
	#endregion
}
