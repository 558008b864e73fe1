/*
 * Waits for a PictureChatManager record to finish, writes its bytes to picIco.dat under
 * persistentDataPath, then reads that file back as a texture for spawnObject's material. The other
 * helpers read whole files into byte arrays and write them back out.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class SendPictureButtonEven : Singleton<SendPictureButtonEven>
{

	public GameObject spawnObject;

	/// <summary>
	/// 通过路径读取图片的二进制数据
	/// </summary>
	/// <returns>The dat to btye.</returns>
	/// <param name="dataPath">Data path.</param>
	private byte[] getImage2BtyeWithPath(string dataPath)
	{
		FileStream fs = new FileStream(dataPath, FileMode.Open);
		byte[] imageBtye = new byte[fs.Length];
		fs.Read(imageBtye, 0, Convert.ToInt32(fs.Length));
		fs.Close();
		return imageBtye;
	}

	private IEnumerator DownloadVoice(int index)
	{
		// Checks once per frame until the record leaves InProgress, then takes its data whether it
		// ended in Success or Error.
		while (PictureChatManager.instance[index].state == PictureChatManager.RecordState.InProgress)
		{
			yield return 1;
		}
		//这里是byte
		byte[] imageBtye = PictureChatManager.instance.getRecords(index);
		//传该图片二进制
		showPic(imageBtye);
	}

	private void showPic(byte[] imageBtye)
	{

		string praPath = Application.persistentDataPath + "/picIco.dat";
		savePictureByteToFile(imageBtye, praPath);
		Texture2D texture = showPictureWithFile(praPath);
		spawnObject.renderer.material.mainTexture = texture;
	}

	//保存byte到文件
	private string savePictureByteToFile(byte[] picByte, string Path)
	{
		// FileMode.Create overwrites any existing file, so picIco.dat holds only the latest
		// picture.
		FileStream fx = new FileStream(Path, FileMode.Create);
		fx.Write(picByte, 0, picByte.Length);
		fx.Close();
		return Path;
	}

	//保存图片数据到Path
	private void savePictureToFile(string readPath, string savePath)
	{
		FileStream fs = new FileStream(readPath, FileMode.Open);
		byte[] buffer = new byte[fs.Length];
		// 读texture数据到buffer
		fs.Read(buffer, 0, Convert.ToInt32(fs.Length));
		fs.Close();
		savePictureByteToFile(buffer, savePath);
	}

	private Texture2D showPictureWithFile(string filePath)
	{
		FileStream fs = new FileStream(filePath, FileMode.Open);
		byte[] buffer = new byte[fs.Length];
		fs.Read(buffer, 0, Convert.ToInt32(fs.Length));
		fs.Close();
		// LoadImage replaces the 4x4 placeholder size with the decoded image's dimensions.
		Texture2D texture = new Texture2D(4, 4);
		texture.LoadImage(buffer);
		return (Texture2D)texture;
	}

}
