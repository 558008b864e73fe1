using UnityEngine;

/// <summary>
/// Item frame: the item code that a click on it shows the tips of.
/// </summary>
public class PropsBorder : MonoBehaviour
{
    public int nItemCode;
}
