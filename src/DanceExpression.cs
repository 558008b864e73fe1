/*
 * Shows emoticon bubbles above dancers. Roles are registered by slot through the SignUp event.
 * When data is initialised, the expression button is shown only if the local nickname is in the
 * slots map. Clicking an expression sends it out. Each received expression shows an animated
 * sprite at the sender's slot and keeps it above that role's head for 5 seconds of
 * DanceControl.realTime. A repeat within that time restarts the timer, and
 * m_bChooseExpression[slot] stops a second follower coroutine from starting.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using UnityEngine;

//跳舞表情
public class DanceExpression : EventBehaviour
{
    public Transform[] playerShowExpressions;
    public UIButtonTween buttonTween;
    public GameObject showExpression;
    private bool[] m_bChooseExpression;
    private UISpriteAnimation[] anim;
    private UISprite[] sprite;
    private float[] m_startTime;
    private Billboard[] m_billboard;
    private UISpriteAnimation[] m_exprSpriteAnim;
    private bool m_bExpressAnim;

    /// <summary>
    /// Keyed by slot, so the role list stays in slot order.
    /// </summary>
    private SortedDictionary<int, DanceRole> danceRoleGroup = new SortedDictionary<int, DanceRole>();

    /// <summary>
    /// Builds a new array on each access. GetExpression indexes it by slot, so an index matches a
    /// slot number when the registered slots run 0, 1, 2 and so on.
    /// </summary>
    public DanceRole[] danceRoles { get { return new List<DanceRole>(danceRoleGroup.Values).ToArray(); } }

    /// <summary>
    /// Every per-slot array is sized to playerShowExpressions. Each of those transforms needs a
    /// UISpriteAnimation, a UISprite and a Billboard.
    /// </summary>
    void Awake()
    {
        EventControl<DanceControl, int>.instance.AddEventHanlder(RoleEvent.SignUp, RegisterRole);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.InitData, StartExpression);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.DanceGetExpression, GetExpression);
        EventControl<DanceControl, int>.instance.AddEventHanlder(DanceEvent.EndNotes, EndNotes);

        m_bChooseExpression = new bool[playerShowExpressions.Length];
        anim = new UISpriteAnimation[playerShowExpressions.Length];
        sprite = new UISprite[playerShowExpressions.Length];
        m_startTime = new float[playerShowExpressions.Length];
        m_billboard = new Billboard[playerShowExpressions.Length];
        m_exprSpriteAnim = buttonTween.GetComponentsInChildren<UISpriteAnimation>();

        for (int i = 0; i < playerShowExpressions.Length; i++)
        {
            anim[i] = playerShowExpressions[i].GetComponent<UISpriteAnimation>();
            sprite[i] = anim[i].GetComponent<UISprite>();
            m_billboard[i] = playerShowExpressions[i].GetComponent<Billboard>();
        }
    }

    private void StartExpression(params object[] args)
    {
        JsonData danceJson = JsonMapper.ToObject(EventControl<DanceControl, int>.instance.danceData);
        showExpression.SetActive(danceJson["slots"].ContainsKey(DataShortcut.GetMyDatail().M_NickName));
    }

    void RegisterRole(params object[] args)
    {
        string jRole = (string)args[0];
        JsonData role = JsonMapper.ToObject(jRole);
        byte slot = role["slot"].ToByte();
        danceRoleGroup[slot] = (DanceRole)args[1];
    }

    /// <summary>
    /// The clicked button's sprite name prefix is the expression that gets sent.
    /// </summary>
    public void OnClickExpression(GameObject obj)
    {
        m_bExpressAnim = !m_bExpressAnim;
        string sExpression = obj.GetComponent<UISpriteAnimation>().namePrefix;
        buttonTween.Play(true);
        JsonData json = new JsonData();
        json["expression"] = sExpression;
        EventControl<DanceControl, int>.instance.TriggerEvent(DanceEvent.DanceSendExpression, json.ToJson());
    }

    /// <summary>
    /// The slot indexes the per-slot arrays, so it must be below playerShowExpressions.Length.
    /// </summary>
    void GetExpression(params object[] args)
    {
        string json = (string)args[0];
        JsonData jdata = JsonMapper.ToObject(json);
        byte slot = jdata["slot"].ToByte();
        string expression = jdata["expression"].ToString();
        anim[slot].namePrefix = expression;
        anim[slot].isEnabled = true;
        m_billboard[slot].enabled = true;
        sprite[slot].alpha = 1;
        m_startTime[slot] = EventControl<DanceControl, int>.instance.realTime;
        if (danceRoles[slot].head != null)
        {
            playerShowExpressions[slot].position = danceRoles[slot].head.position;
        }
        if (!m_bChooseExpression[slot])
        {
            StartCoroutine(ShowShortTime(slot, expression));
        }
    }

    /// <summary>
    /// The loop ends 5 seconds after the latest m_startTime. It ends early, hiding the bubble, if
    /// the role or its head is missing.
    /// </summary>
    IEnumerator ShowShortTime(byte slot, string expression)
    {
        m_bChooseExpression[slot] = true;
        if (danceRoles[slot] == null)
        {
            SetDisable(slot);
            yield break;
        }
        while (EventControl<DanceControl, int>.instance.realTime - m_startTime[slot] < 5)
        {
            yield return new WaitForEndOfFrame();
            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(playerShowExpressions[slot], false);
            if (danceRoles[slot].head != null)
            {
                // Moves the bubble by the gap between a point 0.17 above the head and the centre
                // of the bubble's widget bounds. Its visual centre then lands on that point after
                // each frame.
                playerShowExpressions[slot].position += danceRoles[slot].head.position + new Vector3(0, 0.17f) - bounds.center;
            }
            else
            {
                SetDisable(slot);
                yield break;
            }
        }
        SetDisable(slot);
    }

    /// <summary>
    /// Clearing m_bChooseExpression lets the next expression for this slot start a new follower.
    /// </summary>
    void SetDisable(byte slot)
    {
        sprite[slot].alpha = 0;
        anim[slot].isEnabled = false;
        m_bChooseExpression[slot] = false;
        m_billboard[slot].enabled = false;
    }

    void EndNotes(params object[] args)
    {
        showExpression.SetActive(false);
    }

    //播放表情按钮动画
    void PlaySpriteAnim()
    {
        // Applies the flag that OnClickExpression and SetPlayActive toggle to every sprite
        // animation under the button tween.
        for (int i = 0; i < m_exprSpriteAnim.Length; i++)
        {
            m_exprSpriteAnim[i].enabled = m_bExpressAnim;
        }
    }

    void SetPlayActive()
    {
        m_bExpressAnim = !m_bExpressAnim;
    }
}
