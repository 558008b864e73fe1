/*
 * Empty UIWidget subclass with no behaviour of its own.
 */
using UnityEngine;

public class WidgetOn3D : UIWidget {
}
