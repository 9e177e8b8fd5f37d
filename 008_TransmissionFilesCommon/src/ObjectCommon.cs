/*
 * Defines the observer contracts and message enums through which the downloader and uploader sides
 * report events. A subject implements IObserverObjectDowloader or IObserverObjectUploader to
 * register watchers, and reports each event to a watcher's Update as one enum value plus an
 * untyped payload. The receiver casts objectData to whatever that message carries.
 * IDownloaderProcedure and IUploaderProcedure give a running procedure its Start and Stop pair.
 * The two message enums number their members independently, and each adds alias names that share
 * the numbers of earlier members.
 */
using TransmissionFiles.Common.Interfaces;
using TransmissionFiles.Common.Errors;

namespace TransmissionFiles.Common
{
    /// <summary>
    /// Registration contract for downloader watchers; it defines only adding and removing, so how
    /// and when Update is delivered is up to the implementer.
    /// </summary>
    public interface IObserverObjectDowloader
    {
        void AddObserver(IWatchingObjectDownloader observer);
        void DeleteObserver(IWatchingObjectDownloader observer);
    }

    public interface IWatchingObjectDownloader
    {
        /// <summary>
        /// Receives one event. objectData has no fixed type, so the handler casts it according to
        /// the message, and a wrong cast fails only at run time.
        /// </summary>
        void Update(DownloaderMessage message, object objectData);
    }

    /// <summary>
    /// Start and Stop pair for a downloading procedure. The contract sets no order, so implementers
    /// decide what a repeated or early Stop does.
    /// </summary>
    public interface IDownloaderProcedure
    { 
        void Start();
        void Stop();
    }

    /// <summary>
    /// Members count from 0 in declaration order, ending at RestartSearchingConnection as 32, and
    /// the aliases below reuse those numbers. The numbering is separate from UploaderMessage, so a
    /// value cast from one enum to the other lands on a different meaning: ServerStartError is 18
    /// here and 9 there, and WorkCompleted is 9 here and 18 there.
    /// </summary>
    public enum DownloaderMessage
    {
        InformationFromTransmitter,
        ErrorFromTransmitter,


        ClientConnect,
        ClientDisconnect,
        TransmissionCompleted,
        FilePartReceived,
        FileSizeToReceive,
        TransmissionTimeout,
        CloseApplicationImmediately,
        WorkCompleted,
        TimeRemainingToConnectingToServerTimeout,
        ConnectingToServerTimeout,
        InformationFromConnector,
        ConnectingToServerError,
        ConnectionIsDone,
        ServerStart,
        TimeRemainingToWaitingForClientTimeout,
        TimeRemainingToStartServerTimeout,
        ServerStartError,
        InformationFromServer,
        StartServerTimeout,
        StartWaitingForClientConnection,
        WaitingForClientTimeout,
        UnableToCommunicateWithConnectedClient,
        ConnectionCreated,
        ConnectionTimeout,
        TimeRemainingToConnectionTimeout,
        TwoDirectionConnectionError,
        ConnectionAsServerIsDone,
        ConnectionAsClientIsDone,
        StopDownloaderProcedure,
        ConnectionControllerIsSetted,
        RestartSearchingConnection,

        // The names the senders and readers in 001 use for the members above.
        Information = InformationFromTransmitter, OnReceivedInformationFromTransmitter = InformationFromTransmitter,
        /// <summary>
        /// Each alias is only another name for its target value, so a watcher testing for Error
        /// also matches every ErrorFromTransmitter message. A switch may list just one name per
        /// value.
        /// </summary>
        Error = ErrorFromTransmitter, OnErrorFromTransmitter = ErrorFromTransmitter,
        ClientDisconnected = ClientDisconnect, OnClientDisconnect = ClientDisconnect,
        OnTransmissionCompleted = TransmissionCompleted,
        ProgressChange = FilePartReceived, OnFilePartReceived = FilePartReceived,
        ClientFileSizeInfo = FileSizeToReceive, OnFileSizeToReceived = FileSizeToReceive,
        SendingCommandTransmissionCompletedTimeout = TransmissionTimeout, OnTransmissionTimeout = TransmissionTimeout,
        /// <summary>
        /// Both names equal ConnectionControllerIsSetted (31), so a watcher cannot tell them apart
        /// by value.
        /// </summary>
        ActiveController = ConnectionControllerIsSetted, StartConnectionAsServer = ConnectionControllerIsSetted,
        WorkEnded = WorkCompleted, StopTransmission = WorkCompleted,
        ClientConnectionCreated = ConnectionAsServerIsDone, ConnectInformationSentFromServer = ConnectionAsServerIsDone, ClientConnected = ConnectionAsServerIsDone,
        InformationFromConnectorToCommon = InformationFromConnector,
        ConnectInformationSentFromConnectorAsClient = ConnectionAsClientIsDone,
        ConnectionIsSelected = ConnectionCreated,
        ConnectingError = TwoDirectionConnectionError,
        ServerStarted = ServerStart,
        MessageChangeOnLogArea = InformationFromServer,
        MessageChangeOnErrorArea = ServerStartError,
        CommunicationWithClientError = UnableToCommunicateWithConnectedClient,
        WaitingForClientStarted = StartWaitingForClientConnection,
        ServerStartTimeout = StartServerTimeout, ServerStartTimeoutTick = TimeRemainingToStartServerTimeout,
        WaitingForClientConnectionTimeout = WaitingForClientTimeout, WaitingForClientConnectionTimeoutTick = TimeRemainingToWaitingForClientTimeout,
        TimeRemainingToWaitingTimeout = TimeRemainingToWaitingForClientTimeout,
        /// <summary>
        /// ErrorInformer equals StopDownloaderProcedure, which is 30. .NET does not define which
        /// name ToString prints for a value with several names, so logs may show any of them.
        /// </summary>
        ErrorInformer = StopDownloaderProcedure
    }

    /// <summary>
    /// Uploading counterpart of IDownloaderProcedure, with the same Start and Stop pair.
    /// </summary>
    public interface IUploaderProcedure
    {
        void Start();
        void Stop();
    }

    /// <summary>
    /// Counted from 0 like DownloaderMessage but in its own order, ending at
    /// ConnectionControllerIsSetted as 32. The first member is spelled InformationFromTranmitter,
    /// and the Info and Information aliases point to it.
    /// </summary>
    public enum UploaderMessage
    {
        InformationFromTranmitter,
        ErrorFromTransmitter,


        ClientConnect,
        ClientDisconnect,
        TransmissionCompleted,
        FilePartSended,
        SizeOfFileToSend,
        TransmissionTimeout,
        CloseApplicationImmediately,
        ServerStartError,
        InformationFromServer,
        StartServerTimeout,
        StartWaitingForClientConnection,
        WaitingForClientTimeout,
        UnableToCommunicateWithConnectedClient,
        ServerStart,
        TimeRemainingToWaitingForClientTimeout,
        TimeRemainingToStartServerTimeout,
        WorkCompleted,
        
        ConnectionIsDone,
        ConnectingToServerTimeout,
        TimeRemainingToConnectingToServerTimeout,
        ConnectingToServerError,
        InformationFromConnector,
        ConnectionAsServerIsDone,
        ConnectionAsClientIsDone,
        ConnectionCreatedAsClient,
        ConnectionCreatedAsServer,
        ConnectionTimeout,
        TimeRemainingToConnectionTimeout,
        TwoDirectionConnectionError,
        StopDownloaderProcedure,
        ConnectionControllerIsSetted,

        // The names the senders and readers in 009 use for the members above.
        Info = InformationFromTranmitter, Information = InformationFromTranmitter,
        Error = ErrorFromTransmitter, Problem = ErrorFromTransmitter,
        DisconnectRequestByServer = ClientDisconnect, ClientDisconnectRequest = ClientDisconnect,
        TransmissionProgress = FilePartSended,
        UpdateProgressBarCounter = SizeOfFileToSend, SizeOfFileSended = SizeOfFileToSend,
        TransmissionTimeoutExpired = TransmissionTimeout,
        SettingObserver = ConnectionControllerIsSetted, ControllerCreated = ConnectionControllerIsSetted,
        /// <summary>
        /// Disconnected aliases WorkCompleted (18), not ClientDisconnect (3), which
        /// DisconnectRequestByServer and ClientDisconnectRequest name.
        /// </summary>
        JobDone = WorkCompleted, Disconnected = WorkCompleted,
        CreateTransmissionView = ConnectionIsDone, ConnectionEstablished = ConnectionIsDone,
        ConnectorInformation = InformationFromConnector, ConnectorError = ConnectingToServerError,
        TryingConnectingTimeoutExpired = ConnectingToServerTimeout, TryingConnectingTimeoutRemaining = TimeRemainingToConnectingToServerTimeout,
        SelectedConnection = ConnectionCreatedAsClient, CreateConnectionAsClient = ConnectionCreatedAsClient,
        SelectedServerConnection = ConnectionCreatedAsServer, CreateConnectionAsServer = ConnectionCreatedAsServer,
        TimeoutForConnectionAsClientOccurred = ConnectionTimeout, TwoDirectionConnectionTimeout = ConnectionTimeout,
        TimeRemainingToConnectAsClientTimeout = TimeRemainingToConnectionTimeout, TimeRemainingToTwoDirectionConnectionError = TimeRemainingToConnectionTimeout,
        ServerConnectionGoodForTransmission = ConnectionAsServerIsDone, ClientConnected = ConnectionAsServerIsDone,
        ServerInfo = InformationFromServer, ServerInformation = InformationFromServer,
        ServerError = ServerStartError, ServerStartProblem = ServerStartError,
        ServerStarted = ServerStart, ServerIsUp = ServerStart,
        ServerConnectionError = UnableToCommunicateWithConnectedClient, UnableToCommunicateWithClient = UnableToCommunicateWithConnectedClient,
        ServerWaitingForClientConnection = StartWaitingForClientConnection, StartedWaitingForClientConnection = StartWaitingForClientConnection,
        StartServerTimeoutRemaining = TimeRemainingToStartServerTimeout, StartServerTimeoutExpired = StartServerTimeout, StartServerTimeoutOccurred = StartServerTimeout,
        WaitingForClientConnectionTimeoutRemaining = TimeRemainingToWaitingForClientTimeout,
        WaitingForClientConnectionTimeoutExpired = WaitingForClientTimeout, WaitingForClientConnectionTimeoutOccurred = WaitingForClientTimeout,
        ErrorOccurred = StopDownloaderProcedure, Fatal = StopDownloaderProcedure
    }
}
namespace TransmissionFiles.Common.Interfaces
{
    /// <summary>
    /// Registration contract for uploader watchers. It is declared in the Interfaces namespace,
    /// while its downloader twin lives in TransmissionFiles.Common, so callers import both.
    /// </summary>
    public interface IObserverObjectUploader
    {
        void AddObserver(IWatchingObjectUploader observer);
        void DeleteObserver(IWatchingObjectUploader observer);
    }

    public interface IWatchingObjectUploader
    {
        void Update(UploaderMessage message, object objectData);
    }
}
