/*
 * Holds the local player's head-icon state: a lazily created instance, an icon folder derived from
 * the server address, and the current icon texture. Init must run before update, because update
 * searches selfIconPathNoName.
 */
using UnityEngine;
using System.IO;


/*提交的拍照图片与面板在得到服务器确认信息后，由PictureModel直接管理。
 * 
 * 图片的缓存，也即是最近一次选择的头像。如果玩家下次加载头像时，仍需读流。
 * 
 * 头像更改，当玩家设置界面选择完图片确定后，PictureModel 将更新，缓存改变
 * 
 */
public class PictureModel
{
	private static PictureModel m_PictureModel;

	public byte[] imageStreaming;

	//公开的属性
	public static Texture2D m_imageDirectory;

	public static string selfIconPath; //自己头像路径

	public static string selfIconPathNoName;  //不包含文件名的路径

	public static int UserIndex;

	public static string DEFINE_FILENAME = "define.txt";
	/// <summary>
	/// Backed by a static field, so all instances share it. A null value is ignored, and a non-null
	/// one triggers picTextureInit.
	/// </summary>
	public  Texture2D imageDirectory {
		get
		{
			return m_imageDirectory;
		}
		set
		{
			if(value !=null)
			{
				m_imageDirectory = value;
				PicCutController.getSenglen().picTextureInit();
				
			}
		}
	}
	/*检测路径下是否有文件名
	 */
	public static void update()
	{
		UserIndex = DataShortcut.GetMyDatail().userIndex;

		//查找以 用户编号$ 开头的文件
		string[] dataPath = Directory.GetFiles(selfIconPathNoName, UserIndex + "$*");
		// If any file starting with the user index and "$" exists, the player's strHeadTime names
		// the icon; otherwise define.txt does.
		if(dataPath.Length != 0)
		{
			selfIconPath = selfIconPathNoName + DataShortcut.GetMyDatail().strHeadTime;
		}
		else
		{
			selfIconPath = selfIconPathNoName + DEFINE_FILENAME;
		}

		// Assigns the static field directly, so the setter's picTextureInit refresh does not run.
		m_imageDirectory = Singleton<IOImageFile>.instance.showPictureWithFile(selfIconPath);
	}


	public static PictureModel singlen()
	{
		if (m_PictureModel == null)
		{
			m_PictureModel = new PictureModel();
			Init();
		}
		return m_PictureModel;
	}

	public static void Init()
	{
		// Uses the fourth dot-separated part of Msg.address, so the address needs at least four
		// parts.
		selfIconPathNoName = Application.persistentDataPath + "/picCut" + Msg.address.Split('.')[3] + "/";
		if (!Directory.Exists(selfIconPathNoName))
		{
			Directory.CreateDirectory(selfIconPathNoName);
		}
	}



}
