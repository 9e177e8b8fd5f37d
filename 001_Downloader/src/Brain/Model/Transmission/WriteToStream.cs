/*
 * Writes one command as a fixed-size frame when constructed: padded with spaces to
 * StreamBuffer.Size and ASCII-encoded. Write exceptions reach the caller.
 */
using System.Text;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class to write to stream
    /// </summary>
    class WriteToStream
    {
        public WriteToStream(string message,Downloader.Brain.Model.ClientModel.Client client)
        {
            byte[] messageAsArray = Encoding.ASCII.GetBytes(message.PadRight(StreamBuffer.Size, ' '));
            client.GetStream().Write(messageAsArray, 0, messageAsArray.Length);
        }
    }
}
