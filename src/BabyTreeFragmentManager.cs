/*
 * Table of fragment rows keyed by int. Each row reads its name from the item table and checks
 * whether it is unlocked against the wish tree's level. The key list, and so count, keeps only
 * items whose gender is 0 or matches the player's baby. The list is rebuilt only when the baby's
 * gender changes.
 */
using UnityEngine;

using System.Collections.Generic;
using com.game.module.Manager;

public class BabyTreeFragmentManager : CollectionSingleton<BabyTreeFragmentManager, BabyTreeFragmentManager.FragmentInfo, int>
{
    public class FragmentInfo
    {
        public int itemCode;
        public byte unlockLv;
        public uint price;
        public uint time;
        public byte help;
        public ushort reduce;
        public ushort exp;
        public ushort timedown;
        public byte pricedowm;
        public byte maxPrayTimes;

        public string itemName
        {
            get { return Singleton<ItemInformationManager>.instance[itemCode].itemName; }
        }

        public bool unlocked
        {
            // True once the tree level reaches unlockLv.
            get { return Singleton<BabyTreeManager>.instance.wishTree.level >= unlockLv; }
        }
    }

    private Gender gender = Gender._NONE;
    private List<int> _keys = new List<int>();

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public override int count
    {
        get { return keys.Count; }
    }

    public override List<int> keys
    {
        get
        {
            BabyDetail babyDetail = DataShortcut.M_UserData.GetMyBabyDetail();
            if (babyDetail == null) { return new List<int>(); }
            // gender starts as _NONE, so the first read filters the keys. A baby whose gender is
            // _NONE never triggers a build and gets the empty starting list. With no baby detail,
            // a new empty list is returned and the cache is left as it was.
            if (babyDetail.M_Gender != gender)
            {
                _keys = base.keys.FindAll(o =>
                {
                    byte g = Singleton<ItemInformationManager>.instance[o].gender;
                    // Male maps to item gender 1 and every other gender maps to 2; items of gender
                    // 0 suit both.
                    byte bg = (byte)(babyDetail.M_Gender == Gender.Male ? 1 : 2);
                    return g == 0 || g == bg;
                });
                gender = babyDetail.M_Gender;
            }
            return _keys;
        }
    }
}
