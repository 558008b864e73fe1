/*
 * Sends guide requests under message id 4400: subcommand 0 fetches progress, and subcommand 2 sets
 * a guide id with a state byte. Replies are forwarded to NewGuideData. The component destroys
 * itself at Start when guiding is off.
 */
using UnityEngine;

public class NewGuideNetEvent : SingletonBehaviour<NewGuideNetEvent>
{
    void Start()
    {
        if (!SingletonBehaviour<NewPlayerGuideManager>.instance.isGuide)
        {
            Object.Destroy(gameObject);
        }
    }

    public void GuideGetStepIdReq()
    {
        LogManager.instance.DebugLog("NewPlayerGuide: req guide id");
        ClientSocket.instance.SendMessage(4400, 0);
    }

    public void GuideGetSetIdReq(int guideId, int state)
    {
        ClientSocket.instance.SendMessage(4400, 2, guideId, (byte)state);
    }

    void OnGuideGetStepIdAck(Message message)
    {
        Singleton<NewGuideData>.instance.OnGuideGetStepIdAck(message);
    }

    void OnGuideGetSetIdAck(Message message)
    {
        Singleton<NewGuideData>.instance.OnGuideGetSetIdAck(message);
    }
}
