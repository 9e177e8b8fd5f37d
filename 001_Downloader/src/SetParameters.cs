/*
 * Copies all five settings from the caller into the static DownloaderParameters, overwriting the
 * defaults without checks. Objects built afterwards, such as timeout checkers that read Timeout in
 * their constructor, see the new values.
 */
using TransmissionFiles.Common;

namespace Downloader
{
    class SetParameters
    {
        public void Execute(IDownloaderParameters downloaderParameters)
        {
            DownloaderParameters.ConnectionType = downloaderParameters.ConnectionType;
            DownloaderParameters.DownloadPath = downloaderParameters.DownloadPath;
            DownloaderParameters.Port = downloaderParameters.Port;
            DownloaderParameters.RemoteDeviceIP = downloaderParameters.RemoteDeviceIP;
            DownloaderParameters.Timeout = downloaderParameters.Timeout;
        }
    }
}
