/*
 * Builds per-level pools of dance steps from the table rows and hands them out at random.
 * processData turns each row's pasKey into a note array and groups the steps by pasLvl in
 * m_notePas; prepareNotes copies every group into m_usedPas; GetNoteByLevel draws from m_usedPas
 * without replacement. GetNoteByLevel returns null until prepareNotes has filled m_usedPas.
 */
using UnityEngine;
using System.Collections.Generic;

public class DanceListManager : CollectionSingleton<DanceListManager, DanceListManager.DanceListModel, int>
{
	protected Dictionary<int, List<Pas>> m_notePas = new Dictionary<int, List<Pas>>();
	protected Dictionary<int, List<Pas>> m_usedPas = new Dictionary<int, List<Pas>>();
	
	public class DanceListModel
	{
		public int id;
		public int pasLvl;
		public string pasName = string.Empty;
		public string pasKey = string.Empty;
		public int counterkey;
		public int diffCountKey;
	}

	public class Pas
	{
		public int pasLvl;
		public string pasName;
		public int[] notes;
        public int counterkey;
		public int diffCountKey;
	}

     protected override int indexerFieldID
	{
		get { return 0; }
	}

	public void processData()
	{
		// Rows are read by 1-based index up to count.
		for (int i = 1; i <= count; i++)
		{
			DanceListModel model = this[i];
			if(!m_notePas.ContainsKey(model.pasLvl))
			{
				m_notePas[model.pasLvl] = new List<Pas>();
			}
			Pas item = new Pas();
			item.pasLvl = model.pasLvl;
			item.pasName = model.pasName;
			// The note count is the absolute pasLvl, so a level of -3 still reads three key
			// characters; pasKey must be at least that long.
			item.notes = new int[Mathf.Abs(item.pasLvl)];
			char[] keys = model.pasKey.ToCharArray();
			for (int j = 0; j < Mathf.Abs(item.pasLvl); j++)
			{
				// '2' maps to note 1, '4' to 2 and '8' to 0; any other character leaves the
				// default 0, so "248" gives [1,2,0].
				switch (keys[j])
				{
					case '2':
						item.notes[j] = 1;
						break;
					
					case '4':
						item.notes[j] = 2;
						break;
						
					case '8':
						item.notes[j] = 0;
						break;
				}
			}
			item.counterkey = model.counterkey;
			item.diffCountKey = model.diffCountKey;
			// Calling processData twice appends a second copy of each step.
			m_notePas[model.pasLvl].Add(item);
		}
	}
	
	public void prepareNotes()
	{
		// Rebuilds every level's pool from m_notePas, so steps already drawn at other levels come
		// back too.
		m_usedPas.Clear();
		
		foreach (KeyValuePair<int, List<Pas>> obj in m_notePas)
		{
			if(!m_usedPas.ContainsKey(obj.Key))
			{
				m_usedPas[obj.Key] = new List<Pas>();
			}
			foreach(var pas in obj.Value)
			{
				m_usedPas[obj.Key].Add(pas);
			}
		}
	}
	
	public Pas GetNoteByLevel(int lvl)
	{
		if(m_usedPas.ContainsKey(lvl))
		{
			var usedPas = m_usedPas[lvl];
			if(usedPas.Count == 0)
			{
				// When this level's pool is drawn dry, every pool is refilled before drawing.
				prepareNotes();
				usedPas = m_usedPas[lvl];
			}
			
			// 0-count
			int index = Random.Range(0, usedPas.Count);
			var pas = usedPas[index];
			// The drawn step can't be picked again until the next refill.
			usedPas.RemoveAt(index);
			return pas;
		}
		return null;
	}
}
