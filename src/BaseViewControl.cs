/*
 * Base classes for controllers driven by global game events. BaseControl's Init runs OnInit then
 * AddEvent, Update calls OnUpdate only while the active flag is set, and every handler added
 * through AddCustomerEvent is recorded so ClearEvents can unregister it. BaseViewControl keeps a
 * second set of view handlers. They are registered when the open-view event delivers a view, and
 * unregistered, followed by Reset, when the close-view event fires.
 */
using System.Collections.Generic;

public abstract class BaseControl
{
    //是否激活
    private bool m_bIsActive = false;
    protected abstract void AddEvent();
    protected abstract void OnUpdate();
    protected abstract void OnInit();
    public abstract void Reset();

    /// <summary>
    /// Mirrors each handler registered through AddCustomerEvent; Dictionary.Add rejects a second
    /// handler for the same event.
    /// </summary>
    protected Dictionary<GameEvent, EventHandler> m_CustomerEventDic = new Dictionary<GameEvent, EventHandler>();

    protected BaseControl()
    {
    }

    public void Update()
    {
        if (m_bIsActive)
        {
            OnUpdate();
        }
    }
    //设置激活
    protected void SetActive(bool value)
    {
        m_bIsActive = value;
    }

    protected bool IsActive()
    {
        return m_bIsActive;
    }

    //初始化
    public void Init()
    {
        // OnInit runs before AddEvent, so state built in OnInit exists before any handler is
        // registered.
        OnInit();
        AddEvent();
    }

    /// <summary>
    /// 增加定制事件
    /// </summary>
    protected void AddCustomerEvent(GameEvent gameEvent, EventHandler handler)
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(gameEvent, handler);
        m_CustomerEventDic.Add(gameEvent, handler);
    }

    /// <summary>
    /// 所有定制事件
    /// </summary>
    public virtual void ClearEvents()
    {
        foreach (var pair in m_CustomerEventDic)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(pair.Key, pair.Value);
        }
        m_CustomerEventDic.Clear();
    }

}

//视图控制基类，包括数据以及视图
public abstract class BaseViewControl<T> : BaseControl
    where T : BaseView
{
    //视图
    protected T kg;
    // The names the controls read the view under.
    protected T m_View { get { return kg; } set { kg = value; } }
    protected T view { get { return kg; } set { kg = value; } }
    protected T View { get { return kg; } set { kg = value; } }

    //初始化，第一次
    protected abstract void OnInitView(params object[] objs);

    //控件视图事件字典
    protected Dictionary<GameEvent, EventHandler> m_ViewEventDic = new Dictionary<GameEvent, EventHandler>();

    protected BaseViewControl()
    {
    }

    protected void AddCreateViewEvent(GameEvent value)
    {
        AddCustomerEvent(value, CreateView);
    }

    protected void AddOpenViewEvent(GameEvent value)
    {
        AddCustomerEvent(value, InitView);
    }

    protected void AddCloseViewEvent(GameEvent value)
    {
        AddCustomerEvent(value, CloseView);
    }

    /// <summary>
    /// 创建视图时
    /// </summary>
    /// <param name="objs"></param>
    protected virtual void OnCreateView(params object[] objs) { }



    /// <summary>
    /// 创建视图
    /// </summary>
    /// <param name="objs"></param>
    void CreateView(params object[] objs)
    {
        OnCreateView(objs);
    }

    /// <summary>
    /// 初始化视图
    /// </summary>
    void InitView(params object[] objs)
    {
        // objs[0] must be the view; if it is not a T, kg becomes null. View handlers are
        // registered before OnInitView, so they are live while it runs.
        kg = objs[0] as T;
        foreach (var pair in m_ViewEventDic)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.AddEventHandler(pair.Key, pair.Value);
        }
        OnInitView(objs);
    }

    /// <summary>
    /// 关闭视图
    /// </summary>
    /// <param name="objs"></param>
    void CloseView(params object[] objs)
    {
        foreach (var pair in m_ViewEventDic)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(pair.Key, pair.Value);
        }
        // The view handlers stay stored in m_ViewEventDic, so the next open registers them again.
        Reset();
    }

    //增加视图事件
    protected void AddSingleViewEvent(GameEvent gameEvent, EventHandler handler)
    {
        // Adding the same event twice throws, since Dictionary.Add rejects duplicate keys.
        m_ViewEventDic.Add(gameEvent, handler);
    }


    #region 基类实现
    /// <summary>
    /// 所有定制事件
    /// </summary>
    public override void ClearEvents()
    {
        // Removes custom handlers, then view handlers, and empties both dictionaries, so view
        // events must be added again before another open.
        base.ClearEvents();
        foreach (var pair in m_ViewEventDic)
        {
            Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.RemoveEventHandler(pair.Key, pair.Value);
        }
        m_ViewEventDic.Clear();
    }
    #endregion

}
