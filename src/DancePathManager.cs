/*
 * Turns each row's semicolon-separated seq into a list of ints stored under the row id, and looks
 * up those lists and the row loop points by difficulty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DancePathManager : CollectionSingleton<DancePathManager, DancePathManager.DancePathModel, int>
{
    protected Dictionary<int, List<int>> m_notePath = new Dictionary<int, List<int>>();
    public class DancePathModel
    {
        public int id;
        public int loopPoint;
        public string seq = string.Empty;
    }

    protected override int indexerFieldID
    {
        get { return 1; }
    }

    public void processData()
    {
        for (int i = 1; i <= count; i++)
        {
            DancePathModel model = this[i];
            if (!m_notePath.ContainsKey(model.id))
            {
                // Rows that share an id append to the same list.
                m_notePath[model.id] = new List<int>();
            }
            // seq must hold only integers, e.g. "3;1;4" adds 3, 1, 4; an empty piece, as at the
            // end of "3;1;", makes int.Parse throw.
            string[] item = model.seq.Split(';');
            for (int j = 0; j < item.Length; j++)
            {
                m_notePath[model.id].Add(int.Parse(item[j]));
            }
        }
    }

    public List<int> GetNotesSeq(int difficulty)
	{
        if (m_notePath.ContainsKey(difficulty))
        {
            // Returns the stored list itself, so a caller's changes alter the manager's data.
            return m_notePath[difficulty];
        }
        return null;
	}

    public int GetLoopPonit(int difficulty)
    {
        // An unknown difficulty gives 0; a known one reads loopPoint through this indexer.
        if (m_notePath.ContainsKey(difficulty))
        {
            return this[difficulty].loopPoint;
        }
        return 0;
    }
}
