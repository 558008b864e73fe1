using UnityEngine;

/// <summary>
/// 存放文件、相关dir的管理器
/// </summary>
public class Config : Singleton<Config> {
	/// <summary>
	/// 俱乐部舞蹈存档文件
	/// </summary>
	public readonly string clubDanceSaveFile = Application.persistentDataPath + @"/club.sav";

	/// <summary>
	/// 所有的txt类文本文档存档文件
	/// </summary>
	public readonly string gameTxt = Application.persistentDataPath + @"/gameTxt.sav";
	
	/// <summary>
	/// zip文件后缀
	/// </summary>
	public readonly string suffixZip = ".zip";

	/// <summary>
	/// 所有的模型类文件为unity3d类型
	/// </summary>
	public readonly string suffixUnity = ".unity3d";

	/// <summary>
	/// clubs文件包含的ASSETS包信息
	/// </summary>
	public readonly string fileInfo = "fileInfo.txt";

	/// <summary>
	/// Reference UI resolution used for layout scaling.
	/// </summary>
	public readonly UnityEngine.Vector2 layoutUIRelativeResolution  = new UnityEngine.Vector2(800, 480);

	/// <summary>
	/// 预加载状态的名称
	/// </summary>
	public readonly string statePreload = "StatePreLoad";

	/// <summary>
	/// 临时图片文件名
	/// </summary>
	public readonly string photoTempFile = "targetPhoto.jpg";

	/// <summary>
	/// 临时图片文件路径
	/// </summary>
	public string photoTempPath {
		// Built on each read, so it follows persistentDataPath.
		get { return Application.persistentDataPath + "/" + photoTempFile; }
	}
}
