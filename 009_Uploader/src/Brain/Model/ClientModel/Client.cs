/*
 * Wraps one TcpClient so other classes can get its stream or close it; SetTcpClient must come
 * first, since GetStream on an unset client throws.
 */
using System.Net.Sockets;

namespace Uploader.Brain.Model.ClientModel
{
    public sealed class Client
    {
        private TcpClient TcpClient { get; set; }

        public void SetTcpClient(TcpClient tcpClient)
        {
            TcpClient = tcpClient;
        }
       
        public NetworkStream GetStream()
        {
            return TcpClient.GetStream();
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
