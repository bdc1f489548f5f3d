using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Tester;
using Xunit;

// All of these need UDP port 6000, so they stay in one class and run one at a time.
public class ScaleTests
{
    const string NoScale = "没有扫描到迪宝电子秤!";

    // Starts the listener, and once it holds the port sends each datagram from its own address.
    static bool Listen(string file, int length, params string[] senders)
    {
        Task<bool> listening = Task.Run(() => ((_Numbers)new Numbers()).StartListener(file));
        Thread.Sleep(1000);
        foreach (string sender in senders)
        {
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Parse(sender), 0)))
            {
                client.Send(new byte[length], length, new IPEndPoint(IPAddress.Loopback, 6000));
            }
        }
        Assert.True(listening.Wait(30000), "StartListener did not return");
        return listening.Result;
    }

    static string NewFile()
    {
        return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    }

    [Fact]
    public void StartListenerWritesTheScalesAddresses()
    {
        string file = NewFile();
        Assert.True(Listen(file, 260, "127.0.0.2", "127.0.0.3", "127.0.0.2"));
        Assert.Equal("127.0.0.2\n127.0.0.3\n", File.ReadAllText(file).Replace("\r\n", "\n"));
        // Scales that send only once: the scan ends once nothing more comes.
        file = NewFile();
        Assert.True(Listen(file, 260, "127.0.0.5", "127.0.0.6"));
        Assert.Equal("127.0.0.5\n127.0.0.6\n", File.ReadAllText(file).Replace("\r\n", "\n"));
    }

    [Fact]
    public void StartListenerFindsNoScaleAmongOtherSendersOrInSilence()
    {
        string file = NewFile();
        Assert.False(Listen(file, 100, "127.0.0.4", "127.0.0.4"));
        Assert.Equal(NoScale, File.ReadAllText(file).Trim());
        file = NewFile();
        Assert.False(Listen(file, 260));
        Assert.Equal(NoScale, File.ReadAllText(file).Trim());
    }

    [Fact]
    public void StartListenerWritesTheErrorWhenThePortIsTaken()
    {
        string file = NewFile();
        // Mono's UdpClient asks for address reuse, which would let both sockets bind the port.
        using (UdpClient taken = new UdpClient(AddressFamily.InterNetwork))
        {
            taken.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, false);
            taken.Client.Bind(new IPEndPoint(IPAddress.Loopback, 6000));
            Assert.False(((_Numbers)new Numbers()).StartListener(file));
        }
        Assert.Equal(new SocketException((int)SocketError.AddressAlreadyInUse).Message, File.ReadAllText(file).Trim());
    }
}
