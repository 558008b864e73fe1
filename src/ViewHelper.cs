/*
 * Holds click handlers for entry buttons. Most of them switch SwitchSceneManager to a named State.
 * The shop, rank and super group buttons instead fire view create events, and the TV button only
 * shows the LIVE_CLOSE_NOTICE prompt.
 */
using UnityEngine;

public class ViewHelper : MonoBehaviour
{
    public ViewHelper()
    {
        return;
    }

    private void OnBabyClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateBaby);
        return;
    }

    private void OnCaiFengClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateCompose);
        return;
    }

    private void OnChengJiuClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateAchievement);
        return;
    }

    private void OnClickTV()
    {
        // Shows a prompt rather than switching scene.
        PromptDlg.getInstance.initSimple(LanguageKey.LIVE_CLOSE_NOTICE, -250f);
        return;
    }

    private void OnFamilyClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateFamily);
        return;
    }

    private void OnHuiZhangClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateBadgeSystem);
        return;
    }

    private void OnLobbyClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLobby);
        return;
    }

    /// <summary>
    /// Couple state 1 or 2 enters the marry scene, 0 shows the prompt for single players, and any
    /// other value does nothing.
    /// </summary>
    private void OnMarryClick()
    {
        switch (DataShortcut.GetMyDatail().GetCoupleState())
        {
            case 1:
            case 2:
            {
                Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateMarry);
                break;
            }
            case 0:
            {
                PromptDlg.getInstance.initSimple(LanguageKey.MARRY_CANTJOIN_SINGLE, -250f);
                break;
            }
        }
        return;
    }

    private void OnRankClick()
    {
        // Rank and shop open as views through events rather than through scene switches.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.RANKENTRY_VIEW_CREATE, new object[0]);
        return;
    }

    private void OnRiftClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateRift);
        return;
    }

    private void OnShopClick()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SHOPENTRY_VIEW_CREATE, new object[0]);
        return;
    }

    private void OnStateGardenClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateGarden);
        return;
    }

    private void OnStateLadderClick()
    {
        Singleton<SwitchSceneManager>.instance.GotoNextScene(State.StateLadderPanel);
        return;
    }

    private void OnSuperGroupClick()
    {
        // The create event carries true as its only argument.
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.SUPERGROUP_VIEW_CREATE, new object[] { true });
        return;
    }
}
