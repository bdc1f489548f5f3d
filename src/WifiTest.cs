/*
 * Lists the wireless networks visible to this machine through the NativeWifi wrapper. ScanSSID
 * walks every WLAN interface and turns each available network into a WIFISSID. Each entry holds
 * the decoded name, signal quality, the names of the security algorithms, and the interface that
 * saw the network. Entries are appended to the public ssids list, which callers read after
 * ScanSSID returns true.
 */
using System.Collections.Generic;
using System.Text;


using NativeWifi;

namespace Tester
{
    class MyWifi
    {
        public List<WIFISSID> ssids = new List<WIFISSID>();


        public MyWifi()
        {
            this.ssids.Clear();
         }

        static string GetStringForSSID(Wlan.Dot11Ssid ssid)
        {
            // Only the first SSIDLength bytes of the fixed SSID buffer hold the name, and they are
            // decoded as UTF-8.
            return Encoding.UTF8.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }
        
        //查询SSID
        public bool ScanSSID()
        {
            try
            {
                WlanClient WcWork = new WlanClient();

                //这里牵涉到具体的Wifi的实现

                foreach (WlanClient.WlanInterface wlanInterface in WcWork.Interfaces)
                {

                    //parse every wifi interface to get the wifi signal value
                    Wlan.WlanAvailableNetwork[] WNetworks = wlanInterface.GetAvailableNetworkList(0);
                    // A network seen by two interfaces is added once for each interface. ssids is
                    // not cleared here, so repeated calls keep adding entries.
                    foreach (Wlan.WlanAvailableNetwork WNetwork in WNetworks)
                    {
                        WIFISSID WNetworksID = new WIFISSID();
                        WNetworksID.wlanInterface = wlanInterface;

                        WNetworksID.wlanSignalQuality = (int)WNetwork.wlanSignalQuality;
                        WNetworksID.SSID = GetStringForSSID(WNetwork.dot11Ssid);
                        WNetworksID.dot11DefaultAuthAlgorithm = WNetwork.dot11DefaultAuthAlgorithm.ToString();
                        WNetworksID.dot11DefaultCipherAlgorithm = WNetwork.dot11DefaultCipherAlgorithm.ToString();
                        this.ssids.Add(WNetworksID);
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure returns false, but entries added before the failure stay in ssids.
                return false;
            }

            return true;
        }

    }


    //ssid型定义
    class WIFISSID
    {

        /// <summary>
        /// Signal quality as reported by the WLAN API, from 0 to 100.
        /// </summary>
        public int wlanSignalQuality;

        public WlanClient.WlanInterface wlanInterface;


        //无线连接中的  SSID：
        public string SSID = "NONE";

        //无线连接中的  dot11DefaultAuthAlgorithm:安全性（加密方式）
        public string dot11DefaultAuthAlgorithm = "";
        public string dot11DefaultCipherAlgorithm = "";

        //检测无线连接是否可达
        public bool networkConnectable = true;
        public string wlanNotConnectableReason = "";


    }



}
