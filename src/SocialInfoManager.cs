/*
 * Keeps the social-profile state for the local player or a viewed player: photo slots built from a
 * slot count and a URL list, one recorded voice signature, and server paths. Photo slots live in a
 * dictionary keyed from 0 to PlayerPhotoCount-1 that InitPhotoInfo rebuilds and that ShowPhoto,
 * ResetPhoto and UpdateSocialPhoto edit in place. Voice capture runs RecordStart, then the
 * loudness meter while recording, then RecordEnd, which returns compressed bytes that
 * Upload_Request posts on a background thread. A successful voice upload downloads the file back
 * into record 0, read through GetRecordAudioState and GetRecordAudioClip. Base URLs come from
 * initUrl, which uploads and catalog calls refresh first.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Linq;
using System.Collections.Generic;

public class SocialInfoManager : Singleton<SocialInfoManager>, ICollectionSingleton 
{
    /// <summary>
    /// Number of photo slots. For the local player initSocialPhoto sets it from the VIP table;
    /// otherwise it must be set before InitPhotoInfo, which builds one slot per unit.
    /// </summary>
    public int PlayerPhotoCount = 0;
    private int PlayerHavePhotoCount = 0;
    public int selectedItem = 0;
    public int PlayerPhotoMax = 0;
    public bool isSelectSocialPhoto = false;
    public int PlayerVIPLevel = 0;
    public bool isInitSendXinGeInfo = false;
    public long XinGeAppID = 0;
    /// <summary>
    /// Length in whole seconds of the last recording, clamped to 1..10 by RecordEnd and sent with
    /// the add-voice message after a voice upload succeeds.
    /// </summary>
    public int VoiceSignLength = 0;
    /// <summary>
    /// Counts successful non-voice uploads; the photo-upload message to the game server goes out
    /// only when it reaches exactly 2.
    /// </summary>
    public int uploadPhotoCount;
    /// <summary>
    /// Slot whose successor UpdateSocialPhoto turns into an empty add slot; ShowPhoto copies
    /// selectedItem into it.
    /// </summary>
    public int addPhotoIndex;

    /// <summary>
    /// Download state of a voice record; GetRecordAudioState also reports a missing entry as
    /// InProgress.
    /// </summary>
    public enum RecordState
    {
        InProgress,
        Success,
        Error,
    }

    /// <summary>
    /// Display state of one photo slot. As InitPhotoInfo builds them, isAddPhoto is true on filled
    /// slots and on the first empty slot only, and isShowClose only on filled slots of the local
    /// player.
    /// </summary>
    public class SocialPhotoItem
    {
        public bool isShowClose = false;
        public bool isAddPhoto = false;
        public string showPhotoURl = null;
        public bool isHavePhoto = false;
        public bool isMyPhoto = false;
        public Texture photoTexture = null;
    }

    public class Record
    {
        public RecordState state;
        public byte[] data;
        /// <summary>
        /// Decompresses the stored bytes on every read, so each access builds a new clip; data must
        /// hold narrowband USpeak output such as RecordEnd returns.
        /// </summary>
        public AudioClip audioClip { get { return MoPhoGames.USpeak.Core.USpeakAudioClipCompressor.DecompressAudioClip(data, 0, 1, false, BandMode.Narrow, 1f); } }
    }

    /// <summary>
    /// Sample count that RecordEnd keeps. RecordStart presets it to the full buffer so a recording
    /// that ran out on its own keeps every sample.
    /// </summary>
    private int _lengthSec;
    private int _position;

    public List<int> photoListID = new List<int>();
    /// <summary>
    /// Slots keyed 0..PlayerPhotoCount-1. The indexer below returns null for a missing key, while
    /// the editing methods index directly and throw KeyNotFoundException.
    /// </summary>
    private Dictionary<int, SocialPhotoItem> _photoInformaiton = new Dictionary<int, SocialPhotoItem>();
    public SocialPhotoItem this[int photoIndex] { get { return _photoInformaiton.ContainsKey(photoIndex) ? _photoInformaiton[photoIndex] : null; } }

    public List<string> PlayerPhotoUrl = new List<string>();
    public string PlayerCity = string.Empty;
    public string PlayerProvince = string.Empty;
    public string PlayerDistrict = string.Empty;
    public string PlayerVoice = string.Empty;
    public string TargetPhotoURL = string.Empty;
    public string PlayerXinGeToken = string.Empty;

    public bool isPlayerIsMine = true;
    public string TargetUserID = string.Empty;

    public string XinGeSecretKey = string.Empty;
    public string XinGeDeviceToken = string.Empty;

    private AudioClip _recording;
    /// <summary>
    /// 8 kHz mono capture, matching the narrowband mode used for compression and decompression.
    /// </summary>
    int _frequency = 8000;
    int _loudness = 0;
    int _lastPosition = 0;
    /// <summary>
    /// Loudness of a full-scale signal: 20·log10(25000) ≈ 87.96, truncated to 87.
    /// </summary>
    public readonly int maxLoudness = (int)(20f * Mathf.Log10(25000f));
    public int loudness
    {
        get
        {
            if (!Microphone.IsRecording(null))
            {
                _loudness = 0;
                return 0;
            }

            // Only samples captured since the previous read are measured. This local _position
            // hides the field, so the getter leaves RecordEnd's sample count alone.
            int _position = Microphone.GetPosition(null);
            int num = (_position - _lastPosition);
            if (num < 1)
            {
                return _loudness;
            }
            var samples = new float[num];
            _recording.GetData(samples, _lastPosition);
            _lastPosition = _position;
            // A block that never crosses zero is skipped and the previous value is kept.
            if (Mathf.Max(samples) < 0 || Mathf.Min(samples) > 0)
            {
                return _loudness;
            }
            // Half the peak-to-peak span stands in as amplitude. Samples spanning -0.1..0.1 give
            // 0.1, so 20·log10(0.01·25000) ≈ 47.96, stored as 47.
            var rms = (Mathf.Max(samples) - Mathf.Min(samples)) * 0.5f;
            _loudness = (int)(20f * Mathf.Log10(rms * rms * 25000f));
            return _loudness;
        }
    }
    /// <summary>
    /// Scales by 0.1/maxLoudness: full scale gives 87·0.1/87 = 0.1 and the 47 example about 0.054.
    /// Negative loudness (amplitude under about 0.0063) maps to 0. Reading this consumes new
    /// samples through the loudness getter.
    /// </summary>
    public float loudnessRatio { get { return (loudness < 0) ? 0 : (loudness * 0.1f / maxLoudness); } }

    /// <summary>
    /// Returns null when the index is absent or its record is null; otherwise decompresses again on
    /// every call.
    /// </summary>
    public AudioClip GetRecordAudioClip(int index)
    {
        if (_recordInformaiton.ContainsKey(index))
        {
            if (_recordInformaiton[index] == null)
            {
                return null;
            }

            return _recordInformaiton[index].audioClip;
        }

        return null;
    }

    /// <summary>
    /// A missing index reads as InProgress, so polling before a record exists looks the same as
    /// polling during a download.
    /// </summary>
    public RecordState GetRecordAudioState(int index)
    {
        return _recordInformaiton.ContainsKey(index) ? _recordInformaiton[index].state : RecordState.InProgress;
    }

    string _url = "http://203.0.113.10:8001";
    /// <summary>
    /// Replaces _url with the charaddress of the current server entry; until the first call the
    /// field keeps its initial value. Both DownloadFile overloads use _url without calling this.
    /// </summary>
    void initUrl()
    {
        _url = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress;
    }

    /// <summary>
    /// Rebuilds every slot and photoListID. For the local player with 5 slots and two URLs, slots 0
    /// and 1 are filled and removable, slot 2 is the single add slot, and slots 3 and 4 are empty
    /// with isAddPhoto false.
    /// </summary>
    public void InitPhotoInfo()
    {
        _photoInformaiton.Clear();

        initUrl();
        if (isPlayerIsMine == true)
        {
            bool isHaveUseablePhoto = false;
            photoListID.Clear();
            for (int i = 0; i < PlayerPhotoCount; ++i)
            {
                _photoInformaiton.Add(i, new SocialPhotoItem());
                if (i < PlayerPhotoUrl.Count)
                {
                    _photoInformaiton[i].isShowClose = true;
                    _photoInformaiton[i].isAddPhoto = true;
                    _photoInformaiton[i].showPhotoURl = PlayerPhotoUrl[i];
                    _photoInformaiton[i].isHavePhoto = true;
                }
                else
                {
                    _photoInformaiton[i].isShowClose = false;

                    if (isHaveUseablePhoto == false)
                    {
                        isHaveUseablePhoto = true;
                        _photoInformaiton[i].isAddPhoto = true;
                    }
                    else
                    {
                        _photoInformaiton[i].isAddPhoto = false;
                    }
                    
                    _photoInformaiton[i].showPhotoURl = null;
                    _photoInformaiton[i].isHavePhoto = false;
                }
                photoListID.Add(i);
            }
        }
        else
        {
            // Viewed player: every slot is filled from PlayerPhotoUrl by position, so that list
            // must hold at least PlayerPhotoCount entries or the list indexer throws.
            photoListID.Clear();
            for (int i = 0; i < PlayerPhotoCount; ++i)
            {
                _photoInformaiton.Add(i, new SocialPhotoItem());
                _photoInformaiton[i].isShowClose = false;
                _photoInformaiton[i].isAddPhoto = true;
                _photoInformaiton[i].showPhotoURl = PlayerPhotoUrl[i];
                _photoInformaiton[i].isHavePhoto = true;
                photoListID.Add(i);
            }
        }
    }

    public string PlayerPhotoCatalog = Application.persistentDataPath + "/Photo/";

    /// <summary>
    /// Empties one slot and drops its texture; the key must exist. Unlike InitPhotoInfo, it stores
    /// an empty string rather than null as the URL.
    /// </summary>
    public void ResetPhoto(int selectItem)
    {
        _photoInformaiton[selectItem].isShowClose = false;
        _photoInformaiton[selectItem].isAddPhoto = true;
        _photoInformaiton[selectItem].showPhotoURl = string.Empty;
        _photoInformaiton[selectItem].isHavePhoto = false;
        _photoInformaiton[selectItem].photoTexture = null;
    }

    /// <summary>
    /// Marks the slot as filled with photoName, then opens the slot after selectedItem (the field,
    /// not the selectItem argument) as the next add slot.
    /// </summary>
    public void ShowPhoto(int selectItem, string photoName)
    {
        _photoInformaiton[selectItem].isShowClose = true;
        _photoInformaiton[selectItem].isAddPhoto = true;
        _photoInformaiton[selectItem].showPhotoURl = photoName;
        _photoInformaiton[selectItem].isHavePhoto = true;

        addPhotoIndex = selectedItem;
        UpdateSocialPhoto();
    }

    public void DelPhoto(int index)
    {
    }

    /// <summary>
    /// False when selectedItem has no slot, for example after PhotoClear or before InitPhotoInfo.
    /// </summary>
    public bool isSelectItemHavePhoto()
    {
        if (_photoInformaiton.ContainsKey(selectedItem))
        {
            if (_photoInformaiton[selectedItem].isHavePhoto)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    public void RecordStart(int lengthSec)
    {
        // Non-looping capture on the default device; the buffer holds lengthSec·8000 samples and
        // capture stops when it fills.
        _recording = Microphone.Start(null, false, lengthSec, _frequency);
        _loudness = 0;
        _lastPosition = 0;
        _lengthSec = lengthSec;
        // Full buffer length, for example 10 s gives 80000, so RecordEnd keeps everything if
        // capture already stopped by itself.
        _position = lengthSec * _frequency;
    }

    public byte[] RecordEnd()
    {
        // While still capturing, the current write position equals the number of samples recorded.
        if (Microphone.IsRecording(null))
        {
            _position = Microphone.GetPosition(null);
            Microphone.End(null);
        }
        _loudness = 0;
        // Zero samples, or a second call after _position was reset below, returns null.
        if (_position == 0)
        {
            return null;
        }

        int compressedLength;
        float[] samples = new float[_position];
        _recording.GetData(samples, 0);
        // Copies only the recorded prefix into an exact-length clip, so the clip's length leaves
        // out the unused tail of the buffer.
        AudioClip clip = AudioClip.Create("Temp", _position, 1, _frequency, false, false);
        clip.SetData(samples, 0);
        _position = 0;
        // Rounds to whole seconds and clamps: 28800 samples is 3.6 s, giving 4; a 0.2 s clip
        // becomes 1.
        VoiceSignLength = Mathf.Clamp(Mathf.RoundToInt(clip.length), 1, 10);
        return MoPhoGames.USpeak.Core.USpeakAudioClipCompressor.CompressAudioClip(clip, out compressedLength, BandMode.Narrow, 1f);
    }
    /// <summary>
    /// Leaves a single empty record 0 in InProgress, the enum default, before a voice download.
    /// </summary>
    public void InitDownloadVoiceSign()
    {
        _recordInformaiton.Clear();
        _recordInformaiton[0] = new Record();
    }

    /// <summary>
    /// Each write clears the dictionary first, so it holds at most one record.
    /// </summary>
    Dictionary<int, Record> _recordInformaiton = new Dictionary<int, Record>();
    /// <summary>
    /// Starts a multipart POST on a background thread and returns index 0 at once; the outcome
    /// shows only through record state, events and server messages.
    /// </summary>
    public int Upload_Request(byte[] data, string path, string filename, string nickname = null, bool isVoice = false)
    {
		int index = 0;
        _recordInformaiton.Clear();
        _recordInformaiton[index] = new Record();

        // savaName is sent as the form filename, so the server receives the path together with the
        // name.
        string savaName = path + "/" + filename;

        Singleton<LogManager>.instance.DebugLog("Msg.address" + Msg.address);
        initUrl();
        Singleton<LogManager>.instance.DebugLog("!!updata!! savaName:" + savaName);
        Singleton<LogManager>.instance.DebugLog("!!updata!! _url:" + _url);

        new Thread(() => {
            // Fixed boundary; after the data the body ends with CRLF, two dashes, the boundary and
            // CRLF.
            string boundary = "----------" + 1;
            byte[] boundarybytes = System.Text.ASCIIEncoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
            StringBuilder sb = new StringBuilder().
                                Append("--").
                                Append(boundary).
                                Append("\r\n").
                                Append("Content-Disposition: form-data; name=\"").
                                Append("file").
                                Append("\"; filename=\"").
                                Append(savaName).
                                Append("\"").
                                Append("\r\n").
                                Append("Content-Type: ").
                                Append("application/octet-stream").
                                Append("\r\n").
                                Append("\r\n");
            string strPostHeader = sb.ToString();

            var header = Encoding.UTF8.GetBytes(strPostHeader);
            var strURL = _url + "/Default.aspx";

            var httpReq = (HttpWebRequest)WebRequest.Create(new System.Uri(URLConvert.GetURLByIPType(_url + "/Default.aspx")));
            httpReq.Method = "POST";
            // With write buffering off, the body is streamed, so ContentLength must equal header
            // plus data plus trailing boundary exactly, or the request fails.
            httpReq.AllowWriteStreamBuffering = false;
            // Five-minute timeout, in milliseconds.
            httpReq.Timeout = 300000;
            httpReq.ContentType = "multipart/form-data; boundary=" + boundary;
            httpReq.ContentLength = data.Length + header.Length + boundarybytes.Length;
            try
            {
                int bufferLength = 512;
                int writeLength = 0;
                
                var postStream = httpReq.GetRequestStream();
Singleton<LogManager>.instance.DebugLogError("-----------------postStream.Write begin:");
                postStream.Write(header, 0, header.Length);
                Singleton<LogManager>.instance.DebugLogError("-----------------1111111111111111:");
                // Sends the payload in 512-byte chunks; 1300 bytes go out as 512, 512 and 276.
                while (writeLength != data.Length)
                {
                    int sendLength = Mathf.Min(data.Length - writeLength, bufferLength);
                    postStream.Write(data, writeLength, sendLength);
                    writeLength += sendLength;
                }
                Singleton<LogManager>.instance.DebugLogError("-----------------22222222222222222222:");
                postStream.Write(boundarybytes, 0, boundarybytes.Length);
                postStream.Close();
                Singleton<LogManager>.instance.DebugLogError("-----------------3333333333333333333333:");
                var httpResp = httpReq.GetResponse();
                var responseStream = httpResp.GetResponseStream();
                var sr = new StreamReader(responseStream);
                // Only the first line of the reply is checked; anything other than exactly Success
                // counts as failure.
                var sReturnString = sr.ReadLine();
                responseStream.Close();
                sr.Close();
Singleton<LogManager>.instance.DebugLogError("-----------------sReturnString:" + sReturnString);
                if (sReturnString == "Success")
                {
                    if (isVoice == true)
                    {
                        // A successful voice upload fetches the file back from TargetUserID's
                        // Voice folder into record 0 on another thread, which then sets Success.
                        DownloadFile(index, filename, isVoice);
                    }
                    Singleton<LogManager>.instance.DebugLog("上传成功~");
                    Singleton<LogManager>.instance.DebugLog("file name ==  " + filename);
                    if (isVoice == false)
                    {
                        ++uploadPhotoCount;
Singleton<LogManager>.instance.DebugLogError("-----------------uploadPhotoCount:" + uploadPhotoCount);                        
                        // Fires only on the second successful photo upload; other counts only
                        // increment.
                        if (uploadPhotoCount == 2)
                        {                            
                            if (filename.Contains("_s")) 
                            {
                                // Removes the first underscore and the character after it, so
                                // abc_s.jpg becomes abc.jpg; the cut starts at the first
                                // underscore wherever _s occurs.
                                int underlineIndex = filename.IndexOf('_');
                                filename = filename.Remove(underlineIndex, 2);
                            }

                            Singleton<ClientSocket>.instance.SendMessage((int)CG_CMD.CG_CMD_OTHER, (int)CG_OTHER.CG_OTHER_UPLOAD_PHOTO, filename, (byte)eUploadState.Success);
                        }
                    }
                    else
                    {
                        // Sends the length measured by RecordEnd, not one derived from the
                        // uploaded bytes.
                        int voiceLength = VoiceSignLength;
                        Singleton<LogManager>.instance.DebugLog("语音长度 ===  " + voiceLength);
                        Singleton<ClientSocket>.instance.SendMessage((int)CG_CMD.CG_CMD_OTHER, (int)CG_OTHER.CG_OTHER_ADD_VOICE, voiceLength); 
                    }
                }
                else
                {
Singleton<LogManager>.instance.DebugLogError("-----------------RecordState.Error:");
                    // A non-Success reply only marks the record; unlike the exception path, no
                    // event or server message follows.
                    _recordInformaiton[index].state = RecordState.Error;
                }
            }
            catch (Exception ex)
            {
Singleton<LogManager>.instance.DebugLogError("-----------------Exception:" + ex);
                // Raises PLAYERINFO_UPLOAD_DATA_FAIL with 1 for voice and 2 for photo; photos also
                // report the Error upload state to the server.
                _recordInformaiton[index].state = RecordState.Error;
                if (isVoice == true)
                {
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_UPLOAD_DATA_FAIL, 1);
                }
                else
                {
                    Singleton<ClientSocket>.instance.SendMessage((int)CG_CMD.CG_CMD_OTHER, (int)CG_OTHER.CG_OTHER_UPLOAD_PHOTO, filename, (byte)eUploadState.Error);
                    Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.PLAYERINFO_UPLOAD_DATA_FAIL, 2);
                }

                Singleton<LogManager>.instance.DebugLogException(ex);
            }

        }){IsBackground = true}.Start();

        return index;
    }

    /// <summary>
    /// Fetches a photo from the playerPhoto folder on a background thread and writes it under
    /// PlayerPhotoCatalog with the same name; errors are only logged.
    /// </summary>
    public void DownloadFile(string filename)
    {
        new Thread(() =>
        {
            try
            {
                var httpReq = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(_url + "/SaveDir/playerPhoto/" + filename));
                var stream = httpReq.GetResponse().GetResponseStream();

                List<byte> allByte = new List<byte>();
                byte[] buffer = new byte[512];
                int length;

                do
                {
                    // Read returns 0 at end of stream, which ends the loop after adding an empty
                    // copy; shorter reads are copied so only valid bytes are kept.
                    length = stream.Read(buffer, 0, 512);
                    byte[] b = buffer;
                    if (length != 512)
                    {
                        b = new byte[length];
                        Array.Copy(buffer, b, length);
                    }
                    allByte.AddRange(b);
                }
                while (length > 0);
                savePictureByteToFile(allByte.ToArray(), filename);

                stream.Close();
            }
            catch (Exception ex)
            {
                Singleton<LogManager>.instance.DebugLogException(ex);
            }
        }){IsBackground = true}.Start();
    }

    /// <summary>
    /// Voice files come from TargetUserID's Voice folder and land in record index; photos come from
    /// SocialDir's playerPhoto folder and go to disk.
    /// </summary>
    public void DownloadFile(int index, string filename, bool isVoice)
    {
        new Thread(() =>
        {
            try
            {
                HttpWebRequest httpReq;
                if (isVoice == true)
                {
                    httpReq = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(_url + "/SaveDir/SocialDir/" + TargetUserID + "/Voice/" + filename));
                }
                else
                {
                    httpReq = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(_url + "/SaveDir/SocialDir/playerPhoto/" + filename));
                }
                var stream = httpReq.GetResponse().GetResponseStream();

                List<byte> allByte = new List<byte>();
                byte[] buffer = new byte[512];
                int length;

                do
                {
                    length = stream.Read(buffer, 0, 512);
                    byte[] b = buffer;
                    if (length != 512)
                    {
                        b = new byte[length];
                        Array.Copy(buffer, b, length);
                    }
                    allByte.AddRange(b);
                }
                while (length > 0);

                if (isVoice == true)
                {
                    // Clears every record before storing, so only this index remains; its state
                    // becomes Success once the data is set.
                    _recordInformaiton.Clear();
                    _recordInformaiton[index] = new Record();
                    if (_recordInformaiton.ContainsKey(index))
                    {
                        _recordInformaiton[index].data = allByte.ToArray();
                        _recordInformaiton[index].state = RecordState.Success;
                    }
                }

                if (isVoice == false)
                {
                    savePictureByteToFile(allByte.ToArray(), filename);
                }

                stream.Close();
            }
            catch (Exception ex)
            {
                // Marks Error only when the index is present at the time of the failure.
                if (_recordInformaiton.ContainsKey(index))
                {
                    _recordInformaiton[index].state = RecordState.Error;
                }
                Singleton<LogManager>.instance.DebugLogException(ex);
            }
        }){IsBackground = true}.Start();
    }

    /// <summary>
    /// Sends an HTTP DELETE for uploadUrl with fixed credentials attached to the first request. It
    /// runs on the calling thread, and any exception from GetResponse reaches the caller.
    /// </summary>
    public static void DeleteFile(string uploadUrl)
    {
        HttpWebRequest httpreq = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(uploadUrl));
        string ftpUser = string.Empty;
        string ftpPassword = string.Empty;

        ftpUser = "<ftp-user>";
        ftpPassword = "<ftp-password>";
        Singleton<LogManager>.instance.DebugLog("userName:" + ftpUser);
        httpreq.Credentials = new NetworkCredential(ftpUser, ftpPassword);
        httpreq.PreAuthenticate = true;

        httpreq.Method = "DELETE";
        httpreq.GetResponse();
    }

    /// <summary>
    /// Throws KeyNotFoundException when the index is absent; data stays null until a download has
    /// succeeded.
    /// </summary>
    public byte[] getRecords(int index)
    {
        return _recordInformaiton[index].data;
    }

    public void LoadPlayerPhoto()
    {
    }

    public void LoadPlayerVoice()
    {

    }

    /// <summary>
    /// FileMode.Create overwrites an existing file; the Photo folder must already exist, or the
    /// FileStream constructor throws.
    /// </summary>
    public void savePictureByteToFile(byte[] picByte, string filename)
    {
        string savePlace = PlayerPhotoCatalog + filename;
        FileStream fs = new FileStream(savePlace, System.IO.FileMode.Create);
        fs.Write(picByte, 0, picByte.Length);
        fs.Close();
    }

    /// <summary>
    /// A respond of 0 means success: the old and new paths follow, and the new one is stored as
    /// strHeadTime on the local user's details. Other codes leave them unread.
    /// </summary>
    public void MSG_OTHER_UPLOAD_PHOTO_ACK(Message msg)
    {
        msg.Clear();
        int respond = 0;
        string oldPath = string.Empty;
        string newPath = string.Empty;
        msg.Pop(ref respond);
        if (respond == 0)
        {
            msg.Pop(ref oldPath).Pop(ref newPath);
            DataShortcut.GetMyDatail().strHeadTime = newPath;
            Singleton<LogManager>.instance.DebugLog("=!!!!==================================================");
        }
    }

    /// <summary>
    /// Sends the XinGe app ID, secret and device token to the game server once. The flag is set
    /// only after sending, so a throw earlier lets a later call retry. The platform must be an
    /// AndroidPlatform or the cast throws, and XinGeAPPID must parse as a 64-bit integer.
    /// </summary>
    public void initXinGe()
    {
        if (isInitSendXinGeInfo == true)
        {
            return;
        }

        byte xgtemp = 0;

        AndroidPlatform androidPlatform = (AndroidPlatform)Singleton<Platform>.instance.platform;

        Singleton<LogManager>.instance.DebugLog("getXGToken~~~~");
        XinGeDeviceToken = androidPlatform.InvokeMethod<string>("GetXGToken");
        Singleton<LogManager>.instance.DebugLog("getXGToken === " + XinGeDeviceToken);
        XinGeAppID = Int64.Parse(Singleton<Platform>.instance.platform.XinGeAPPID);

        XinGeSecretKey = Singleton<Platform>.instance.platform.XinGeSecret;
        Singleton<ClientSocket>.instance.SendMessage((int)CG_CMD.CG_CMD_OTHER, (int)CG_OTHER.CG_CMD_INIT_XINGE, XinGeAppID, XinGeSecretKey, XinGeDeviceToken, xgtemp);
        isInitSendXinGeInfo = true;
    }

    /// <summary>
    /// For the local player the slot count comes from the VIP table at the user's VIP level; for a
    /// viewed player PlayerPhotoCount must already be set.
    /// </summary>
    public void initSocialPhoto()
    {
        if (isPlayerIsMine == true)
        {
            UserDetail userDetail = DataShortcut.GetMyDatail();
            int Vlevel = userDetail.M_VIPLevel;
            PlayerPhotoCount = Singleton<VIPNewManager>.instance[Vlevel].photo;
        }

        InitPhotoInfo();
    }

    public void UpdateSocialPhoto()
    {
        // Keys run 0..Count-1: with 5 slots, addPhotoIndex 2 opens slot 3, and addPhotoIndex 4
        // changes nothing.
        if (addPhotoIndex + 1 < _photoInformaiton.Count)
        {
            _photoInformaiton[addPhotoIndex + 1].isShowClose = false;
            _photoInformaiton[addPhotoIndex + 1].isAddPhoto = true;
            _photoInformaiton[addPhotoIndex + 1].showPhotoURl = null;
            _photoInformaiton[addPhotoIndex + 1].isHavePhoto = false;
        }
    }

    /// <summary>
    /// Resets the selection and counts and empties both slot collections; PlayerPhotoUrl and
    /// uploadPhotoCount keep their values.
    /// </summary>
    public void PhotoClear()
    {
        selectedItem = 0;
        PlayerPhotoCount = 0;
        PlayerHavePhotoCount = 0;
        photoListID.Clear();
        _photoInformaiton.Clear();
    }
    /// <summary>
    /// Absolute URL of TargetUserID's album, with a trailing slash, built from the refreshed _url.
    /// </summary>
    public string GetPhotoCatalog()
    {
        initUrl();
        return _url + "/SaveDir/SocialDir/" + TargetUserID + "/Album/";
    }

    /// <summary>
    /// Path relative to the social folder; initUrl here only refreshes _url, which this result does
    /// not use.
    /// </summary>
    public string GetPlayerPhotoCatalog()
    {
        initUrl();
        return "/" + TargetUserID + "/Album/";
    }

    /// <summary>
    /// Same album path rooted at /SocialDir, without the trailing slash.
    /// </summary>
    public string GetPhotoCatalogWithOutSlash()
    {
        initUrl();
        return "/SocialDir/" + TargetUserID + "/Album";
    }
}
