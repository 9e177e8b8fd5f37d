/*
 * Read-only settings for a run: connection type, remote address, port, timeout and download folder
 * path.
 */
using System.Net;
using TransmissionFiles.Common;

namespace Downloader
{
    public interface IDownloaderParameters
    {
        ConnectionTypes ConnectionType { get; }
        IPAddress RemoteDeviceIP { get; }
        int Port { get; }
        int Timeout { get; }
        string DownloadPath { get; }
    }
}
