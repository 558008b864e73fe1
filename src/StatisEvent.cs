/// <summary>
/// Its only member, DelayShow, is fixed at 200.
/// </summary>
internal enum StatisEvent
{
    DelayShow = 200,
};
