/*
 * Holds one activity entry's images, website and selection flag, plus a model whose keys and count
 * skip the entry with key 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class OneYearActivityPanelInfo
{
	public int ID;
	public string smallImage;
	public string bigImage;
	public string website;
	public int altasIndex;

    private bool m_isSelect;

    public bool isSelect
    {
        get{ return m_isSelect; }
        set{ m_isSelect = value; }
    }
}

public class OneYearActivityPanelModel : CollectionSingleton<OneYearActivityPanelModel, OneYearActivityPanelInfo, int>
{
    List<int> m_Keys = new List<int>();
    protected override int indexerFieldID
    {
        get
        {
            return 1;
        }
    }

    public override List<int> keys
    {
        get
        {
            // Rebuilt whenever its size differs from the entry count minus one; with no key 0 or
            // no entries at all, that happens on every access.
            if (m_Keys.Count != _informations.Count-1)
            {
                m_Keys = new List<int>(_informations.Keys);
                m_Keys.Remove(0);
            }
            return m_Keys;
        }
    }

    public override int count
    {
        get
        {
            return keys.Count;
        }
    }
}
