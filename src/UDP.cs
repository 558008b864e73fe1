/// <summary>
/// The only member, value 0.
/// </summary>
public enum UDP
{
    UDP_VOICE_CHAT,   //语音聊天
};
