/*
 * Sends the ConnectedToServer command to a connected client as one fixed-size frame. The command
 * string is padded with spaces to StreamBuffer.Size, ASCII-encoded and written to the socket
 * stream.
 */
using System.Net.Sockets;
using System.Text;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.ServerModel
{
    /// <summary>
    /// Class to define information about connected client
    /// </summary>
    class ConnectedCommand
    {
        public bool Send(TcpClient tcpclient)
        {
            bool isSentSuccessfully = true;
            try
            {

                string message = GetMessageAsString();
                byte[] command = GetCommand(message);
                SendCommand(tcpclient, command);
            }
            catch
            {
                // Any exception while building or writing the frame is swallowed and shows up only
                // as a false result.
                isSentSuccessfully = false;
            }

            return isSentSuccessfully;
        }

        private string GetMessageAsString()
        {
            return new CommandToString().Get(Command.ConnectedToServer);
        }

        private byte[] GetCommand(string message)
        {
            return Encoding.ASCII.GetBytes(message.PadRight(StreamBuffer.Size, ' '));
        }

        private void SendCommand(TcpClient tcpclient, byte[] command)
        {
            tcpclient.GetStream().Write(command, 0, command.Length);
        }
    }
}
