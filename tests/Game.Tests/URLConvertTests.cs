using System.Net.Sockets;
using Xunit;

// The host rewrite that points the addresses the game names at this machine (data/Settings/hosts.txt).
public class URLConvertTests
{
    [Fact]
    public void NamedServersPointAtThisMachine()
    {
        URLConvert.ClearIPDic();
        Assert.Equal("http://127.0.0.1:8082/c/v32?platform=Android", URLConvert.GetURLByIPType("http://serverlist.example:8082/c/v32?platform=Android"));
        Assert.Equal("127.0.0.1", URLConvert.GetURLByIPType("192.168.1.190"));
        Assert.Equal(AddressFamily.InterNetwork, URLConvert.GetAddressFamily("192.168.1.190"));
        Assert.Equal("http://other.example/x", URLConvert.GetURLByIPType("http://other.example/x"));
    }
}
