/*
 * Builds the fixed, ordered list of steps for one file transfer with a client. The steps are
 * alternating waits and sends of Command1 to Command4, then the file size, then sends and waits of
 * Command5 to Command7, then the file body and finally a completion command.
 */
using Downloader.Brain.Model.Transmission.Interfaces;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Transmission
{
    /// <summary>
    /// Class defines procedure to transmit file between client and server.
    /// </summary>
    public class TransmissionProcedure
    {
        private IWatchingObjectDownloader _observer;
        private ClientModel.Client _client;

        public TransmissionProcedure(ClientModel.Client client, IWatchingObjectDownloader observer)
        {
            _client = client;
            _observer = observer;
        }

        /// <summary>
        /// Method to get commands and set event handler to allow object comunicate with observer
        /// </summary>
        public ICommand[] Get()
        {
            // One ReadData is shared: WaitForFileSize gets it as its IFileSize target, so the
            // parsed size is stored in it before it runs as the ninth step.
            ReadData readData = new ReadData(_observer, _client);

            WaitForFileSize waitingCommand10 = new WaitForFileSize(readData, _observer, _client);

            // Every call returns new step objects, and the array order is the order in which
            // Transmiter runs them.
            return new ICommand[]
                        {
                            new WaitForCommand(Command.Command1, _observer, _client),
                            new SendCommand(Command.Command2, _observer, _client),
                            new WaitForCommand(Command.Command3, _observer, _client),
                            new SendCommand(Command.Command4, _observer, _client),
                            waitingCommand10,
                            new SendCommand(Command.Command5, _observer, _client),
                            new WaitForCommand(Command.Command6, _observer, _client),
                            new SendCommand(Command.Command7, _observer, _client),
                            readData,
                            new SendCommandTransmissionCompleted(_observer, _client)
                        };
        }
    }
}
