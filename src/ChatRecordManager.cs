/*
 * Records microphone audio at 8000 Hz, compresses it with USpeak, and moves voice clips to and
 * from a server. Each clip is a ChatRecord with a rising id in the inherited collection, while raw
 * bytes and decoded clips sit in recordDatabase. Uploads and downloads run on background threads
 * that only set the state and store bytes. A ListenThread coroutine on a caller-supplied behaviour
 * waits for each thread, decompresses on the main thread, sets the length, and raises
 * DataLoadSuccessed and DataChanged. Initialize must supply the server address before any
 * transfer.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Net;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

public class ChatRecordManager : CollectionSingleton<ChatRecordManager, ChatRecord, int>
{
    public Action<ChatRecord> DataLoadSuccessed;

    /// <summary>
    /// Keyed by ChatRecord id; written from worker threads and read by the coroutine.
    /// </summary>
    private Dictionary<int, ChatRecordData> recordDatabase = new Dictionary<int, ChatRecordData>();
    private int _frequency = 8000; // USpeak用8000的采样
    private int _lengthSec;
    private int _position;
    private AudioClip _recording;
    private int _loudness;
    private int _lastPosition;

    private int maxID;
    private string address;

    /// <summary>
    /// (int)(20 * log10(25000)) gives 87, the reference level for loudnessRatio.
    /// </summary>
    private readonly int maxLoudness = (int)(20 * Mathf.Log10(25000f));

    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    public int loudness
    {
        get
        {
            if (!Microphone.IsRecording(null))
            {
                _loudness = 0;
                return 0;
            }

            int position = Microphone.GetPosition(null);
            // Only samples captured since the previous read are examined; when there are none, the
            // cached value is returned.
            int range = position - _lastPosition;
            if (range < 1)
            {
                return _loudness;
            }

            float[] buffer = new float[range];
            _recording.GetData(buffer, _lastPosition);
            _lastPosition = position;
            // If the buffer lies wholly on one side of zero, the previous value is kept.
            if (Mathf.Max(buffer) < 0 || Mathf.Min(buffer) > 0)
            {
                return _loudness;
            }

            // The amplitude is half the peak-to-peak span. For an amplitude of 0.5 this gives 20 *
            // log10(0.25 * 25000), about 75.
            float amp = (Mathf.Max(buffer) - Mathf.Min(buffer)) * 0.5f;
            _loudness = (int)(20 * Mathf.Log10(amp * amp * 25000f));
            return _loudness;
        }
    }

    public float loudnessRatio
    {
        get
        {
            // Negative levels clamp to 0; a level of 75 gives 75 * 0.1 / 87, about 0.086.
            return loudness < 0 ? 0 : loudness * 0.1f / maxLoudness;
        }
    }

    public override void Clear()
    {
        // Ids restart from 1 after a clear.
        maxID = 0;
        base.Clear();
    }

    public void Initialize(string address)
    {
        this.address = address;
    }

    public void ClearData()
    {
        recordDatabase.Clear();

        foreach (ChatRecord chatRecord in _informations.Values)
        {
            // Resetting each record to None lets Download fetch it again.
            chatRecord.Reset();
        }
    }

    public void ClearData(int id)
    {
        recordDatabase.Remove(id);
        _informations[id].Reset();
    }

    public void RecordStart(int lengthSec)
    {
        if (Microphone.IsRecording(null))
        {
            return;
        }

        // The clip does not loop, so the capture stops by itself after lengthSec.
        _recording = Microphone.Start(null, false, lengthSec, _frequency);
        _loudness = 0;
        _lastPosition = 0;
        _lengthSec = lengthSec;
        // Preset to the full clip length, so RecordEnd uses every sample when the capture ran to
        // its end and stopped by itself.
        _position = lengthSec * _frequency;
    }

    public byte[] RecordEnd()
    {
        if (Microphone.IsRecording(null))
        {
            _position = Microphone.GetPosition(null);
            Microphone.End(null);
        }

        _loudness = 0;
        // When no samples were captured, or they were already consumed, the result is null.
        if (_position == 0)
        {
            return null;
        }

        float[] soundFloat = new float[_position];
        _recording.GetData(soundFloat, 0);

        // Copies exactly the captured samples into a mono clip, so the compressor sees no trailing
        // silence from the full-length buffer.
        AudioClip sound = AudioClip.Create("Temp", _position, 1, _frequency, false, false);
        sound.SetData(soundFloat, 0);

        // Cleared so that a second RecordEnd without a new start returns null.
        _position = 0;

        int loudness = 0;
        // The compressor's loudness output is discarded.
        return MoPhoGames.USpeak.Core.USpeakAudioClipCompressor.CompressAudioClip(sound, out loudness, BandMode.Narrow, 1);
    }

    public AudioClip CreateAudioClip(int id)
    {
        return recordDatabase.ContainsKey(id) ? recordDatabase[id].audioClip : null;
    }

    private void AddRecordData(int id, byte[] data)
    {
        if (!recordDatabase.ContainsKey(id))
        {
            ChatRecordData chatRecordData = new ChatRecordData();
            chatRecordData.data = data;
            recordDatabase.Add(id, chatRecordData);
        }
        else
        {
            // Replaces only the bytes; any earlier decoded clip stays until ListenThread decodes
            // again.
            recordDatabase[id].data = data;
        }
    }

    public ChatRecord Enqueue(string filename, ChatRecordState chatRecordState = ChatRecordState.None)
    {
        ChatRecord chatRecord = new ChatRecord();
        // Pre-increment makes the first id 1.
        chatRecord.id = ++maxID;
        chatRecord.filename = filename;
        chatRecord.chatRecordState = chatRecordState;
        AddInformation(chatRecord.id, chatRecord);
        return chatRecord;
    }

    public ChatRecord Upload(MonoBehaviour listener, byte[] data, string filename, Action HandleChatRecordUploadSuccessed)
    {
        // The record is returned at once in the in-progress state; its state changes later on the
        // worker thread.
        ChatRecord chatRecordData = Enqueue(filename, ChatRecordState.InProgress);
        Thread thread = Upload(chatRecordData, data, filename, HandleChatRecordUploadSuccessed);
        listener.StartCoroutine(ListenThread(thread, chatRecordData));
        return chatRecordData;
    }

    private Thread Upload(ChatRecord chatRecord, byte[] data, string filename, Action HandleChatRecordUploadSuccessed)
    {
        Thread thread = new Thread(() =>
        {
            // The boundary is fixed; the same text goes into the Content-Type header and the body.
            string boundary = "----------" + 1;
            byte[] startBoundary = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

            StringBuilder sb = new StringBuilder();
            sb.Append("--");
            sb.Append(boundary);
            sb.Append("\r\n");
            sb.Append("Content-Disposition: form-data; name=\"");
            sb.Append("file");
            sb.Append("\"; filename=\"");
            sb.Append(filename);
            sb.Append("\"");
            sb.Append("\r\n");
            sb.Append("Content-Type: ");
            sb.Append("application/octet-stream");
            sb.Append("\r\n");
            sb.Append("\r\n");
            string message = sb.ToString();
            byte[] bytes = Encoding.UTF8.GetBytes(message);

            string fullPath = address + "/Default.aspx";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(URLConvert.GetURLByIPType(fullPath)));
            request.Method = "POST";
            // With write buffering off, the exact ContentLength must be set before the request
            // stream is opened. It is computed from the header, the payload and the trailing
            // boundary, which are the three writes below.
            request.AllowWriteStreamBuffering = false;
            // The timeout is in milliseconds: five minutes.
            request.Timeout = 300000;
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.ContentLength = data.Length + bytes.Length + startBoundary.Length;

            try
            {
                int bufferLength = 512;
                int i = 0;
                Stream postStream = request.GetRequestStream();
                postStream.Write(bytes, 0, bytes.Length);
                // The payload is written in chunks of at most 512 bytes; 1200 bytes go out as 512,
                // 512 and 176.
                while (i != data.Length)
                {
                    int m = Mathf.Min(data.Length - i, bufferLength);
                    postStream.Write(data, i, m);
                    i += m;
                }
                postStream.Write(startBoundary, 0, startBoundary.Length);
                postStream.Close();

                WebResponse response = request.GetResponse();
                Stream stream = response.GetResponseStream();
                StreamReader streamReader = new StreamReader(stream);
                string result = streamReader.ReadLine(); // 服务器回传如果是"Success"就表示OK
                stream.Close();
                streamReader.Close();

                if (chatRecord == null)
                {
                    return;
                }

                // Only a first response line of "Success" counts. The uploaded bytes are then
                // stored locally, so the clip can play without being downloaded.
                if (result == "Success")
                {
                    AddRecordData(chatRecord.id, data);
                    chatRecord.chatRecordState = ChatRecordState.Success;

                    if (HandleChatRecordUploadSuccessed != null)
                    {
                        // Runs on the worker thread, not on Unity's main thread.
                        HandleChatRecordUploadSuccessed();
                    }
                }
                else
                {
                    chatRecord.chatRecordState = ChatRecordState.Error;
                    Singleton<LogManager>.instance.DebugLogError(result);
                }
            }
            catch (Exception ex)
            {
                if (chatRecord != null)
                {
                    chatRecord.chatRecordState = ChatRecordState.Error;
                }
                Singleton<LogManager>.instance.DebugLogException(ex);
            }
        });

        thread.IsBackground = true;
        thread.Start();
        return thread;
    }

    public void Download(MonoBehaviour listener, int id)
    {
        ChatRecord chatRecordData = _informations[id];
        // Only a record in the None state starts a transfer. A record already in progress,
        // finished or failed is ignored until it is reset.
        if (chatRecordData == null || chatRecordData.chatRecordState != ChatRecordState.None)
        {
            return;
        }

        chatRecordData.chatRecordState = ChatRecordState.InProgress;
        // Listeners see the in-progress state before the thread starts.
        AcceptChanges();

        Thread thread = Download(chatRecordData);
        listener.StartCoroutine(ListenThread(thread, chatRecordData));
    }

    private Thread Download(ChatRecord chatRecord)
    {
        string url = address + "/SaveDir/" + chatRecord.filename;
        Thread thread = new Thread(() =>
        {
            if (chatRecord == null)
            {
                return;
            }

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(url));
                Stream stream = request.GetResponse().GetResponseStream();

                List<byte> listBytes = new List<byte>();
                byte[] dataBuffer = new byte[512];
                int length;
                // Reads until Read returns 0. Short reads are trimmed so only received bytes are
                // kept, and the final zero-length read adds nothing.
                do
                {
                    length = stream.Read(dataBuffer, 0, 512);
                    byte[] buffer = dataBuffer;
                    if (length != 512)
                    {
                        buffer = new byte[length];
                        Array.Copy(dataBuffer, buffer, length);
                    }
                    listBytes.AddRange(buffer);
                } while (length > 0);

                if (chatRecord != null)
                {
                    AddRecordData(chatRecord.id, listBytes.ToArray());
                    chatRecord.chatRecordState = ChatRecordState.Success;
                }

                stream.Close();
            }
            catch (Exception ex)
            {
                if (chatRecord != null)
                {
                    chatRecord.chatRecordState = ChatRecordState.Error;
                }
                Singleton<LogManager>.instance.DebugLogException(ex);
            }
        });

        thread.IsBackground = true;
        thread.Start();
        return thread;
    }

    private IEnumerator ListenThread(Thread thread, ChatRecord chatRecord)
    {
        // Polls each frame and stops once the state leaves InProgress or the thread ends.
        while (chatRecord != null && chatRecord.chatRecordState == ChatRecordState.InProgress && thread.IsAlive)
        {
            yield return 1;
        }

        // 处理线程过的数据
        if (chatRecord != null)
        {
            if (chatRecord.chatRecordState == ChatRecordState.Success && recordDatabase.ContainsKey(chatRecord.id))
            {
                ChatRecordData recordData = recordDatabase[chatRecord.id];
                // Decompression creates an AudioClip, so it is done here on the main thread rather
                // than in the worker.
                AudioClip audioClip = MoPhoGames.USpeak.Core.USpeakAudioClipCompressor.DecompressAudioClip(recordData.data, 0, 1, false, BandMode.Narrow, 1);
                recordData.audioClip = audioClip;
                // The length rounds to whole seconds and is clamped to 1..10; a 0.4 s clip reports
                // 1 and a 12 s clip reports 10.
                chatRecord.longthSec = Mathf.Clamp(Mathf.RoundToInt(audioClip.length), 1, 10);
                OnRecordLoadSuccesse(chatRecord);
            }

            // Raised for failures too, so views can show the error state.
            AcceptChanges();
        }
    }

    private void OnRecordLoadSuccesse(ChatRecord chatRecord)
    {
        if (DataLoadSuccessed != null)
        {
            DataLoadSuccessed(chatRecord);
        }
    }
}

public class ChatRecordData
{
    public byte[] data;
    public AudioClip audioClip;
}

public class ChatRecord
{
    public int id;
    public string filename;
    public ChatRecordState chatRecordState;
    /// <summary>
    /// Whole seconds, set when the clip is decoded; Reset returns it to 0.
    /// </summary>
    public int longthSec;

    public void Reset()
    {
        chatRecordState = ChatRecordState.None;
        longthSec = 0;
    }
}
