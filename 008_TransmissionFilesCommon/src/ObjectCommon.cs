using TransmissionFiles.Common.Interfaces;
using TransmissionFiles.Common.Errors;

namespace TransmissionFiles.Common
{
    /// <summary>
    /// Subject side of the download progress: observers registered here get each DownloaderMessage
    /// through Update.
    /// </summary>
    public interface IObserverObjectDowloader
    {
        void AddObserver(IWatchingObjectDownloader observer);
        void DeleteObserver(IWatchingObjectDownloader observer);
    }

    public interface IWatchingObjectDownloader
    {
        /// <summary>
        /// objectData is the payload for the message, so its type depends on the message and the
        /// receiver has to cast it.
        /// </summary>
        void Update(DownloaderMessage message, object objectData);
    }

    public interface IDownloaderProcedure
    { 
        void Start();
        void Stop();
    }

    /// <summary>
    /// Values follow declaration order, so inserting or reordering members renumbers every member
    /// after that point.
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
        ConnectionControllerIsSetted
    }

    public interface IUploaderProcedure
    {
        void Start();
        void Stop();
    }

    /// <summary>
    /// Matches DownloaderMessage by position only up to CloseApplicationImmediately (value 8).
    /// After that the orders differ: value 9 is WorkCompleted there and ServerStartError here.
    /// Never convert between the two enums by number.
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
        ConnectionControllerIsSetted
    }
}
namespace TransmissionFiles.Common.Interfaces
{
    public interface IObserverObjectUploader
    {
        void AddObserver(IWatchingObjectUploader observer);
        void DeleteObserver(IWatchingObjectUploader observer);
    }

    public interface IWatchingObjectUploader
    {
        /// <summary>
        /// Same payload rule as the downloader Update: the type of objectData depends on the
        /// message.
        /// </summary>
        void Update(UploaderMessage message, object objectData);
    }
}
