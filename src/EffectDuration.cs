/*
 * Holds a duration set in the inspector. The static helper reads it from the first such component
 * found on a game object or its children, and returns 0 when there is none.
 */
using UnityEngine;

public class EffectDuration : MonoBehaviour
{
    [SerializeField]
    private float m_Duration;

    void Start()
    {
    }

    void Update()
    {
    }

    public float GetDuration()
    {
        return m_Duration;
    }

    public static float GetEffectDuration(GameObject go)
    {
        // GetComponentInChildren also checks go itself, and it skips inactive children.
        EffectDuration effectDuration = go.GetComponentInChildren<EffectDuration>();

        if (effectDuration)
        {
            return effectDuration.GetDuration();
        }

        return 0f;
    }
}
