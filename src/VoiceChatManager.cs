/*
 * Records microphone audio, compresses it with USpeak narrow-band, uploads it to the chat server
 * over HTTP and downloads voice files back into numbered records. Each upload or download claims a
 * new index in a locked sorted map, returns that index at once and finishes on a background
 * thread, which sets the Record's data and state. Callers poll the indexer until the state leaves
 * InProgress. RecordStart must come before RecordEnd, and loudness is polled during recording to
 * measure the samples captured since the previous poll.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using UnityEngine;
using MoPhoGames.USpeak.Core;

public class VoiceChatManager : Singleton<VoiceChatManager>, ICollectionSingleton
{
    public enum RecordState
    {
        InProgress = 0,
        Success = 1,
        Error = 2,
    }

    /// <summary>
    /// A new Record starts as InProgress because that is the enum's zero value.
    /// </summary>
    public class Record
    {
        public RecordState state;
        public byte[] data;

        /// <summary>
        /// Decompresses the stored bytes again on every read, so each access yields a fresh clip.
        /// </summary>
        public AudioClip audioClip
        {
            get
            {
                return USpeakAudioClipCompressor.DecompressAudioClip(data, 0, 1, false, BandMode.Narrow, 1f);
            }
        }
    }
    /// <summary>
    /// 20·log10(25000) is about 87.96, truncated to 87; this is the level a full-scale sample range
    /// of -1 to 1 produces below.
    /// </summary>
    public readonly int maxLoudness = (int)(20f * Mathf.Log10(5000f * 5));
    private int _lengthSec;
    private int _position;
    private AudioClip _recording;
    private int _loudness = 0;
    private int _lastPosition;
    private int _frequency = 8000;
    private string _url = "http://203.0.113.10:8001";
    private SortedDictionary<int, Record> _records = new SortedDictionary<int, Record>();

    public Record this[int index]
    {
        get { lock (_records) return _records.ContainsKey(index) ? _records[index] : null; }
        // Only assigning null has an effect: it drops the record, so a download still running for
        // that index finds no entry and discards its result. Non-null values are ignored.
        set { if (value == null) lock (_records) _records.Remove(index); }
    }

    public int loudness
    {
        get
        {
            // Not recording resets the cached level, so the next session starts from zero.
            if (!Microphone.IsRecording(null))
            {
                _loudness = 0;
                return 0;
            }

            int curPos = Microphone.GetPosition(null);
            int len = curPos - _lastPosition;
            // No new samples since the previous poll returns the previous reading.
            if (len <1)
                return _loudness;

            float[] samples = new float[len];
            _recording.GetData(samples, _lastPosition);
            _lastPosition = curPos;
            // When all new samples share one sign, the range does not straddle zero and the
            // previous reading is kept.
            if (Mathf.Max(samples) < 0f ||Mathf.Min(samples) >0f)
                return _loudness;

            // Half the peak-to-peak range is the amplitude a, and the level is 20·log10(a²·25000),
            // e.g. a = 0.1 gives 20·log10(250) ≈ 47.
            float square = (Mathf.Max(samples) - Mathf.Min(samples)) / 2f;
            _loudness = (int)(20f * Mathf.Log10(square * square * 25000f));
            return _loudness;
        }
    }

    public float loudnessRatio
    {
        // Negative levels clamp to 0; otherwise the ratio is loudness·0.1/87, so the maximum of 87
        // maps to 0.1.
        get { return loudness < 0 ? 0f : loudness * 0.1f / maxLoudness; }
    }

    public void Clear()
    {
        lock (_records) _records.Clear();
    }

    public void RecordStart(int lengthSec)
    {
        // Non-looping capture on the default device. _position is preset to the full length (e.g.
        // 10 s × 8000 Hz = 80000 samples) for when capture stops by itself before RecordEnd.
        _recording = Microphone.Start(null, false, lengthSec, _frequency);
        _loudness = 0;
        _lastPosition = 0;
        _lengthSec = lengthSec;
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

        // Nothing captured, or RecordEnd called again without a new RecordStart, since _position
        // is reset below.
        if (_position == 0)
            return null;

        var samples = new float[_position];
        _recording.GetData(samples, 0);
        // Copies only the captured samples into a mono clip, so the compressor does not see the
        // unfilled rest of the buffer.
        AudioClip audioClip = AudioClip.Create("Temp", _position, 1, _frequency, false, false);
        audioClip.SetData(samples, 0);
        _position = 0;
        int clipFrequency;
        return USpeakAudioClipCompressor.CompressAudioClip(audioClip, out clipFrequency, BandMode.Narrow, 1.0f);
    }

    public int Upload_Request(byte[] data, string path, string filename, string nickname = null, byte voiceType = byte.MaxValue)
    {
        int index = 0;
        lock (_records)
        {
            // The index is one past the highest key (the sorted map's last key), or 1 when the map
            // is empty. The slot is reserved under the lock, so concurrent calls get distinct
            // indexes.
            if (_records.Count == 0)
                index = 1;
            else
            {
                int maxIndex = 0;
                foreach (var kv in _records)
                    maxIndex = kv.Key;
                index = maxIndex + 1;
            }

            _records[index] = new Record();
        }
        string savaName = path + "/" + filename;
        new Thread(
            () =>
            {       
                // The body is this part header, the raw data, then the boundary bytes.
                var boundary = "----------" + 1;
                byte[] boundarybytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");

                var sb = new StringBuilder();
                sb.Append("--");
                sb.Append(boundary);
                sb.Append("\r\n");
                sb.Append("Content-Disposition: form-data; name=\"");
                sb.Append("file");
                sb.Append("\"; filename=\"");
                sb.Append(savaName);
                sb.Append("\"");
                sb.Append("\r\n");
                sb.Append("Content-Type: ");
                sb.Append("application/octet-stream");
                sb.Append("\r\n");
                sb.Append("\r\n");

                var formitem = sb.ToString();

                var formitembytes = Encoding.UTF8.GetBytes(formitem);

                var httpUrl = Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress + "/Default.aspx";

                var request = (HttpWebRequest)WebRequest.Create(new Uri(URLConvert.GetURLByIPType(Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress + "/Default.aspx")));
                request.Method = "POST";
                request.AllowWriteStreamBuffering = false;
                request.Timeout = 300 * 1000;
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                // Write buffering is off, so this length must exactly equal the three pieces
                // written below.
                request.ContentLength = data.Length + formitembytes.Length + boundarybytes.Length;
                 try
                {
                    int PACK_HEAD_SIZE = 512;
                    int readed = 0;
                    Stream stream = request.GetRequestStream();
                    stream.Write(formitembytes, 0, formitembytes.Length);

                    // Sends the payload in chunks of at most 512 bytes, e.g. 1300 bytes go as 512,
                    // 512 and 276.
                    while (readed != data.Length)
                    {
                        int length = Mathf.Min(data.Length - readed, PACK_HEAD_SIZE);
                        stream.Write(data, readed, length);
                        readed += length;
                    }

                    stream.Write(boundarybytes, 0, boundarybytes.Length);
                    stream.Close();
                    var response = request.GetResponse();
                    var s = response.GetResponseStream();
                    var sr = new StreamReader(s);
                    var result = sr.ReadLine();
                    s.Close();
                    sr.Close();

                    // Only a first response line of exactly "Success" counts. The server is then
                    // told about the file, with one message form when there is no nickname and
                    // another carrying voiceType and nickname, and the uploaded file is fetched
                    // back into the same index.
                    if (result == "Success")
                    {
                        if (string.IsNullOrEmpty(nickname))
                            Singleton<ClientSocket>.instance.SendMessage(1000, 18, filename);
                        else
                            Singleton<ClientSocket>.instance.SendMessage(700, 92, voiceType, nickname, filename);

                        DownloadFile(index, savaName);
                    }
                    else
                        lock (_records) _records[index].state = RecordState.Error;
                }
                catch (Exception ex)
                {
                    // Any failure marks the record as Error, so pollers stop waiting.
                    lock (_records) _records[index].state = RecordState.Error;
                    Singleton<LogManager>.instance.DebugLogException(ex);
                } 

            }
        ) { IsBackground = true }.Start();
        return index;
    }

    public int DownloadFile(string filename)
    {
        int index = 0;
        lock (_records)
        {
            if (_records.Count == 0)
                index = 1;
            else
            {
                int maxIndex = 0;
                foreach (var kv in _records)
                    maxIndex = kv.Key;
                index = maxIndex + 1;
            }

            _records[index] = new Record();
        }
        DownloadFile(index, filename);
        return index;
    }

    public void DownloadFile(int index, string filename)
    {
        new Thread(
            () =>
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(URLConvert.GetURLByIPType(Singleton<ServerManager>.instance.ReadServerInfoByID(Msg.serverID).charaddress + "/SaveDir/" + filename));
                    var rs = request.GetResponse().GetResponseStream();
                    var ret = new List<byte>();
                    var buffer = new byte[512];
                    while (true)
                    {
                        // Each chunk appends only the bytes actually read; the final read of 0
                        // appends nothing and ends the loop.
                        var len = rs.Read(buffer, 0, 512);
                        var buffer2 = buffer;
                        if (len != 512)
                        {
                            buffer2 = new byte[len];
                            Array.Copy(buffer, buffer2, len);
                        }
                        ret.AddRange(buffer2);

                        if (len <= 0)
                            break;
                    }

                    // Results are stored only if the record was not removed through the indexer in
                    // the meantime.
                    lock (_records)
                    if (_records.ContainsKey(index))
                    {
                        _records[index].data = ret.ToArray();
                        _records[index].state = RecordState.Success;
                    }

                    rs.Close();
                }
                catch (Exception ex)
                {
                    lock (_records)
                    if (_records.ContainsKey(index))
                        _records[index].state = RecordState.Error;
                    Singleton<LogManager>.instance.DebugLogException(ex);
                }
            }
        ) { IsBackground = true }.Start();
    }
}
