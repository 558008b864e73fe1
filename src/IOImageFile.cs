using System.IO;
using UnityEngine;

/// <summary>
/// Head pictures on disk, in PictureModel's folder (persistentDataPath/picCut*/).
/// </summary>
public class IOImageFile : Singleton<IOImageFile>
{
    /// <summary>Writes the bytes under the name in the picture folder and returns the path.</summary>
    public string savePictureByteToFile(byte[] picByte, string name)
    {
        PictureModel.singlen();
        string path = PictureModel.selfIconPathNoName + name;
        File.WriteAllBytes(path, picByte);
        return path;
    }

    /// <summary>The picture at the path as a texture, or null when there is no file.</summary>
    public Texture2D showPictureWithFile(string filePath)
    {
        if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
        {
            return null;
        }
        Texture2D texture = new Texture2D(4, 4);
        texture.LoadImage(File.ReadAllBytes(filePath));
        return texture;
    }
}
