/// <summary>An extra item won with a spin of the wheel, summed over the spins of one request.</summary>
public class StateExtraItemNode
{
    public int itemCode;
    public int itemCount;
}
