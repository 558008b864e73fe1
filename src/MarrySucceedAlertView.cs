using UnityEngine;

/// <summary>
/// 结婚成功提醒界面
/// </summary>
public class MarrySucceedAlertView : BaseView {

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void ClosePanel()
    {
    }

    /// <summary>
    /// Empty; nothing happens when this is invoked.
    /// </summary>
    private void JoinWeddingRoom()
    {
    }
}
