// Stand-in for NGUI's UIAnchor: holds its anchoring values; there is no screen to anchor to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
    /// <summary>Offset as a share of the screen size.</summary>
    public Vector2 relativeOffset = Vector2.zero;
    /// <summary>Depth (z) offset from the camera.</summary>
    public float depthOffset;
}
