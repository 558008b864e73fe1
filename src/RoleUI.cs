/*
 * Drives a head-up UI node above a role: a player name label, a row of badge icons and extra
 * transforms, stacked vertically in m_TotalUITrans. The node follows a marker transform. In 3D
 * mode a coroutine started in Start copies the marker position plus offset. Once ChangeTo2D runs,
 * a second coroutine projects that point through the marker's camera into the UI camera.
 * m_bIsForceUpdate is the shared signal that makes either coroutine reposition when continuous
 * following is off.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class RoleUI : BaseView
{
    /// <summary>
    /// Spacing in UI units: the vertical step between stacked nodes in 2D mode, and the horizontal
    /// step between badge icons.
    /// </summary>
    const int CONST_2D_DUR_HEIGHT = 30;
    /// <summary>
    /// Vertical step between stacked nodes in 3D mode.
    /// </summary>
    const int CONST_3D_DUR_HEIGHT = 45;

    public GameObject M_BadgePrefab;
    public Transform M_BadgeNode;

    public UILabel M_PlayerNameLabel;

    [SerializeField]
    private Vector3 m_RingOffset;
    [SerializeField]
    private Vector3 m_RingScale;

    private Transform m_Marker;
    private Vector3 m_Offset;

    #region Need Save
    private List<ResourceLoad> m_ResoureLoads = new List<ResourceLoad>();
    private bool m_IsVisible;
    private bool m_Is2D;
    private bool m_IsFollowState = true;

    /// <summary>
    /// List order sets the vertical stack: the name sits at index 0 when present, the badge node
    /// follows it, and extra transforms are appended at the end.
    /// </summary>
    private List<Transform> m_TotalUITrans = new List<Transform>();
    /// <summary>
    /// -1 until InitPlayerName inserts the label.
    /// </summary>
    private int m_PlayNameIndex = -1;
    /// <summary>
    /// -1 until InitBadges inserts the badge node.
    /// </summary>
    private int m_BadgeIndex = -1;
    private int m_CurHeight;
    #endregion

    private bool m_bIsForceUpdate;

    private void Start()
    {
        StartCoroutine("UpdateUINodePos");
    }

    #region behavior
    /// <summary>
    /// Reuses pooled badge loaders and instantiates from the prefab only for missing entries. Icons
    /// are centered horizontally at x = (-0.5n + i + 0.5) * 30, so three badges sit at -30, 0 and
    /// 30. Pool entries past the badge count are deactivated. The badge node is inserted right
    /// after the name only once and stays even if later calls pass no badges.
    /// </summary>
    public void InitBadges(List<int> badgeIds)
    {
        for (int i = m_ResoureLoads.Count; i < badgeIds.Count; i++)
        {
            m_ResoureLoads.Add(null);
        }
        for (int i = 0; i < badgeIds.Count; i++)
        {
            if (m_ResoureLoads[i] == null)
            {
                GameObject newLoad = Instantiate(M_BadgePrefab) as GameObject;
                newLoad.transform.parent = M_BadgePrefab.transform.parent;
                newLoad.transform.localScale = Vector3.one;
                m_ResoureLoads[i] = newLoad.GetComponent<ResourceLoad>();
            }
            m_ResoureLoads[i].transform.localPosition = new Vector3((-0.5f * badgeIds.Count + i + 0.5f) * CONST_2D_DUR_HEIGHT, 0.73f, 0);
            m_ResoureLoads[i].gameObject.SetActive(true);
            m_ResoureLoads[i].resourceName = badgeIds[i] + "_s";
        }

        for (int i = badgeIds.Count; i < m_ResoureLoads.Count; i++)
        {
            m_ResoureLoads[i].gameObject.SetActive(false);
        }



        if (badgeIds.Count > 0 && m_BadgeIndex == -1)
        {
            if (m_TotalUITrans.Count > m_PlayNameIndex + 1)
            {
                m_TotalUITrans.Insert(m_PlayNameIndex + 1, M_BadgeNode);
            }
            else
            {
                m_TotalUITrans.Add(M_BadgeNode);
            }
            m_BadgeIndex = m_PlayNameIndex + 1;
        }

        UpdateLocationPos(CONST_3D_DUR_HEIGHT);
    }

    public void InitPlayerName(int memberShip, string playerName)
    {
        M_PlayerNameLabel.text = Singleton<VIPManager>.instance.strColor[memberShip] + playerName;
        // Inserts the label at the front only once and moves the badge index to 1, so both indexes
        // stay in step with the list.
        if (!string.IsNullOrEmpty(M_PlayerNameLabel.text) && m_PlayNameIndex == -1)
        {

            if (m_TotalUITrans.Count > 0)
            {
                m_TotalUITrans.Insert(0, M_PlayerNameLabel.transform);
            }
            else
            {
                m_TotalUITrans.Add(M_PlayerNameLabel.transform);
            }
            m_PlayNameIndex = 0;

            if (m_BadgeIndex != -1)
            {
                m_BadgeIndex = m_PlayNameIndex + 1;
            }
        }

        UpdateLocationPos(CONST_3D_DUR_HEIGHT);
    }

    /// <summary>
    /// Places node i at height i * dur; with the 3D step of 45, the name sits at 0, the badges at
    /// 45 and the next node at 90.
    /// </summary>
    private void UpdateLocationPos(int dur)
    {
        for (int i = 0; i < m_TotalUITrans.Count; i++)
        {
            m_TotalUITrans[i].localPosition = new Vector3(0, i * dur, 0);
        }
    }

    /// <summary>
    /// The off-then-on toggle runs the object's OnDisable and OnEnable callbacks again after
    /// reparenting.
    /// </summary>
    public void AddRingPic(Transform trans)
    {
        trans.parent = M_PlayerNameLabel.transform.parent;
        trans.localPosition = m_RingOffset;
        trans.localScale = m_RingScale;
        trans.gameObject.SetActive(false);
        trans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Skips the insert when trans is already the last node, so repeated calls with the same
    /// transform don't add it twice. The layout is redone either way.
    /// </summary>
    public void AddExTrans(Transform trans)
    {
        if (m_TotalUITrans.Count == 0 || m_TotalUITrans[m_TotalUITrans.Count - 1] != trans)
        {
            trans.parent = M_BadgeNode.parent;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            m_TotalUITrans.Add(trans);
            trans.gameObject.SetActive(false);
            trans.gameObject.SetActive(true);
        }


        UpdateLocationPos(m_Is2D ? CONST_2D_DUR_HEIGHT : CONST_3D_DUR_HEIGHT);

        m_bIsForceUpdate = true;
    }

    public void ForceUpdate()
    {
        m_bIsForceUpdate = true;
    }

    #endregion

    /// <summary>
    /// Deactivates the pooled badge loaders.
    /// </summary>
    void OnDestroy()
    {
        for (int i = 0; i < m_ResoureLoads.Count; i++)
        {
            m_ResoureLoads[i].gameObject.SetActive(false);
        }
    }

    #region set value operation
    /// <summary>
    /// Sets 2D mode whatever value is; value instead gates the projection in Update2DPos. Setting
    /// m_Is2D ends the 3D follow loop at its next check, and each call starts another Update2DPos
    /// coroutine.
    /// </summary>
    public void ChangeTo2D(bool value, int layer)
    {
        m_Is2D = true;
        gameObject.SetActive(false);
        CommonUtil.ChangeLayer(TransCache, layer);
        gameObject.SetActive(true);
        TransCache.localPosition = Vector3.zero;
        TransCache.localScale = Vector3.one;

        M_BadgeNode.parent.transform.localScale = Vector3.one;
        M_BadgeNode.localScale = Vector3.one;
        M_PlayerNameLabel.transform.localScale = new Vector3(20, 20, 1);
        UpdateLocationPos(CONST_2D_DUR_HEIGHT);

        StartCoroutine(Update2DPos(value, layer));

        m_bIsForceUpdate = true;
    }

    public void SetVisible(bool value)
    {
		if (value)
        {
            TransCache.localPosition = Vector3.zero;
        }
        else
        {
            // Hiding moves the node far away instead of deactivating it, so the GameObject stays
            // active and its coroutines keep running.
            TransCache.localPosition = new Vector3(99999, 99999, 99999);
        }

        m_IsVisible = value;
        m_bIsForceUpdate = true;
    }

    public void SetFollowMarker(Transform marker)
    {
        m_Marker = marker;
        m_bIsForceUpdate = true;
    }

    public void SetFollowMarkerOffset(Vector3 offset)
    {
        m_Offset = offset;
    }
    #endregion

    #region coroutines

    /// <summary>
    /// Runs once per frame until 2D mode is set. While following, it snaps to the marker plus
    /// offset every frame. Otherwise it moves only on the first pass or when forced: it snaps,
    /// waits half a second, then snaps again to pick up any move made in between.
    /// </summary>
    IEnumerator UpdateUINodePos()
    {
        Transform preMarker = null;
        while (!m_Is2D)
        {
            yield return 1;
            if (m_Marker != null)
            {
                if (m_IsFollowState)
                {
                    TransCache.position = m_Marker.position + m_Offset;
                    continue;
                }
                else
                {


                    if (preMarker == null || m_bIsForceUpdate)
                    {
                        m_bIsForceUpdate = false;

                        preMarker = m_Marker;
                        TransCache.position = m_Marker.position + m_Offset;
                        yield return new WaitForSeconds(0.5f);
                        TransCache.position = m_Marker.position + m_Offset;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The force flag is set even when the state doesn't change, so the node is repositioned once
    /// either way.
    /// </summary>
    public void SetFollowState(bool value)
    {
        if (m_IsFollowState != value)
        {
            m_IsFollowState = value;
        }
        m_bIsForceUpdate = true;
    }

    /// <summary>
    /// Never ends on its own. Both cameras are looked up by layer once and then cached. The force
    /// flag is cleared only when a marker exists, so a forced update waits until one is set.
    /// </summary>
    IEnumerator Update2DPos(bool value, int layer)
    {
        Camera renderCamera = null;
        Camera uicamera = null;
        while (true)
        {
            yield return 1;
            if (m_IsVisible && value)
            {
                if (m_Is2D && (m_IsFollowState || m_bIsForceUpdate))
                {
                    if (m_Marker != null)
                    {
                        m_bIsForceUpdate = false;

                        if (renderCamera == null)
                        {
                            renderCamera = NGUITools.FindCameraForLayer(m_Marker.gameObject.layer);
                        }

                        if (uicamera == null)
                        {
                            uicamera = NGUITools.FindCameraForLayer(layer);
                        }

                        if ((renderCamera != null) && (uicamera != null))
                        {
                            Vector3 worldPos = renderCamera.WorldToScreenPoint(m_Marker.position + m_Offset);
                            Vector3 pos = uicamera.ScreenToWorldPoint(worldPos);
                            TransCache.position = pos;
                        }
                    }
                }
            }
        }
    }

    #endregion

}
