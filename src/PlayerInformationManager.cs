/*
 * Keeps a client-side cache of player records keyed by nickname, plus per-category lists of
 * nicknames (friends, nearby, recent, close and others), and fills both from server replies. Each
 * request method clears the list it refills, or the whole record table, and then sends a message
 * through ClientSocket. The matching reply method reads the Message field by field, updates or
 * creates a record through the private AddPlayerInformation, and appends the nickname to a
 * category list. Category lists hold names only, so a name in them is expected to have a record in
 * _playerInformations; a page-0 user-list reply removes names whose record is gone.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家信息管理。
/// </summary>
public class PlayerInformationManager : Singleton<PlayerInformationManager>, ICollectionSingleton
{
	/// <summary>
	/// Each value is cast to byte and used as a key of _typeInformations. All never gets a stored
	/// list, because the byte indexer answers it from the record table.
	/// </summary>
	public enum PlayerType : byte
	{
		Friend = 0,
		Near,
		All,
		Room,
		Recently,
		Close
	}

	public enum State : byte
	{
		Offline = 0,
		Online
	}

	/// <summary>
	/// 玩家信息。
	/// </summary>
	public class PlayerInformation
	{
		public string nickname;
		public byte sex;
		public byte byVIP = 0;
		public ushort level;
		public State state = State.Online;

		/// <summary>
		/// 玩家性别。
		/// </summary>
		public Gender gender
		{
			get{ return (Gender)sex; }
		}

		/// <summary>
		/// 玩家性别图标名。
		/// </summary>
		public string SexSprite
		{
			get
			{
				if( sex == 0 ) return "feman";
				else if( sex == 1 ) return "man";
				else return "love";
			}
		}			

		/// <summary>
		/// vip图标名。
		/// </summary>
		public string VIPSprite
		{
			get
			{
				return string.Empty;
			}
		}		
	}

	[HideInInspector]
	public int majorProtocol = 700;

	/// <summary>
	/// 玩家列表。
	/// </summary>
	private Dictionary<string, PlayerInformation> _playerInformations = new Dictionary<string, PlayerInformation>();

	/// <summary>
	/// 按类型归档的玩家列表。
	/// </summary>
	private Dictionary<byte, List<string>> _typeInformations = new Dictionary<byte, List<string>>();

	/// <summary>
	/// 玩家信息。
	/// </summary>
	public PlayerInformation this[string nickname]
	{
		// Returns null instead of throwing when the nickname has no record.
		get{ return _playerInformations.ContainsKey(nickname) ? _playerInformations[nickname] : null; }
	}

	/// <summary>
	/// 某类型玩家。
	/// </summary>
	public List<string> this[byte type]
	{
		get
		{			
			if( type == (byte)PlayerType.All )
			{
				// Builds a new list from the record keys on every call, so changing the returned
				// list does not change the cache.
				return new List<string>(_playerInformations.Keys);
			}
			
			// Other types return the stored list itself, so a caller that edits it edits the
			// cache. The result is null when that type has never been created.
			return _typeInformations.ContainsKey( type ) ? 
				_typeInformations[type] : null;
		}
	}	

	/// <summary>
	/// 某类型玩家。
	/// </summary>
	public List<string> this[PlayerType playerType]
	{
		get{ return this[(byte)playerType]; }
	}

	/// <summary>
	/// 附近玩家。
	/// </summary>
	public List<string> closePlayers
	{
		get
		{ 
			// When no Close list exists, this returns a new empty list that is not stored, so
			// adding to it has no effect here.
			return _typeInformations.ContainsKey((byte)PlayerType.Close) ?
				_typeInformations[(byte)PlayerType.Close] : new List<string>();
		}
	}
	
	/// <summary>
	/// 添加玩家信息。
	/// </summary>
	public void AddPlayerInformation(PlayerType playerType, string nickname)
	{
		// Adding a name that is already in the list does nothing, so a list never holds the same
		// name twice through this method.
		if( _typeInformations.ContainsKey( (byte)playerType ) && _typeInformations[(byte)playerType].Contains( nickname ) )
		{
			return;
		}
		if( _typeInformations.ContainsKey( (byte)playerType ) == false )
		{
			_typeInformations[(byte)playerType] = new List<string>();
		}
		else if( ( playerType == PlayerType.Recently && _typeInformations[(byte)playerType].Count == 25 ) ||
				 ( playerType == PlayerType.Close && _typeInformations[(byte)playerType].Count == 6 ) )
		{
			// Recently is capped at 25 names and Close at 6. When the list is full, the oldest
			// entry at index 0 is dropped before the append. For example, adding a seventh name to
			// a Close list of six drops the first name and keeps six.
			_typeInformations[(byte)playerType].RemoveAt(0);
		}
		
		_typeInformations[(byte)playerType].Add(nickname);
	}

	/// <summary>
	/// 添加玩家信息。
	/// </summary>
	private void AddPlayerInformation(string nickname, byte sex, ushort level, State state = State.Online)
	{
		// Updates the record in place when it exists, so references held elsewhere see the new
		// values. byVIP is never written here.
		if( _playerInformations.ContainsKey( nickname ) == false )
		{
			_playerInformations[nickname] = new PlayerInformation();
		}
		
		_playerInformations[nickname].nickname = nickname;
		_playerInformations[nickname].sex = sex;
		_playerInformations[nickname].level = level;
		_playerInformations[nickname].state = state;
	}

	/// <summary>
	/// 清空玩家信息。
	/// </summary>
	public void Clear(PlayerType playerType)
	{
		if( _typeInformations.ContainsKey( (byte)playerType ) )
		{
			_typeInformations[(byte)playerType].Clear();
		}
	}

	/// <summary>
	/// 请求获取玩家信息。
	/// </summary>
	public void OnXGUserListReq()
	{
		// The record table is emptied before the request, so the paged replies rebuild it and the
		// page-0 prune can drop names the server no longer lists.
		_playerInformations.Clear();
		Singleton<ClientSocket>.instance.SendMessage( 700, 12 );
	}

	/// <summary>
	/// 请求获取玩家好友列表信息。
	/// </summary>
	public void OnXGFriendListReq()
	{
		Clear(PlayerType.Friend);
		Singleton<ClientSocket>.instance.SendMessage( 700, 21, 
		(byte)1
		);
	}

	/// <summary>
	/// 请求获取附近玩家信息。
	/// </summary>
	public void OnXGSearchAroundReq()
	{
		Clear(PlayerType.Near);
		Singleton<ClientSocket>.instance.SendMessage( 700, 88 );
	}

	/// <summary>
	/// 请求获取所有玩家信息返回。
	/// </summary>	
	public bool OnXGUserListAck(Message message)
	{
		message.Clear();

		int count = 0;
		byte curPage = 0;

		// The reply starts with an entry count and a page number. Each entry carries seven fields
		// in this order, and all of them must be popped to keep the next entry aligned, even
		// though only nickname, sex and level are stored.
		message.Pop( ref count ).Pop( ref curPage );

		for( int i = 0; i != count; ++i )
		{
			string nickname = string.Empty;
			byte sex = 0;
			ushort level = 0;
			byte byVIP = 0;
			byte byVIPNew = 0;
			int userindex = 0;
			string strHeadTime = string.Empty;

			message.Pop( ref nickname ).Pop( ref level ).Pop( ref sex ).Pop( ref byVIP ).Pop( ref byVIPNew ).Pop( ref userindex ).Pop( ref strHeadTime );

			AddPlayerInformation( nickname, sex, level );
		}

		// Only when curPage is 0 are the category lists pruned, walking each list backwards so
		// RemoveAt does not shift entries still to be checked. The same condition gives the true
		// return value.
		if( curPage == 0 )
		{
			foreach( List<string> s in _typeInformations.Values )
			{
				for( int i = s.Count - 1; i != -1; --i )
				{
					if( _playerInformations.ContainsKey( s[i] ) == false )
					{
						s.RemoveAt( i );
					}
				}
			}
		}

		return curPage == 0;
	}

	/// <summary>
	/// 获取玩家好友列表信息回复。
	/// </summary>	
	public int OnXGFriendListAck(Message message)
	{
		message.Clear();

		int count = 0;
		message.Pop( ref count );
		// A leading 0 means a friend count and entries follow. Any other value is returned to the
		// caller without reading further.
		if( count == 0 )
		{
			int friendCount = 0;
			message.Pop( ref friendCount );

			AddPlayerInformationFriend( message, (byte)PlayerType.Friend, friendCount );
		}

		return count;
	}

	/// <summary>
	/// 搜索附近返回。
	/// </summary>	
	public void OnXGSearchAroundAck(Message message)
	{
		message.Clear();

		// The count is a single byte here, so one reply carries at most 255 nearby players.
		byte count = 0;
		message.Pop( ref count );

		AddPlayerInformations( message, (byte)PlayerType.Near, count );
	}

	/// <summary>
	/// 添加玩家信息列表。
	/// </summary>	
	public void AddPlayerInformations(Message message, byte type, int count)
	{
		// An existing list is cleared rather than replaced, so a reference obtained earlier
		// through the indexer stays the live list.
		if ( _typeInformations.ContainsKey( type ) )
		{
			_typeInformations[type].Clear();
		}
		else
		{
			_typeInformations[type] = new List<string>();
		}

		for( int i = 0; i != count; ++i )
		{
			string	nickname = string.Empty;
			byte	sex = 0;
			ushort	level = 0;
			int CPID = 0, CPTime = 0;
			byte byVIP = 0, byVIPNew = 0;
			int userindex = 0;
			string strHeadTime = string.Empty;

			// In this layout sex comes before level, which is the reverse of the user-list reply.
			message.Pop ( ref  nickname ).Pop ( ref sex ).Pop ( ref level ).Pop ( ref CPID ).Pop ( ref CPTime ).Pop ( ref byVIP ).Pop ( ref byVIPNew ).Pop ( ref userindex ).Pop ( ref strHeadTime );

			AddPlayerInformation( nickname, sex, level );

			_typeInformations[type].Add( nickname );
		}
	}

	/// <summary>
	/// 添加玩家信息列表。
	/// </summary>	
	public void AddPlayerInformationFriend(Message message, byte type, int count)
	{
		if ( _typeInformations.ContainsKey( type ) )
		{
			_typeInformations[type].Clear();
		}
		else
		{
			_typeInformations[type] = new List<string>();
		}

		for( int i = 0; i != count; ++i )
		{
			int UserAccount = 0;
			string	nickname = string.Empty;
			byte	sex = 0;
			ushort	level = 0;
			byte state = 1;
			byte byVIP = 0, byVIPNew = 0;
			string ResultTitle = string.Empty, ResultDetail = string.Empty;

			// A state byte of 1 becomes Online and any other value Offline. UserAccount and the
			// two result strings are read only to advance past them.
			message.Pop ( ref UserAccount ).Pop ( ref  nickname ).Pop ( ref sex ).Pop ( ref level ).Pop ( ref state ).Pop ( ref byVIP ).Pop ( ref byVIPNew );
			message.Pop ( ref ResultTitle ).Pop ( ref ResultDetail );

			AddPlayerInformation( nickname, sex, level, state == 1 ? State.Online : State.Offline );

			_typeInformations[type].Add( nickname );
		}

		// Online (1) compares greater than Offline (0), so comparing s2 to s1 puts online friends
		// first. List.Sort is not stable, so the order among friends in the same state may change.
		// Every name must have a record or the dictionary indexer throws, which holds here because
		// each name was just added.
		_typeInformations[type].Sort( (s1,s2) =>
		{ 
			return _playerInformations[s2].state.CompareTo( _playerInformations[s1].state );
		} );
	}
}
