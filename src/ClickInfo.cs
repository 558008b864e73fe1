/*
 * Click data (camera, position, phase) and a callback type for drag raycasts.
 */
using UnityEngine;

public enum CLICKSTATE
{

		Began,
		Pressed,
		Ended,
		NoClick,
}

public struct ClickInfo
{

		public Camera curCamera;
		public Vector2 clickPos;
		public CLICKSTATE clickState;
}

public delegate bool FingerDragRayCastCallBack (GameObject obj);
