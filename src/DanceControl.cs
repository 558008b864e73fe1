/*
 * Acts as the dance scene's event hub and shared data store. Other components read and write
 * danceData, a single JSON string, through GetDanceData, SetDanceData and GetDanceSlot, and each
 * call re-parses that string. Event flag 3 stamps the start time and starts a timer that raises
 * TimePass every 0.3 seconds. The preloading counter raises PreloadFinish when it changes to 0.
 * The waiting overlay is found by tag the first time it is needed.
 */
using System;
using UnityEngine;
using LitJson;

//跳舞控制类
public class DanceControl : EventControl<DanceControl, int>
{

    class ControlData
    {
        public const float timeStep = 0.3f;                 //计时间隔
        public float startGameTime;                         //开始时间
        public int preloading;                              //预加载数
        public bool startDance;                             //开始舞蹈
        public GameObject waiting;                          //等待界面
        public string danceData = string.Empty;                 //舞蹈数据
        public int onlineFlag = 1;                              //在线标示
    }

    public string[] extraFields;                                           //附加字段
    public GameObject[] extraItems;                                        //附加游戏对象

    ControlData _controlData = new ControlData();

    /// <summary>
    /// Resolves to the first child of the object tagged "Waiting". The result is cached once found,
    /// and while the object is not found the lookup runs again on each access.
    /// </summary>
    private GameObject _waiting
    {
        get
        {
            if (_controlData.waiting == null)
            {
                GameObject obj = GameObject.FindWithTag("Waiting");
                _controlData.waiting = obj == null ? null : obj.transform.GetChild(0).gameObject;
            }

            return _controlData.waiting;
        }
    }


	public bool onlineGame
	{
		get { return _controlData.onlineFlag == 1; }
		set { _controlData.onlineFlag = value ? 1 : 0; }
	}
    public float startGameTime { get { return _controlData.startGameTime; } set { _controlData.startGameTime = value; } }
    /// <summary>
    /// Gives whole and fractional seconds since the .NET epoch, taken modulo 100000. The value
    /// wraps to 0 every 100000 seconds, about 27.8 hours.
    /// </summary>
    public float realTime { get { return (float)(DateTime.UtcNow.Ticks / 10000000D % 100000D); } }
    public float passTime { get { return realTime - startGameTime; } }
    public int preloading
    {
        get { return _controlData.preloading; }
        set
        {
            // PreloadFinish is raised before the new count is stored, so a handler reading
            // preloading during that event still sees the old value. Setting 0 when the count is
            // already 0 raises nothing.
            if (_controlData.preloading != value)
            {
                if (value == 0)
                {
                    TriggerEvent(DanceEvent.PreloadFinish);
                }
                _controlData.preloading = value;
            }
        }
    }
    public bool startDance { get { return _controlData.startDance; } set { _controlData.startDance = value; } }
    public string danceData { get { return _controlData.danceData; } set { _controlData.danceData = value; } }

    public JsonData GetDanceData(string key)
    {
        // Returns null when the top-level key is absent.
        JsonData djdata = JsonMapper.ToObject(danceData);
        return djdata.ContainsKey(key) ? djdata[key] : null;
    }

    public void SetDanceData(string key, object data)
    {
        // Converts the value to a type that JsonData accepts: float is stored as double and byte
        // as int. Values of any other type are ignored, but the string is still rewritten.
        JsonData djdata = JsonMapper.ToObject(danceData);
        if (data is bool) djdata[key] = (bool)data;
        else if (data is double) djdata[key] = (double)data;
        else if (data is float) djdata[key] = (double)(float)data;
        else if (data is int) djdata[key] = (int)data;
        else if (data is byte) djdata[key] = (int)(byte)data;
        else if (data is long) djdata[key] = (long)data;
        else if (data is string) djdata[key] = (string)data;
        danceData = djdata.ToJson();
    }

    protected override void OnEventTrigger(int eventFlag, params object[] args)
    {
        switch (eventFlag)
        {
            case 3://开始游戏
                startDance = true;
                startGameTime = realTime;
                // Run fires at once and then every timeStep seconds, measured from the moment this
                // event is handled.
                InvokeRepeating("Run", 0, ControlData.timeStep);
                break;
        }
    }

    private void Run()
    {
        TriggerEvent(DanceEvent.TimePass);
    }

    public override void OnAwake()
    {
        //启用双指操作(3D摄像机操作)
        ModelLocator.getInstance.cameraAllowMultiTouch = true;
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        //关闭双指操作(3D摄像机操作)
        ModelLocator.getInstance.cameraAllowMultiTouch = false;
    }

    public void StartWaiting()
    {
        //外部调用需要检查扩展模块是否启用，此处调用无需检查
        if (_waiting != null) _waiting.SetActive(true);
    }

    public void EndWaiting()
    {
        //外部调用需要检查扩展模块是否启用，此处调用无需检查
        if (_waiting != null) _waiting.SetActive(false);
    }


    /// <summary>
    /// 获取舞蹈槽
    /// </summary>
    public int GetDanceSlot(string nickName)
    {
        // Reads the slot number stored under the player's nickname in the "slots" map.
        JsonData djdata = JsonMapper.ToObject(danceData);
        int danceSlot = djdata["slots"][nickName].ToInt();
        return danceSlot;
    }
}
