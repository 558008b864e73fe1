using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Song table (SongInfo), keyed by song ID.
/// </summary>
public class MusicInfoManager : CollectionSingleton<MusicInfoManager, MusicInfoManager.MusicInfo, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the song table. Public fields are the table's columns, in order.
    /// </summary>
    public class MusicInfo
    {
        public int songID;
        public string name = string.Empty;      // music file name
        public string title = string.Empty;
        public string cd = string.Empty;        // CD picture sprite
        public string newHot = string.Empty;    // "new", "hot" or empty; also the sprite name
        public int diff;
        public int weight;
        public byte bgm;                        // 1: may be played as background music
    }

    public string GetSongTitleByID(int songID)
    {
        MusicInfo info = this[songID];
        return info == null ? string.Empty : info.title;
    }
    public string GetSongCDByID(int songID)
    {
        MusicInfo info = this[songID];
        return info == null ? string.Empty : info.cd;
    }
    public string GetSongNewHotByID(int songID)
    {
        MusicInfo info = this[songID];
        return info == null ? string.Empty : info.newHot;
    }
    public int GetSongDiffByID(int songID)
    {
        MusicInfo info = this[songID];
        return info == null ? 0 : info.diff;
    }
    public int GetWeight(int songID)
    {
        MusicInfo info = this[songID];
        return info == null ? 0 : info.weight;
    }

    /// <summary>
    /// The ID of the song with this file name, or 0.
    /// </summary>
    public int GetSongIdByName(string name)
    {
        foreach (MusicInfo info in _informations.Values)
        {
            if (info.name == name) return info.songID;
        }
        return 0;
    }

    /// <summary>
    /// A random song among those marked as background music, or 0 when there is none.
    /// </summary>
    public int BgmSongID()
    {
        List<int> ids = new List<int>();
        foreach (MusicInfo info in _informations.Values)
        {
            if (info.bgm == 1) ids.Add(info.songID);
        }
        return ids.Count == 0 ? 0 : ids[Random.Range(0, ids.Count)];
    }
}
