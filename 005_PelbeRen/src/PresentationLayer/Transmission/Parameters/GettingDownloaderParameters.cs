/*
 * Builds download settings from the shared ParametersContainer configuration. The download path,
 * port and server name come from that configuration, while the connection type is fixed to TCP and
 * the timeout to 20.
 */
using Downloader;
using System;
using TransmissionFiles.Common;

namespace PelbeRen.PresentationLayer.Transmission.Parameters
{
    internal class GettingDownloaderParameters
    {
        public IDownloaderParameters Get()
        {
            try
            {
                return new DownloaderParameters
                {
                    ConnectionType = ConnectionTypes.TCP,

                    DownloadPath = PelbeRen.Configuration.ParametersContainer.Instance.DownloadPath.Value.ToString(),

                    Port = int.Parse(PelbeRen.Configuration.ParametersContainer.Instance.PortNumber.Value.ToString()),

                    RemoteDeviceIP = System.Net.IPAddress.Parse(PelbeRen.Configuration.ParametersContainer.Instance.ServerName.Value.ToString()),

                    Timeout = 20
                };
            }
            catch (Exception)
            {
                // Any exception here becomes null, which DownloaderController reads as invalid
                // input. Examples are a port text that int.Parse rejects or a server name that is
                // not a literal IP address.
                return null;
            }
        }
    }
}
