/*
 * Loads dance animation clips through the shared AnimationClip asset manager and plays them on
 * this object's Animation component, queueing a looping ready clip behind each one. Init picks the
 * male or female name table and loads the ready clip. That clip's load callback requests it again
 * through PlayDanceMotion, whose callback adds the clip, stretches its speed to a requested
 * duration, cross-fades to it and queues the ready clip. Non-looping clips are watched by a
 * coroutine that removes and unloads them once they stop playing. OnDisable stops playback and
 * drops the ready, end and ShengLiMotion clips along with their load registrations.
 */
using UnityEngine;
using System.Collections;
public class DanceMotionControl : MonoBehaviour
{
    void Awake()
    {
        // Cached once, and every clip step below checks it for null, so an object without an
        // Animation component loads assets but plays nothing.
        m_Animation = animation;
    }

    void OnDisable()
    {
        if (m_Animation != null)
        {
            m_Animation.Stop();
            // GetClip guards each removal, so clips that were never added are skipped.
            if (m_Animation.GetClip(_motionNames[(int)MotionFlag.ReadyMotion]) != null)
            {
                m_Animation.RemoveClip(_motionNames[(int)MotionFlag.ReadyMotion]);
            }
            if (m_Animation.GetClip(_motionNames[(int)MotionFlag.EndMotion]) != null)
            {
                m_Animation.RemoveClip(_motionNames[(int)MotionFlag.EndMotion]);
            }
            if (m_Animation.GetClip(_motionNames[(int)MotionFlag.ShengLiMotion]) != null)
            {
                m_Animation.RemoveClip(_motionNames[(int)MotionFlag.ShengLiMotion]);
            }
        }
        // Unload is called per name and callback pair: the ready clip was requested with both
        // callbacks, so both registrations are released.
        Singleton<AssetManager<AnimationClip>>.instance.Unload(_motionNames[(int)MotionFlag.ReadyMotion], OnDaijiLoadFinish);
        Singleton<AssetManager<AnimationClip>>.instance.Unload(_motionNames[(int)MotionFlag.ReadyMotion], OnDanceMoitonLoadFinish);
        Singleton<AssetManager<AnimationClip>>.instance.Unload(_motionNames[(int)MotionFlag.EndMotion], OnDanceMoitonLoadFinish);
        Singleton<AssetManager<AnimationClip>>.instance.Unload(_motionNames[(int)MotionFlag.ShengLiMotion], OnDanceMoitonLoadFinish);
    }

    /// <summary>
    /// 初始化表现数据
    /// </summary>
    public void Init(Gender gender)
    {
        // Must run before any PlayDanceMotion(MotionFlag) call, since every lookup indexes
        // _motionNames by the MotionFlag value.
        _motionNames = (gender == Gender.Female) ? MotionConfig.femaleMotions : MotionConfig.maleMotions;
        LoadReadyMotion();
    }

    public void InitMotionLoadFinished(System.Action func)
    {
        // The stored callback runs at the end of each handled OnDanceMoitonLoadFinish, so it
        // repeats for every clip loaded, starting with the ready clip that Init requests.
        m_ResourceLoadFinished = func;
    }

    void ResourceLoadEnd()
    {
        if (m_ResourceLoadFinished != null)
        {
            m_ResourceLoadFinished();
        }
    }

    void LoadReadyMotion()
    {
        // The folder is set on the shared singleton just before each request, so the latest
        // caller's folder decides where the next load looks.
        Singleton<AssetManager<AnimationClip>>.instance.folder = "Motion";
        Singleton<AssetManager<AnimationClip>>.instance.LoadAsset(
            this, _motionNames[(int)MotionFlag.ReadyMotion], OnDaijiLoadFinish
        );
    }

    public void PlayDanceMotion(MotionFlag motionFlag, bool loop = false)
    {
        // Plays a table entry from the Motion folder at normal speed with no delay: time 0 takes
        // the speed-1 branch, and dt 0 starts the clip at once.
        PlayDanceMotion("Motion", _motionNames[(int)motionFlag], 0, 0, loop);
    }

    public void PlayDanceMotion(string path, string danceMotion, float time, float dt, bool isLoop = false)
    {
        // While this component is disabled the request is dropped, and no callback follows.
        if (enabled)
        {
            Singleton<AssetManager<AnimationClip>>.instance.folder = path;

            // time, dt and isLoop travel as extra load arguments and come back in the callback as
            // args[0], args[1] and args[2].
            Singleton<AssetManager<AnimationClip>>.instance.LoadAsset(this,
                danceMotion, OnDanceMoitonLoadFinish, time, dt, isLoop
            );

        }
    }

    void OnDaijiLoadFinish(AnimationClip asset, object[] args)
    {
        if (m_Animation != null)
        {
            // The ready clip is added and set to loop here, then requested again through
            // PlayDanceMotion so that it goes through the common play path.
            m_Animation.AddClip(asset, asset.name);
            m_Animation[asset.name].wrapMode = WrapMode.Loop;
            PlayDanceMotion("Motion", _motionNames[(int)MotionFlag.ReadyMotion], 0, 0);
        }
    }

    void OnDanceMoitonLoadFinish(AnimationClip asset, object[] args)
    {
        if (asset == null)
            return;
        float fTotalTime = (float)args[0];
        float dt = (float)args[1];
        if (m_Animation != null)
        {

            string clipName = asset.name;

            m_Animation.AddClip(asset, clipName);


            AnimationState state = m_Animation[clipName];
            if ((bool)args[2])
            {
                state.wrapMode = WrapMode.Loop;
            }
            else
            {
                state.wrapMode = WrapMode.Once;
            }
            // The ready clip always loops, whatever isLoop was, so it is never passed to
            // UnloadWhenPlayFinish below.
            if (clipName == _motionNames[(int)MotionFlag.ReadyMotion])
            {
                state.wrapMode = WrapMode.Loop;
            }

            // 调整动作匹配音乐
            if (fTotalTime > 0)
            {
                // Scales playback so the whole clip spans fTotalTime: a 4 s clip with fTotalTime 2
                // gets speed 2, and dt 0.5 starts it at normalizedTime 0.25, which is half a
                // second into the stretched timeline.
                state.speed = state.length / fTotalTime;
                if (dt > 0)
                {
                    state.normalizedTime = dt / fTotalTime;
                }
            }
            else
            {
                state.speed = 1f;
                state.normalizedTime = 0;
            }

            // A negative dt means a wait: dt -1.5 delays the cross-fade by 1.5 seconds, and when
            // fTotalTime is above 0 the start time is left as it was.
            if (dt >= 0)//播放动作
            {
                m_Animation.CrossFade(clipName, 0.2f);
                m_Animation.CrossFadeQueued(_motionNames[(int)MotionFlag.ReadyMotion], 0.2f, QueueMode.CompleteOthers);
                if (state.wrapMode == WrapMode.Once)
                    StartCoroutine(UnloadWhenPlayFinish(clipName));
            }
            else//等待音频也就是dt时间播放
            {
                StartCoroutine(delayPlayMotion(clipName, -dt, state.wrapMode == WrapMode.Loop));
            }

            // Records the latest clip requested. The unload coroutine clears it only if no newer
            // clip has replaced it.
            _danceStep = clipName;

            ResourceLoadEnd();
        }
    }

    /// <summary>
    /// Repeats the immediate-play steps after the wait. The loop flag is passed in because the wrap
    /// mode was decided at load time.
    /// </summary>
    IEnumerator delayPlayMotion(string name, float dt, bool loop)
    {
        yield return new WaitForSeconds(dt);
        m_Animation.CrossFade(name, 0.2f);
        m_Animation.CrossFadeQueued(_motionNames[(int)MotionFlag.ReadyMotion], 0.2f, QueueMode.CompleteOthers);
        if (!loop)
            StartCoroutine(UnloadWhenPlayFinish(name));
    }

    /// <summary>
    /// Forcing Once lets the clip end, so the polling loop below can exit.
    /// </summary>
    IEnumerator UnloadWhenPlayFinish(string clipName)
    {
        if (m_Animation != null && m_Animation.GetClip(clipName) != null)
        {
            m_Animation[clipName].wrapMode = WrapMode.Once;
        }
        while (m_Animation != null && m_Animation.IsPlaying(clipName))
        {
            // Polls once per frame until the clip stops or the Animation reference is gone.
            yield return 1;
        }
        if (m_Animation != null && m_Animation.GetClip(clipName) != null)
        {
            m_Animation.RemoveClip(clipName);
        }
        // Releases the registration made with OnDanceMoitonLoadFinish for this name.
        Singleton<AssetManager<AnimationClip>>.instance.Unload(clipName, OnDanceMoitonLoadFinish);
        if (_danceStep == clipName)
        {
            _danceStep = null;
        }
    }

    private Animation m_Animation;
    private string _danceStep;
    /// <summary>
    /// Name table chosen in Init and indexed by MotionFlag; it is null until Init runs.
    /// </summary>
    private string[] _motionNames;

    System.Action m_ResourceLoadFinished;
}
