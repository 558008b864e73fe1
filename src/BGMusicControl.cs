/*
 * Plays background music through four states: Stop, Loading, Playing and Pause. Play picks a song
 * id and starts the LoadMusic coroutine on the AssetUpdate behaviour, which waits one second,
 * records the id and requests the clip. PlayWhenLoadFinish then does one of two things: on the
 * first track it instantiates the "music" prefab to get the AudioSource and AudioListener, and
 * after that it assigns the clip and starts playback. Any pending coroutine or load callback
 * checks the state and discards its result once Stop has set the state to Stop. When a clip ends,
 * OnUpdate loads whatever background song the info manager picks next.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Owns one music object that holds both the AudioSource and the AudioListener; both stay null
/// until the first track has loaded, so Pause and Mute assume a track has played at least
/// once.
/// </summary>
public class BGMusicControl : BaseControl
{
    /// <summary>
    /// Holds the volume saved by Mute(true), so that Mute(false) can put it back.
    /// </summary>
    private float m_MuteVolume;
    private BGMusicState m_MusicState = BGMusicState.Stop;
    private AudioSource m_AudioSource;
    private AudioListener m_AudioListener;
    /// <summary>
    /// Holds the track id as a decimal string. It is set only after LoadMusic's one-second wait, so
    /// during that wait it still holds the previous id. It is cleared by UnLoadMusic, and while it
    /// is empty there is nothing to unload.
    /// </summary>
    private string m_MusicID = string.Empty;
    public delegate void MusicChange();
    /// <summary>
    /// Raised only after a newly loaded clip has been assigned and started, not when playback
    /// resumes from Pause.
    /// </summary>
    public MusicChange m_MusicChange;

    #region 属性

    public BGMusicState M_MusicState
    {
        get { return m_MusicState; }
    }
    #endregion

    #region 常规函数

    protected override void OnInit()
    {
        SetActive(true);
    }
    protected override void AddEvent()
    {
    }
    protected override void OnUpdate()
    {
        if (m_MusicState == BGMusicState.Playing)
        {
            // Clips are set with loop = false, so isPlaying turns false when a track ends. The
            // Playing check keeps a paused track from matching.
            if (m_AudioSource != null && !m_AudioSource.isPlaying)
            {
                // Releases the finished clip and sets the state to Stop, so that Play takes its
                // load branch and fetches whatever BgmSongID returns now.
                UnLoadMusic(PlayWhenLoadFinish);
                m_MusicState = BGMusicState.Stop;
                Play();
            }
        }
    }
    public override void Reset()
    {
    }


    #endregion

    #region 自定义协议
    public void Play()
    {
        // In the Loading or Playing state this does nothing, so repeated calls while a track loads
        // start no second coroutine.
        if (m_MusicState == BGMusicState.Stop)
        {
            int songId = Singleton<MusicInfoManager>.instance.BgmSongID();
            SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(LoadMusic(songId.ToString(), PlayWhenLoadFinish));
        }
        else if (m_MusicState == BGMusicState.Pause)
        {
            EnableListenerAndPlay();
        }
    }
    public void Play(string musicName)
    {
        string musicID = Singleton<MusicInfoManager>.instance.GetSongIdByName(musicName).ToString();
        // Asking for the track already held only resumes it from Pause. A different id first stops
        // and unloads the current track.
        if (m_MusicID != musicID)
        {
            if (!string.IsNullOrEmpty(m_MusicID))
            {
                Stop();
            }
            SingletonBehaviour<AssetUpdate>.instance.StartCoroutine(LoadMusic(musicID, PlayWhenLoadFinish));
        }
        else if (m_MusicState == BGMusicState.Pause)
        {
            EnableListenerAndPlay();
        }
    }
    public void Pause()
    {
        // The state is Playing only after EnableListenerAndPlay, which runs once the source
        // exists, so m_AudioSource is set here.
        if (m_MusicState == BGMusicState.Playing)
        {
            m_AudioSource.Pause();
            m_MusicState = BGMusicState.Pause;
        }
    }
    public void Stop()
    {
        if (m_MusicState != BGMusicState.Stop)
        {
            // The source is still null if Stop comes before the first music object has loaded; the
            // clip is still unloaded below.
            if (m_AudioSource != null)
            {
                m_AudioSource.Stop();
                m_AudioListener.enabled = false;
            }
            UnLoadMusic(PlayWhenLoadFinish);
            m_MusicState = BGMusicState.Stop;
        }
    }
    public void SetVolume(float volume)
    {
        if (m_AudioSource != null)
        {
            // Clamps the value into 0–100, so 150 becomes 100 and -5 becomes 0.
            if (volume > 100.0f)
            {
                volume = 100.0f;
            }
            else if (volume < 0.0f)
            {
                volume = 0.0f;
            }
            m_AudioSource.volume = volume;
        }
    }
    public float GetVolume()
    {
        if (m_AudioSource != null)
        {
            return m_AudioSource.volume;
        }
        // Returns 0 before the first track has created the AudioSource.
        return 0.0f;
    }
    public string GetMusicName()
    {
        if (!string.IsNullOrEmpty(m_MusicID))
        {
            // m_MusicID is the song id written with ToString, so int.Parse turns it back into the
            // id.
            return Singleton<MusicInfoManager>.instance.GetSongTitleByID(int.Parse(m_MusicID));
        }
        return string.Empty;
    }
    public void Mute(bool mute)
    {
        // Saves the volume only while it is above zero, so muting twice cannot overwrite the saved
        // value with 0. Unmuting restores it only when the volume is exactly 0.
        if (mute && m_AudioSource.volume > 0.0f)
        {
            m_MuteVolume = m_AudioSource.volume;
            m_AudioSource.volume = 0.0f;
        }
        else if (!mute && m_AudioSource.volume == 0.0f)
        {
            m_AudioSource.volume = m_MuteVolume;
        }
    }
    #endregion

    #region 私有方法

    private void PlayWhenLoadFinish(AudioClip audioClip, params object[] objs)
    {
        // A Stop issued while loading wins: the clip that has just loaded is released instead of
        // played.
        if (m_MusicState == BGMusicState.Stop)
        {
            UnLoadMusic(PlayWhenLoadFinish);
            return;
        }
        // On the first track, the clip rides along as an extra argument of the prefab load.
        // OnMusicObjLoadFinish passes it back here once the source exists.
        if (m_AudioSource == null)
        {
            Singleton<AssetManager<GameObject>>.instance.folder = "Data";
            Singleton<AssetManager<GameObject>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, "music", OnMusicObjLoadFinish, audioClip);
           
        }
        else
        {
            m_AudioSource.clip = audioClip;
            // Turning looping off is what lets OnUpdate see the end of the track and move on to
            // the next one.
            m_AudioSource.loop = false;
            EnableListenerAndPlay();
            if (m_MusicChange != null)
            {
                m_MusicChange();
            }
        }
    }
    private void EnableListenerAndPlay()
    {
        m_AudioSource.Play();
        m_AudioListener.enabled = true;
        m_MusicState = BGMusicState.Playing;
    }
    private IEnumerator LoadMusic(string musicName, AssetManager<AudioClip>.OnLoadFinish OnMusicLoadFinish)
    {
        m_MusicState = BGMusicState.Loading;
        // The state check after the one-second wait lets a Stop during the wait cancel the load
        // before any asset is requested.
        yield return new WaitForSeconds(1.0f);
        if (m_MusicState == BGMusicState.Stop)
        {
            yield break;
        }
        m_MusicID = musicName;
        Singleton<AssetManager<AudioClip>>.instance.folder = "Music";
        Singleton<AssetManager<AudioClip>>.instance.LoadAsset(SingletonBehaviour<AssetUpdate>.instance, musicName, OnMusicLoadFinish);
    }
    /// <summary>
    /// Unloads with the same callback that was used to load, and is skipped when no id has been
    /// recorded.
    /// </summary>
    private void UnLoadMusic(AssetManager<AudioClip>.OnLoadFinish OnMusicLoadFinish)
    {
        if (!string.IsNullOrEmpty(m_MusicID))
        {
            Singleton<AssetManager<AudioClip>>.instance.Unload(m_MusicID, OnMusicLoadFinish);
            m_MusicID = string.Empty;
        }
    }
    private void OnMusicObjLoadFinish(GameObject asset,params object[] objs)
    {
        if (m_MusicState == BGMusicState.Stop)
        {
            Singleton<AssetManager<GameObject>>.instance.Unload("music",OnMusicObjLoadFinish);
            return;
        }
        // objs[0] is the AudioClip that PlayWhenLoadFinish passed to LoadAsset.
        AudioClip audioClip = (AudioClip)objs[0];
        GameObject obj = (GameObject)GameObject.Instantiate(asset);
        // Keeps the music object, with its source and listener, alive across scene loads.
        UnityEngine.Object.DontDestroyOnLoad(obj);
        m_AudioSource = obj.GetComponent<AudioSource>();
        m_AudioListener = obj.GetComponent<AudioListener>();
        PlayWhenLoadFinish(audioClip);
    }
    #endregion
}
