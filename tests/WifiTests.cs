using System;
using System.IO;
using Tester;
using Xunit;

// Each test sets WLAN_NETWORKS, which the stand-in radio reads, so they run one at a time.
public class WifiTests
{
    const string NoSignal = "未检测到任何无线信号";

    static string Scan(string networks)
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        string list = null;
        if (networks != null)
        {
            list = Path.Combine(folder, "networks.txt");
            File.WriteAllText(list, networks);
        }
        Environment.SetEnvironmentVariable("WLAN_NETWORKS", list);
        try
        {
            string info = Path.Combine(folder, "info.txt");
            ((_Numbers)new Numbers()).GetWifiInfo(info);
            return File.ReadAllText(info);
        }
        finally
        {
            // Cleared in finally, so a failing test leaves no list for the next one.
            Environment.SetEnvironmentVariable("WLAN_NETWORKS", null);
        }
    }

    [Fact]
    public void GetWifiInfoWritesEachNetworkAndItsQuality()
    {
        // The input uses \n but the output uses \r\n, and the é must survive the UTF-8 round trip.
        Assert.Equal("Home|80\r\nCafé 5G|35\r\n", Scan("Home|80\nCafé 5G|35\n"));
    }

    [Fact]
    public void GetWifiInfoWritesTheNoSignalMessageWhenTheScanFailsOrFindsNothing()
    {
        Assert.Equal(NoSignal, Scan(null));
        Assert.Equal(NoSignal, Scan(""));
    }
}
