/*
 * Table keyed by byte, with rows that hold a level, an exp amount and a maxFinishTimes count.
 */
using com.game.module.Manager;

public class BabyTreeExpManager : CollectionSingleton<BabyTreeExpManager, BabyTreeExpManager.BabyTreeExpInfo, byte>
{
    public class BabyTreeExpInfo
    {
        public byte level;
        public uint exp;
        public byte maxFinishTimes;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
