/*
 * Sends the selected-connection command to the peer as one ASCII frame of StreamBuffer.Size bytes,
 * padded with spaces.
 */
using System.Text;
using TransmissionFiles.Common;

namespace Uploader
{
    internal class SelectedConnectionCommand
    {
        /// <summary>
        /// Any exception, including one from a null client or a closed stream, becomes false; true
        /// means the whole frame was written.
        /// </summary>
        public bool Send(System.Net.Sockets.TcpClient tcpclient)
        {
            bool isSended = true;
            
            try
            {
                string messageAsString = this.GetMessageAsString();
                byte[] command = this.GetCommand(messageAsString);
                this.SendCommand(tcpclient, command);
            }
            catch
            {
                isSended = false;
            }

            return isSended;
        }

        private string GetMessageAsString()
        {
            return new CommandToString().Get(Command.SelectedConnection);
        }

        private byte[] GetCommand(string message)
        {
            // For example, if StreamBuffer.Size were 8, a 3-character command would become those 3
            // characters followed by 5 spaces.
            return Encoding.ASCII.GetBytes(message.PadRight(StreamBuffer.Size, ' '));
        }

        private void SendCommand(System.Net.Sockets.TcpClient tcpclient, byte[] command)
        {
            tcpclient.GetStream().Write(command, 0, command.Length);
        }
    }
}
