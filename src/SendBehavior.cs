/// <summary>
/// Two modes: Constant is zero and RecordThenSend is one.
/// </summary>
public enum SendBehavior
{
    Constant,
    RecordThenSend
}
