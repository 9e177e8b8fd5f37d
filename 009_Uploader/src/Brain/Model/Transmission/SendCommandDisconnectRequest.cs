/*
 * Sends DisconnectRequest to the server at construction; any exception is swallowed, so the caller
 * gets no sign whether it was sent.
 */
using TransmissionFiles.Common;
using Uploader.Brain.Model.ClientModel;

namespace Uploader.Brain.Model.Transmission
{
    class SendCommandDisconnectRequest
    {
        public SendCommandDisconnectRequest(Client client)
        {
            Send(client);
        }

        private void Send(Client client)
        {
            try
            {
                new WriteToStream(new CommandToString().Get(Command.DisconnectRequest), client);
            }
            catch
            { }
        }
    }
}
