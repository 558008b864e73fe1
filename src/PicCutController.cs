/*
 * Runs a picture crop screen: a photo from an Android Java activity or an iOS image picker is
 * loaded from a temp file into PictureModel, scaled so its shorter side is KUANG long, and
 * centered on the crop frame. A one-finger drag pans the picture at half the finger's speed and
 * undoes any axis move that would leave the frame uncovered. getCutPoint maps the frame's edges
 * into image pixels for getCutTexture, and realXZinPixel turns the source texture a quarter turn.
 * The raw bytes in PictureModel.imageStreaming are what gets uploaded; Awake and OnDestroy clear
 * them, so only a photo loaded while this screen exists is sent.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class PicCutController : MonoBehaviour
{
	public GameObject cutWindow;
	public GameObject picTexture;
	public GameObject jianTou;
	public GameObject jianTou2;
	public UILabel Label;
	public GameObject mainPanel;
	[SerializeField]private PopupClose m_PicPopupClose;
	
	public GameObject iosFileBtn;
	private Texture2D m_Texture2D;
	/// <summary>
	/// Length that the picture's shorter side is scaled to, in localScale units.
	/// </summary>
	private static float KUANG = 230f;
	
	/// <summary>
	/// Assigned in Start rather than Awake, so getSenglen returns null until this component's Start
	/// has run.
	/// </summary>
	private static PicCutController m_PicCutController;
	
	public static PicCutController getSenglen()
	{
		return m_PicCutController;
	}
	
	void Awake()
	{
		PlatformListener.OnTakePhotoSuccessHandler += OnTakePhotoSuccessHandler;
		
		// Dropping old bytes here means updataImage uploads nothing until LoadPhoto succeeds on
		// this screen.
		PictureModel.singlen ().imageStreaming = null;
	}
	//初始化
	void Start () {
		
		iosFileBtn.SetActive (false);
		
		PictureModel.singlen();
		PictureModel.update ();
		
		// Used by Update to convert the picture between world and screen positions while dragging.
		m_camera = NGUITools.FindInParents<Camera>(gameObject);
		
		m_PicCutController = this;
		
		picTextureInit ();

	}

	void OnDestroy()
	{
		PlatformListener.OnTakePhotoSuccessHandler -= OnTakePhotoSuccessHandler;
		
		PictureModel.singlen ().imageStreaming = null;
	}

	//设置好图片并显示在相框上
	public void picTextureInit()
	{
		// With no cached texture, this only loads the saved icon file into PictureModel; it is
		// shown only on a later call that takes the else branch.
		if (PictureModel.singlen ().imageDirectory == null) {
			PictureModel.singlen ().imageDirectory = IOImageFile.instance.showPictureWithFile (PictureModel.selfIconPath);
		} else {
			m_Texture2D = PictureModel.singlen ().imageDirectory;
			
			initImageProportion();
			
			picTexture.GetComponent<UITexture>().mainTexture = m_Texture2D;
		}
	}
	
	//计算相片比例
	private void initImageProportion()
	{
		float imageW = m_Texture2D.width;
		float imageH = m_Texture2D.height;
		
		float newImageW = imageW;
		float newImageH = imageH;
		
		jianTou.SetActive (false);
		jianTou2.SetActive (false);

		// Example: a 460x920 image is taller than wide, so temp is 0.5 and it is shown as 230x460
		// with jianTou active; a square image becomes 230x230 with neither active.
		if (imageW < imageH) {
			float temp = KUANG / imageW;
			
			newImageW = KUANG;
			newImageH = imageH * temp;
			
			jianTou.SetActive (true);
		} else if (imageW > imageH) {
			float temp = KUANG / imageH;			
			
			newImageH = KUANG;
			newImageW = imageW * temp;
			
			jianTou2.SetActive (true);
		} else {
			float temp = KUANG / imageH;
			
			newImageH = KUANG;
			newImageW = imageW * temp;
		}
		
		StartCoroutine (cutUpdataWindow(newImageW, newImageH));

	}

	//裁剪框更新
	private IEnumerator cutUpdataWindow(float w,float h)
	{
		// Yielding a plain value makes Unity resume next frame, so position and scale are applied
		// one frame later; recentering also discards any panning.
		yield return 1;
		picTexture.transform.position = cutWindow.transform.position;
		picTexture.transform.localScale = new Vector3 (w, h, 1f);
		

	}


	//裁剪按钮按下事件
	private void updataImage()
	{
		byte[] imageBtye = PictureModel.singlen ().imageStreaming;
		
		// Without loaded bytes the button does nothing, and the close event is not fired either.
		if (imageBtye != null && imageBtye.Length > 0) {
			popBtye2Server(imageBtye);
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.PLAYERINFO_CUT_WINDOWS_CLOSE);
		}
		
	}
	
	//发送图片到服务器
	private void popBtye2Server(byte[] imageBtye)
	{
		// The name joins the user index and the seconds since startup with "$", so two uploads in
		// one session get different names.
		string remoteFileName = DataShortcut.GetMyDatail().userIndex + "$" + Time.time + ".txt";
		
		PictureChatManager.instance.Upload_Request (imageBtye, VersionConfig.IconUploadPath, remoteFileName, null, 255);
	}
	
	//监听本地图片存储进行其他操作
	private IEnumerator updataIcon()
	{
		// Checks once per frame with no timeout, so the icon event fires only after the file named
		// by strHeadTime appears.
		while (true) {
			if(File.Exists(PictureModel.selfIconPathNoName+DataShortcut.GetMyDatail().strHeadTime))
				break;
			
			yield return 1;
		}
		
		//更新图像
		Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent (GameEvent.PLAYERINFO_UPDATE_ICON);
		
	}
	
	//截取相框内的图像
	private Texture2D getCutTexture()
	{
		// Reads the points left by getCutPoint, which must run first; they count pixels from the
		// image's top-left corner with y growing downward.
		int cutX = (int)leftTopPoint.x;
		int cutY = (int)leftTopPoint.y;
		int height = (int)(rightBottomPoint.y - leftTopPoint.y);
		int width = (int)(rightBottomPoint.x - leftTopPoint.x);
		
		Color[] TempColors = new Color[(height + 1) * (width + 1)];
		//截取效果图像创建
		Texture2D result = new Texture2D(width,height);
		
		int TempIndex = 0;
		// Rows are read bottom-up in texture space to match SetPixels' order. Example: corners
		// (10,20) and (110,120) give a 100x100 result, reading texture rows from height-120 up to
		// height-21.
		for(int j = cutY + height; j > cutY; j--)
		{
			for(int i = cutX; i < cutX + width; i++)
			{
				TempColors[TempIndex] = m_Texture2D.GetPixel(i, m_Texture2D.height - j);
				TempIndex++;
			}
			
		}
		
		result.SetPixels(TempColors);
		result.Apply();
		
		return result;
	}
	
	//将图像旋转90度
	private Texture2D realXZinPixel()
	{
		int w = m_Texture2D.width;
		int h = m_Texture2D.height;
		
		// Width and height swap, because each source column becomes one result row.
		Texture2D result = new Texture2D(h,w);
		
		Color[] TempColors = new Color[(w + 1) * (h + 1)];
		
		int TempIndex = 0;
		// Source pixel (i, j) lands at (h-1-j, i) in the result, so the image turns a quarter turn
		// counterclockwise; the top-right corner becomes the top-left.
		for(int i = 0 ; i < w; i++)
		{
			for(int j = h - 1; j >= 0 ; j--)
			{
				TempColors[TempIndex] = m_Texture2D.GetPixel(i, j);
				TempIndex++;
			}
			
		}
		
		result.SetPixels(TempColors);
		result.Apply();
		
		return result;
	}
	
	//计算相片与裁切相框的位置关系
	private void getCutPoint()
	{
		//四个坐标点分别是相框左上 相框右下 图片左上 图片右下
		Bounds cutXZ = NGUIMath.CalculateRelativeWidgetBounds (cutWindow.transform.parent, cutWindow.transform, true, false);
		Bounds pictXZ = NGUIMath.CalculateRelativeWidgetBounds (picTexture.transform.parent, picTexture.transform, true, false);
		//获取图片实际上的宽高
		float imageW = (float)m_Texture2D.width;
		float imageH = (float)m_Texture2D.height;
		
		//计算UI长宽
		with1 = pictXZ.max.x - pictXZ.min.x;
		height1 = pictXZ.max.y - pictXZ.min.y;
		
		//计算相框离图片边缘距离
		float zuoSpacing = cutXZ.min.x - pictXZ.min.x;
		float topSpacing = pictXZ.max.y - cutXZ.max.y;
		float youSpacing = cutXZ.max.x - pictXZ.min.x;
		float downSpacing = pictXZ.max.y - cutXZ.min.y;
		
		
		//计算出相框离图片的像素坐标点
		
		leftTopPoint.x = zuoSpacing * (imageW / with1);
		leftTopPoint.y = topSpacing * (imageH / height1);
		rightBottomPoint.x = youSpacing * (imageW / with1);
		rightBottomPoint.y = downSpacing * (imageH / height1);
		
	}
	
	/// <summary>
	/// Crop corners in image pixels, written by getCutPoint and read by getCutTexture.
	/// </summary>
	private Vector2 leftTopPoint = new Vector2(0.0f, 0.0f);
	private Vector2 rightBottomPoint = new Vector2(0.0f, 0.0f);
	
	//旋转按钮按下事件,重新绘制并更新图相位置
	private bool r_flag = true;

	private void xuanzhuan()
	{
		// Swaps in the rotated texture, then reruns the scaling so the other arrow and size apply.
		m_Texture2D = realXZinPixel ();		
		picTexture.GetComponent<UITexture>().mainTexture = m_Texture2D;
		initImageProportion ();
		
	}		
	
	//限制图片平移
	private Vector2 pos1;  
	private Vector2 pos2;
	private float magnitude;
	private float new_magnitude;
	private bool touchStart = false;
	private Camera m_camera;
	private bool m_bIsOpenImagePick = false;
	void Update () {
		
		
		// The first moving frame stores an anchor; later moving frames place the picture from that
		// anchor rather than adding per-frame deltas.
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
				if (Input.GetTouch (0).phase == TouchPhase.Moved) {
					
					if(oneTouchStart && !touchStart)
					{
						Vector2 tmpV2 = Input.GetTouch (0).position;
						
						// Movement within 10 screen pixels of the anchor is ignored.
						float tmpMagnitude = (startPointV2 - tmpV2).magnitude;
						if(tmpMagnitude>10){
						Vector2 nowPointV2 = Input.GetTouch (0).position;
						
						Vector3 tmp = m_camera.WorldToScreenPoint(picTexture.transform.position);
						
						
						Vector3 InScreenV3 = tmp;
						
						float	offsetX = nowPointV2.x - startPointV2.x ;
						
						float offsetY = nowPointV2.y - startPointV2.y;

						// The picture follows at half speed: a finger 40 pixels right of the
						// anchor puts the picture 20 pixels right of its anchored screen spot.
						InScreenV3.x = picTextureP3.x +   offsetX/2;
						InScreenV3.y = picTextureP3.y +  offsetY/2;
						
						picTexture.transform.position = m_camera.ScreenToWorldPoint(InScreenV3);
						
						// Each axis that no longer covers the frame goes back to where it was this
						// frame, so the other axis can still move.
						if(!checkX())
						{
							InScreenV3.x = tmp.x;
							picTexture.transform.position = m_camera.ScreenToWorldPoint(InScreenV3);
						}
						if(!checkY())
						{
							InScreenV3.y = tmp.y;
							picTexture.transform.position = m_camera.ScreenToWorldPoint(InScreenV3);
						}
						}
						
					}else{
					
					// Records the picture's screen position and the touch point that all later
					// offsets are measured from.
					picTextureP3 = m_camera.WorldToScreenPoint(picTexture.transform.position);
						startPointV2 = Input.GetTouch (0).position;
						oneTouchStart = true;
					}
				}
		}
		else
		{
		
		// Any frame without exactly one moving touch, including a finger held still, ends the drag
		// so the next move sets a new anchor.
		picTextureV3 = picTexture.transform.localScale;								
		touchStart = false;
		oneTouchStart = false;
		
		}
		
		// The iOS picker is polled here because it gives no callback; the flag makes LoadPhoto run
		// once per open.
		if (m_bIsOpenImagePick && ImagePicker.IsSaveImageJPGFinish()) {
			StartCoroutine (LoadPhoto());
			m_bIsOpenImagePick = false;
		}
	}
	//返回两者中较小的值
	private float getMinFloat(float a,float b)
	{
		return a < b ? a : b;
	}


	private float with1 = 0.0f;
	private float height1 = 0.0f;
	
	private Vector3 picTextureV3;
	private Vector3 picTextureP3;
	
	private Vector2 startPointV2; 
	private bool oneTouchStart = false;
	
	//单指平移时，检查X轴是否有空余
	private bool checkX()
	{
		Bounds cutXZ = NGUIMath.CalculateRelativeWidgetBounds (cutWindow.transform.parent, cutWindow.transform, true, false);
		Bounds pictXZ = NGUIMath.CalculateRelativeWidgetBounds (picTexture.transform.parent, picTexture.transform, true, false);
		
		// True only when the picture spans the frame's full width; touching an edge exactly still
		// counts.
		if (pictXZ.min.x <= cutXZ.min.x) {
			if(pictXZ.max.x >= cutXZ.max.x) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	private bool checkY()
	{
		Bounds cutXZ = NGUIMath.CalculateRelativeWidgetBounds (cutWindow.transform.parent, cutWindow.transform, true, false);
		Bounds pictXZ = NGUIMath.CalculateRelativeWidgetBounds (picTexture.transform.parent, picTexture.transform, true, false);
		
		if (pictXZ.min.y <= cutXZ.min.y) {
			if(pictXZ.max.y >= cutXZ.max.y) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	
	public void IosFileOpen(int type)
	{
		ImagePicker.ImagePickerOpen (type);
		m_bIsOpenImagePick = true;
	}
	

	private void TakePhoto()
	{
		// The mode string passed to the Java activity depends on whether the photo is meant for
		// the social target.
		if (SocialInfoManager.instance.isSelectSocialPhoto) {
			StartPhoto ("takeGet");
		} else {
			StartPhoto ("takePhoto");
		}
	}
	
	private void TakeSave()
	{
		StartPhoto ("takeSave");
	}
	
	private void StartPhoto(string type)
	{
		AndroidJavaObject unityActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass takePhotoManager = new AndroidJavaClass ("com.unity3d.takephoto.TakePhotoActivity");
		takePhotoManager.CallStatic 
			("TakePhoto", unityActivity, type , Config.instance.photoTempPath, 256 , 256);
		
		// Switches the client socket to background mode, since the Java photo activity takes over
		// the screen.
		ClientSocket.instance.background = true;
		
		LogManager.instance.DebugLog("Socket Run in Background");
		
	}

	
	private void OnTakePhotoSuccessHandler(string json)
	{
		if (SocialInfoManager.instance.isSelectSocialPhoto) {
			// In social mode the photo is handed over as a file URL to the cache file and an
			// event, not loaded here.
			SocialInfoManager.instance.TargetPhotoURL = "file:///" + Application.temporaryCachePath + "/targetPhoto" ;  
			Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_IMAGE_EVENT);
		} else {
			StartCoroutine (LoadPhoto ());
		}
	}
	
	IEnumerator LoadPhoto(){	
		using (WWW www = new WWW ("File:///" + Config.instance.photoTempPath))
		{
			yield return www;
			// Only on success are both the texture and its raw bytes stored; on error the model
			// keeps its previous values.
			if(string.IsNullOrEmpty(www.error))
			{
				PictureModel.singlen ().imageDirectory = www.texture;
				PictureModel.singlen ().imageStreaming = www.bytes;
			}
			else
			{
				LogManager.instance.DebugLogError(www.error);
			}
		}
	}
	
	public void OnPopupClose(){
		m_PicPopupClose.Close();
	}
}
