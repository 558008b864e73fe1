/*
 * Keeps star-level reward rows keyed by their No, filled from a binary table and read through the
 * indexer. The streamReader setter clears the table, then reads a row count, a member count and
 * that many one-byte member descriptors. BytesReader.readFields then fills each StarLevelInfo.
 * Rows that fail to parse are skipped, and a repeated No overwrites the earlier row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 升星奖励管理器
/// </summary>
public class StarLevelManager : StateManager<StarLevelManager>, ICollectionSingleton
{
	/// <summary>
	/// 升星结构
	/// </summary>
	public class StarLevelInfo
	{
		public int No;                      // 编号
		public int reward1;                 // 升星层数
		public int itemcode1;               // 物品类型码1
		public int num1;                    // 数量1
		public int itemcode2;               // 物品类型码2
		public int num2;                    // 数量2
		public string beat = string.Empty;       // 击败XX层
	}
	
	private Dictionary<int, StarLevelInfo> _StarLevelInfos = new Dictionary<int, StarLevelInfo>();

    public StarLevelInfo this[int bySlot]
    {
        get
        {
            // Unknown keys yield null instead of throwing, which StarRankControl relies on.
            return _StarLevelInfos.ContainsKey(bySlot) ? _StarLevelInfos[bySlot] : null;
        }
    }

	public void clear()
	{
		_StarLevelInfos.Clear();
	}

    public int StarLevelCount
    {
        get
        {
            return _StarLevelInfos.Count;
        }
    }

	public byte[] streamReader
	{
		set
		{
			_StarLevelInfos.Clear();
			
			byte[] bytes = value;
			int index = 0;
			int size = BytesReader.ReadInt32( bytes, ref index );
			int memberCount = BytesReader.ReadInt32( bytes, ref index );
			byte[] members = new byte[memberCount];
			for ( int i = 0; i < memberCount; i++ )
			{
				// The descriptors are read once and passed to readFields for every row, so all
				// rows share one field layout.
				members[i] = BytesReader.ReadUInt8( bytes, ref index );
			}
			
			for ( int i = 0; i < size; i++ )
			{
                StarLevelInfo level = new StarLevelInfo();
				if ( BytesReader.readFields(level, bytes, ref index, members, memberCount ) == true )
				{
					_StarLevelInfos[level.No] = level;
				}
			}
		}
	}
}
