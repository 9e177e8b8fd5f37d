/*
 * Holds process-wide static settings with defaults; SetParameters overwrites all five before the
 * download procedures are built.
 */
using System.Net;
using TransmissionFiles.Common;

namespace Downloader
{
    class DownloaderParameters
    {
        public static ConnectionTypes ConnectionType = ConnectionTypes.TwoDirection;
        public static IPAddress RemoteDeviceIP = IPAddress.Loopback;
        public static int Port = 8080;
        public static int Timeout = 20;
        public static string DownloadPath = "a";

    }
}
