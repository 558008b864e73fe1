using UnityEngine;

/// <summary>
/// Glow that turns round a button while the component is enabled (a reward waiting, a new item);
/// disabling the component hides it.
/// </summary>
public class ButtonEftRound : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Eft;
    [SerializeField]
    private float m_Speed = 90f;

    void OnEnable()
    {
        if (m_Eft != null) m_Eft.SetActive(true);
    }

    void OnDisable()
    {
        if (m_Eft != null) m_Eft.SetActive(false);
    }

    void Update()
    {
        if (m_Eft != null) m_Eft.transform.Rotate(0f, 0f, -m_Speed * Time.deltaTime);
    }
}
