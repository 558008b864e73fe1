/*
 * Holds the channels currently on screen, keyed by slot number starting at 0. ChannelData.Show
 * clears it and refills the slots in list order. The UI reads them back through the indexer or
 * selectChannel, and both return null for an empty slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChannelManager : StateManager<ChannelManager>, ICollectionSingleton {

	public class ChannelInfo
	{
        public int plant;
        public int channel;
		public string strName;
		// 当前游戏人数
		public int nUserCount;
		// 最大游戏人数
		public int nMaxUser;
		// 人流量
		public float pro{get{return (float)nUserCount/(float)nMaxUser;}}
		// 人流量状态文字
		public string state{
			get{
				// A full channel takes the first text. Otherwise the cut is nMaxUser*2/3 in
				// integer math: with 100 seats the cut is 66, so 65 users give the second text and
				// 66 to 99 give the third.
				if(nUserCount == nMaxUser){
					return  UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_1];
				}else if(nUserCount < nMaxUser*2/3){
					return  UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_2];
				}else{
					return  UserMgr.getInstance.languageReader[LanguageKey.CHANNEL_MANAGER_STATE_3];
				}

			}}
	}
	
	private Dictionary<int,ChannelInfo> _ChannelInfo = new Dictionary<int,ChannelInfo>();

	public void clear()
	{
		_ChannelInfo.Clear();
	}	

	public void AddChannelInfo(int bySlot, string strName, int nUserCount, int nMaxUser, int plant, int channel)
	{
		// An existing slot object is reused and overwritten, so any reference taken to it earlier
		// now shows the new channel.
		if(!_ChannelInfo.ContainsKey(bySlot))
		{
			_ChannelInfo[bySlot] = new ChannelInfo();
		}
		
		_ChannelInfo[bySlot].strName =  strName;
		_ChannelInfo[bySlot].nUserCount  = nUserCount;
		_ChannelInfo[bySlot].nMaxUser  = nMaxUser;
		_ChannelInfo[bySlot].plant =  plant;
		_ChannelInfo[bySlot].channel  = channel;
	}

	public ChannelManager.ChannelInfo selectChannel(int index){
		return _ChannelInfo.ContainsKey(index) ? _ChannelInfo[index] : null;
	}
	
	public ChannelManager.ChannelInfo this[int bySlot]
	{
		get
		{
			return _ChannelInfo.ContainsKey(bySlot) ? _ChannelInfo[bySlot] : null;
		}
	}
	
	public int channelCount
	{
		get
		{
			return _ChannelInfo.Count;
		}
	}
}
