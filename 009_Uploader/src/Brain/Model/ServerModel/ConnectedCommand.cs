/*
 * Sends the Connected command to a just-accepted client as one space-padded ASCII frame of
 * StreamBuffer.Size bytes, reporting success as a bool.
 */
using System.Net.Sockets;
using System.Text;
using TransmissionFiles.Common;
using Uploader.Params;

namespace Uploader.Brain.Model.ServerModel
{
    class ConnectedCommand
    {
        public bool Send(TcpClient tcpclient)
        {
            // Any exception, including one from a closed stream, makes Send return false instead
            // of throwing.
            bool result = true;
            
            try
            {
                string messageAsString = GetMessageAsString();
                byte[] messageToSend = GetCommand(messageAsString);
                SendCommand(tcpclient, messageToSend);               
            }
            catch
            {
                result = false;
            }
             
            return result;
        }

        private string GetMessageAsString()
        {
            return new CommandToString().Get(Command.Connected);
        }

        private byte[] GetCommand(string message)
        {
            // Padding fills the frame to its fixed size; a message already that long or longer is
            // left as it is.
            return Encoding.ASCII.GetBytes(message.PadRight(StreamBuffer.Size, ' '));
        }

        private void SendCommand(TcpClient tcpclient, byte[] command)
        {
            tcpclient.GetStream().Write(command, 0, command.Length);
        }
    }
}
