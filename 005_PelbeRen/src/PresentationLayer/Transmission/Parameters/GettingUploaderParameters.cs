/*
 * Builds upload settings from ParametersContainer. It reads the upload path, port and server name
 * and fixes TCP and a timeout of 20.
 */
using System;
using TransmissionFiles.Common;
using Uploader.Params;

namespace PelbeRen.PresentationLayer.Transmission.Parameters
{
    internal class GettingUploaderParameters
    {
        public IUploaderParameters Get()
        {
            try
            {
                return new UploaderParameters
                {
                    ConnectionType = ConnectionTypes.TCP,

                    UploadPath = PelbeRen.Configuration.ParametersContainer.Instance.UploadPath.Value.ToString(),

                    Port = int.Parse(PelbeRen.Configuration.ParametersContainer.Instance.PortNumber.Value.ToString()),

                    RemoteDeviceIP = System.Net.IPAddress.Parse(PelbeRen.Configuration.ParametersContainer.Instance.ServerName.Value.ToString()),

                    Timeout = 20
                };
            }
            catch (Exception)
            {
                // Every failure collapses to null, for example "abc" as a port or a host name in
                // place of an IP address. UploaderController then shows its error alert.
                return null;
            }
        }
    }
}
