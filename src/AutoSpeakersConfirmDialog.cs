/*
 * Shows a send summary and passes its confirm click up to the AutoSpeakersView.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class AutoSpeakersConfirmDialog : ForwardDataBehaviour
{
    public UILabel txtContent;
    public UILabel txtCount;
    public UICheckbox cbDisplay;

    void Awake()
    {

    }


    public override void ForwardData(string what)
    {
        // Expects content and count joined by "``"; with fewer than two parts, parts[1] throws.
        string[] parts = Regex.Split(what, "``", RegexOptions.IgnoreCase);

        txtContent.text = parts[0];
        txtCount.text = parts[1];
    }

    void OnConfirmClick()
    {
        // Works only while this dialog sits two levels below the view.
        AutoSpeakersView asview = transform.parent.parent.GetComponent<AutoSpeakersView>();

        asview.OnConfirmClick();
    }
}
