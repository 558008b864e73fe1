using UnityEngine;

/// <summary>
/// Fades everything below it: each widget's own alpha times alpha. With inactiveWhenHide the
/// widgets are also disabled while alpha is 0. Reset takes the widgets' alphas afresh.
/// </summary>
public class UIPanelAlpha : MonoBehaviour
{
    public bool inactiveWhenHide = true;

    [SerializeField]
    private float m_Alpha = 1f;

    private UIWidget[] m_Widgets;
    private float[] m_BaseAlphas;

    public float alpha
    {
        get { return m_Alpha; }
        set { m_Alpha = Mathf.Clamp01(value); Apply(); }
    }

    public void Reset(float value)
    {
        m_Widgets = GetComponentsInChildren<UIWidget>(true);
        m_BaseAlphas = new float[m_Widgets.Length];
        for (int i = 0; i < m_Widgets.Length; ++i)
        {
            m_BaseAlphas[i] = m_Widgets[i].alpha;
        }
        alpha = value;
    }

    void Awake()
    {
        if (m_Widgets == null) Reset(m_Alpha);
    }

    private void Apply()
    {
        if (m_Widgets == null) Reset(m_Alpha);

        for (int i = 0; i < m_Widgets.Length; ++i)
        {
            if (m_Widgets[i] == null) continue;
            m_Widgets[i].alpha = m_BaseAlphas[i] * m_Alpha;
            if (inactiveWhenHide)
            {
                m_Widgets[i].enabled = m_Alpha > 0;
            }
        }
    }
}
