/// <summary>
/// Lists six login stages in order, numbered zero through five, with Inactive first.
/// </summary>
internal enum LoginState
{
    Inactive, Prepare, Loading, RequestChannel, RequestVersionShiled, Finish,
}
