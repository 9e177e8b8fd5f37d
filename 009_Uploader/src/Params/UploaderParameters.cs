/*
 * Process-wide settings whose defaults stay in force until SetParameters overwrites them: server
 * mode, the loopback address, port 8080 and timeout 20.
 */
using System.Net;
using TransmissionFiles.Common;

namespace Uploader.Params
{
    internal class UploaderParameters
    {
        public static ConnectionTypes ConnectionType = ConnectionTypes.ServerType;
        public static IPAddress RemoteDeviceIP = IPAddress.Loopback;
        public static int Port = 8080;
        public static int Timeout = 20;
        public static string UploadPath = "a";
    }
}
