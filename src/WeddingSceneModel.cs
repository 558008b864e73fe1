/// <summary>
/// Wedding scenes (WeddingScene), keyed by the scene item code.
/// </summary>
public class WeddingSceneModel : CollectionSingleton<WeddingSceneModel, WeddingSceneModel.WeddingScene, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the table. Public fields are the table's columns, in order.
    /// </summary>
    public class WeddingScene
    {
        public int itemCode;
        public string sceneName = string.Empty;
    }
}
