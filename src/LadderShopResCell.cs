/*
 * A ResourceCell whose refresh methods do nothing.
 */
using UnityEngine;

public class LadderShopResCell : ResourceCell
{
    public LadderShopResCell()
        : base()
    {
    }

    public override void RefreshValue()
    {
    }

    private void RefreshCell()
    {

    }
}
