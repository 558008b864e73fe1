/*
 * Shows a notice dialog with localized text looked up by param[0] and gives param[1] to the notice
 * system. One answer sends a guide request and continues at the step id parsed from its string.
 * The other continues with 0.
 */
using UnityEngine;

public class NewGuideSkipGuide : InstructionHandller
{
    private StepOverDelegate m_StepOver;
    public NewGuideSkipGuide()
    {
    }

     public void HandleInstruction(StepOverDelegate stepOverDel, string[] param)
    {
        m_StepOver = stepOverDel;
        string msg = UserMgr.getInstance.languageReader[param[0]];
        string skipStep = param[1];
        GameMainControl.instance.GetNoticeSystem().SetParam(skipStep);
        GameMainControl.instance.GetNoticeSystem().PopUpNoticeDlg(string.Empty, msg,SkipGuide,StepOver,false);
    }
    public void Stop()
    {
    }
    private void SkipGuide(string param)
    {
        SingletonBehaviour<NewGuideNetEvent>.instance.GuideGetSetIdReq(1, 1);
        m_StepOver(int.Parse(param));
    }
    private void StepOver(string param)
    {
        m_StepOver(0);
    }
}
