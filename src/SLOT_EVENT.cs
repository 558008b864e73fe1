/// <summary>
/// SLOT_BAN is 0, SLOT_CLOSE 1 and SLOT_OPEN 2. SLOT_STATE gives open and close different numbers.
/// </summary>
public enum SLOT_EVENT
{
    SLOT_BAN,
    SLOT_CLOSE,
    SLOT_OPEN,
};
