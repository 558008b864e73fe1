/*
 * Keeps a singleton table of friend records keyed by nickname. AddFriend creates a record the
 * first time a nickname is seen and overwrites its sex and level on later calls, so each nickname
 * holds one record. The indexer returns null for unknown names, and nicknames hands out a fresh
 * copy of the keys on every read.
 */
using System.Collections.Generic;

[UnityEngine.AddComponentMenu("System/Friend Manager")]
public class FriendManager : Singleton<FriendManager>, ICollectionSingleton
{
    public class FriendInformation
    {
        public string nickname;
        public byte sex;
        public ushort level;
    }

    Dictionary<string, FriendInformation> _friendInformation = new Dictionary<string, FriendInformation>();

	#region Public Methods

    public FriendInformation this[string nickname]
    {
        get
        {
            return _friendInformation.ContainsKey(nickname) ? _friendInformation[nickname] : null;
        }
    }

    public List<string> nicknames
    {
        get { return new List<string>(_friendInformation.Keys); }
    }

    public int count
    {
        get { return _friendInformation.Count; }
    }

    public void AddFriend(string nickname, byte sex, ushort level)
    {
        if (!_friendInformation.ContainsKey(nickname))
        {
            _friendInformation.Add(nickname, new FriendInformation());
        }

        _friendInformation[nickname].nickname = nickname;
       _friendInformation[nickname].sex = sex;
       _friendInformation[nickname].level = level;

    }

	#endregion
}
