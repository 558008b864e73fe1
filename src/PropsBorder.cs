using UnityEngine;

/// <summary>
/// The frame of an item icon; holds the item code the icon shows, read by tips and click handlers.
/// </summary>
public class PropsBorder : MonoBehaviour
{
    public int nItemCode;
}
