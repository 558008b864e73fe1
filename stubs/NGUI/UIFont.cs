// Stand-in for NGUI's UIFont: a blank font asset; labels only hold a reference to it.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
