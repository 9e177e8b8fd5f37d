/*
 * Builds the fixed ordered list of steps for one upload: each command sent to the server is
 * followed by a wait for its acknowledgement, then the end-of-transmission listener is started
 * before the file is sent.
 */
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Brain.Model.ClientModel;
using Uploader.Brain.Model.Transmission.Interfaces;

namespace Uploader.Brain.Model.Transmission
{
    class TransmissionProcedure
    {
        IWatchingObjectUploader _observer;
        Client _client;
        
        public TransmissionProcedure(Client client, IWatchingObjectUploader observer)
        {
            _client = client;
            _observer = observer;
        }

        public ICommand[] Get()
        {                    
            // The listener must precede SendFile because its Do returns at once and leaves a
            // thread watching the stream while SendFile blocks writing.
            return new ICommand[] { 
                new SendCommand(Command.StartServer, _observer, _client),
                new WaitForCommand(Command.StartServerOK, _observer, _client),
                new SendCommand(Command.ClientApplicationSend, _observer,_client),
                new WaitForCommand(Command.ClientApplicationSendOK, _observer, _client),
                new SendFileSize(_observer, _client),
                new WaitForCommand(Command.SendingFileSizeOK, _observer, _client),
                new SendCommand(Command.StartTransmission, _observer, _client),
                new WaitForCommand(Command.StartTransmissionOK, _observer, _client),
                new EndTransmissionCommandListener(_observer, _client),
                new SendFile(_observer, _client)
            };            
        }
    }
}
