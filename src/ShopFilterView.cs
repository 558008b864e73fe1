/*
 * Base for shop filter views: Unity's enable and disable callbacks are routed to abstract hooks
 * that subclasses must supply, and ResetView does nothing unless it is overridden.
 */
using UnityEngine;
using soldenex.csharp;

public abstract class ShopFilterView : BaseView
{
    void OnEnable()
    {
        OnShopFilterEnable();
    }

    void OnDisable()
    {
        OnShopFilterDisable();
    }

    protected abstract void OnShopFilterEnable();
    protected abstract void OnShopFilterDisable();

    public virtual void ResetView() { }
}
