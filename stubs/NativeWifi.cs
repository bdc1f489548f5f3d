// STAND-IN for the Managed Wifi API (namespace NativeWifi) and the WLAN radio behind it, which this
// machine lacks. It holds only the members that src/WifiTest.cs uses. The radio is a text file named
// by the environment variable WLAN_NETWORKS, one network a line: "SSID|quality" (0 to 100). Where the
// variable is unset there is no WLAN service, and creating a WlanClient throws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace NativeWifi
{
    public static class Wlan
    {
        [Flags]
        public enum WlanGetAvailableNetworkFlags
        {
        }

        public enum Dot11AuthAlgorithm
        {
            IEEE80211_Open = 1
        }

        public enum Dot11CipherAlgorithm
        {
            None = 0
        }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanAvailableNetwork
        {
            public Dot11Ssid dot11Ssid;
            public uint wlanSignalQuality;
            public Dot11AuthAlgorithm dot11DefaultAuthAlgorithm;
            public Dot11CipherAlgorithm dot11DefaultCipherAlgorithm;
        }
    }

    public class WlanClient
    {
        private readonly string networksFile;

        public WlanClient()
        {
            networksFile = Environment.GetEnvironmentVariable("WLAN_NETWORKS");
            if (networksFile == null)
            {
                throw new InvalidOperationException("The WLAN service is not running.");
            }
        }

        // The stand-in radio has one interface.
        public WlanInterface[] Interfaces
        {
            get { return new[] { new WlanInterface(networksFile) }; }
        }

        public class WlanInterface
        {
            private readonly string networksFile;

            internal WlanInterface(string networksFile)
            {
                this.networksFile = networksFile;
            }

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                List<Wlan.WlanAvailableNetwork> networks = new List<Wlan.WlanAvailableNetwork>();
                foreach (string line in File.ReadAllLines(networksFile, Encoding.UTF8))
                {
                    if (line.Length == 0)
                    {
                        continue;
                    }
                    int bar = line.LastIndexOf('|');
                    byte[] ssid = Encoding.UTF8.GetBytes(line.Substring(0, bar));
                    Wlan.WlanAvailableNetwork network = new Wlan.WlanAvailableNetwork();
                    network.dot11Ssid.SSID = ssid;
                    network.dot11Ssid.SSIDLength = (uint)ssid.Length;
                    network.wlanSignalQuality = uint.Parse(line.Substring(bar + 1));
                    network.dot11DefaultAuthAlgorithm = Wlan.Dot11AuthAlgorithm.IEEE80211_Open;
                    network.dot11DefaultCipherAlgorithm = Wlan.Dot11CipherAlgorithm.None;
                    networks.Add(network);
                }
                return networks.ToArray();
            }
        }
    }
}
