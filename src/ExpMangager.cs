/*
 * Holds a level-to-experience table loaded from a binary buffer and answers level, experience and
 * progress queries from it. Data arrives only through the streamReader setter, which clears the
 * table before filling it.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.Utility;
using Common.Log;
using Common.Ini;

public class ExpMangager : StateManager<ExpMangager>, ICollectionSingleton
{
    public class ExpMangagerInfo
    {
      public int Lv;
      public int Exp;
      public int Star;
    }


    private Dictionary<int, ExpMangagerInfo> _ExpMangagerInfos = new Dictionary<int, ExpMangagerInfo>();
    public ExpMangagerInfo this[int bySlot]{
        get{
            return _ExpMangagerInfos.ContainsKey(bySlot) ? _ExpMangagerInfos[bySlot] : null;
        }
    }

    public int GetExp(int level){
        if(_ExpMangagerInfos.ContainsKey(level))
        {
            return _ExpMangagerInfos[level].Exp;
        }
   
        return 0;
    }

    /// <summary>
    /// Assumes levels keyed 1 through Count. With thresholds 100, 300 and 600 for levels 1 to 3,
    /// exp 250 stops at level 2, while 450 or 700 fall through to level 3. A missing key throws.
    /// </summary>
    public int GetLevel(int exp){
        for(int i = 1;i < _ExpMangagerInfos.Count ;i++ )
        {
            if(exp < _ExpMangagerInfos[i].Exp) 
                return _ExpMangagerInfos[i].Lv;

        }

        return _ExpMangagerInfos[_ExpMangagerInfos.Count].Lv;
    }

     public float GetExpProgress(int level, int exp)
    {
        float fExpRate = (float)(exp - GetExp(level - 1)) / (GetExp(level) - GetExp(level - 1));
        return fExpRate > 1.0f ? 1.0f : fExpRate;
    }

    public byte[] streamReader
    {   set
        {
            _ExpMangagerInfos.Clear();

            byte[] buffer = value;
            int nOffset = 0;
            // Layout is record count, header length, header bytes, then records that readFields
            // decodes using the header. Rows it rejects are skipped, and a repeated Lv replaces
            // the earlier row.
            int nCount = BytesReader.ReadInt32(buffer, ref nOffset);
            int nHeadLen = BytesReader.ReadInt32(buffer, ref nOffset);
            byte[] headBuffer = new byte[nHeadLen];
            for (int j = 0; j < nHeadLen; ++j)
            {
                headBuffer[j] = BytesReader.ReadUInt8(buffer, ref nOffset);
            }

            for (int i = 0; i < nCount; ++i)
            {
                ExpMangagerInfo expMangagerInfo = new ExpMangagerInfo();
                if (BytesReader.readFields(expMangagerInfo, buffer, ref nOffset, headBuffer, nHeadLen))
                {
                    _ExpMangagerInfos[expMangagerInfo.Lv] = expMangagerInfo;
                }
            }
        }
    }
   
}
