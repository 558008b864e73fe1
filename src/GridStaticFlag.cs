/*
 * Empty marker component, listed in the menu as a static grid.
 */
using UnityEngine;

[AddComponentMenu("UI/Resource Grid/Static Grid")]
public class GridStaticFlag : MonoBehaviour
{
}
