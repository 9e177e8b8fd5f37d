/*
 * Defines the protocol's commands and turns each one into either a framed wire token or a readable
 * status text. Get wraps a short code per command through PrepareCommand, so both peers must share
 * the same code table to recognise a frame. GetText picks the matching Messages text for logging.
 * The alias names at the end of Command share numbers with the first eleven members, so passing
 * any alias reaches the same switch case as its target.
 */
using System.Linq;

namespace TransmissionFiles.Common
{
    /// <summary>
    /// Aliases refer to members by name, so they follow their target if the list is reordered; the
    /// numbers 0 to 10 follow declaration order, which matters to any code that stores or casts
    /// them as integers. A switch on Command cannot list an alias and its target as separate cases,
    /// because C# rejects duplicate case values.
    /// </summary>
    public enum Command
    {
        ReadyToTransmissionUpload,      // from client(working as server) to server(waiting for client connection to server)
        ReadyToTransmissionDownload,    // from client(working as server) to server(waiting for client connection to server)
        ReadyToSendFileSize,            // from transmitter to reciver
        ReadyToReceiveFileSize,         // from receiver to transmitter
        FileSizeReceivedConfirmation,   // from receiver to transmitter
        ReadyToSendFile,
        ReadyToReceiveFile,
        TransmissionCompleted,          // from transmitter to client
        Disconnect,

        ConnectionConfirmation,         // from client( server[two-direction-connection] ) to waiting client (client[two-direction-connection] )
        SelectedConnection,             // from waiting client (client[two-direction-connection] ) to client( server[two-direction-connection] )

        // The names 001 and 009 use for the members above (one wire frame each).
        Command1 = ReadyToTransmissionUpload, StartServer = ReadyToTransmissionUpload,
        Command2 = ReadyToTransmissionDownload, StartServerOK = ReadyToTransmissionDownload,
        Command3 = ReadyToSendFileSize, ClientApplicationSend = ReadyToSendFileSize,
        Command4 = ReadyToReceiveFileSize, ClientApplicationSendOK = ReadyToReceiveFileSize,
        Command5 = FileSizeReceivedConfirmation, SendingFileSizeOK = FileSizeReceivedConfirmation,
        Command6 = ReadyToSendFile, StartTransmission = ReadyToSendFile,
        Command7 = ReadyToReceiveFile, StartTransmissionOK = ReadyToReceiveFile,
        TransmissionComplete = TransmissionCompleted, DisconnectRequest = Disconnect,
        Connected = ConnectionConfirmation, ConnectedToServer = ConnectionConfirmation, ConnectionSelected = SelectedConnection
    }

    public class CommandToString
    {
       
        /// <summary>
        /// Returns the wire frame for a command. All eleven distinct values have a case, so the
        /// default branch is reached only by an integer outside 0 to 10 cast to Command. Even then
        /// it still yields a well-formed frame, holding EMPTY.
        /// </summary>
        public string Get(Command command)
        {
            string result = string.Empty;

            switch (command)
            {
                case Command.ReadyToSendFileSize:
                    result = PrepareCommand("RTSFS");
                    break;
                case Command.ReadyToReceiveFileSize:
                    result = PrepareCommand("RTRFS");
                    break;
                case Command.ReadyToTransmissionUpload:
                    result = PrepareCommand("RTTU");
                    break;
                case Command.ReadyToTransmissionDownload:
                    result = PrepareCommand("RTTD");
                    break;
                case Command.FileSizeReceivedConfirmation:
                    result = PrepareCommand("FSRC");
                    break;
                case Command.ReadyToReceiveFile:
                    result = PrepareCommand("RTRFile");
                    break;
                case Command.ReadyToSendFile:
                    result = PrepareCommand("RTSFile");
                    break;
                case Command.Disconnect:
                    result = PrepareCommand("Disconn");
                    break;
                case Command.TransmissionCompleted:
                    result = PrepareCommand("TC");
                    break;
                case Command.ConnectionConfirmation:
                    result = PrepareCommand("ConnConf");
                    break;
                case Command.SelectedConnection:
                    result = PrepareCommand("SeConn");
                    break;
                default:
                    result = PrepareCommand("EMPTY");
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns the status text for logs. string.Format with no arguments returns the Messages
        /// text unchanged, since those texts hold no braces.
        /// </summary>
        public string GetText(Command command)
        {
            string result = string.Empty;

            switch (command)
            {
                case Command.ReadyToSendFileSize:
                    result = string.Format(Messages.READY_TO_SEND_FILE_SIZE);
                    break;
                case Command.ReadyToReceiveFileSize:
                    result = string.Format(Messages.READY_TO_RECEIVE_FILE_SIZE);
                    break;
                case Command.ReadyToTransmissionUpload:
                    result = string.Format(Messages.READY_TO_START_TRANSMISSION_UPLOAD);
                    break;
                case Command.ReadyToTransmissionDownload:
                    result = string.Format(Messages.READY_TO_START_TRANSMISSION_DOWNLOAD);
                    break;
                case Command.FileSizeReceivedConfirmation:
                    result = string.Format(Messages.FILE_SIZE_RECEIVED_CONFIRMATION);
                    break;
                case Command.ReadyToReceiveFile:
                    result = string.Format(Messages.READY_TO_RECEIVE_FILE);
                    break;
                case Command.ReadyToSendFile:
                    result = string.Format(Messages.READY_TO_SEND_FILE);
                    break;
                case Command.Disconnect:
                    result = string.Format(Messages.CLIENT_DISCONNECTED);
                    break;
                case Command.TransmissionCompleted:
                    result = string.Format(Messages.TRANSMISSION_COMPLETED);
                    break;
                // ConnectionConfirmation and SelectedConnection have no case here, so they, like
                // any undefined value, return the plain text EMPTY without framing.
                default:
                    result = string.Format("EMPTY");
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds ESC, STX, the literal HEAD_, the code and ETX. For TransmissionCompleted the
        /// result is the seven printable characters HEAD_TC enclosed by those three control
        /// characters, ten characters in all.
        /// </summary>
        private static string PrepareCommand(string command)
        {
            return string.Format("{0}{1}HEAD_{2}{3}", (char)27, (char)2, command, (char)3);
        }
    }
}
