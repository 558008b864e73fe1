using UnityEngine;

/// <summary>
/// Players' head pictures. headTime is the picture's file name ("userIndex$time.txt", so it also
/// carries the user index); ChatPhotoManager loads it from the picture folder and downloads it
/// first when it is missing.
/// </summary>
public static class iconSpriteInit
{
    /// <summary>
    /// Shows the picture on the target's UIPhotoTexture (the default picture for an empty name).
    /// </summary>
    public static void checkAndDownImage(string headTime, int userIndex, GameObject target)
    {
        UIPhotoTexture photo = target.GetComponentInChildren<UIPhotoTexture>();
        if (photo != null)
        {
            photo.textureName = headTime;
        }
        else
        {
            onlyDown(headTime, userIndex);
        }
    }

    /// <summary>
    /// Fetches the picture into the picture folder without showing it.
    /// </summary>
    public static void onlyDown(string headTime, int userIndex)
    {
        if (!string.IsNullOrEmpty(headTime))
        {
            Singleton<ChatPhotoManager>.instance.LoadImage(headTime, null);
        }
    }
}
