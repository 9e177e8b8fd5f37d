/*
 * Settings holder for the uploader. GettingUploaderParameters fills it with TCP, the parsed IP
 * address and port, the upload path, and a Timeout of 20.
 */
using TransmissionFiles.Common;
using Uploader.Params;

namespace PelbeRen.PresentationLayer.Transmission.Parameters
{
    internal class UploaderParameters : IUploaderParameters
    {
        public ConnectionTypes ConnectionType { get; set; }

        public System.Net.IPAddress RemoteDeviceIP { get; set; }

        public int Port { get; set; }

        public int Timeout { get; set; }

        public string UploadPath { get; set; }
    }
}
