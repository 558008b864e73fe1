/*
 * Dialog for sending flowers to a chat user with a chosen count and a live charm total.
 * ForwardData reads the item, target nickname and maximum count from JSON. Typing or the held plus
 * and minus buttons clamp the count to between 1 and that maximum, and the count property
 * refreshes the earnings label. OnFlowerSend passes the current count to ChatManager.
 */
using UnityEngine;
using LitJson;

public class SendFlowerDialog : ForwardDataBehaviour
{
    #region inspector fields
    [SerializeField]
    private ResourceLoad avatar2D;
    [SerializeField]
    private UIInput input;
    [SerializeField]
    private UILabel earns;
    #endregion

    #region fields
    private int itemCode;
    private string nickname;
    private int maxCount;
    private int charmValue;

    private int _count;
    #endregion

    #region properties
    private int count
    {
        get
        {
            return _count;
        }
        set
        {
            // Updates earns only when the value changes: charmValue 5 and value 3 show 15.
            if (_count != value)
            {
                int newEarns = charmValue * value;
                earns.text = newEarns.ToString();

                _count = value;
            }
        }
    }
    #endregion

    #region ForwardDataBehaviour
    public override void ForwardData(string what)
    {
        JsonData dataObj = JsonMapper.ToObject(what);
        itemCode = dataObj["itemCode"].ToInt();
        nickname = dataObj["nickname"].ToString();
        maxCount = dataObj["count"].ToInt();
        
        // The last decimal digit of the item code picks the charm entry, so itemCode 1234 uses
        // flower_charm_value[4].
        int type = itemCode % 10;
        charmValue = ChatManager.flower_charm_value[type];

        // _count starts at 0, so setting 1 runs the setter and writes the first earnings value.
        count = 1;
        input.text = count.ToString();
        input.onInputChanged += OnCountChange;

        avatar2D.resourceName = itemCode.ToString();
    }
    #endregion

    #region button clicks
    void OnFlowerSend() 
    {
        Singleton<ChatManager>.instance.OnXGSendFlowerReq(nickname, itemCode, count);
    }

    void OnCountChange(string text)
    {
        int newVal = 1;
        // Empty or non-numeric text falls back to 1; with maxCount 10, typing 25 stores 10 and
        // rewrites the input.
        if (string.IsNullOrEmpty(text) || !int.TryParse(text, out newVal))
        {
            newVal = 1;
        }
        count = Mathf.Clamp(newVal, 1, maxCount);

        if (count != newVal)
        {
            input.text = count.ToString();
        }
    }

    void OnCountMinusPress()
    {
        OnCountMinus();
        // Steps once on press, then repeats after 0.8 s every 0.15 s until the release handler
        // cancels.
        InvokeRepeating("OnCountMinus", 0.8f, 0.15f);
    } 

    void OnCountPlusPress()
    {
        OnCountPlus();
        InvokeRepeating("OnCountPlus", 0.8f, 0.15f);
    }

    void OnCountMinusRelease()
    {
        CancelInvoke("OnCountMinus");
    }

    void OnCountPlusRelease()
    {
        CancelInvoke("OnCountPlus");
    }

    void OnCountMinus()
    {
        count = Mathf.Max(1, count - 1);
        input.text = count.ToString();
    }

    void OnCountPlus()
    {
        count = Mathf.Min(maxCount, count + 1);
        input.text = count.ToString();
    }
    #endregion
}
