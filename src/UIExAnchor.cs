/*
 * Stretches a sliced-sprite container around this object, padded either by the sprite's own
 * padding or by a fixed border, and raises RepositionFinished after each stretch. Reposition
 * defers the work to one late-update pass, while RepositionNow does it at once.
 */
using System;
using UnityEngine;

public class UIExAnchor : MonoBehaviour {
    public Action RepositionFinished;
    [SerializeField] private UISlicedSprite container;
    [SerializeField] private bool autoPadding = true;
    [SerializeField] private bool makePixelPerfect = true;
    [SerializeField] private Vector4 border;
    [SerializeField] private bool hideReposition;

    private Transform cacheTransform;
    bool repositionNow;

    void Awake()
    {
        if( container == null )
        {
            return;
        }
        cacheTransform = transform;
    }

    void HandleReposition()
    {
        // Skips a missing or disabled container, a hidden one when hideReposition is set, and zero
        // lossy scale on x or y, which StretchSprite divides by.
        if (container == null || !container.enabled)
            return;

        if (hideReposition && container.alpha == 0f)
            return;

        if (container.cachedTransform.lossyScale.x == 0f || container.cachedTransform.lossyScale.y == 0f)
            return;

        Vector4 _border = autoPadding ? container.sprite.padding : border;
        UIMath.StretchSprite(container, cacheTransform, _border, makePixelPerfect);
        OnRepositionFinish();
    }

    public void Reposition()
    {
        // The flag is cleared after one pass, so the late-update callback does nothing until
        // Reposition is called again.
        repositionNow = true;
        UpdateManager.AddLateUpdate(this, 0, RepositionLateUpdate);
    }

    public void RepositionNow()
    {
        HandleReposition();
    }

    void RepositionLateUpdate(float delta)
    {
        if (repositionNow)
        {
            HandleReposition();
            repositionNow = false;
        }
    }

    void OnRepositionFinish()
    {
        if(RepositionFinished != null)
        {
            RepositionFinished();
        }
    }

}
