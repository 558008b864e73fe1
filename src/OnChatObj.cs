/*
 * A guide chat bubble that shows text, plays buttonTween forward to appear, and plays it backward
 * to close. It closes when the mask is clicked, when the optional timer ends, or when StopGuide is
 * called. After a backward play, PlayBackFinish destroys the object and, unless the close was
 * forced, calls the step callback. Leaving the scene destroys the bubble without calling back.
 */
using UnityEngine;
using System.Collections;

public class OnChatObj : MonoBehaviour {
	public UISprite				spriteNPC;
	public UISlicedSprite		spriteBackGround;
	public UILabel				lableChatContent;
	public UIExAnchor			exAnchor;
	
	public UIButtonTween		buttonTween;
	
	[SerializeField]
	private UIEventListener		m_GuideMask = null;
	private StepOverDelegate	stepOverCallBack;
    
	private float				tempDepth;
	
	private bool				isForceStop;
	
	private bool				isPlayBack;
	
	/// <summary>
	/// Set while a tween plays; it blocks any further open or close until PlayBackFinish clears it.
	/// </summary>
	private bool				isPlaying;
	
	/// <summary>
	/// Auto-close delay in milliseconds; any value of 0 or less, such as the default -1, disables
	/// it.
	/// </summary>
	private float				time = -1;
	
	#region Init
	// Use this for initialization
	void Start () {
		isForceStop = false;
		isPlayBack = false;
		m_GuideMask.onClick += OnGuideMaskClick;
	}
	
	// Update is called once per frame
	void Update () {
			
	}
	
	/// <summary>
	/// Forced close: plays backward but suppresses the step callback; it is ignored while a tween
	/// is playing.
	/// </summary>
	public void StopGuide () {
		if (isPlaying) {
			return ;	
		}
		isPlaying = true;
		isForceStop = true;
		isPlayBack = true;
        if (buttonTween != null) {
	        buttonTween.Play(false);
        }
	}
	#endregion
	
	#region Trigger Event
	private void OnGuideMaskClick (GameObject obj) {
		CloseGuideMessage();
	}
	
	/// <summary>
	/// After a forward play this only clears isPlaying; after a backward play it unregisters,
	/// destroys the object, and advances the step unless forced.
	/// </summary>
	private void PlayBackFinish () {
		isPlaying = false;
		
		if (!isPlayBack) {
			return ;
		}
		
		Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
		DestroyImmediate(gameObject);
		
		if (!isForceStop) {
			stepOverCallBack.Invoke();
		}
	}
	#endregion
	
	#region BehaviorRelated
	private void CloseGuideMessage () {
		if (isPlaying) {
			return ;	
		}
		isPlaying = true;
		isForceStop = false;
		isPlayBack = true;
		buttonTween.Play(false);
	}
	
	private void OnDestroy () {
		Singleton<EventControlSingleton<GlobleEventController, int>>.instance.RemoveEventHandler(GlobleEvent.LeaveScene, OnSceneChange);
		m_GuideMask.onClick -= OnGuideMaskClick;
	}
	
	public void SetStepCallBack (StepOverDelegate stepOverCallBack) {
		this.stepOverCallBack = stepOverCallBack;
	}
	
	IEnumerator DelayClose () {
		// A time of 3000 waits 3 s.
		yield return new WaitForSeconds(time / 1000f);
		CloseGuideMessage();	
	}
	#endregion
	
	#region Setting
	public void SetChatContent(string chatContent) {
		lableChatContent.text = chatContent;
        if (exAnchor != null) {
		    exAnchor.Reposition();
        }
	}

	
	public void SetTime(float time) {
		this.time = time;	
	}
	
	public void StartGuide () {
		
		if (time > 0) {
			StartCoroutine(DelayClose());	
		}
		
		// Registered on every StartGuide call; it is removed in PlayBackFinish and OnDestroy.
		Singleton<EventControlSingleton<GlobleEventController, int>>.instance.AddEventHandler(GlobleEvent.LeaveScene, OnSceneChange);	
		// When a tween is already playing, the opening play is skipped.
		if (!isPlaying) {
			isPlaying = true;
			isPlayBack = false;
			buttonTween.Play ( true );
		}
	}
	#endregion
	
	private void OnSceneChange (params object[] objs) {
		DestroyImmediate(gameObject);
	}
}
