/*
 * Shows a recording indicator whose loudness bar follows the recording level, and plays back voice
 * clips. Awake subscribes three ChatManager events, and OnDestroy removes them. The start event
 * fades the view in and sets the recording flag that Update checks each frame, and the end event
 * fades it out. The play event starts the clip plus a coroutine that reports to ChatManager once
 * playback stops.
 */
using UnityEngine;
using System.Collections;

public class ChatRecording : MonoBehaviour
{
    #region inspector fields
    [SerializeField]
    private UIPanelAlpha recordView;
    [SerializeField]
    private UIPanel loudness;
    [SerializeField]
    private float from, to;
    #endregion

    #region fields
    private bool recording;
    #endregion

    #region MonoBehaviour events
    void Awake()
    {
        if (recordView == null)
        {
            recordView = GetComponent<UIPanelAlpha>();
        }

        recordView.inactiveWhenHide = false;

        Singleton<ChatManager>.instance.RecordStarted += HandleRecordStarted;
        Singleton<ChatManager>.instance.RecordEnded += HandleRecordEnded;
        Singleton<ChatManager>.instance.RecordPlay += HandleRecordPlay;
    }

    void Update()
    {
        // Runs only while recording and once the fade-in is past half alpha; for example, from 0,
        // to 100 and loudnessRatio 0.25 move clipRange.y to 25.
        if (recording && recordView.alpha > 0.5f)
        {
            Vector4 v4 = loudness.clipRange;
            v4.y = Mathf.Lerp(from, to, Singleton<ChatRecordManager>.instance.loudnessRatio);
            loudness.clipRange = v4;
        }
    }

    void OnDestroy()
    {
        Singleton<ChatManager>.instance.RecordStarted -= HandleRecordStarted;
        Singleton<ChatManager>.instance.RecordEnded -= HandleRecordEnded;
        Singleton<ChatManager>.instance.RecordPlay -= HandleRecordPlay;
    }
    #endregion

    #region record events
    void HandleRecordStarted()
    {
        TweenAlpha.Begin(recordView.gameObject, 0.2f, 1f).method = UITweener.Method.EaseIn;
        
        // Resets the bar to from so it does not show the last level of the previous recording.
        Vector4 v4 = loudness.clipRange;
        v4.y = from;
        loudness.clipRange = v4;

        recording = true;
    }

    void HandleRecordEnded()
    {
        TweenAlpha.Begin(recordView.gameObject, 0.2f, 0f).method = UITweener.Method.EaseOut;

        recording = false;
    }

    void HandleRecordPlay(AudioClip audioClip)
    {
        audio.clip = audioClip;
        audio.Play();

        StartCoroutine(OnRecordStop());
    }
    #endregion

    #region IEnumerators
    IEnumerator OnRecordStop()
    {
        // Polls at each frame end and calls ChatManager.OnRecordStop once the source is no longer
        // playing.
        while (audio.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        
        Singleton<ChatManager>.instance.OnRecordStop();
    }
    #endregion
}
