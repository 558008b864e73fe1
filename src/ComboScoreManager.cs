/// <summary>
/// Extra score by combo count (Combo), keyed by the combo count at which a score starts.
/// </summary>
public class ComboScoreManager : CollectionSingleton<ComboScoreManager, ComboScoreManager.ComboScore, int>
{
    protected override int indexerFieldID { get { return 1; } }

    /// <summary>
    /// Row of the combo table. Public fields are the table's columns, in order.
    /// </summary>
    public class ComboScore
    {
        public int combo;
        public float score;
    }

    /// <summary>
    /// The score of the row with the highest combo count not above combo; 0 below the first row.
    /// </summary>
    public float GetScore(int combo)
    {
        int best = -1;
        float score = 0;
        foreach (ComboScore info in _informations.Values)
        {
            if (info.combo <= combo && info.combo > best)
            {
                best = info.combo;
                score = info.score;
            }
        }
        return score;
    }
}
