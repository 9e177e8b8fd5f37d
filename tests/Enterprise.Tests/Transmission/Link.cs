using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using PcPeer;
using TransmissionFiles.Common;
using Xunit;

namespace Enterprise.Tests.Transmission
{
    /// <summary>
    /// The libraries keep their settings in statics: one run at a time. Their ErrorCode is one
    /// per process and keeps the first error, and a run's threads may still set it after its
    /// end, so exit codes are checked on PcPeer processes only.
    /// </summary>
    [CollectionDefinition("Transmission", DisableParallelization = true)]
    public class TransmissionCollection { }

    /// <summary>Helpers: free ports, temp files, the two peers.</summary>
    public sealed class Link : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "tr-" + Guid.NewGuid().ToString("N"));
        public readonly int Port = FreePort();

        public Link()
        {
            Directory.CreateDirectory(Dir);
        }

        public static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void WaitListening()
        {
            for (int i = 0; i < 100 && !IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == Port); i++)
                Thread.Sleep(50);
        }

        public string File(string name, int size)
        {
            string path = Path.Combine(Dir, name);
            byte[] data = new byte[size];
            new Random(size).NextBytes(data);
            System.IO.File.WriteAllBytes(path, data);
            return path;
        }

        public Options Options(ConnectionTypes mode, string ip, int timeout = 5)
        {
            return new Options() { ConnectionType = mode, RemoteDeviceIP = IPAddress.Parse(ip), Port = Port, Timeout = timeout,
                DownloadPath = Path.Combine(Dir, "out.bin"), UploadPath = Path.Combine(Dir, "in.bin") };
        }

        public static T Quiet<T>(T peer) where T : Peer
        {
            peer.Print = line => { };
            return peer;
        }

        /// <summary>Starts the listening side first (it must hold the port), then the other.</summary>
        public (ReceivingPeer, SendingPeer) Run(Options receive, Options send, bool receiverListens = true)
        {
            ReceivingPeer d = Quiet(new ReceivingPeer());
            SendingPeer u = Quiet(new SendingPeer());
            Peer first = receiverListens ? d : u, second = receiverListens ? u : d;
            first.Run(receiverListens ? receive : send);
            WaitListening();
            second.Run(receiverListens ? send : receive);
            Assert.True(d.Done.Wait(10000) & u.Done.Wait(10000));
            return (d, u);
        }

        public void Dispose()
        {
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
