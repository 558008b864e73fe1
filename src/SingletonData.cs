/*
 * Reads and writes one public field or property on a singleton picked by type name in the
 * inspector, using reflection. singletonType resolves singletonName, singleton reads that type's
 * public static "instance" property, and dataFieldInfo and dataPropertyInfo look dataField up on
 * the type; each lookup is cached once it is non-null. dataValue prefers the field and falls back
 * to the property. The setter converts mismatched values with Convert.ChangeType and silently
 * gives up when conversion fails.
 */
using UnityEngine;
using System;
using System.Reflection;

[AddComponentMenu( "System/Singleton Data" )]
public class SingletonData : MonoBehaviour
{
    public string singletonName;
    public string dataField;

    private Type _singletonType;
    private System.Object _singleton;
    private FieldInfo _dataFieldInfo;
    private PropertyInfo _dataPropertyInfo;

    /// <summary>
    /// 类型
    /// </summary>
    private Type singletonType
    {
        get
        {
            if (_singletonType == null)
            {
                // Type.GetType with a name that is not assembly-qualified searches only the
                // calling assembly and mscorlib. A null result is not cached, so the lookup
                // repeats on every access.
                _singletonType = Type.GetType(singletonName);
            }
            return _singletonType;
        }
    }

    /// <summary>
    /// 单例
    /// </summary>
    private System.Object singleton
    {
        get
        {
            if (singletonType == null)
            {
                return null;
            }
            if (_singleton == null)
            {
                // FlattenHierarchy makes public static properties inherited from base classes
                // visible, so "instance" may be declared on a base type of the named class.
                BindingFlags flags = BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static;
                _singleton = singletonType.GetProperty("instance", flags).GetValue(null, null);
            }
            return _singleton;
        }
    }

    /// <summary>
    /// 单例的字段
    /// </summary>
    private FieldInfo dataFieldInfo
    {
        get
        {
            if (singletonType == null)
            {
                return null;
            }
            if (singleton == null)
            {
                return null;
            }
            if (_dataFieldInfo == null)
            {
                _dataFieldInfo = singletonType.GetField(dataField);
            }
            return _dataFieldInfo;
        }
    }

    /// <summary>
    /// 单例的属性
    /// </summary>
    private PropertyInfo dataPropertyInfo
    {
        get
        {
            if (singletonType == null)
            {
                return null;
            }
            if (singleton == null)
            {
                return null;
            }
            // "Item" is refused as a property name because that is the name C# gives indexers,
            // which need index arguments that GetValue(singleton, null) does not supply.
            if ((dataField == "Item"))
            {
                return null;
            }
            if (_dataPropertyInfo == null)
            {
                _dataPropertyInfo = singletonType.GetProperty(dataField);
            }
            return _dataPropertyInfo;
        }
    }

    /// <summary>
    /// 单例值
    /// </summary>
    public System.Object dataValue
    {
        // Returns the field when one is found, else the property, and null when there is no
        // singleton or no matching member.
        get { return (singleton != null) ? ((dataFieldInfo != null) ? dataFieldInfo.GetValue(singleton) : ((dataPropertyInfo != null && (dataField != "Item")) ? dataPropertyInfo.GetValue(singleton, null) : null)) : null; }
        set
        {
            //singleton && value
            if (singleton == null || value == null)
            {
                // A null value is ignored rather than written, so this setter can never clear a
                // reference-typed member.
                return;
            }

            //field
            if (dataFieldInfo != null)
            {
                // Convert.ChangeType handles IConvertible conversions, e.g. the string "5" written
                // to an int field becomes 5. A value it cannot convert is dropped without any
                // write.
                if (value.GetType() != dataFieldInfo.FieldType)
                {
                    try
                    {
                        value = Convert.ChangeType(value, dataFieldInfo.FieldType);
                        if (value == null)
                            return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                dataFieldInfo.SetValue(singleton, value);
            }
            else if (dataPropertyInfo != null && (dataField != "Item"))
            {
                // Same conversion rule as the field branch, applied to the property's type.
                if (value.GetType() != dataPropertyInfo.PropertyType)
                {
                    try
                    {
                        value = Convert.ChangeType(value, dataPropertyInfo.PropertyType);
                        if (value == null)
                            return;
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
                dataPropertyInfo.SetValue(singleton, value, null);
            }
        }
    }
}
