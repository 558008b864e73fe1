/*
 * Forwards press, click and select on its object to the cell with a configured message. It can
 * also keep a check mark and widgets in step with the view's selection, checked on every
 * IndexChanged and ViewSelected, or add a collider once the row is laid out.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class UIDataEvent : MonoBehaviour
{
    [SerializeField]
    private UIDataCell dataCell;
    [SerializeField]
    private string message;
    [SerializeField]
    private bool attachCollider;
    [SerializeField]
    private bool checkbox;
    [SerializeField]
    private UISprite checkSprite;
    [SerializeField]
    private UIWidget[] checkWidgets;

    void Awake()
    {
        if (dataCell == null)
        {
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        }

        if (dataCell != null)
        {
            if (checkbox)
            {
                dataCell.IndexChanged += HandleViewSelected;
                dataCell.ViewSelected += HandleViewSelected;
            }

            if (attachCollider)
            {
                dataCell.IndexChanged += AttachCollider;
            }
        }
    }

    void OnPress(bool pressed)
    {
        if (!enabled)
            return;
        dataCell.OnItemPress(pressed, message);
    }

    void OnClick()
    {
        if (!enabled)
            return;
        dataCell.OnItemClick(message);
    }

    void OnSelect(bool isSelected)
    {
        if (!enabled)
            return;
        dataCell.OnItemSelect(isSelected, message);
    }

    bool isStarted;
    bool isChecked;

    void HandleViewSelected()
    {
        if (dataCell.IsValidData())
        {
            // A row counts as checked when its index equals the view's SelectIndex.
            SetState(dataCell.DataView != null && dataCell.CellIndex == dataCell.DataView.SelectIndex);
        }
    }

    /// <summary>
    /// The first call sets the check sprite at once; later calls fade it over 0.2 seconds, and only
    /// on a real change. Check widgets and all their box colliders, inactive ones too, follow the
    /// state on every call.
    /// </summary>
    void SetState(bool state)
    {
        float alpha = state ? 1f : 0f;
        if (!isStarted)
        {
            if (checkSprite != null)
            {
                checkSprite.alpha = alpha;
            }
            isStarted = true;
        }
        else if (isChecked != state)
        {
            if (checkSprite != null) TweenAlpha.Begin(checkSprite.gameObject, 0.2f, alpha);
        }

        for (int i = 0; i < checkWidgets.Length; i++)
        {
            checkWidgets[i].alpha = alpha;
            BoxCollider[] colliders = checkWidgets[i].GetComponentsInChildren<BoxCollider>(true);
            for (int j = 0; j < colliders.Length; j++)
            {
                colliders[j].enabled = state;
            }
        }

        isChecked = state;
    }

    void AttachCollider()
    {
        StartCoroutine(ColliderLateUpdate());
    }

    /// <summary>
    /// Waits for the end of the frame so the scale check sees this frame's changes, such as a zero
    /// scale from a groupBy UIDataElement, and no collider is added to a hidden row.
    /// </summary>
    IEnumerator ColliderLateUpdate()
    {
        yield return new WaitForEndOfFrame();

        if (transform.localScale.x > 0 && transform.localScale.y > 0)
        {
            NGUITools.AddWidgetCollider(gameObject);
        }
    }
}
