/*
 * Holds the star-up screen's current item code and quality. An item code of 0 means nothing is
 * selected, which StarForceControl checks before requesting or pricing.
 */
using UnityEngine;

/// <summary>
/// 升星物品数据
/// </summary>
public class StarForceData : BaseData
{
    private int m_ItemCodeSelected;
    private int m_QualitySelected;

    public int M_ItemCodeSelected
    {
        get { return m_ItemCodeSelected; }
    }

    public void SetItemCodeSelected(int itemCode)
    {
        m_ItemCodeSelected = itemCode;
    }

    public int M_QualitySelected
    {
        get { return m_QualitySelected; }
        set { this.m_QualitySelected = value; }
    }


    /// <summary>
    /// Same write as the M_QualitySelected setter.
    /// </summary>
    public void SetQualitySelected(int quality)
    {
        m_QualitySelected = quality;
    }

    public void Reset()
    {
        
    }
}
