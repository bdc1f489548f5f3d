/*
 * Exposes the tester's features to COM clients under the ProgID Tester.Numbers. The dispatch
 * interface fixes the DispIds that late-bound callers use. Numbers implements that interface,
 * mostly by forwarding to ScannScale and PictureRotation or by writing results to a text file the
 * caller names.
 */
using System;
using System.Text;
using System.IO;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace Tester
{
    #region COM Class and Interface

    [
        Guid("292ED617-5FFF-4F5F-A626-DF17EBA05871"),
        InterfaceType(ComInterfaceType.InterfaceIsIDispatch)
    ]
    public interface _Numbers
    {
        /// <summary>
        /// Late-bound callers invoke members by these DispIds, so renumbering them changes which
        /// method an existing call reaches.
        /// </summary>
        [DispId(1)]
        int GetDay();
        [DispId(2)]
        void GetWifiInfo(string InfoPath);
        [DispId(3)]
        bool StartListener(string FilePath);
        [DispId(4)]
        void PicRotation(string Sourcename, int Rorate);
    }

    /// <summary>
    /// ClassInterface None means COM clients see only the members of _Numbers.
    /// </summary>
    [
        Guid("6AF8A491-3567-444C-BC10-8783F3F2E4A8"),
        ClassInterface(ClassInterfaceType.None),
        ProgId("Tester.Numbers")
    ]
    public class Numbers : _Numbers
    {
        #region _Numbers Members
        private FileInfo file;

        public Numbers()
        {

        }
        public int GetDay()
        {

            // Creates or truncates d:/test.txt as an empty file, then returns today's day of the
            // month, from 1 to 31.
            file = new FileInfo(@"d:/test.txt");
            FileStream fs = file.Create();
            fs.Dispose();
            return DateTime.Today.Day;
        }

        //获取无线设备信息
        public void GetWifiInfo(string InfoPath)
        {
            string result = "";
            bool bResult = false;

            FileInfo file = new FileInfo(InfoPath);
            if (file.Exists)
            {
                file.Delete();
            }

            // Each line written has the form "SSID|quality" and ends in CRLF. If the scan fails or
            // finds nothing, the file holds a single message instead.
            StreamWriter wrfile = new StreamWriter(InfoPath, false, Encoding.Default);

            MyWifi mywifi = new MyWifi();
            bResult = mywifi.ScanSSID();

            if (mywifi.ssids.Count > 0 && bResult != false)
            {
                foreach (WIFISSID ssid in mywifi.ssids)
                {
                    result = result + ssid.SSID + "|" + ssid.wlanSignalQuality + "\r\n";
                }

            }
            else
            {
                result = "未检测到任何无线信号";
            }

            wrfile.Write(result);
            wrfile.Dispose();
        }


        //获取迪宝电子秤并测试迪宝电子秤是否可达
        public bool StartListener(string FilePath)
        {
            return ScannScale.StartListener(FilePath);
        }

        public void PicRotation(string SourceName, int Rorate)
        {
            PictureRotation.PictureRotate(SourceName, Rorate);
        }
        #endregion
    }

}
#endregion
