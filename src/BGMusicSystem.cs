/*
 * Forwards every call to the BGMusicControl handed to the base constructor. The M_MusicChange
 * event adds and removes handlers directly on the control's public m_MusicChange delegate, so
 * handlers fire whenever a new track starts.
 */
using UnityEngine;

public class BGMusicSystem : BaseSystem<BGMusicControl>
{
    public BGMusicSystem(BGMusicControl musicControl)
        : base(musicControl)
    {
    }
    public event BGMusicControl.MusicChange M_MusicChange
    {
        add { control.m_MusicChange += value; }
        remove { control.m_MusicChange -= value; }
    }
    public void Play()
    {
        control.Play();
    }
    public void Play(string musicName)
    {
        control.Play(musicName);
    }
    public void Pause()
    {
        control.Pause();
    }
    public void Stop()
    {
        control.Stop();
    }
    public string GetMusicName()
    {
        return control.GetMusicName();
    }
    public float GetVolume()
    {
        return control.GetVolume();
    }
    public void SetVolume(float volume)
    {
        control.SetVolume(volume);
    }
    /// <summary>
    /// Returns the control's live state, so it can read Loading between a Play call and the start
    /// of playback.
    /// </summary>
    public BGMusicState GetPlayingState()
    {
        return control.M_MusicState;
    }
    public void Mute(bool mute)
    {
        control.Mute(mute);
    }
}
