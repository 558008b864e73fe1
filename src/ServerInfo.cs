public class ServerInfo
{
    public int serverID;
    public string address;
    public string name; //服务器名称
    public int[] port;
    public string charaddress;
    public byte per; //最大在线
    public byte status; //服务器状态 0（未开服-维护）1（火爆-繁忙）2（健康-空闲）
    /// <summary>
    /// ServerCollection titles a server as new only when this is exactly 1.
    /// </summary>
    public byte isNew; //是否是新服务器      
    public bool isUpdate; //是否需要在版本更新或者网站更新的时候 重新获取数据 true为是      
    public int GSCode;
    public bool isRechargeOpen = true;
}
