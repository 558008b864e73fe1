/*
 * Shows a countdown in timeLabel from PropleManager's expiry data. In local mode it recomputes the
 * countdown each frame from the parsed expiry against local time. Otherwise it starts from the
 * server's remaining seconds and removes one second whenever more than a second has passed. The
 * static timeSpan is read elsewhere, and reaching zero while state is 0 sends pay requests and
 * sets state to -1.
 */
using UnityEngine;
using System;

public class Calculagraph : MonoBehaviour {
	
	private class CalculData{
	}
	
	private CalculData data=new CalculData();
	public static TimeSpan timeSpan;
	public UILabel timeLabel;
	private static bool startTimer;

	/// <summary>
	/// UTC seconds (ticks divided by ten million) modulo 100000, only ever compared with timer.
	/// </summary>
	private static float realTime{get{ return (float)(DateTime.UtcNow.Ticks/10000000d%100000d);}}
	private static float timer;

	public string[] extraFields;
	public GameObject[] extraItems;
	
	void Start () {
	}
	void OnDestroy(){
		startTimer=false;
	}
	public static void UpdateTimeSpan(){
		if(!string.IsNullOrEmpty(Singleton<PropleManager>.instance.expiredTime)){
			if(Singleton<GlobalManager>.instance.CalculagraphLocal)
				timeSpan=DateTime.Parse(Singleton<PropleManager>.instance.expiredTime).Subtract(DateTime.Now);
			else{
				timeSpan=new TimeSpan(0,0,Singleton<PropleManager>.instance.remainingTime);
				timer=realTime;
				startTimer=true;
			}
		}
	}
	void Update(){
		if(!string.IsNullOrEmpty(Singleton<PropleManager>.instance.expiredTime)){
			if(!startTimer
			   ||Singleton<GlobalManager>.instance.CalculagraphLocal)
				UpdateTimeSpan();
			else {
				if(realTime-timer>1f){
					timer=realTime;
					timeSpan=timeSpan.Subtract(new TimeSpan(0,0,1));
				}
			}
			if(Singleton<PropleManager>.instance.state==0){
				if(timeSpan.TotalSeconds>0)
					timeLabel.text=GetSecondString(Mathf.CeilToInt((float)timeSpan.TotalSeconds));
				else {
					timeLabel.text="00:00";
					if(Singleton<PropleManager>.instance.firstPayState!=2)
						PayMessage.XG_CHECK_FIRST_PAY_REQ();
					PayMessage.FP_GETINFO_REQ();
					Singleton<PropleManager>.instance.state=-1;
				}
			}
			else 
				timeLabel.text="00:00";
		}
	}
	/// <summary>
	/// 125 seconds gives 02:05; minutes are not wrapped, so 3600 gives 60:00.
	/// </summary>
	public string GetSecondString(int second){
		return string.Format("{0:D2}",second/60)+":"+string.Format("{0:D2}",second%60);
	}
}
