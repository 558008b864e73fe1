/// <summary>
/// One guide record: its id, start and finish condition types with two parameters each, and
/// inviteOn.
/// </summary>
public class GuideCsv
{
    public int guideId;
    public int start;
    public int startParam1;
    public int startParam2;
    public int finish;
    public int finishParam1;
    public int finishParam2;
    public int inviteOn;
}
