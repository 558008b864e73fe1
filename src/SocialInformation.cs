public class SocialInformation
{
    public string nickName; // 玩家名称(string 名称）[名称长度(byte)+名称字符串(UTF-8)]
    public int    userIndex;//玩家index
    public string headString = string.Empty;//图片名
    public byte sex; // 玩家性别(byte, 0女  1男，默认值为0)
    public ushort  level; // 玩家等级(ushort，默认值为0)
    public byte state; // 玩家在线状态(byte, 0离线,1在线)
    public byte   byNumberVip; // 会员等级(byte)
    public byte   byVip; // VIP(byte)(0：非VIP 1：VIP)
    public byte couple;
    public float latitude;
    public float longitude;
    public string familyName=string.Empty;
    public string cityName=string.Empty;
    public string xingzuo=string.Empty;

    /// <summary>
    /// Returns "vip0" for online, "vip0gray" for offline and an empty string for any other state
    /// value.
    /// </summary>
    public string M_StateBgName
    {
        get
        {
            string tempStr = string.Empty;
            if (state == (int)SocialData.LineState.Online)
            {
                tempStr = "vip0";//在线
            }
            else if (state == (int)SocialData.LineState.Offline)
            {
                tempStr = "vip0gray";//离线
            }
            return tempStr;
        }
    }

    public string M_Level
    {
        get
        {
            // Level 12 gives "Lv.12".
            return "Lv." + level;
        }
    }

    /// <summary>
    /// True when the current room has no slot for this nickname (GetSlotByNickName returns -1);
    /// setInRoom is its inverse.
    /// </summary>
    public bool setEnable
    {
        get
        {
            return (DataShortcut.M_RoomData.GetSlotByNickName(nickName) == -1);
        }
    }

    public bool setInRoom
    {
        get
        {
            return !setEnable;
        }
    }

    public bool setWoman
    {
        get
        {
            return sex == (int)Gender.Female ? true : false;
        }
    }

    public bool setMan
    {
        get
        {
            return sex == (int)Gender.Male ? true : false;
        }
    }

    public string memberVIPSpriteName
    {
        get
        {
            // Member level 3 gives "vip3".
            return "vip" + byNumberVip;
        }
    }
}
