/*
 * Sends the disconnect request frame as soon as it is constructed. Any write failure is swallowed
 * and no observer is told.
 */
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class is responsibe for disconnect stream
    /// </summary>
    class SendCommandDisconnectRequest
    {
        public SendCommandDisconnectRequest(ClientModel.Client client)
        {
            Send(client);
        }

        private void Send(ClientModel.Client client)
        {
            try
            {
                new WriteToStream(new CommandToString().Get(Command.DisconnectRequest), client);
            }
            catch { }
        }
    }
}
