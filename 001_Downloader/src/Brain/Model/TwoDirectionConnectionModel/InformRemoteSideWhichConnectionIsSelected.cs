/*
 * Completes the selection handshake on one client: the command is sent, and the peer's reply is
 * awaited only if sending succeeded.
 */
using System.Net.Sockets;

namespace Downloader.Brain.Model.TwoDirectionConnectionModel
{
    public class InformRemoteSideWhichConnectionIsSelected
    {
        public bool Do(TcpClient tcpClient)
        {
            bool result = false;
            if (new SelectedConnectionCommand().Send(tcpClient) && new WaitForSelectedConnectionCommand(tcpClient).Do())
                result = true;
            return result;
        }
    }
}
