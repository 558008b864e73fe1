// Stand-in for the iOS image picker plugin: no picker opens and no image is ever saved.
public static class ImagePicker
{
    /// <summary>Opens the camera (0) or the photo library (1).</summary>
    public static void ImagePickerOpen(int type)
    {
    }

    /// <summary>Whether the picked image has been saved as JPG.</summary>
    public static bool IsSaveImageJPGFinish()
    {
        return false;
    }
}
