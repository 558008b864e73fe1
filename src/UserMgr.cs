/*
 * Holds per-session player state in one lazily created UserMgr singleton. Its parts are a
 * translation table filled from a binary stream, an energy counter that regains points as time
 * passes, and small text files under the base path that store login details and two on/off flags.
 * Lookups through LanguageReader and ParseLanguage all read the same table through getInstance, so
 * it must be filled via DSLanguageStream before text resolves to anything but its key. WaitingKit
 * is a separate component that moves its hierarchy between two layers when enabled.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;

public class UserMgr
{
    /// <summary>
    /// Shared by every file read and write method; each one overwrites it with its own path before
    /// use.
    /// </summary>
    private string filename;
    private static UserMgr instance;
    public int UVersion = 0;
    
    private int _ResVersion;    
    private byte _msgcount;    

    private int _AnnouncementInput = 0, _AnnouncementOutput = 0;
    private int _GMInput = 0, _GMOutput = 0;

    private ushort _wComboHit = 0;

    private SensitiveFilter sensitivefliter;
    public bool isScreenshotFinish = false;

    public bool isbolt = false;
    public bool isDisconnect = false;

    public int isAcceptTaskID;
    private bool _CharmLevUp = false;

    public byte _byCharmLevel = 0;
    public byte ShieldState = 0;
    public byte isCloseLBS = 0;
    
    public byte byComboSignPrize = 1;

    public byte byVIPSelect = 0;
    public bool isGameStartCameraEnd = false;

    public byte bySendColor;
    public int rechargeMoney;

    public string configURL = "http://down.game.example/ttxw/Android_V2_3/";//下载更新测试地址

    public bool isNeedHint = true;//是否需要提示购买东西的信息

    public string CDN = string.Empty;

     public byte[] globalTxt = null;

    string _strUploadPath = string.Empty;
    public string strUploadPath
    {
        get { return _strUploadPath; }
        set
        {
            _strUploadPath = value;
        }
    }

    string _strPrivateUploadPath = string.Empty;
    public string strPrivateUploadPath
    {
        get { return _strPrivateUploadPath; }
        set
        {
            _strPrivateUploadPath = value;
        }
    }

	#region 国际化多语言
    public string strProvince = string.Empty;
    public string strCity = string.Empty;

	string[] _Languages = new string[10000];

    #region 读取ds Language档案
    private Dictionary<string, string> DSLanguage = new Dictionary<string, string>();
    public LanguageReader languageReader = new LanguageReader();

    /// <summary>
    /// Indexes the singleton's translation table. A missing or empty entry returns the key itself.
    /// A value that is itself a key is resolved one more level only: with A mapped to B and B
    /// mapped to "text", A gives "text".
    /// </summary>
    public class LanguageReader
    {
        public string this[string key]
        {
            get
            {
                string value = (UserMgr.getInstance.DSLanguage.ContainsKey(key)) ? UserMgr.getInstance.DSLanguage[key] : string.Empty;//根据key:ID取value:文本

                return (string.IsNullOrEmpty(value)) ? key : ((UserMgr.getInstance.DSLanguage.ContainsKey(value)) ? UserMgr.getInstance.DSLanguage[value] : value);
            }
        }

        public string this[LanguageKey languageKey]
        {
            get
            {
                string key = languageKey.ToString();

                string value = (UserMgr.getInstance.DSLanguage.ContainsKey(key)) ? UserMgr.getInstance.DSLanguage[key] : string.Empty;//根据key:ID取value:文本
				
				return (string.IsNullOrEmpty(value)) ? key : ((UserMgr.getInstance.DSLanguage.ContainsKey(value)) ? UserMgr.getInstance.DSLanguage[value] : value);
            }
        }

        public int Count
        {
            get
            {
                return UserMgr.getInstance.DSLanguage.Count;
            }
        }
    }

    private class ReadHelper
    {
        public string key = string.Empty;
        public string cont = string.Empty;
    }
    #endregion

    /// <summary>
    /// Empty callback, passed to the asset manager only so that UnloadLanguages has a handler to
    /// name.
    /// </summary>
    void OnTextLoadFinish(TextAsset asset, object[] args)
    {
    }

    public void UnloadLanguages()
    {
        Singleton<AssetManager<TextAsset>>.instance.Unload("Language", OnTextLoadFinish);
    }

    public string[] Languages
    {
        get { return _Languages; }
    }

    public byte[] DSLanguageStream
    {
        // The stream holds an Int32 item count, an Int32 byte length, that many raw bytes, and
        // then the records. The raw bytes are read out first because readFields takes them as a
        // side buffer for each record.
        set
        {
            byte[] bytes = value;

            int nOffset = 0;

            int itemCount = BytesReader.ReadInt32(bytes, ref nOffset);

            int unzipBytesCount = BytesReader.ReadInt32(bytes, ref nOffset);
            
            byte[] unzipBytes = new byte[unzipBytesCount];
            for (int i = 0; i < unzipBytesCount;++i )
            {
                unzipBytes[i] = BytesReader.ReadUInt8(bytes, ref nOffset);
            }

            // Records that readFields rejects are skipped. Entries for a repeated key overwrite
            // earlier ones, and the table is never cleared here, so loading a second stream merges
            // into the first.
            for (int i = 0; i < itemCount; ++i)
            {
                ReadHelper readHelper = new ReadHelper();

                if (BytesReader.readFields<ReadHelper>(readHelper, bytes, ref nOffset, unzipBytes, unzipBytesCount))
                {
                    DSLanguage[readHelper.key] = readHelper.cont;
                }
            }
        }
    }

    /// <summary>
    /// 查询多语言翻译版本
    /// 输入翻译IDText，返回对应的翻译内容
    /// </summary>
    /// <param name="text">#M_000001#未连接</param>
    /// <returns>未连接</returns>
    public string ParseLanguage(string text)
    {
        // Text not wrapped in '#' on both ends is returned untouched.
        if (!text.StartsWith("#") || !text.EndsWith("#"))
            return text;

        // Spaces are stripped from the whole string, arguments included, before splitting on ':'.
        // Only the first two parts are ever used. For "#K:#B#,5#" the parts are "#K" and "#B#,5#".
        string[] splitText1 = text.Replace(" ", string.Empty).Split(':');        // 去除#帮串内部多余空格
		
		string key = splitText1[0].Replace("#", string.Empty);        // 去除#, 获取第一项翻译IDText

        if (!UserMgr.getInstance.DSLanguage.ContainsKey(key))
        {
            // The returned key has its '#' marks removed, so "#K#" with no entry yields "K".
            return key;                           // 如果未找到, 返回翻译IDText
        }

		text = UserMgr.getInstance.DSLanguage[key];         // 查询并替换文本

        if (splitText1.Length > 1)
        {
			List<string> transfromText = new List<string>();

            // The trailing '#' is cut before splitting on ','. "#B#,5#" becomes "#B#" and "5":
            // "#B#" is replaced by B's translation when B exists, and "5" is passed through as is.
            foreach (string text2 in splitText1[1].Remove(splitText1[1].Length - 1).Split(','))
            {
                if (text2.StartsWith("#") && text2.EndsWith("#"))
                {
                    string key2 = text2.Replace("#", string.Empty);

                    if (UserMgr.getInstance.DSLanguage.ContainsKey(key2))
                    {
                        transfromText.Add(UserMgr.getInstance.DSLanguage[key2]);
                        continue;
                    }
                }
				
				transfromText.Add(text2);
            }

            try
            {
                // The translated text is the format string, so {0}, {1} take the arguments in
                // order. On a FormatException the unformatted translation is returned after
                // logging.
                text = string.Format(text, transfromText.ToArray());
            }
            catch (FormatException)
            {
                Singleton<LogManager>.instance.DebugLogError("Parse language Error:" + text + ";" + transfromText);
            }
        }

        return text;
    }
	#endregion
    
    private int _byEnergy;

    private const int _EnergyTime = 360000;//6分钟恢复一点耐力

    private long _lastUpdateEnergyTime;

    /// <summary>
    /// Energy regenerates lazily on read rather than on a timer. Each get adds at most one point
    /// and moves the timestamp forward by one interval, not to now. After 13 minutes, one read
    /// gains a point and leaves 7 minutes banked, so the next read gains another. Nothing is gained
    /// once the VIP level's power cap is reached.
    /// </summary>
    public int byEnergy
    {
        get
        {
            long currTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            if ((currTime - _lastUpdateEnergyTime) > _EnergyTime && _byEnergy < Singleton<VIPNewManager>.instance[DataShortcut.GetMyDetail().M_Membership].power)
            {
                _lastUpdateEnergyTime += _EnergyTime;

                _byEnergy++;
            }
    
            return _byEnergy;
        }
        set
        {
            _byEnergy = value;
            // Setting the value restarts the regeneration clock from the current time.
            _lastUpdateEnergyTime = System.DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        }
    }

    /// <summary>
    /// Created on first access. LanguageReader and ParseLanguage go through this rather than a held
    /// reference.
    /// </summary>
    public static UserMgr getInstance
    {
        get
        {
            if (instance == null)
            {
                instance = new UserMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// Reads the two lines written by WriteUserInfo. The Substring offsets 9 and 11 skip the
    /// "UserID = " and "Password = " prefixes. A missing file or missing line leaves the ref
    /// argument unchanged.
    /// </summary>
    public void ReadUserInfo(ref string userName, ref string pwd)
    {
        filename = VersionConfig.GetBasePath() + "UserInfo.txt";
        if (File.Exists(filename))
        {

            StreamReader file = new StreamReader(filename);
            if (file.Peek() >= 0)
            {
                userName = file.ReadLine();
                userName = userName.Substring(9, userName.Length - 9);
            }
            if (file.Peek() >= 0)
            {
                pwd = file.ReadLine();
                pwd = pwd.Substring(11, pwd.Length - 11);
            }

            file.Close();
            file.Dispose();
        }
    }
    
    /// <summary>
    /// CreateText and the StreamWriter constructor both leave the file holding just this one line,
    /// whether or not it existed before.
    /// </summary>
    public void WriteWifiSet()
    {
        filename = VersionConfig.GetBasePath() + "WifiSet.txt";
        StreamWriter file;
        FileInfo t = new FileInfo(filename);
        if (!t.Exists)
        {
            file = t.CreateText();
        }
        else
        {
            file = new StreamWriter(filename);
        }
        file.WriteLine("wifi = " + 1);
        file.Close();
        file.Dispose();
    }

    public void WriteLocalSet()
    {
        filename = VersionConfig.GetBasePath() + "LocalSet.txt";
        StreamWriter file;
        FileInfo t = new FileInfo(filename);
        if (!t.Exists)
        {
            file = t.CreateText();
        }
        else
        {
            file = new StreamWriter(filename);
        }
        file.WriteLine("local = " + 1);
        file.Close();
        file.Dispose();
    }

    /// <summary>
    /// Returns true whenever the file exists. The line read is discarded, so its content does not
    /// matter. ReadLocalSet works the same way for LocalSet.txt.
    /// </summary>
    public bool ReadWifiSet()
    {
        filename = VersionConfig.GetBasePath() + "WifiSet.txt";
        FileInfo t = new FileInfo(filename);
        if (t.Exists)
        {

            StreamReader file = new StreamReader(filename);
            string str = file.ReadLine();//有内容就是开了wifi上传配置了

            file.Close();
            file.Dispose();
            return true;
        }
        return false;
    }

    public bool ReadLocalSet()
    {
        filename = VersionConfig.GetBasePath() + "LocalSet.txt";
        FileInfo t = new FileInfo(filename);
        if (t.Exists)
        {

            StreamReader file = new StreamReader(filename);
            string str = file.ReadLine();

            file.Close();
            file.Dispose();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each prefix here must stay in step with the offsets in ReadUserInfo. Changing "UserID = " or
    /// "Password = " shifts what that method cuts off.
    /// </summary>
    public void WriteUserInfo(string userId, string pwd)
    {
        filename = VersionConfig.GetBasePath() + "UserInfo.txt";
        StreamWriter file;
        FileInfo t = new FileInfo(filename);
        if (!t.Exists)
        {
            file = t.CreateText();
        }
        else
        {
            file = new StreamWriter(filename);
        }
        file.WriteLine("UserID = " + userId);
        file.WriteLine("Password = " + pwd);
        file.Close();
        file.Dispose();
    }

    /// <summary>
    /// Read-through to GlobalManager, as is SVersion; nothing is cached here.
    /// </summary>
    public int MVersion
    {
        get { return Singleton<GlobalManager>.instance.M_Version; }

    }

    public int SVersion
    {
        get { return Singleton<GlobalManager>.instance.S_Version; }

    }
    public byte MsgCount
    {
        get
        {
            return _msgcount;
        }

        set
        {
            _msgcount = value;
        }

    }
    public bool CharmLevUp
    {
        get
        {
            return _CharmLevUp;
        }

        set
        {
            _CharmLevUp = value;
        }

    }
    public int AnnouncementInput 
    {
        get
        {
            return _AnnouncementInput;
        }

        set
        {
            _AnnouncementInput = value;
        }
    }

    public int AnnouncementOutput
    {
        get
        {
            return _AnnouncementOutput;
        }

        set
        {
            _AnnouncementOutput = value;
        }
    }

    public int GMInput
    {
        get
        {
            return _GMInput;
        }

        set
        {
            _GMInput = value;
        }
    }

    public int GMOutput
    {
        get
        {
            return _GMOutput;
        }

        set
        {
            _GMOutput = value;
        }
    }

    public ushort wComboHit
    {
        get
        {
            return _wComboHit;
        }

        set
        {
            _wComboHit = value;
        }
    }

    /// <summary>
    /// Must run before UnloadSensitive, which dereferences the filter this creates.
    /// </summary>
    public void SensitiveFilterInit(MonoBehaviour monoBehaviour)
    {
        sensitivefliter = new SensitiveFilter();
        sensitivefliter.Init(monoBehaviour);
    }

    /// <summary>
    /// 关键字过滤
    /// </summary>
    /// <param name="src"></param>
    /// <returns></returns>
    public string filterProcess(string src)
    {
        return src;
    }

    public void UnloadSensitive()
    {
        sensitivefliter.unload();
    }

    /// <summary>
    /// Only clears the GPS location flag; none of this class's own fields are reset.
    /// </summary>
    public void Reset()
    {
        GPSManager.getInstance.isGetLBS = false;
    }
}
public class WaitingKit : MonoBehaviour
{

    float time;
    void Start()
    {
        time = Time.time;
    }

    void Update()
    {
    }

    /// <summary>
    /// The start time is recorded even when the waiting display is off. Layer changes happen only
    /// when GlobalManager's waitingOpen is set.
    /// </summary>
    void OnEnable()
    {
        time = Time.time;
        if (!Singleton<GlobalManager>.instance.waitingOpen)
            return;

        // GetComponentsInChildren includes this object's own transform and only active children,
        // so any child that becomes active later keeps its layer.
        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = LayerMask.NameToLayer("Water");
        }

        StartCoroutine(Show());
    }

    /// <summary>
    /// After 0.3 seconds every active transform in the hierarchy moves from the "Water" layer to
    /// the "Recharge" layer.
    /// </summary>
    IEnumerator Show()
    {
        yield return new WaitForSeconds(0.3f);

        foreach (Transform child in GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = LayerMask.NameToLayer("Recharge");
        }
    }

    void OnDisable()
    {
        StopCoroutine("Show");
    }

    void OnDestroy()
    {
        // Reuses the disable path so that destroying the object does the same coroutine stop as
        // disabling it.
        OnDisable();
    }
}

public class destroy : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
    }
}
