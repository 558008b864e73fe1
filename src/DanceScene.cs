/*
 * Loads or removes the 3D background scene for a dance and keeps the user's hide-scene setting.
 * Awake subscribes to SwitchScene and publishes the saved setting as scene_flag, and Start turns
 * it into _showScene, where 0 means shown. A SwitchScene event creates or destroys the scene and
 * updates scene_flag: 0 when shown, 1 when hidden. CreateScene picks an asset name and an offset
 * for this object and starts an asynchronous load. OnSceneLoadFinish then places the loaded scene
 * under this object. OnDestroy removes the scene and saves the setting.
 */
using UnityEngine;
using JsonData = LitJson.JsonData;
using JsonMapper = LitJson.JsonMapper;

public class DanceScene : MonoBehaviour
{
	public string[] extraFields;
	public GameObject[] extraItems;

	/// <summary>
	/// Scene name, instance and visibility are kept in SceneData and reached through the properties
	/// below.
	/// </summary>
	private SceneData _sceneData = new SceneData();
	private string _sceneName
	{
		set
		{
			_sceneData.sceneName = value;
		}
		
		get
		{
			return _sceneData.sceneName;
		}
	}
	
	private GameObject _scene
	{
		set
		{
			_sceneData.scene = value;
		}
		
		get
		{
			return _sceneData.scene;
		}
	}
	
	private bool _showScene
	{
		set
		{
			_sceneData.showScene = value;
		}
		
		get
		{
			return _sceneData.showScene;
		}
	}

	void Awake()
	{
		EventControl<DanceControl,int>.instance.AddEventHanlder(DanceEvent.SwitchScene, SwitchScene);
		EventControl<DanceControl, int>.instance.SetDanceData("scene_flag", DataShortcut.M_GetGameSettingData.M_HideSceneFlag);
	}
	
	void Start()
	{
		_showScene = (DataShortcut.M_GetGameSettingData.M_HideSceneFlag == 0) ? true : false;
	}

	void OnDestroy()
	{
		EventControl<DanceControl, int>.instance.RemoveEventHandler(DanceEvent.SwitchScene, SwitchScene);
		DestroyScene();
		// Saves 0 if the scene was shown and 1 if hidden.
		DataShortcut.M_GetGameSettingData.SetHideSceneFlag(_showScene == true ? 0 : 1);
	}

	void SwitchScene(params object[] args)
	{
		string data = (string)args[0];
		JsonData datas = JsonMapper.ToObject(data);
		// The "show" field must be a JSON boolean.
		bool show = datas["show"].ToBoolean();
		SwitchScene(show);
	}

	void SwitchScene(bool show)
	{
		if (show)
		{
			CreateScene();
			EventControl<DanceControl, int>.instance.SetDanceData("scene_flag", 0);
		}
		else
		{
			DestroyScene();
			EventControl<DanceControl, int>.instance.SetDanceData("scene_flag", 1);
		}
		
		_showScene = show;
	}

	private void CreateScene()
	{
		// The name is set before loading starts, so a second call while the load is pending does
		// nothing.
		if (_scene == null && string.IsNullOrEmpty(_sceneName))
		{
			if(EventControl<DanceControl, int>.instance.GetDanceData("danceType").ToByte()==1)
			{
				_sceneName = "weddinghall";
				transform.position = new Vector3(0, -0.3f, -0.8f);
			}
			else
			{
				// Offsets indexed by room map id, with entries for ids 0 to 8. The asset name is
				// the id plus one, padded to three digits, e.g. id 4 gives "Scene005".
				Vector3[] positions = new Vector3[]{new Vector3(0, -0.03f, 0),
					new Vector3(0.07f, 0.123f, -1.923f),
					new Vector3(2f, 1.16f, -3.55f),
					new Vector3(0, -0.3f, -0.5f),
					new Vector3(0, -0.3f, -0.7f),
					new Vector3(0, -0.1f, -0.5f),
					new Vector3(0, -0.1f, 0),
					new Vector3(0, -0.3f, 0),
					new Vector3(0, -0.3f, -1.5f)};
				int sceneId = DataShortcut.M_RoomData.M_RoomMapID;
				_sceneName = "Scene" + (sceneId+1).ToString().PadLeft(3,'0');
				transform.position = positions[sceneId];
			}

			// The folder is set on the shared asset manager before every load.
			Singleton<AssetManager<GameObject>>.instance.folder = "Scene3D";
			Singleton<AssetManager<GameObject>>.instance.LoadAsset(this, _sceneName, OnSceneLoadFinish);
		}
	}

	private void DestroyScene()
	{
		if (_scene != null)
		{
			DestroyImmediate(_scene);
		}
		
		if (!string.IsNullOrEmpty(_sceneName))
		{
			// Unloading uses the same callback as the load, and clearing the name lets CreateScene
			// load again.
			Singleton<AssetManager<GameObject>>.instance.Unload(_sceneName, OnSceneLoadFinish);
			_sceneName = null;
		}
	}
	
	private void OnSceneLoadFinish(GameObject asset, params object[] args)
	{
		// The scene becomes a child of this object at an identity local transform, so its
		// placement comes from the offset set in CreateScene.
		_scene = Resource.LoadGameObject(asset, gameObject, false);
		_scene.transform.localPosition = Vector3.zero;
		_scene.transform.localEulerAngles = Vector3.zero;
		_scene.transform.localScale = Vector3.one;
	}

	private class SceneData
	{
		public string sceneName;
		public GameObject scene;
		public bool showScene;
	}
}
