// Stand-in for NGUI's UIButtonSound: names the sound a click would play; audio plays nothing here.
using UnityEngine;

public class UIButtonSound : MonoBehaviour
{
    public AudioClip audioClip;
    /// <summary>Name of the sound asset, for when the clip is loaded by name.</summary>
    public string audioClipName;
}
