/*
 * Refits the container sliced sprite around this object whenever the cell reports ElementChanged.
 * It uses the sprite's own padding when autoPadding is on and a sprite exists, otherwise the
 * border vector.
 */
using UnityEngine;

public class UIDataAnchor : MonoBehaviour
{
    [SerializeField]
    private UIDataCell dataCell;
    [SerializeField]
    private UISlicedSprite container;
    [SerializeField]
    private bool autoPadding = true;
    [SerializeField]
    private bool makePixelPerfect = true;
    [SerializeField]
    private Vector4 border;

    private Transform cacheTransform;

    void Awake()
    {
        // Without a container nothing is subscribed and cacheTransform stays unset.
        if (container == null)
        {
            return;
        }

        if (dataCell == null)
        {
            dataCell = NGUITools.FindInParents<UIDataCell>(gameObject);
        }

        if (dataCell != null)
        {
            dataCell.ElementChanged += HandleElementChanged;
        }

        cacheTransform = transform;
    }

    void HandleElementChanged()
    {
        // Skipped while the container is off, fully transparent, or scaled to zero on x or y.
        if (container == null || !container.enabled || container.alpha == 0f || (container.cachedTransform.lossyScale.x == 0f || container.cachedTransform.lossyScale.y == 0f))
        {
            return;
        }

        UIAtlas.Sprite sprite = container.sprite;
        Vector4 padding = autoPadding && sprite != null ? sprite.padding : border;
        UIMath.StretchSprite(container, cacheTransform, padding, makePixelPerfect);
    }
}
