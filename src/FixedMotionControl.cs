/*
 * Plays a list of animation clips on this object's Animation component as a single clip, as random
 * picks, or as a sequence that ends or restarts from a set index. Each clip is loaded through the
 * shared AnimationClip asset manager, and its load callback adds the clip and cross-fades to it. A
 * non-looping clip gets a coroutine that waits for it to end, unloads it, then chooses the next
 * step from m_PlayState. Both Init overloads call Reset first, which drops every loaded clip,
 * stops pending coroutines and clears the callbacks. The load-end callback fires once per Reset,
 * and the play-end callback fires when a non-looping single clip or a sequence ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FixedMotionControl : MonoBehaviour
{
    void Awake()
    {
        m_Animation = animation;
    }

    public void Reset()
    {
        Singleton<LogManager>.instance.DebugLogError("Reset:");
        // Clearing this flag lets the next loaded clip fire the load-end callback again.
        m_IsExcuteResourceLoadFinished = false;
        // Starts at -1 so that the first PlayNextMotion increments to index 0.
        m_nCurIndex = -1;
        // Every name recorded by PlayMotion is removed from the Animation and released with the
        // same callback that was used to load it.
        for (int i = 0; i < m_LoadList.Count; i++)
        {
            string clipName = m_LoadList[i];
            if (m_Animation != null && m_Animation.GetClip(clipName) != null)
            {
                m_Animation.RemoveClip(clipName);
            }
            Singleton<AssetManager<AnimationClip>>.instance.Unload(clipName, OnMotionLoadFinish);
        }
        m_LoadList.Clear();
        // Stops any UnloadWhenPlayFinish that is still waiting, so an old clip cannot advance the
        // new sequence.
        StopAllCoroutines();
        m_PlayFinished = null;
        m_ResourceLoadFinished = null;

    }

    public void Init(string[] motionList, System.Action motionLoadEnd, System.Action playend, string path, bool isRandom)
    {
        // Reset runs before the new callbacks are stored, because it sets both to null.
        Reset();
        Singleton<LogManager>.instance.DebugLogError("Init 1:" + motionList.ToString());
        m_MotionNameList = motionList;
        m_PlayFinished = playend;
        m_ResourceLoadFinished = motionLoadEnd;
        m_ResourcePath = path;
        // isRandom selects mode 1; otherwise mode 3 calls m_PlayFinished after the last entry
        // instead of restarting.
        if (isRandom)
        {
            m_PlayState = 1;
            PlayRandomMotion();
        }
        else
        {
            m_PlayState = 3;
            PlayNextMotion();
        }


    }

    public void Init(string motionList, byte loop, System.Action motionLoadEnd, string path, System.Action playEnd)
    {
        Reset();
        Singleton<LogManager>.instance.DebugLogError("Init 2:" + motionList);
        m_PlayFinished = playEnd;
        m_ResourceLoadFinished = motionLoadEnd;
        m_ResourcePath = path;
        // Names are separated by ';', so "a;b;c" gives three entries.
        m_MotionNameList = motionList.Split(new char[] { ';' });
        if (m_MotionNameList.Length == 0)
        {
            if (motionLoadEnd != null)
                motionLoadEnd();
            return;
        }
        // A single name takes mode 0: it loops unless loop is 254, and only the non-looping case
        // reaches m_PlayFinished.
        if (m_MotionNameList.Length == 1)
        {
            m_PlayState = 0;
            PlayMotion(m_MotionNameList[0], (loop != 254));
        }
        else
        {
            // With several names, loop 255 selects random play. Any other value selects mode 2,
            // with loop as a one-based restart position: loop 2 on "a;b;c" restarts from b, and
            // loop 0 leaves the restart index as it was.
            if (loop == 255)
            {
                m_PlayState = 1;
                PlayRandomMotion();
            }
            else
            {
                m_PlayState = 2;
                if (loop > 0)
                {
                    m_nLoopIndex = (byte)(loop - 1);
                }
                PlayNextMotion();
            }
        }
        Singleton<LogManager>.instance.DebugLogError("Init 2: m_PlayState" + m_PlayState + "m_PlayFinished :" + (m_PlayFinished != null));
    }

    /// <summary>
    /// Restart index for mode 2, set from Init's loop byte. Reset does not change it.
    /// </summary>
    byte m_nLoopIndex = 0;
    string[] m_MotionNameList;
    Animation m_Animation;

    byte m_PlayState = 0;//0=播放一遍 1=随机播放 2=顺序播放带掩码 3 顺序播放

    int m_nCurIndex = -1;
    System.Action m_ResourceLoadFinished;
    System.Action m_PlayFinished;
    string m_ResourcePath;
    List<string> m_LoadList = new List<string>();

    private void PlayMotion(string motionName, bool isLoop)
    {
        Singleton<AssetManager<AnimationClip>>.instance.folder = m_ResourcePath;
        // The name is recorded before loading, so Reset can release it even if the load has not
        // finished.
        m_LoadList.Add(motionName);
        // The name and loop flag come back in the callback as args[0] and args[1].
        Singleton<AssetManager<AnimationClip>>.instance.LoadAsset(this, motionName, OnMotionLoadFinish, motionName, isLoop);
    }

    public void InitMotionLoadFinished(System.Action func)
    {
        m_ResourceLoadFinished = func;
    }

    void OnMotionLoadFinish(AnimationClip asset, object[] args)
    {
        string name = (string)args[0];
        bool isLoop = (bool)args[1];
        Singleton<LogManager>.instance.DebugLogError("OnMotionLoadFinish:" + name);
        if (asset == null)
            return;
        if (m_Animation != null)
        {
            // The clip is registered under the asset's own name, which UnloadWhenPlayFinish and
            // m_LoadList.Remove then use.
            m_Animation.AddClip(asset, asset.name);
            m_Animation[asset.name].wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
            m_Animation.CrossFade(asset.name, 0.2f);
            m_Animation.clip = asset;

            // Looping clips never start the unload coroutine, so playback stays on such a clip and
            // no later step runs.
            if (!isLoop)
                StartCoroutine(UnloadWhenPlayFinish(asset.name));
            StartCoroutine(ExcuteResourceLoadFinished());

        }
    }
    bool m_IsExcuteResourceLoadFinished = false;
    IEnumerator ExcuteResourceLoadFinished()
    {
        // The flag limits the load-end callback to the first loaded clip after each Reset.
        if (m_IsExcuteResourceLoadFinished == false && m_ResourceLoadFinished != null)
        {
            m_ResourceLoadFinished();
            m_IsExcuteResourceLoadFinished = true;
        }
        yield return 1;
    }


    IEnumerator UnloadWhenPlayFinish(string clipName)
    {
        Singleton<LogManager>.instance.DebugLogError("UnloadWhenPlayFinish:" + clipName + "       m_PlayState:" + m_PlayState);
        Singleton<LogManager>.instance.DebugLogError("m_PlayFinished:" + (m_PlayFinished != null));
        if (m_Animation != null && m_Animation.GetClip(clipName) != null)
        {
            m_Animation[clipName].wrapMode = WrapMode.Once;
        }
        // Waits frame by frame; forcing Once above lets IsPlaying turn false when the clip ends.
        while (m_Animation != null && m_Animation.IsPlaying(clipName))
        {
            yield return 1;
        }
        if (m_Animation != null && m_Animation.GetClip(clipName) != null)
        {
            m_Animation.RemoveClip(clipName);
        }
        Singleton<AssetManager<AnimationClip>>.instance.Unload(clipName, OnMotionLoadFinish);
        // List.Remove drops only the first matching entry, so a name loaded twice keeps one
        // record.
        m_LoadList.Remove(clipName);
        // Once the clip is released, mode 0 reports the end, mode 1 draws another clip, and modes
        // 2 and 3 step the sequence.
        if (m_PlayState == 0)
        {
            if (m_PlayFinished != null)
            {
                Singleton<LogManager>.instance.DebugLogError("Exc m_PlayFinished");
                m_PlayFinished();
            }
        }
        else if (m_PlayState == 1)
        {
            PlayRandomMotion();
        }
        else if (m_PlayState == 2 || m_PlayState == 3)
        {
            PlayNextMotion();
        }


    }

    void PlayNextMotion()
    {
        m_nCurIndex++;
        // With "a;b;c", the index wraps to m_nLoopIndex after c. Mode 3 ends here. In mode 2,
        // restart index 1 replays b then c without end, while a restart index of 3 or more also
        // ends.
        if (m_nCurIndex >= m_MotionNameList.Length)
        {
            m_nCurIndex = m_nLoopIndex;
            if (m_PlayState == 3 || m_nLoopIndex >= m_MotionNameList.Length)
            {
                if (m_PlayFinished != null)
                    m_PlayFinished();
                return;
            }
        }
        // In mode 2 the clip loops only when the restart index is the last entry. It then plays on, and the
        // sequence takes no further steps.
        if (m_PlayState == 2 && m_nCurIndex == m_nLoopIndex && m_nCurIndex == (m_MotionNameList.Length - 1))
            PlayMotion(m_MotionNameList[m_nCurIndex], true);
        else
            PlayMotion(m_MotionNameList[m_nCurIndex], false);
    }

    void PlayRandomMotion()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Length
        // - 1 can be drawn, including the one just played. This mode never calls m_PlayFinished.
        int nRandom = Random.Range(0, m_MotionNameList.Length);
        PlayMotion(m_MotionNameList[nRandom], false);
    }
}
