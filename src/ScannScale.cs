/*
 * Listens for UDP datagrams on port 6000 to find devices on the local network and writes what it
 * finds to a text file. StartListener first waits up to about ten seconds for any datagram. It
 * then collects sender addresses until one repeats or the traffic stops, treating 260-byte
 * datagrams as scales and all others as other hosts. Finally it writes the scale addresses, a
 * not-found message, or an exception message. GetMacAddressBySendARP separately turns an IPv4
 * address into a colon-separated MAC string through the Windows ARP and Winsock APIs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Remoting;
using System.IO;
using System.Threading;

namespace Tester
{
    class ScannScale
    {
        /// <summary>
        /// This is the UDP port that StartListener binds. If another socket already holds it, the
        /// UdpClient constructor throws, and the catch block writes that message to the file.
        /// </summary>
        const int listenPort =6000;

        //监听UDP广播，扫描局域网内的电子秤并将结果写入文件
        public static bool StartListener(string FilePath)
        {
            bool bResult = false;
            string remoteHostIP = string.Empty;
            string arpResult = string.Empty;
            Boolean senderRepeated = false;
            int count = 0;
            UdpClient listener = null;
            StreamWriter writer = null;

            try
            {
                //如果文件存在则删除
                if (File.Exists(FilePath))
                {
                    File.Delete(FilePath);
                }

                //主机队列
                List<string> Scales = new List<string>();
                List<string> CompLan = new List<string>();

                Scales.Clear();
                listener = new UdpClient(listenPort);
                IPEndPoint remoteIpEndPoint = null;
                FileStream fs = new FileStream(FilePath,FileMode.Append);

                writer = new StreamWriter(fs, Encoding.Default);

                // The wait runs in 2 s steps. Five empty checks, about 10 s in all, leave count at
                // 5, which skips the receive loop and leads to the no-scale message.
                while ((listener.Available == 0) && (count < 5))
                {
                    Thread.Sleep(2000);
                    if (listener.Available == 0)
                    {
                        ++count;
                    }
                }
                // Scanning stops as soon as a sender repeats within its own list, or when no
                // datagram has come for 10 s.
                while ((!senderRepeated && (count < 5)))
                {
                    // Poll takes microseconds, so 10000000 means waiting up to 10 s for the next
                    // datagram before the scan ends.
                    if (!listener.Client.Poll(10000000, SelectMode.SelectRead))
                    {
                        break;
                    }
                    byte[] data = listener.Receive(ref remoteIpEndPoint);

                    remoteHostIP = remoteIpEndPoint.Address.ToString();

                    // Only datagrams exactly 260 bytes long count as scales. Each sender address
                    // is stored once per list.
                    if (data.Length == 260)
                    {
                        int index = Scales.FindIndex(s => s == remoteHostIP);

                        if (index < 0)
                        {
                            Scales.Add(remoteHostIP);
                        }
                        else
                        {
                            senderRepeated = true;
                        }
                        
                    }
                    else if (arpResult == "fail")
                    {
                        writer.WriteLine("{0}", "获取IP地址:" + remoteHostIP + " 的MAC地址失败!");
                        bResult =  false;
                    }
                    else
                    {
                        // Senders that are not scales go into their own list, so a repeat among
                        // them also ends the scan.
                        int index = CompLan.FindIndex(s => s == remoteHostIP);
                        if (index < 0)
                        {
                            CompLan.Add(remoteHostIP);
                        }
                        else
                        {
                            senderRepeated = true;
                        }
                    }
                }

                // When scales were found, the method writes one IPv4 address per line and returns
                // true. Otherwise it writes a single message line and returns false.
                if((count >=5 ) || (Scales.Count == 0))
                {
                    writer.WriteLine("{0}", "没有扫描到迪宝电子秤!");
                    bResult = false;


                }
                else
                {
                    foreach (string s in Scales)
                    {
                        writer.WriteLine("{0}", s);
                    }
                    bResult = true;
                }
                writer.Close();
            }
            catch (Exception ex)
            {
                if (writer != null)
                {
                    writer.Close();
                }
                 // The file is reopened in append mode, so the exception message follows anything
                 // written before the failure.
                 writer = new StreamWriter(FilePath, true,Encoding.Default);
                writer.WriteLine("{0}", ex.Message);
                bResult = false;
                writer.Close();
            }
            finally
            {
                // Closing the UdpClient releases port 6000 so that a later call can bind it again.
                if (listener != null)
                {
                    listener.Close();
                }
            }
            return bResult;
        }


        /// <summary>
        /// 通过Windows系统API SendARP获取指定远程主机Ip的mac地址
        /// </summary>
        /// <returns>指定远程主机Ip的mac地址</returns>
        public static string GetMacAddressBySendARP(string RemoteIP)
        {
            StringBuilder strRet = new StringBuilder();

            try
            {
                System.Net.IPHostEntry ip = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

                // inet_addr returns the IPv4 address in network byte order, which is the form
                // SendARP takes. SendARP then fills the low-order bytes of MacAddr with the six
                // hardware bytes.
                int DestIP = inet_addr(RemoteIP);				//目标主机IP地址
                Int64 MacAddr = new Int64();
                int MacAddrLen = 6;
                SendARP(DestIP, 0, ref MacAddr, ref MacAddrLen);//调用ARP Windows API  
                // The value is formatted as 12 hex digits. On little-endian Windows the first MAC
                // byte is the lowest-order pair, so it sits at the end of the string.
                string Tmp = System.Convert.ToString(MacAddr, 16).PadLeft(12, '0').ToUpper();
                int j = 12;
                // Pairs are read from the end backwards, so Tmp "FFEEDDCCBBAA" gives
                // "AA:BB:CC:DD:EE:FF", with no colon after the sixth pair.
                for (int i = 0; i < 6; i++)
                {
                    if (i == 5)
                    {
                        strRet.Append(Tmp.Substring(j - 2, 2));
                    }
                    else
                    {
                        strRet.Append(Tmp.Substring(j - 2, 2) + ":");
                    }
                    j -= 2;
                }
                return strRet.ToString();

            }
            catch
            {
                // Any exception raised during resolution or formatting makes the method return the
                // text "fail".
                return "fail";
            }
        }
        #region Window API声明
        [DllImport("Iphlpapi.dll", EntryPoint = "SendARP")]
        extern static int SendARP(int DestIP, int SrcIP, ref Int64 MacAddr, ref int PhyAddrLen);//获取MAC地址需要通过Windows SendARP SDK
        [DllImport("Ws2_32.dll", EntryPoint = "inet_addr")]
        private static extern int inet_addr(string ip);
        #endregion

    }
}
