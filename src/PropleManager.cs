/*
 * Singleton holding offer data: state, expiry, remaining seconds, recharge amount and three
 * per-item lists read by matching index; Clear empties only the lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropleManager : Singleton<PropleManager>{
	public int state=-1;
	public string expiredTime=string.Empty;
	public byte firstPayState;
	public int remainingTime;
	public int rechargeNum=-1;
	public int count=-1;
	public List<int> itemcode=new List<int>();
	public List<int> timelimits=new List<int>();
	public List<int> datelimits=new List<int>();

	public void Clear(){
		itemcode.Clear();
		timelimits.Clear();
		datelimits.Clear();
	}
}
