/*
 * Scales and places a UI object against an 800x480 reference screen, using the camera that renders
 * its layer. Awake reads optional settings from extraFields and extraItems and runs a first update
 * when the object is under a UIRoot. LateUpdate then calls OnUpdate, which recomputes only when
 * the camera's pixel rect has changed: OnUpdateSize scales, then OnUpdatePosition places. Bounds
 * are measured on canvas when it is set, otherwise on this transform.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class UILayout : MonoBehaviour
{
	/// <summary>
	/// Per-instance cache holding the camera and layer it was found for, the last pixel rect
	/// handled, and the clip panel and lock-scale settings.
	/// </summary>
	public class LayoutData
	{
		public const int relativeWidth = 800;
		public const int relativeHeight = 480;
		public int layer = 0;
		public Camera currentCamera = null;
		public Rect pixelRect = new Rect();
		public UIPanel clipPanel = null;
		public bool lockScale = false;
		public float startTime = 0;
		public List<UIWidget> widgets = new List<UIWidget>();
	}

	public enum Side
	{
		None,
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
	}

	public enum Style
	{
	   None,
	   Horizontal,
	   Vertical,
	   Both
	}
	public int paddingLeft;
	public int paddingRight;
	public int paddingTop;
	public int paddingBottom;
	/// <summary>
	/// Picks the edge or corner to align to. None skips positioning, and an axis not named by the
	/// side is centred within the padding.
	/// </summary>
	public Side side = Side.None;
	/// <summary>
	/// Horizontal fits the padded width and takes the height from the padded aspect, and Vertical
	/// does the reverse. Both fits each axis on its own, and None skips scaling.
	/// </summary>
	public Style style = Style.None;
	public bool automatic = false;
	public bool animate = false;
	public string[] extraFields = null;
	public GameObject[] extraItems = null;
	private Transform canvas = null;
	private LayoutData _layoutData = new LayoutData();

	public Camera currentCamera
	{
		get
		{
			// Finds the camera again when none is cached or the object has moved to another layer.
			if (_layoutData.currentCamera == null || _layoutData.layer != gameObject.layer) 
			{
				_layoutData.currentCamera = NGUITools.FindCameraForLayer(gameObject.layer);
				_layoutData.layer = gameObject.layer;
			}
			return _layoutData.currentCamera;
		}
	}

	public int paddingWidth
	{
		get
		{
			return LayoutData.relativeWidth - paddingLeft - paddingRight;
		}
	}

	public int paddingHeight
	{
		get
		{
			return LayoutData.relativeHeight - paddingTop - paddingBottom;
		}
	}

	public UIPanel _clipPanel
	{
		get
		{
			return _layoutData.clipPanel;
		}

		set
		{
			_layoutData.clipPanel = value;
		}
	}

	public bool _lockScale
	{
		get
		{
			return _layoutData.lockScale;
		}

		set
		{
			_layoutData.lockScale = value;
		}
	}

	public float realTime 
	{
		get
		{
			// Ticks are 100 ns units, so this gives seconds, wrapped modulo 100000 so the float
			// keeps its fractional precision.
			return (float)((double)DateTime.UtcNow.Ticks / 10000000.0 % 100000);
		}
	}

	void Awake ()
	{
		if (extraFields != null && extraFields.Length > 0)
		{
			// The first extra field equal to "1" locks the scale; text that is not a number makes
			// int.Parse throw.
			_lockScale = int.Parse(extraFields[0]) == 1;
		}
		if (extraItems != null && extraItems.Length > 0)
		{
			canvas = extraItems[0].transform;
		}
		if (enabled)
		{
			UIPanel panel = GetComponent<UIPanel>();

			// && binds tighter than ||, so a clipping panel or a locked scale sets the clip panel.
			// With a locked scale and no UIPanel, the clip panel is set to null.
			if (panel != null && panel.clipping != UIDrawCall.Clipping.None
				|| _lockScale)
			{
				_clipPanel = panel;
			}

			if(NGUITools.FindInParents<UIRoot>(gameObject) != null)
			{
				// When animate is false the layout is applied at once. Otherwise the first
				// LateUpdate applies it, because the stored rect starts empty and differs from the
				// camera's.
				OnUpdate(!animate);
			}
        }
	}


	void LateUpdate()
	{
		OnUpdate();
	}


	void OnGUI()
	{
	}

	public void OnUpdate(bool directly = false)
	{
		if(currentCamera != null && currentCamera.pixelHeight != 0)
		{
			UILabel label = GetComponent<UILabel>();
			if(label && label.font == null)
			{
				return;
			}
			// Passing directly forces a recompute but does not store the rect, so the next
			// LateUpdate still compares against the previous one.
			if(directly || _layoutData.pixelRect != currentCamera.pixelRect)
			{
				Bounds currentBounds= NGUIMath.CalculateRelativeWidgetBounds(currentCamera.transform, canvas == null ? transform : canvas, true, true);
				// Empty bounds would mean a division by zero in OnUpdateSize's scale step.
				if(currentBounds.size == Vector3.zero)
				{
					return;
				}
				if(automatic && style != Style.Both)
				{
					float screenRatio = currentCamera.pixelWidth*1.0f/currentCamera.pixelHeight;
					float maxRatio = LayoutData.relativeWidth*1f/LayoutData.relativeHeight;
					// A 1920x1080 screen gives 1.78, which is above 800/480 ≈ 1.67, so it is
					// Vertical and the height is fitted; a 4:3 screen gives Horizontal.
					style = screenRatio > maxRatio ? Style.Vertical : Style.Horizontal;
				}

				OnUpdateSize();
				OnUpdatePosition();
				if(!directly)
				{
					_layoutData.pixelRect = currentCamera.pixelRect;
				}
			}
		}
	}

	public void OnUpdateSize()
	{
		if(style != Style.None)
		{
			Bounds currentBounds= NGUIMath.CalculateRelativeWidgetBounds(currentCamera.transform, canvas == null ? transform : canvas, true, true);

			Vector2 ret = new Vector2();
			// Padded reference size in camera pixels: with no padding on a 1600x960 camera, ret is
			// 1600x960.
			ret.x = paddingWidth * currentCamera.pixelWidth * 1f / LayoutData.relativeWidth;
			ret.y = paddingHeight * currentCamera.pixelHeight * 1f / LayoutData.relativeHeight;
			float x = ret.x;
			float y = ret.y;

			if(style == Style.Horizontal)
			{
				y = x*paddingHeight/paddingWidth;
			}
			else if(style == Style.Vertical)
			{
				x = y*paddingWidth/paddingHeight;
			}
			Vector3 scale = transform.localScale;
			// Multiplies scale by target over measured size, so an object measuring half the
			// target doubles.
			scale.x *= x/currentBounds.size.x;
			scale.y *= y/currentBounds.size.y;
			transform.localScale = scale;

				bool ignoreChild = false;
				UIPanel[] alphaPanels = gameObject.GetComponentsInChildren<UIPanel>(true);
				foreach (UIPanel panel in alphaPanels)
				{
					if(panel.clipping != UIDrawCall.Clipping.None)
					{
						if(panel.gameObject == gameObject)
						{
							// A clipping panel on this object gets the padded size ret as its clip
							// size, not the aspect-fitted x and y.
							panel.clipRange = new Vector4(panel.clipRange.x, panel.clipRange.y, ret.x, ret.y);
						}
						ignoreChild = true;
					}
				}
				if(ignoreChild || _lockScale)
				{
					// Resets the y and z scale so the world scale is uniform and matches x.
					scale.y *= transform.lossyScale.x/transform.lossyScale.y;
					scale.z *= transform.lossyScale.x/transform.lossyScale.z;
					transform.localScale = scale;
				}

			// The presence of any RenderShow below triggers the same uniform-scale correction
			// once, because the loop breaks after the first.
			RenderShow[] renders = gameObject.GetComponentsInChildren<RenderShow>(true);
			foreach (RenderShow show in renders)
			{
			    scale.y *= transform.lossyScale.x/transform.lossyScale.y;
			    scale.z *= transform.lossyScale.x/transform.lossyScale.z;
			    transform.localScale = scale;
			    break;
			}
		}
	}

	private Vector3 ScreenToWorldPoint(float x, float y)
	{
		Vector3 position = Vector3.zero;
		position.x = (int)Mathf.RoundToInt(x);
		position.y = (int)Mathf.RoundToInt(y);
		return currentCamera.ScreenToWorldPoint(position);
	}

	public void OnUpdatePosition()
	{
		if(side != Side.None)
		{
			// World-space bounds are used here because the offsets below are added to the world
			// position.
			Bounds currentBounds = NGUIMath.CalculateAbsoluteWidgetBounds(canvas == null ? transform : canvas, true, true);

			Vector2 ratio = new Vector2();
			ratio.x = currentCamera.pixelWidth*1f/LayoutData.relativeWidth;
			ratio.y = currentCamera.pixelHeight*1f/LayoutData.relativeHeight;

			Vector3 position = transform.position;

			if (side == Side.Left || side == Side.TopLeft || side == Side.BottomLeft)
			{
				Vector3 ret = ScreenToWorldPoint(paddingLeft * ratio.x, 0);
				position.x += ret.x - currentBounds.min.x;
			}
			else if (side == Side.Right || side == Side.TopRight || side == Side.BottomRight)
			{
				Vector3 ret = ScreenToWorldPoint(currentCamera.pixelWidth-paddingRight*ratio.x, 0);
				position.x += ret.x - currentBounds.max.x;
			}
			else
			{
				// For example, a width of 800 at ratio 1 with left padding 40 and right padding 0
				// gives a centre of 420.
				Vector3 ret = ScreenToWorldPoint((currentCamera.pixelWidth + (paddingLeft - paddingRight) * ratio.x) * 0.5f, 0);
				position.x += ret.x - currentBounds.center.x;
			}

			if (side == Side.Top || side == Side.TopLeft || side == Side.TopRight)
			{
				Vector3 ret = ScreenToWorldPoint(0, currentCamera.pixelHeight-paddingTop*ratio.y);
				position.y += ret.y - currentBounds.max.y;
			}
			else if (side == Side.Bottom || side == Side.BottomLeft || side == Side.BottomRight)
			{
				Vector3 ret = ScreenToWorldPoint(0, paddingBottom*ratio.y);
				position.y += ret.y - currentBounds.min.y;
			}
			else
			{
				Vector3 ret = ScreenToWorldPoint(0, (currentCamera.pixelHeight + (paddingBottom - paddingTop) * ratio.y) * 0.5f);
				position.y += ret.y - currentBounds.center.y;
			}
			// Only x and y move; the local z is restored after the world position is set.
			float z = transform.localPosition.z;

			transform.position = position;
			transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
		}
	}
}
