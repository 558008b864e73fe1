/*
 * Tints every widget below this object from one panel color and ties child colliders and child
 * activation to that color's alpha. UpdateColorDirectly records the widgets, their current colors
 * and the colliders. Update reapplies when color changes or refresh is set. Leaving full alpha
 * disables colliders, reaching near-zero alpha deactivates direct children, and returning to full
 * re-enables colliders, all only when isUseCollider is set. colorNewMode sets color from presets.
 */
using UnityEngine;

/// <summary>
/// Change the alpha of the panel in runtime
/// </summary>

[AddComponentMenu("UI/Panel Color")]
public class UIPanelColor : MonoBehaviour
{
	private class ColorData
	{
		public bool refresh =false;
	}

	/// <summary>
	/// Alpha bands: above 0.99 is Full, below 0.01 is Zero, and anything else is Part. mLevel holds
	/// the band last acted on.
	/// </summary>
	private enum ColorLevel
	{
		Zero,
		Part,
		Full,
	}

	/// <summary>
	/// ClampColor clamps each widget's recorded color and ignores color. MultColor multiplies the
	/// recorded color by color. SourceColor replaces it with color.
	/// </summary>
	public enum ChangeColorMode
	{
		ClampColor,
		MultColor,
		SourceColor,
	}

	public enum ColorMode
	{
		None,
		White,
		Middle,
		Black,
	}

	public ColorMode colorMode = ColorMode.None;
	public string[] extraFields = null;
	public GameObject[] extraItems = null;
	Collider[] mColliders;
	UIWidget[] mWidgets;
	Color[] mColors;
	ColorData data = new ColorData();

	public Color color = Color.white;
	public bool isUseCollider = true;
	public bool isGreyCollider = true;
	public ChangeColorMode changeColorMode = ChangeColorMode.SourceColor;

	public bool refresh
	{
		get{ return data.refresh; }
		set{ data.refresh = value;}
	}

	Color mLastColor = Color.white;
	ColorLevel mLevel = ColorLevel.Full;

	public ColorMode colorNewMode
	{
		get { return colorMode;}
		set 
		{
			if(colorMode != value)
			{
				bool wasMiddle = colorMode == ColorMode.Middle;
				colorMode = value;
				// On leaving Middle, colliders are re-enabled only in the Full band, so a
				// translucent panel keeps them off.
				if(wasMiddle && isGreyCollider && mColliders != null && mLevel == ColorLevel.Full)
				{
					for (int i = 0, imax = mColliders.Length; i < imax; ++i)
					{
						mColliders[i].enabled = true;
					}
				}
				if(colorMode == ColorMode.Middle)
				{
					// Middle greys the panel and, when isGreyCollider is set, disables every child
					// collider whatever the alpha.
					color = Color.grey;
					if(isGreyCollider)
					{
						// mColliders is normally filled in Start; gather them here if Middle is set before then.
						if (mColliders == null)
							mColliders = GetComponentsInChildren<Collider>(true);
						for (int i = 0, imax = mColliders.Length; i < imax; ++i)
						{
							mColliders[i].enabled = false;
						}
					}
				}
				else if(colorMode == ColorMode.Black)
				{
					color = Color.black;
				}
				else if(colorMode == ColorMode.White)
				{
					color = Color.white;
				}
			}
		}
	}

	void Start()
	{
		UpdateColorDirectly();
	}


	void Update()
	{
		if(refresh)
		{
			UpdateColorDirectly();
			// Refresh records the widgets and their colors again, for example after children have
			// changed.
			refresh = false;
		}
		else if (mLastColor != color)
		{
			mLastColor = color;
			UpdateColor();
		}
	}

	public void UpdateColorDirectly()
	{
		mColliders = GetComponentsInChildren<Collider>(true);
		mWidgets = GetComponentsInChildren<UIWidget>(true);

		// With no widgets the component disables itself, which stops Update.
		if (mWidgets.Length == 0)
		{
			Singleton<LogManager>.instance.DebugLogError("Expected to find widgets to work with");
			enabled = false;
			return;
		}
		// The recorded colors are the widgets' colors at this moment, including any tint already
		// applied.
		mColors = new Color[mWidgets.Length];
		for (int i = 0, imax = mWidgets.Length; i < imax; ++i)
		{
			mColors[i] = mWidgets[i].color;
		}
		mLastColor = color;
		// The starting band comes from the current color, so a panel at alpha 0.5 starts in Part.
		mLevel = GetColorlevel02(mLastColor.a);
		UpdateColor();
	}

	Color ColorGetByMode(Color color, ChangeColorMode mode, Color mult)
	{
		float r = color.r;
		float g = color.g;
		float b = color.b;
		float a = color.a;
		switch(mode)
		{
		case ChangeColorMode.ClampColor:
			return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), Mathf.Clamp01(a));

		case ChangeColorMode.MultColor:
			// For example, a widget at (1,0.5,0,1) with color (0.5,0.5,0.5,0.5) becomes
			// (0.5,0.25,0,0.5).
			return new Color(r * mult.r, g * mult.g, b * mult.b, a * mult.a);

		case ChangeColorMode.SourceColor:
			return mult;
		default:
			return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(b), Mathf.Clamp01(a));
		}
	}

	void UpdateColor()
	{
		for (int i = 0, imax = mWidgets.Length; i < imax; ++i)
		{
			UIWidget item = mWidgets[i];
			if (item != null)
			{
				item.color = ColorGetByMode(mColors[i], changeColorMode, color);
			}
		}

		if(isUseCollider)
		{
			// Coming out of Zero, children are reactivated first and the band reset to Part, so
			// the Part check below decides again.
			if(mLevel == ColorLevel.Zero)
			{
				Transform trans = transform;
				for (int i = 0, imax = trans.childCount; i < imax; ++i)
				{
					NGUITools.SetActive(trans.GetChild(i).gameObject, true);
				}

				for (int i = 0, imax = mColliders.Length; i < imax; ++i)
				{
					mColliders[i].enabled = false;
				}
				mLevel = ColorLevel.Part;
			}
			else if(mLevel == ColorLevel.Full && GetColorlevel02(color.a) != ColorLevel.Full)
			{
				// Without the includeInactive flag, TweenColor on inactive children is left
				// running.
				TweenColor[] items = GetComponentsInChildren<TweenColor>();
				for (int i = 0, imax = items.Length; i < imax; ++i)
				{
					items[i].enabled = false;
				}
				for (int i = 0, imax = mColliders.Length; i < imax; ++i)
				{
					mColliders[i].enabled = false;
				}
				mLevel = ColorLevel.Part;
			}

			// From Part, alpha below 0.01 deactivates the direct children, and alpha above 0.99
			// re-enables the colliders and returns to Full.
			if(mLevel == ColorLevel.Part)
			{
				if(GetColorlevel02(color.a) == ColorLevel.Zero)
				{
					Transform trans = transform;
					for (int i = 0, imax = trans.childCount; i < imax; ++i)
					{
						NGUITools.SetActive(trans.GetChild(i).gameObject, false);
					}
					mLevel = ColorLevel.Zero;
				}
				else if(GetColorlevel02(color.a) == ColorLevel.Full)
				{
					for (int i = 0, imax = mColliders.Length; i < imax; ++i)
					{
						mColliders[i].enabled = true;
					}
					mLevel = ColorLevel.Full;
				}
			}
		}
	}

	ColorLevel GetColorlevel02(float alpha)
	{
		float currentAlpha = color.a;
		if(currentAlpha > 0.99f)
		{
			return ColorLevel.Full;
		}
		if(currentAlpha < 0.01f)
		{
			return ColorLevel.Zero;
		}
		return ColorLevel.Part;
	}
}
