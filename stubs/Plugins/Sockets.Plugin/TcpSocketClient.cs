// Stand-in for Sockets.Plugin's TcpSocketClient, over System.Net.Sockets (real TCP).
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Sockets.Plugin
{
    public class TcpSocketClient
    {
        TcpClient client = new TcpClient();

        /// <summary>The connected socket (null after DisconnectAsync).</summary>
        public Socket Socket => client?.Client;

        public Task ConnectAsync(string address, int port) => client.ConnectAsync(address, port);

        public Task DisconnectAsync()
        {
            client?.Close();
            client = null;
            return Task.CompletedTask;
        }
    }
}
