/*
 * Collection singleton of energy rows, each holding times, price and energy, with indexer field 1.
 */
using LitJson;

public class EnergyInfoManager : CollectionSingleton<EnergyInfoManager, EnergyInfoManager.EnergyModel, int>
{
    public class EnergyModel
    {
        public int times;
        public int price;
        public int energy;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }
}
