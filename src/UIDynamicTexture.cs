/*
 * Extends the texture widget with a second texture bound to the material's "_Mask" property.
 * Setting the mask or the shader first takes the widget off its panel, then applies the mask to
 * the material, then relinks through CreatePanel when enabled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIDynamicTexture : UITexture
{
	[HideInInspector][SerializeField] Texture mMask;


	public bool hasMaskTexture { get { return mMat != null ? mMat.HasProperty("_Mask") : false; } }

	public Texture mask
	{
		get
		{
			if (mMask != null) return mMask;
			if (mMat != null) mMask = mMat.GetTexture("_Mask");
			return mMask;
		}
		set
		{
			if (mPanel != null && mMat != null)
				mPanel.RemoveWidget(this);

			if (mMat == null)
			{
				// If there is no material yet, a runtime-only material is built from the current
				// shader to carry the mask, keeping the current main texture.
				mDynamicMat = new Material(shader);
				mDynamicMat.hideFlags = HideFlags.DontSave;
				mMat = mDynamicMat;
                mMat.mainTexture = mTexture;
			}
			mPanel = null;
			mMask = value;
			mMat.SetTexture("_Mask", value);
			if (enabled)
				CreatePanel();
		}
	}

	protected override void Awake()
	{
		mMat = null;
		base.Awake();
	}

	protected override void UpdateShader (Material mat, Shader value)
	{
		if (mPanel != null && mMat != null)
			mPanel.RemoveWidget(this);

		base.UpdateShader(mat, value);

		if (hasMaskTexture)
			mat.SetTexture("_Mask", mMask);
		else
			mMask = null;

		if (enabled)
			CreatePanel();

	}

	protected override void CreateDynamicMat()
	{
		base.CreateDynamicMat();
		if (mMask != null)
		{
			// The mask is kept only if the new material's shader has a _Mask slot; otherwise it is
			// dropped.
			if (mDynamicMat.HasProperty("_Mask")) mDynamicMat.SetTexture("_Mask", mMask);
			else mMask = null;
		}
	}
}
