/*
 * Settings holder passed to the downloader. GettingDownloaderParameters fills it with TCP, the
 * parsed server address and port, the download path, and a Timeout of 20.
 */
using Downloader;
using System.Net;
using TransmissionFiles.Common;

namespace PelbeRen.PresentationLayer.Transmission.Parameters
{
    internal class DownloaderParameters : IDownloaderParameters
    {
        public ConnectionTypes ConnectionType { get; set; }

        public IPAddress RemoteDeviceIP { get; set; }

        public int Port { get; set; }

        public int Timeout { get; set; }

        public string DownloadPath { get; set; }

    }
}
