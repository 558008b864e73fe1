using UnityEngine;

/// <summary>
/// One live wish effect in the wedding room: when it was spawned, its prefab name, the wish item
/// and the spawned object.
/// </summary>
public class EffectAssetInfo
{
    public float m_Key;
    public string m_EffectName;
    public int m_ItemID;
    public GameObject m_Assets;
}
