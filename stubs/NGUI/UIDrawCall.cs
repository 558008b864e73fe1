// Stand-in for NGUI's UIDrawCall: draws nothing; it names the panels' clipping modes.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
    public enum Clipping
    {
        None,
        HardClip,
        AlphaClip,
        SoftClip,
    }
}
