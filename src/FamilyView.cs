/*
 * Main family view. It announces its opening and closing through the global game event hub, with
 * itself as the payload. It also shows or hides the task red dot from a byte flag and turns a
 * result code into a prompt: nothing for 0, one message for 1, and a generic error for any other
 * code.
 */
using UnityEngine;

public class FamilyView : BaseView
{
    public UISprite M_TaskRedDot;

    void Awake()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_VIEW_OPEN, this);
    }

    void OnDestroy()
    {
        Singleton<EventControlSingleton<GameEventControl, GameEvent>>.instance.TriggerEvent(GameEvent.FAMILY_VIEW_CLOSE, this);
    }

    public void RefreshTaskRedDot(params object[] objs)
    {
        // objs[0] must be a boxed byte, because unboxing a boxed int as byte throws. A value of 1
        // shows the dot and 0 hides it.
        byte state = (byte)objs[0];
        M_TaskRedDot.alpha = state;
    }

    public void RefreshInfo(int nRet)
    {
        switch (nRet)
        {
            case 0:
                break;
            case 1:
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.FMLY_CS_94], -250f);
                break;
            default:
                PromptDlg.getInstance.initSimple(UserMgr.getInstance.languageReader[LanguageKey.DATE_ERROR], -250f);
                break;
        }
    }
}
