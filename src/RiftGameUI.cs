/*
 * Drives a rift mission's dance HUD from DanceControl events. It plays the opening, bonus and
 * success animations, hides the panel when the dance ends and animates a score slider. Scores come
 * from the shared dance JSON: the player's nickname maps to a slot, and the slot maps to a role
 * score. The slider maps the range from the starting score to RiftManager's passing score onto
 * 0–0.78; crossing 0.78 plays the unlock animation, and reaching the target plays the success
 * animation. The bonus tween writes the bonus back into the dance JSON and raises RefreshScores.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class RiftGameUI : MonoBehaviour
{
    #region internal dependence file

    /// <summary>
    /// Indexed by AnimationFlag. The Unlock slot is optional.
    /// </summary>
    public Animation[] animations;
    /// <summary>
    /// Indexed by ItemFlag.
    /// </summary>
    public GameObject[] items;
    /// <summary>
    /// Indexed by RiftManager's mission index. An index past the end yields an empty name.
    /// </summary>
    public string[] iconNames;
    public string[] extraFields;
    public GameObject[] extraItems;

    #endregion

    private class UIData
    {
        /// <summary>
        /// The last score applied by RoleState, used to skip updates that don't change the score.
        /// </summary>
        public int score;
    }

    /// <summary>
    /// Seconds of dance realTime to wait after the bonus animation starts before the bonus tween
    /// runs.
    /// </summary>
    public float bonusTweenDelay = 1f;
    private UIData _uiData = new UIData();

    public string userHead
    {
        get
        {
            return DataShortcut.GetMyDetail().strHeadTime;
        }
    }

    public string username
    {
        get
        {
            return DataShortcut.GetMyDetail().M_NickName;
        }
    }

    public int userStar
    {
        get
        {
            return DataShortcut.GetMyDetail().GetAvatarStar();
        }
    }

    public string othersHead
    {
        get
        {
            return RiftManager.instance.misson == null ? string.Empty : RiftManager.instance.misson.head;
        }
    }

    public string othersIcon
    {
        get
        {
            return RiftManager.instance.missionIndex < iconNames.Length ? iconNames[(int)RiftManager.instance.missionIndex] : string.Empty;
        }
    }

    public int othersStar
    {
        get
        {
            return RiftManager.instance.misson == null ? 0 : RiftManager.instance.misson.starFashion;
        }
    }

    public int targetScore
    {
        get
        {
            return RiftManager.instance.passingScore;
        }
    }

    private Animation _opening
    {
        get
        {
            return animations[(int)AnimationFlag.Opening];
        }
    }

    private Animation _success
    {
        get
        {
            return animations[(int)AnimationFlag.Success];
        }
    }

    private Animation _bonus
    {
        get
        {
            return animations[(int)AnimationFlag.Bonus];
        }
    }

    private Animation _unlock
    {
        get
        {
            // Null when the array has no Unlock slot. ToScore checks for this before playing it.
            return animations.Length > (int)AnimationFlag.Unlock ? animations[(int)AnimationFlag.Unlock] : null;
        }
    }

    private GameObject _othersHeadObject
    {
        get
        {
            return items[(int)ItemFlag.OthersHead];
        }
    }

    private GameObject _panel
    {
        get
        {
            return items[(int)ItemFlag.Panel];
        }
    }

    private UISlider _scoreProgress
    {
        get
        {
            return items[(int)ItemFlag.ScoreProgress].GetComponent<UISlider>();
        }
    }

    private TweenRoll _scoreBonus
    {
        get
        {
            return items[(int)ItemFlag.ScoreBonus].GetComponent<TweenRoll>();
        }
    }

    private int _score
    {
        get
        {
            return _uiData.score;
        }
        set
        {
            _uiData.score = value;
        }
    }

    private enum AnimationFlag
    {
        Opening,
        Success,
        Bonus,
        Unlock
    }

    private enum ItemFlag
    {
        OthersHead,
        Panel,
        ScoreProgress,
        ScoreBonus
    }

    private void Awake()
    {
        // Each DanceEvent is routed to one handler, and none of the four handlers reads its args.
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.StartDance, StartDance);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.RoleState, RoleState);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndNotes, PlayBonusAnimation);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndDance, EndDance);
    }
	private void Start ()
    {
	}

    private void StartDance(params object[] args)
    {
        PlayAnimation(_opening);
        // Moves the slider toward RiftManager's score over 0.2s. showSuccess is false, so the
        // success animation does not play at the start.
        StartCoroutine(ToScore(RiftManager.instance.score, EventControl<DanceControl, int>.instance.realTime, 0.2f, false));
    }

    private void RoleState(params object[] args)
    {
        JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        string slot = danceData["slots"][DataShortcut.GetMyDatail().M_NickName].ToString();
        int score = danceData["roles"][slot]["score"].ToInt();

        // The slider tween restarts only when the score actually changed.
        if (_score != score)
        {
            StopCoroutine("ToScore");
            StartCoroutine(ToScore(score, EventControl<DanceControl, int>.instance.realTime, 0.2f));
            _score = score;
        }
    }

    private void PlayBonusAnimation(params object[] args)
    {
        // With no bonus, neither the animation nor the tween runs.
        if(RiftManager.instance.bonus > 0)
        {
            _scoreBonus.changeTo = RiftManager.instance.bonus;
            PlayAnimation(_bonus);
            StartCoroutine(PlayBonusTween(bonusTweenDelay));
        }
    }

    private void EndDance(params object[] args)
    {
        _panel.SetActive(false);
    }

    private void PlayAnimation(AnimationFlag animationFlag)
    {
        PlayAnimation(animations[(int)animationFlag]);
    }

    private void PlayAnimation(Animation animation)
    {
        // InactiveWhenPlayFinish disables each animation when it ends, so an animation plays at
        // most once unless something re-enables it.
        if (animation.enabled && !animation.isPlaying)
        {
            // Every animation except success is covered by a popup mask while it plays, and the
            // mask is removed when it finishes.
            if(animation != _success)
            {
                PopupMask.instance.Add(animation.transform, string.Empty);
            }

            animation.gameObject.SetActive(true);
            animation.Play();
            StartCoroutine(InactiveWhenPlayFinish(animation));
        }
    }

    private IEnumerator PlayBonusTween(float delay)
    {
        float time = EventControl<DanceControl, int>.instance.realTime;

        // The wait uses the dance clock's realTime, not frame time.
        while (EventControl<DanceControl, int>.instance.realTime - time < delay)
        {
            yield return 1;
        }

        // Playback speed equals the clip length in seconds, so a 2-second clip plays at double
        // speed.
        _success[_success.clip.name].speed = _success.clip.length;
        // The tween gets the bonus clip's remaining time minus one second: a 4s clip at 1.5s gives
        // 1.5s.
        float duration = _bonus.clip.length - _bonus[_bonus.clip.name].time - 1f;
        _scoreBonus.duration = duration;
        // Rolls the displayed bonus from changeTo down to 0.
        _scoreBonus.to = 0;
        _scoreBonus.Reset();
        _scoreBonus.Play(true);
        JsonData danceData = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        string slot = danceData["slots"][DataShortcut.GetMyDatail().M_NickName].ToString();
        int score = danceData["roles"][slot]["score"].ToInt();
        StartCoroutine(ToScore(score + RiftManager.instance.bonus, EventControl<DanceControl, int>.instance.realTime, duration));
        // The bonus is written into the shared JSON so that handlers of RefreshScores see the new
        // score.
        danceData["roles"][slot]["score"] = score + RiftManager.instance.bonus;
        EventControl<DanceControl, int>.instance.danceData = danceData.ToJson();
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.RefreshScores);
    }

    private IEnumerator InactiveWhenPlayFinish(AnimationFlag animationFlag)
    {
        return InactiveWhenPlayFinish(animations[(int)animationFlag]);
    }

    private IEnumerator InactiveWhenPlayFinish(Animation animation)
    {
        // Waits until the animation stops or is destroyed.
        while (animation != null && animation.isPlaying)
        {
            yield return 1;
        }

        // Leaving it disabled is what makes PlayAnimation skip it next time.
        animation.enabled = false;
        animation.gameObject.SetActive(false);

        if(animation != _success)
        {
            PopupMask.instance.Remove(animation.transform);
        }
    }

    private IEnumerator ToScore(int toScore, float startTime, float duration, bool showSuccess = true)
    {
        float from = _scoreProgress.sliderValue;
        
        // With target 1000 and a RiftManager score of 400, fromScore is 400. A toScore of 700 then
        // gives (300*0.78)/600 = 0.39.
        int fromScore = RiftManager.instance.score < targetScore ? RiftManager.instance.score : 0;
        float to = Mathf.Clamp01(((toScore - fromScore) * 0.78f) / (targetScore - fromScore));
        // If the slider is already past the threshold, the unlock animation is not played again.
        bool unlocked = _scoreProgress.sliderValue > 0.78f;

        // The slider only moves up. A lower target ends the loop at once.
        while (_scoreProgress.sliderValue < to)
        {
            float deltaTime = EventControl<DanceControl, int>.instance.realTime - startTime;
            float factor = Mathf.Clamp01(deltaTime / duration);

            _scoreProgress.sliderValue = NGUIMath.Lerp(from, to, factor);

            if (!unlocked && _scoreProgress.sliderValue > 0.78f && _unlock != null)
            {
                _unlock.Play();
            }

            yield return 1;
        }

        // Success depends on the raw score reaching the target, not on the clamped slider value.
        if (showSuccess && toScore >= targetScore)
        {
            PlayAnimation(_success);
        }
    }
}
