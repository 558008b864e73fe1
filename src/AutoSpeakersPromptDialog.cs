/*
 * Shows the forwarded string unchanged as the dialog's text.
 */
using UnityEngine;

public class AutoSpeakersPromptDialog : ForwardDataBehaviour
{
    public UILabel txtContent;

    void Awake()
    {

    }


    public override void ForwardData(string what)
    {
        txtContent.text = what;
    }
}
