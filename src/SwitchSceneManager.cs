/*
 * Tracks the current and previous scene states and runs scene switches one at a time.
 * GotoNextScene starts a load only while idle; a request made during a load is kept as a single
 * pending target, which EndLoadScene replays after a one-second delay. The loading phase is
 * advanced by the public Begin methods and returned to idle by EndLoadScene, and a raycast-ignore
 * callback stays registered on UICamera while a load runs. Going back uses one of three sources:
 * the fixed predecessor map, the last recorded main hub scene or the previous state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 切换不同场景管理器,包含当前场景和上个场景的状态记录
/// </summary>
public class SwitchSceneManager : Singleton<SwitchSceneManager>
{
    /// <summary>
    /// 存放上一个场景的状态
    /// </summary>
    private State m_LastState;
    /// <summary>
    /// 存放当前场景的状态
    /// </summary>
    private State m_CurState;
    /// <summary>
    /// 当前场景是否正在加载
    /// </summary>
    private SwitchSceneState m_CurLoadingState = SwitchSceneState.IDLE;
    /// <summary>
    /// 记录各个场景的堆栈信息
    /// </summary>
    private System.Collections.Generic.Stack<State> m_stackState = new System.Collections.Generic.Stack<State>();

    /// <summary>
    /// Only Lobby or CommunityHall is ever stored here, and it stays CommunityHall until one of
    /// those two is left.
    /// </summary>
    private State m_LastMainState = State.StateCommunityHall;

    /// <summary>
    /// Child-to-parent scene map used by BackToPreviousScene, filled lazily on first use.
    /// </summary>
    private Dictionary<State, State> _PreStateDic = new Dictionary<State, State>();

    public bool IsFinishLoadAsset()
    {
        // True while idle or while loading scene assets; the preload and level phases count as
        // unfinished.
        return m_CurLoadingState == SwitchSceneState.LoadingSceneAsset || m_CurLoadingState == SwitchSceneState.IDLE;
    }

    /// <summary>
    /// Pending target for a request made during a load; only the latest one is kept, and
    /// StateInvalid means none.
    /// </summary>
    private State m_NextState = State.StateInvalid;

    private void UpdatePreStateDic()
    {
        // Filled once, so later calls find it non-empty and return.
        if (_PreStateDic.Count == 0)
        {
            _PreStateDic.Add(State.StateCommunityHall, State.StateLogin);
            _PreStateDic.Add(State.StateRiftGame, State.StateRift);
            _PreStateDic.Add(State.StateRoom, State.StateLobby);
            _PreStateDic.Add(State.StateBabyShop, State.StateBaby);
            _PreStateDic.Add(State.StateBabyTree, State.StateBaby);
            _PreStateDic.Add(State.StateLadder, State.StateLadderPanel);
            _PreStateDic.Add(State.StateShop, State.StateShopEntry);
            _PreStateDic.Add(State.StateDisneyShop, State.StateShopEntry);
        }
    }

    public State GetCurState()
    {
        return m_CurState;
    }

    public State GetLastState()
    {
        return m_LastState;
    }

    public State GetLastMainState()
    {
        return m_LastMainState;
    }

    public void BackToPreviousScene()
    {
        UpdatePreStateDic();
        State targetState = State.StateCommunityHall;
        // States with no entry fall back to CommunityHall: StateBabyTree goes to StateBaby, but
        // StateLobby goes to CommunityHall.
        if (_PreStateDic.ContainsKey(m_CurState))
        {
            targetState = _PreStateDic[m_CurState];
        }
        GotoNextScene(targetState);
    }

    public void BackToLastMainScene()
    {
        GotoNextScene(m_LastMainState);
    }

    public void BackToLastScene()
    {
        GotoNextScene(m_LastState);
    }

    /// <summary>
    /// 设置并跳转到下一个场景
    /// </summary>
    /// <param name="state">加载场景所对应的枚举</param>
    public void GotoNextScene(State state)
    {
        // Last and current shift before LoadScene, so the LeaveScene event carries the new target
        // and the state being left.
        if (m_CurLoadingState == SwitchSceneState.IDLE)
        {
            m_LastState = m_CurState;
            m_CurState = state;

            UpdateLastMainState();

            LoadScene();
        }
        else
        {
            // A request for the scene already loading is dropped; any other request overwrites an
            // earlier pending one.
            if (state != m_CurState)
            {
                m_NextState = state;
            }
        }
    }

    private void UpdateLastMainState()
    {
        if (m_LastState == State.StateLobby || m_LastState == State.StateCommunityHall)
        {
            m_LastMainState = m_LastState;
        }
    }

    public void GotoNextSceneByName(string sceneName)
    {
        State state = GetStateByName(sceneName);
        if (state != State.StateInvalid)
        {
            GotoNextScene(state);
        }
    }

    public State GetStateByName(string sceneName)
    {
        // Compares the names of enum values 0 to 38; any other name yields StateInvalid, which
        // GotoNextSceneByName ignores.
        for (int i = 0; i < 39; i++)
        {
            State state = (State)i;
            if (state.ToString() == sceneName)
            {
                return state;
            }
        }

        return State.StateInvalid;
    }

    public string GetCurStateName()
    {
        return m_CurState.ToString();
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    private void LoadScene()
    {
        // ShieldUICamera returns true for every object and stays registered until EndLoadScene
        // removes it.
        UICamera.rayCastIgnoreCallBack += ShieldUICamera;
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.LeaveScene, m_CurState, m_LastState);
        // The load coroutine runs on the AssetUpdate instance; LoadScene itself leaves
        // m_CurLoadingState unchanged.
        AssetUpdate.instance.StartCoroutine(Preload.LoadSceneYield());
    }
    /// <summary>
    /// 开始切换场景
    /// </summary>
    public void BeginLoadScene()
    {
        // Sets the same phase as BeginLoadPreloadScene.
        m_CurLoadingState = SwitchSceneState.LoadingPreload;
    }
    /// <summary>
    /// 当前场景结束切换场景准备工作
    /// </summary>
    public void EndLoadScene()
    {
        UICamera.rayCastIgnoreCallBack -= ShieldUICamera;
        m_CurLoadingState = SwitchSceneState.IDLE;
        Singleton<EventControlSingleton<GlobleEventController, int>>.instance.TriggerEvent(GlobleEvent.EnterScene, m_CurState, m_LastState);
        // The queued state is handed to a delayed coroutine and cleared at once, so a new request
        // can queue while the coroutine waits.
        if (m_NextState != State.StateInvalid)
        {
            AssetUpdate.instance.StartCoroutine(DelayGotoNextScene(m_NextState));
            m_NextState = State.StateInvalid;
        }
    }

    System.Collections.IEnumerator DelayGotoNextScene(State nextState)
    {
        yield return new WaitForSeconds(1f);
        // If another load started during the wait, the queued scene is dropped.
        if (m_CurLoadingState == SwitchSceneState.IDLE)
        {
            GotoNextScene(nextState);
        }
    }
    /// <summary>
    /// 当前场景处于空闲状态
    /// </summary>
    /// <returns>true表示当前场景处于空闲状态</returns>
    public bool IsIdle()
    {
        return m_CurLoadingState == SwitchSceneState.IDLE;
    }
    /// <summary>
    /// 当前场景是否是预加载场景加载
    /// </summary>
    /// <returns>true表示当前场是预加载场景加载</returns>
    public bool IsPreloadScene()
    {
        return m_CurLoadingState == SwitchSceneState.LoadingSceneAsset;
    }
    /// <summary>
    /// 开始加载预加载场景的资源
    /// </summary>
    public void BeginLoadPreloadScene()
    {
        m_CurLoadingState = SwitchSceneState.LoadingPreload;
    }
    /// <summary>
    /// 开始加载当前场景资源
    /// </summary>
    public void BeginLoadCurSceneAsset()
    {
        m_CurLoadingState = SwitchSceneState.LoadingSceneAsset;
    }
    /// <summary>
    /// 开始加载场景真正内容
    /// </summary>
    public void BeginLoadCurScene()
    {
        m_CurLoadingState = SwitchSceneState.LoadingLevel;
    }

    bool ShieldUICamera(GameObject obj)
    {
        return true;
    }
}
