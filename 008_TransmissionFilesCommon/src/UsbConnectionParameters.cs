/*
 * Returns the same fixed remote address and port 8080 on every call, parsing the address text anew
 * each time.
 */
using System.Net;

namespace TransmissionFiles.Common
{
    public class UsbConnectionParameters
    {
        public IPAddress GetRemoteDeviceIP()
        {
            return IPAddress.Parse("192.168.55.101");
        }
        public int GetPort()
        {
            return 8080;
        }
    }
}
