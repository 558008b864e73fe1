/*
 * Moves a selection among the BoxColliders under PanelBoxCollider with the W, A, S and D keys, and
 * outlines the selected collider with GL lines after the camera renders. Start selects the first
 * child collider found. Each key press calls Move, which refreshes the collider list and records,
 * for every collider lying wholly beyond the current one in that direction, the gap along the move
 * axis and the offset across it. CheckNext then picks the closest gap within precision and, among
 * those, the smallest cross offset. When that direction has no candidates, Move searches the
 * opposite side instead. OnPostRender uses this component's camera, so it only runs when the
 * component sits on a Camera object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One line segment, stored in viewport coordinates so GLDrawLine can redraw every segment
/// collected since the last ClearLines.
/// </summary>
public class joint{
    public Vector3 org;
    public Vector3 end;
}

public class DrawBoxLine : MonoBehaviour {
    public Material lineMaterial;
    /// <summary>
    /// Width of the band of gaps that CheckNext treats as one row or column; candidates inside it
    /// compete on cross offset instead.
    /// </summary>
    public float precision = 0.2f;
    /// <summary>
    /// World depth given to all four outline corners before they are projected to the screen.
    /// </summary>
    public float z;
    /// <summary>
    /// Segments collected by GLDrawLine; OnPostRender empties it before adding each new outline.
    /// </summary>
    ArrayList posAL;
    ArrayList temppos;
    private enum DIRECTION { LEFT, RIGHT, UP, DOWN };

    public GameObject PanelBoxCollider;
    
    public BoxCollider[] PanelBoxColliders
    {
        get { return PanelBoxCollider.GetComponentsInChildren<BoxCollider>(); }
    }

    List<BoxCollider> ListBoxColliders = new List<BoxCollider>();


    /// <summary>
    /// The selected collider; Move starts from it and CheckNext replaces it.
    /// </summary>
    public BoxCollider curBoxCollider;

    public BoxCollider nextBoxCollider;

    private Bounds curBounds
    {
        get{return curBoxCollider.bounds;}
    }
    private Bounds nextBounds
    {
        get{return nextBoxCollider.bounds;}
    }

    /// <summary>
    /// One candidate from Move: x is the distance along the move direction and y the center offset
    /// across it, whatever the direction.
    /// </summary>
    class BoxColliderPosition
    {
        public BoxCollider boxCollider;
        public float x;
        public float y;
        public float z;
    }

	/// <summary>
	/// GetComponentInChildren can also return a collider on PanelBoxCollider itself.
	/// </summary>
	void Start () {
        temppos = new ArrayList();
        posAL = new ArrayList();

        curBoxCollider = PanelBoxCollider.GetComponentInChildren<BoxCollider>();
        FindUpper();
       
	}
	
	// Update is called once per frame
	void Update () {
        // The else-if chain handles at most one key per frame, checked in the order A, S, D, W.
        if (Input.GetKeyDown(KeyCode.A))
        {
            ClickLeft();
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            ClickDown();
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            ClickRight();
        }
        else if (Input.GetKeyDown(KeyCode.W))
        {
            ClickUp();
        }

	}

    // 找一个z大约的
    private void FindUpper()
    {
        float max = 100;
        // Rebuilt on every move, so colliders added or activated since the last move are included;
        // GetComponentsInChildren without includeInactive skips inactive objects.
        ListBoxColliders.Clear();
        foreach (var item in PanelBoxCollider.GetComponentsInChildren<BoxCollider>())
        {
            if (item.transform.GetComponent<UIButton>() == null && item.transform.GetComponent<UIInput>() == null)
            {
                if (max > item.bounds.center.z + item.bounds.size.z / 2)
                {
                    max = item.bounds.center.z + item.bounds.size.z / 2;
                }
            }
        }
        foreach (var item in PanelBoxCollider.GetComponentsInChildren<BoxCollider>())
        {
            ListBoxColliders.Add(item);
        }


    }

    private void ClickLeft()
    {
        Move(DIRECTION.LEFT);
    }

    private void ClickRight()
    {
        Move(DIRECTION.RIGHT);
    }

    private void ClickUp()
    {
        Move(DIRECTION.UP);
    }

    private void ClickDown()
    {
        Move (DIRECTION.DOWN);
    }

    // 获得一个正确的下一个boxCollider
    private void Move(DIRECTION direction)
    {
        int count = 0;
        FindUpper();
        nextBoxCollider = null;
        // Keys are filled as 0, 1, 2 … through count, so clearing here keeps them from colliding
        // with the previous move.
        BoxColliderPositions.Clear();
        foreach (var item in ListBoxColliders)
        {
            Bounds tempBoundsOther = item.bounds;
            switch (direction)
            {
                case DIRECTION.RIGHT:
                    // A candidate's left edge must lie past the current right edge, so the current
                    // collider and any overlapping collider are excluded. Example: current center
                    // 0, width 2 (right edge 1), other center 3, width 2 (left edge 2) gives x =
                    // 1.
                    if (tempBoundsOther.center.x - tempBoundsOther.size.x / 2 > curBoxCollider.bounds.center.x + curBoxCollider.bounds.size.x / 2)
                    {
                        BoxColliderPosition taa = new BoxColliderPosition();
                        taa.boxCollider = item;
                        taa.x = tempBoundsOther.center.x - tempBoundsOther.size.x / 2 - (curBoxCollider.bounds.center.x + curBoxCollider.bounds.size.x / 2);
                        taa.y = tempBoundsOther.center.y - curBoxCollider.bounds.center.y;
                        BoxColliderPositions[count++] = taa;
                    }
                     break;
                case DIRECTION.LEFT:
                    if (tempBoundsOther.center.x + tempBoundsOther.size.x / 2 < curBoxCollider.bounds.center.x - curBoxCollider.bounds.size.x / 2)
                    {
                        BoxColliderPosition taa = new BoxColliderPosition();
                        taa.boxCollider = item;
                        // The negation keeps the leftward gap positive, so CheckNext can compare
                        // it like a rightward one.
                        taa.x = -(tempBoundsOther.center.x + tempBoundsOther.size.x / 2 - (curBoxCollider.bounds.center.x - curBoxCollider.bounds.size.x / 2));
                        taa.y = tempBoundsOther.center.y - curBoxCollider.bounds.center.y;
                        BoxColliderPositions[count++] = taa;
                    }
                     break;
                case DIRECTION.UP:
                    if (tempBoundsOther.center.y - tempBoundsOther.size.y / 2 > curBoxCollider.bounds.center.y + curBoxCollider.bounds.size.y/2 )
                    {
                        BoxColliderPosition taa = new BoxColliderPosition();
                        taa.boxCollider = item;
                        // For vertical moves the axes swap: x holds the vertical gap and y the
                        // horizontal center offset, so CheckNext uses one rule for all four
                        // directions.
                        taa.x = tempBoundsOther.center.y - tempBoundsOther.size.y / 2 - (curBoxCollider.bounds.center.y + curBoxCollider.bounds.size.y / 2); ;
                        taa.y = tempBoundsOther.center.x - curBoxCollider.bounds.center.x;
                        BoxColliderPositions[count++] = taa;
                    }
                     break;
                case DIRECTION.DOWN:
                    if (tempBoundsOther.center.y + tempBoundsOther.size.y / 2 < curBoxCollider.bounds.center.y - curBoxCollider.bounds.size.y / 2 )
                    {
                        BoxColliderPosition taa = new BoxColliderPosition();
                        taa.boxCollider = item;
                        taa.x = -(tempBoundsOther.center.y + tempBoundsOther.size.y / 2 - (curBoxCollider.bounds.center.y - curBoxCollider.bounds.size.y / 2));
                        taa.y = tempBoundsOther.center.x - curBoxCollider.bounds.center.x;
                        BoxColliderPositions[count++] = taa;
                    }
                     break;
                default:
                     break;
            }
        }
        if (BoxColliderPositions.Count > 0)
        {
            CheckNext();
            // CheckNext always sets a collider when candidates exist, so this returns and the
            // opposite-side search only runs when the first pass found nothing.
            if (curBoxCollider != null)
            {
                return;
            }
        }

        // 如果当前方向没有，那么把方向倒过来
        foreach (var item in ListBoxColliders)
        {
            Bounds tempBoundsOther = item.bounds;
            switch (direction)
            {
                case DIRECTION.RIGHT://左面的
                    if (tempBoundsOther.center.x + tempBoundsOther.size.x / 2 < curBoxCollider.bounds.center.x - curBoxCollider.bounds.size.x / 2)
                    {
                        BoxColliderPosition taa = new BoxColliderPosition();
                        taa.boxCollider = item;
                        // Gaps in this pass come out negative, so the smallest x belongs to the
                        // farthest collider on the opposite side. A move with nothing ahead
                        // therefore wraps to the far end; the other three cases are signed the
                        // same way.
                        taa.x = tempBoundsOther.center.x + tempBoundsOther.size.x / 2 - (curBoxCollider.bounds.center.x - curBoxCollider.bounds.size.x / 2);
                        taa.y = tempBoundsOther.center.y - curBoxCollider.bounds.center.y;
                        BoxColliderPositions[count++] = taa;
                    }
                    break;
                case DIRECTION.LEFT:// 右边的
                    if (tempBoundsOther.center.x +  tempBoundsOther.size.x / 2 > curBoxCollider.bounds.center.x + curBoxCollider.bounds.size.x / 2)
                    {
                        BoxColliderPosition taa = new BoxColliderPosition();
                        taa.boxCollider = item;
                        taa.x = -(tempBoundsOther.center.x + tempBoundsOther.size.x / 2 - (curBoxCollider.bounds.center.x + curBoxCollider.bounds.size.x / 2));
                        taa.y = tempBoundsOther.center.y - curBoxCollider.bounds.center.y;
                        BoxColliderPositions[count++] = taa;
                    }
                    break;
                case DIRECTION.UP:
                    if (tempBoundsOther.center.y + tempBoundsOther.size.y / 2 < curBoxCollider.bounds.center.y - curBoxCollider.bounds.size.y / 2)
                    {
                        BoxColliderPosition taa = new BoxColliderPosition();
                        taa.boxCollider = item;
                        taa.x = tempBoundsOther.center.y + tempBoundsOther.size.y / 2 - (curBoxCollider.bounds.center.y - curBoxCollider.bounds.size.y / 2); ;
                        taa.y = tempBoundsOther.center.x - curBoxCollider.bounds.center.x;
                        BoxColliderPositions[count++] = taa;
                    }
                    break;
                case DIRECTION.DOWN:
                    if (tempBoundsOther.center.y - tempBoundsOther.size.y / 2 > curBoxCollider.bounds.center.y + curBoxCollider.bounds.size.y / 2)
                    {
                        BoxColliderPosition taa = new BoxColliderPosition();
                        taa.boxCollider = item;
                        taa.x = -(tempBoundsOther.center.y - tempBoundsOther.size.y / 2 - (curBoxCollider.bounds.center.y + curBoxCollider.bounds.size.y / 2));
                        taa.y = tempBoundsOther.center.x - curBoxCollider.bounds.center.x;
                        BoxColliderPositions[count++] = taa;
                    }
                    break;
                default:
                    break;
            }
        }

        if (BoxColliderPositions.Count > 0)
        {
            CheckNext();
            if (curBoxCollider != null)
            {
                return;
            }
        }
    }

    Dictionary<int, BoxColliderPosition> BoxColliderPositions = new Dictionary<int, BoxColliderPosition>();
    
    // 获得一个最靠近的BoxCollider
    private BoxCollider CheckNext()
    {
        if (BoxColliderPositions.Count == 0)
        {
            curBoxCollider = BoxColliderPositions[0].boxCollider;
            return curBoxCollider;
        }

        // 获得所有大约在同一行
        curBoxCollider = null;
        // Two passes: first find the smallest gap, then keep every candidate whose gap is less
        // than that gap plus precision.
        List<BoxColliderPosition> temp = new List<BoxColliderPosition>();

        BoxColliderPosition nearst = new BoxColliderPosition();
        nearst = null;
        foreach (var item in BoxColliderPositions.Values)
        {
            if (nearst == null)
            {
                nearst = item;
            }
            else if (nearst.x > item.x)
            {
                nearst = item;
            }
        }
        foreach (var item in BoxColliderPositions.Values)
        {
            if (item.x - precision < nearst.x)
            {
                temp.Add(item);
            }
        }
        if (temp == null)
        {
            return curBoxCollider;
        }
        foreach (var item in temp)
        {
            // Within the band, the smallest absolute cross offset wins. Example with precision
            // 0.2: A (x 0.1, y 0.5), B (x 0.25, y 0), C (x 0.5, y 0) gives a band x < 0.3 holding
            // A and B, and B is chosen.
            if (Mathf.Abs(nearst.y) > Mathf.Abs(item.y))
            {
                nearst = item;
            }
        }
        return curBoxCollider = nearst.boxCollider;

    }

    void GLDrawLine(Vector3 beg, Vector3 end)
    {
        GL.PushMatrix();
        GL.LoadOrtho(); // 视角正交摄像机  
        // GL.LoadOrtho maps 0–1 to the screen, so pixel coordinates from WorldToScreenPoint are
        // divided by the screen size.
        beg.x = beg.x / Screen.width;
        end.x = end.x / Screen.width;
        beg.y = beg.y / Screen.height;
        end.y = end.y / Screen.height;
        joint a = new joint();
        a.org = beg;
        a.end = end;
        // Each call appends its segment and then redraws every stored segment, so the fourth call
        // of one outline draws the whole rectangle.
        posAL.Add(a);

        // Without a material the segment is still stored, but nothing is drawn.
        if (lineMaterial == null)
        {
            return;
        }
        lineMaterial.SetPass(0);
        GL.Begin(GL.LINES);
        GL.Color(new Color(1f, 1f, 1f, 1f));
        for (int i = 0; i < posAL.Count; i++)
        {
            joint fu = (joint)posAL[i];
            Vector3 org = fu.org;
            Vector3 end1 = fu.end;
            GL.Vertex3(org.x, org.y, org.z);
            GL.Vertex3(end1.x, end1.y, end1.z);
        }
        GL.End();
        GL.Color(new Color(1f, 1f, 1f, 1f));
        GL.PopMatrix();
    }
    void ClearLines()
    {
        posAL.Clear();
    }
    void OnPostRender()
    {
        if (curBoxCollider != null)
        {
            ClearLines();
            var tempBounds = curBoxCollider.bounds;
            // Corners are top-left, top-right, bottom-left and bottom-right of the bounds, and the
            // edges below are drawn in the order top, right, bottom, left.
            var pos0 = new Vector3(tempBounds.center.x - tempBounds.size.x / 2, tempBounds.center.y + tempBounds.size.y / 2, z);
            var pos1 = new Vector3(tempBounds.center.x + tempBounds.size.x / 2, tempBounds.center.y + tempBounds.size.y / 2, z);
            var pos2 = new Vector3(tempBounds.center.x - tempBounds.size.x / 2, tempBounds.center.y - tempBounds.size.y / 2, z);
            var pos3 = new Vector3(tempBounds.center.x + tempBounds.size.x / 2, tempBounds.center.y - tempBounds.size.y / 2, z);
            Debug.Log(tempBounds.center.z);
            GLDrawLine(camera.WorldToScreenPoint(pos0), camera.WorldToScreenPoint(pos1));
            GLDrawLine(camera.WorldToScreenPoint(pos1), camera.WorldToScreenPoint(pos3));
            GLDrawLine(camera.WorldToScreenPoint(pos3), camera.WorldToScreenPoint(pos2));
            GLDrawLine(camera.WorldToScreenPoint(pos2), camera.WorldToScreenPoint(pos0));
        }

    }
}
