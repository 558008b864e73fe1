/*
 * Shows a picture by name through ChatPhotoManager.LoadImage, showing the shared default texture
 * first whenever the name changes. An empty name or PictureModel.DEFINE_FILENAME loads the default
 * image only if none is cached yet. Names set while the object is inactive or the component is
 * disabled are ignored and not stored.
 */
using UnityEngine;

public class UIPhotoTexture : UIDynamicTexture {
	private string mTextureName;
	public string textureName
	{
		get
		{
			return mTextureName;
		}

		set 
		{
			if(!gameObject.activeInHierarchy || !enabled)				
				return;
			
			if(mTextureName != value)
			{
				if(Singleton<PictureChatManager>.instance.defaultTexture != null)
				{
					mainTexture = Singleton<PictureChatManager>.instance.defaultTexture;
				}

				if(string.IsNullOrEmpty(value) || value == PictureModel.DEFINE_FILENAME)
				{
					if(Singleton<PictureChatManager>.instance.defaultTexture == null)
					{
						Singleton<ChatPhotoManager>.instance.LoadImage(PictureModel.DEFINE_FILENAME, HandlePhotoLoadSuccessed);
					}
				}
				else
				{
					Singleton<ChatPhotoManager>.instance.LoadImage(value, HandlePhotoLoadSuccessed);
				}
				mTextureName = value;
			}

		}
	}

	private void HandlePhotoLoadSuccessed(Texture2D texture2D, string texureName)
	{
		// A default-image result is also accepted while the stored name is empty, because an empty
		// name requests the default image. That result also becomes the shared default.
		if(mTextureName == texureName || (string.IsNullOrEmpty(mTextureName) && texureName == PictureModel.DEFINE_FILENAME))
		{
			mainTexture = texture2D;
			if(texureName == PictureModel.DEFINE_FILENAME)
			{
				Singleton<PictureChatManager>.instance.defaultTexture = texture2D;
			}
		}
	}

	void OnDestroy()
	{
		if (mainTexture != null && SingletonBehaviour<AssetUpdate>.instance != null)
		{
			SingletonBehaviour<AssetUpdate>.instance.waitingUnload++;
			SingletonBehaviour<AssetUpdate>.instance.waitingUnload--;
		}
		base.OnDestroy();
	}
}
