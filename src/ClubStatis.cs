/*
 * Runs a timed reward pick after a club dance. Awake registers StatisDance as a DanceControl event
 * handler; StatisDance parses the reward list from JSON, shows child 0 and stamps the start time,
 * and both remainingTime and Update measure a 10-second limit from that stamp. A click, or the
 * timeout picking rewardItems[0], goes through OnRewardClick, which queues every parsed reward in
 * ClubRewardsManager and starts the opening animation. The shared _onRewardClick flag then blocks
 * further picks and freezes the countdown. OnDestroy calls Clear on ClubRewardsManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using GameLibrary;

public class ClubStatis : MonoBehaviour 
{
	private class StatisData
	{
		public bool onRewardClick;
		public float time;
		public int remainingTime;
	}
	
	public string[] extraFields;
	public GameObject[] extraItems;
	
	/// <summary>
	/// Backing store for the click flag, start time and frozen countdown that the wrapper
	/// properties read and write.
	/// </summary>
	private ClubStatis.StatisData _statisData = new ClubStatis.StatisData();
	
	private bool _onRewardClick
	{
		get{ return _statisData.onRewardClick; }
		set{ _statisData.onRewardClick = value; }
	}
	
	private float _time
	{
		get{ return _statisData.time; }
		set{ _statisData.time = value; }
	}
	
	public List<GameObject> rewardItems = new List<GameObject>();
	
	private class Reward
	{
		public int itemCode;
		public int times;
		public int days;
	}
	
	private List<Reward> _rewards = new List<ClubStatis.Reward>();
	
	/// <summary>
	/// Seconds since StatisDance stamped _time; while _time is still 0 this is just the current
	/// realTime.
	/// </summary>
	private float _passTime { get{ return EventControl<DanceControl, int>.instance.realTime - _time; } }
	
	public int remainingTime
	{
		get 
		{
			if(!_onRewardClick)
			{
				// Recomputed until a reward is picked, then left at its last value; e.g. 3.2 s
				// passed gives CeilToInt(6.8) = 7, and past 10 s it clamps to 0.
				_statisData.remainingTime = Mathf.Max(Mathf.CeilToInt(10 - _passTime), 0);
			}
			return _statisData.remainingTime;
			
		}
	}
	
	public ClubStatis()
	{
	}
	
	private void Awake()
	{
		EventControl<DanceControl, int>.instance.AddEventHanlder(ClubStatisEvent.StatisDance, StatisDance);
	}
	
	private void Update()
	{
		// _time stays 0 until StatisDance runs, so nothing is auto-picked before rewards arrive;
		// after 10 s without a click the first slot is chosen, which needs rewardItems to be
		// non-empty.
		if(_time != 0 && !_onRewardClick && _passTime > 10)
		{
			OnRewardClick(rewardItems[0]);
		}
	}
	
	private void OnDestroy()
	{
		Singleton<ClubRewardsManager>.instance.Clear();
	}
	
	private void StatisDance(params object[] args)
	{
		string jsonString = (string)args[0];
		
		var jsonData = JsonMapper.ToObject(jsonString);
		var rewards = jsonData["rewards"];
		// Appends, so rewards from an earlier event stay in _rewards.
		for(int i = 0; i != rewards.Count; ++i)
		{
			var reward = rewards[i];
			Reward data = new Reward();
			data.itemCode = reward["rewardID"].ToInt();
			data.times = reward["times"].ToInt();
			data.days = reward["days"].ToInt();
			_rewards.Add(data);
		}
		
		// Child 0 is shown here and hidden again at the end of OpenRewardCoroutine.
		this.transform.GetChild(0).gameObject.SetActive(true);
		_time = EventControl<DanceControl, int>.instance.realTime;
	}
	
	private void OnRewardClick(GameObject rewardItem)
	{
		if(_onRewardClick)
			return;
			
		// IndexOf gives -1 for an unlisted item, and then the mapping below keeps the rewards in
		// their order.
		int index = rewardItems.IndexOf(rewardItem);
		for(int i = 0; i != _rewards.Count; ++i)
		{
			// Places reward 0 at the clicked slot's position and shifts the earlier ones back by
			// one; with index 2 and four rewards, i = 0,1,2,3 reads j = 1,2,0,3.
			int j = i != index ? (i < index ? i + 1 : i) : 0;
			var reward = _rewards[j];
			ClubRewardsManager.RewardInformation rewardInfo = new ClubRewardsManager.RewardInformation();
			rewardInfo.itemCode = reward.itemCode;
			rewardInfo.times = reward.times;
			rewardInfo.days = reward.days;
			Singleton<ClubRewardsManager>.instance.AddInformation(reward.itemCode, rewardInfo);
		}
		
		OpenReward(rewardItem);
		// Set after queuing, so the early return above blocks both repeat clicks and the Update
		// timeout.
		_onRewardClick = true;
	}
	
	private void OpenReward(GameObject rewardItem)
	{
		StartCoroutine(OpenRewardCoroutine(rewardItem));
	}
	
	private IEnumerator OpenRewardCoroutine(GameObject rewardItem)
	{
		var rewardButtonTween = rewardItem.GetComponent<UIButtonTween>();
		rewardButtonTween.Play(true);
		foreach(var item in rewardItems)
		{
			// Turns off clicks on all slots while the animation runs.
			item.collider.enabled = false;
		}
		
		while(rewardButtonTween.isPlaying)
		{
			yield return 1;
		}
		
		float delayTime = EventControl<DanceControl, int>.instance.realTime;
		// One-second pause measured in DanceControl realTime.
		while(EventControl<DanceControl, int>.instance.realTime - delayTime < 1)
		{
			yield return 1;
		}
		
		// Next the unchosen slots play their tweens; the coroutine waits for all of them, pauses
		// another second and hides child 0.
		foreach(var item in rewardItems)
		{
			if(item == rewardItem) continue;
			
			var buttonTween = item.GetComponent<UIButtonTween>();
			buttonTween.Play(true);
		}
		
		foreach(var item in rewardItems)
		{
			if(item == rewardItem) continue;
			
			var buttonTween = item.GetComponent<UIButtonTween>();
			while(buttonTween.isPlaying)
			{
				yield return 1;
			}
		}
		
		delayTime = EventControl<DanceControl, int>.instance.realTime;
		while(EventControl<DanceControl, int>.instance.realTime - delayTime < 1)
		{
			yield return 1;
		}
		
		this.transform.GetChild(0).gameObject.SetActive(false);
	}
}
