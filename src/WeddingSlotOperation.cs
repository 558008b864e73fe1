/// <summary>
/// PULLIN is zero and PULLOUT is one.
/// </summary>
public enum WeddingSlotOperation
{
    PULLIN,
    PULLOUT
};
