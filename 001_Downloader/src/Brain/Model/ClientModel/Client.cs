/*
 * Holds the TcpClient of an established connection and exposes only its stream, its connection
 * state and Close. IsConnected and Close tolerate an unset socket, but GetStream has no such
 * check, so SetTcpClient must be called first.
 */
using System.Net.Sockets;

namespace Downloader.Brain.Model.ClientModel
{
    public sealed class Client
    {
        private TcpClient TcpClient
        { get; set; }

        public void SetTcpClient(TcpClient tcpClient)
        {
            TcpClient = tcpClient;
        }

        public NetworkStream GetStream()
        {
            return TcpClient.GetStream();
        }

        public bool IsConnected()
        {
            bool isConnected = false;
            if (TcpClient != null)
            {
                isConnected = TcpClient.Connected;
            }
            return isConnected;
        }

        public void Close()
        {
            if (TcpClient != null)
            {
                TcpClient.Close();
            }
        }
    }
}
