/*
 * Stores the screen size on each GUI pass and exposes itself through a static instance; the last
 * instance to awaken is the one kept.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UILayoutHelper : MonoBehaviour {

	public static UILayoutHelper instance = null;
	Vector2 _resolution = Vector2.zero;
	public Vector2 resolution
	{
		get
		{
			return _resolution;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void OnGUI()
	{
		_resolution.x = Screen.width;
		_resolution.y = Screen.height;
	}
}
