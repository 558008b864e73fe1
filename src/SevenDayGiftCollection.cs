/*
 * A seven-day gift collection keyed by int, whose selectIndex is always 0 and ignores any
 * assignment.
 */
using VeComponent;

public class SevenDayGiftCollection : DataCollection<SevenDayGiftInfo, int>
{
    public SevenDayGiftCollection()
    {
        return;
    }

    public override int selectIndex
    {
        get
        {
            return 0;
        }
        set
        {
        }
    }
}
