/*
 * Shows or hides a cell's contents from a value in its data item. On each ELementChanging from the
 * cell, the member named by elementName is read through reflection and converted with
 * Convert.ToBoolean. The result is applied to the alpha of each child widget and to the enabled
 * flag of its colliders and UIDataElements. Repeated values are skipped by caching the last one.
 */
using UnityEngine;
using System;

using System.Reflection;

public class UIDataActive : MonoBehaviour
{
    [SerializeField]
    private UIDataCell dataCell;
    [SerializeField]
    private string elementName;

    private object element;
    private Type elementType;
    private FieldInfo elementFieldInfo;
    private PropertyInfo elementPropertyInfo;
    private bool elementInited;

    void Awake()
    {
        // InitWidgets runs before subscribing, so the arrays exist before any event can arrive.
        InitWidgets();

        if (dataCell == null)
        {
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        }

        if (dataCell != null)
        {
            dataCell.ELementChanging += HandleIndexChanging;
        }
    }

    private UIWidget[] widgets;
    private Collider[] colliders;
    private UIDataElement[] dataElements;

    private void InitWidgets()
    {
        widgets = GetComponentsInChildren<UIWidget>();
        colliders = GetComponentsInChildren<Collider>();
        dataElements = GetComponentsInChildren<UIDataElement>();
    }

    /// <summary>
    /// The lookup runs only for the first data item and is not retried, so a member missing then
    /// stays missing and every later call returns false.
    /// </summary>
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
    }

    bool isEnbled = true;

    void HandleIndexChanging(object data)
    {
        if (OnElementInited(data))
        {
            // Null values are ignored and leave the current state; Convert.ToBoolean maps, for
            // example, 0 to false and 3 to true.
            object element = elementFieldInfo != null ? elementFieldInfo.GetValue(data) : elementPropertyInfo.GetValue(data, null);
            if (element != null)
            {
                if (this.element == null || !this.element.Equals(element))
                {
                    SetState(Convert.ToBoolean(element));
                    this.element = element;
                }
            }
        }
    }

    /// <summary>
    /// isEnbled starts true, so a first value of true changes nothing. Widgets are gathered again
    /// only when hiding, picking up ones created since Awake; colliders and data elements keep the
    /// Awake lists.
    /// </summary>
    void SetState(bool state)
    {
        if (isEnbled == state)
        {
            return;
        }

        if (!state)
        {
            widgets = GetComponentsInChildren<UIWidget>();
        }

        for (int i = 0; i < widgets.Length; i++)
        {
            widgets[i].alpha = state ? 1: 0;
        }

        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].enabled = state;
        }

        for (int i = 0; i < dataElements.Length; i++)
        {
            dataElements[i].enabled = state;
        }

        isEnbled = state;
    }
}
