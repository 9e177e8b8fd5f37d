/*
 * Builds the selected-connection command text, right-pads it with spaces to StreamBuffer.Size,
 * encodes it as ASCII and writes the whole frame to the client's stream.
 */
using System.Text;
using System.Net.Sockets;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model
{
    class SelectedConnectionCommand
    {
        public bool Send(TcpClient tcpclient)
        {
            bool result = true;
            try
            {
                string message = GetMessageAsString();
                byte[] command = GetCommand(message);
                SendCommand(tcpclient, command);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        string GetMessageAsString()
        {
            return new CommandToString().Get(Command.ConnectionSelected);
        }

        byte[] GetCommand(string message)
        {
            return Encoding.ASCII.GetBytes(message.PadRight(StreamBuffer.Size, ' '));
        }

        void SendCommand(TcpClient tcpclient, byte[] command)
        {
            tcpclient.GetStream().Write(command, 0, command.Length);
        }
    }
}
