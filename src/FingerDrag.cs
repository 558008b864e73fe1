using UnityEngine;

/// <summary>
/// Camera drag of the 3D scenes: a one-finger drag pans the camera along x between minX and maxX.
/// A drag starts only if no fingerDragRayCastCallBack asks to ignore the object pressed
/// (UICamera.selectedObject); allowDrag switches dragging off (forced guide steps).
/// </summary>
public class FingerDrag : MonoBehaviour
{
	public static FingerDragRayCastCallBack fingerDragRayCastCallBack;

	public bool allowDrag = true;
	public float minX = -10f;
	public float maxX = 10f;
	public float speed = 0.01f;

	private Vector2 m_LastPos;
	private bool m_Dragging;

	void Update()
	{
		if (Input.touchCount != 1)
		{
			m_Dragging = false;
			return;
		}
		Touch touch = Input.GetTouch(0);
		if (touch.phase == TouchPhase.Began)
		{
			m_LastPos = touch.position;
			m_Dragging = allowDrag && !IsIgnored(UICamera.selectedObject);
		}
		else if (touch.phase == TouchPhase.Moved && m_Dragging && allowDrag)
		{
			float dx = touch.position.x - m_LastPos.x;
			m_LastPos = touch.position;
			SetCameraPos(transform.position.x - dx * speed);
		}
	}

	private static bool IsIgnored(GameObject obj)
	{
		if (fingerDragRayCastCallBack == null)
		{
			return false;
		}
		foreach (FingerDragRayCastCallBack callBack in fingerDragRayCastCallBack.GetInvocationList())
		{
			if (callBack(obj))
			{
				return true;
			}
		}
		return false;
	}

	public void SetCameraPos(float x)
	{
		Vector3 pos = transform.position;
		transform.position = new Vector3(Mathf.Clamp(x, minX, maxX), pos.y, pos.z);
	}
}
