/*
 * Scales a UI element to fit the current screen against the reference resolution in Config, and
 * each frame rewrites the UIAnchor's relative offset. The offset keeps a pixel offset and size
 * designed for that reference resolution in place.
 */
using UnityEngine;

[RequireComponent(typeof(UIAnchor))]
[AddComponentMenu("UI/Layout")]
[ExecuteInEditMode]
public class Layout : MonoBehaviour
{
	public Vector2 relativeOffset;
	public Vector2 size;

	private float _zoom;
	/// <summary>
	/// Rewrites localScale only when the value changes. _zoom starts at 0, so the first Update
	/// always sets the scale.
	/// </summary>
	private float zoom
	{
		get { return _zoom; }
		set
		{
			if (_zoom != value)
			{
				transform.localScale = Vector3.one * value;
				_zoom = value;
			}
		}
	}

	private UIAnchor _anchor;
	private UIAnchor anchor
	{
		get
		{
			if (_anchor == null)
			{
				_anchor = GetComponent<UIAnchor>();
			}
			return _anchor;
		}
	}

	void Update()
	{
		// zoom must be updated before RelativeOffset runs, because that method reads it.
		zoom = Mathf.Min(Screen.width / Singleton<Config>.instance.layoutUIRelativeResolution.x, Screen.height / Singleton<Config>.instance.layoutUIRelativeResolution.y);
		anchor.relativeOffset.x = RelativeOffset(relativeOffset.x, size.x, Singleton<Config>.instance.layoutUIRelativeResolution.x, Screen.width);
		anchor.relativeOffset.y = RelativeOffset(relativeOffset.y, size.y, Singleton<Config>.instance.layoutUIRelativeResolution.y, Screen.height);
	}

	/// <summary>
	/// Turns a design offset into a fraction of the screen and adds half of the size gap between
	/// screen stretch and uniform zoom. With a reference of 1280x720 and a screen of 1920x720,
	/// delta is 1.5 and zoom is 1. Offset 100 with size 200 gives (150 + 50) / 1920, about 0.104.
	/// </summary>
	private float RelativeOffset(float relativeOffset, float size, float relativeResolution, float screenSize)
	{
		// A zero offset gives sign 0, so the result is 0 whatever the size.
		int sign = System.Math.Sign(relativeOffset);
		float abs = Mathf.Abs(relativeOffset);
		float delta = screenSize / relativeResolution;

		return sign * ((((abs * delta) + (size * (delta - zoom) * 0.5f))) / screenSize);
	}
}
