/*
 * Defines a title-number and sprite-name record, and a collection of these whose selected index
 * always reads 0 and ignores writes.
 */
using UnityEngine;

public class DisneyProductType
{
    public int title;
    public string m_TypeSpriteName = string.Empty;
    
}

public class DisneyProductTitleDataCollection : DataCollection<DisneyProductType, int>
{
    public override int selectIndex
    {
        get
        {
            return 0;
        }
        set
        {
        }
    }

	

}
