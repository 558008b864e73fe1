/*
 * Copies one member of a cell's data item onto a field or property of a target component by
 * reflection. Awake resolves the target member and subscribes to ELementChanging only if it
 * exists; the data member is resolved from the first item and cached. Each change writes the value
 * only when it differs from the last one written, converting when the types differ. The groupBy
 * option hides rows whose value repeats the row above.
 */
using System;

using System.Reflection;

using UnityEngine;

public class UIDataElement : MonoBehaviour
{
    [SerializeField]
    private UIDataCell dataCell;
    [SerializeField]
    private MonoBehaviour target;
    [SerializeField]
    private string elementName;
    [SerializeField]
    private string targetField;
    [SerializeField]
    private bool groupBy;

    private object element;
    private Type elementType;
    private FieldInfo elementFieldInfo;
    private PropertyInfo elementPropertyInfo;
    private bool elementInited;
    private bool needConvert;
    private Type targetType;
    private FieldInfo targetFieldInfo;
    private PropertyInfo targetPropertyInfo;

    void Awake()
    {
        if (OnTargetInited())
        {
            if (dataCell == null)
            {
                dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
            }

            if (dataCell != null)
            {
                dataCell.ELementChanging += HandleELementChanging;
            }
        }
    }

    bool OnTargetInited()
    {
        // The field is tried first, then a property of that name; targetType stays null when
        // neither exists.
        Type targetContainerType = target.GetType();
        targetFieldInfo = targetContainerType.GetField(targetField);
        if (targetFieldInfo != null)
        {
            targetType = targetFieldInfo.FieldType;
        }
        else
        {
            targetPropertyInfo = targetContainerType.GetProperty(targetField);
            if (targetPropertyInfo != null)
            {
                targetType = targetPropertyInfo.PropertyType;
            }
        }
        return targetType != null;
    }

    bool OnElementInited(object data)
    {
        if (!elementInited)
        {
            InitElement(data);
            elementInited = true;
        }

        return elementType != null;
    }

    void InitElement(object data)
    {
        Type dataType = data.GetType();
        elementFieldInfo = dataType.GetField(elementName);
        if (elementFieldInfo != null)
        {
            elementType = elementFieldInfo.FieldType;
        }
        else
        {
            elementPropertyInfo = dataType.GetProperty(elementName);
            if (elementPropertyInfo != null)
            {
                elementType = elementPropertyInfo.PropertyType;
            }
        }

        if (elementType != null)
        {
            // needConvert is true when the target cannot hold the data type directly, for example
            // an int member into a string target, which then goes through Convert.ChangeType.
            needConvert = !targetType.IsAssignableFrom(elementType);
        }
    }

    void HandleELementChanging(object data)
    {
        // A disabled component ignores changes; UIDataActive turns these off when it hides a row.
        if (!enabled)
            return;
        if (OnElementInited(data))
        {
            object element = elementFieldInfo != null ? elementFieldInfo.GetValue(data) : elementPropertyInfo.GetValue(data, null);
            if (element == null)
            {
                if (groupBy)
                {
                    transform.localScale = Vector3.one;
                }
                if (this.element != null)
                {
                    // When the data value becomes null, the target gets its type's default (0 for
                    // an int, null for a reference) and the cache is cleared, so the next value is
                    // written.
                    object empty = targetType.IsValueType ? Activator.CreateInstance(targetType) : null;
                    if (targetFieldInfo != null)
                    {
                        targetFieldInfo.SetValue(target, empty);
                    }
                    else
                    {
                        targetPropertyInfo.SetValue(target, empty, null);
                    }
                    this.element = null;
                }
            }
            if (element != null)
            {
                if (!GroupBy(element))
                {
                    if (this.element == null || !this.element.Equals(element))
                    {
                        object value = element;
                        if (needConvert)
                        {
                            value = Convert.ChangeType(element, targetType);
                        }
                        if (targetFieldInfo != null)
                        {
                            targetFieldInfo.SetValue(target, value);
                        }
                        else
                        {
                            targetPropertyInfo.SetValue(target, value, null);
                        }
                        this.element = element;
                    }
                }
            }
        }
    }

    /// <summary>
    /// With groupBy, compares the value with the same member of the previous row's data and scales
    /// this object to zero on a match, one otherwise. For rows "A", "A", "B", row 1 is hidden and
    /// its write skipped while rows 0 and 2 show; row 0 has no previous data, so it always shows.
    /// </summary>
    bool GroupBy(object element)
    {
        bool equaled = false;
        if (groupBy)
        {
            object previousData = dataCell.PreviousData();
            if (previousData != null)
            {
                object previousElement = elementFieldInfo != null ? elementFieldInfo.GetValue(previousData) : elementPropertyInfo.GetValue(previousData, null);
                equaled = element.Equals(previousElement);
            }
            transform.localScale = equaled ? Vector3.zero : Vector3.one;
        }
        return equaled;
    }
}
