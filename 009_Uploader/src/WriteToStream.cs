/*
 * Writes a message to a client's stream as one ASCII frame padded with spaces to
 * StreamBuffer.Size. The write happens in the constructor, and any exception from the stream
 * reaches the caller.
 */
using System.Text;
using Uploader.Brain.Model.ClientModel;
using TransmissionFiles.Common;

namespace Uploader
{
    internal class WriteToStream
    {
        public WriteToStream(string message, Client client)
        {
            byte[] command = this.GetCommand(message);
            this.Send(command, client);
        }

        private byte[] GetCommand(string message)
        {
            return Encoding.ASCII.GetBytes(message.PadRight(StreamBuffer.Size, ' '));
        }

        private void Send(byte[] command, Client client)
        {
            client.GetStream().Write(command, 0, command.Length);
        }
    }
}
