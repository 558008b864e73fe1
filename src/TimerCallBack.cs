/*
 * One-shot timer: the chained setters set the callback and a time in milliseconds, then StartTimer
 * waits that long, calls the callback and removes this component.
 */
using UnityEngine;
using System.Collections;

public class TimerCallBack : MonoBehaviour {
	private StepOverDelegate	stepOverDel;
	
	private int					mSecond;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public TimerCallBack	SetCallBack(StepOverDelegate stepOverDel) {
		this.stepOverDel = stepOverDel;
		return this;
	}
	
	public TimerCallBack	SetTime(int mSecond) {
		this.mSecond = mSecond;
		return this;
	}

	public void	StartTimer() {
		StartCoroutine(Timer(mSecond));
	}
	
	
#region Time Coroutine
	private void TimerEnd() {
		stepOverDel();

		Destroy(this);
	}
	
	private IEnumerator Timer(int mSecond) {
		// Dividing by 1000f keeps fractions, so 1500 waits 1.5 s.
		yield return new WaitForSeconds(mSecond / 1000f);
		
		TimerEnd();
	}
#endregion
}
