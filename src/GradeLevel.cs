/// <summary>
/// Byte-backed grades where EMPTY is 0, so a zeroed byte reads as EMPTY.
/// </summary>
public enum GradeLevel : byte
{
    EMPTY, S, AP, A, BP, B, C, D
}
