/*
 * Messages for the listening-side view: server start, waiting for a client, their countdowns and
 * timeouts, plus general information and errors.
 */
namespace Downloader.Brain.View.ConnectionAsServer
{
    public enum ConnectionAsServerViewMessage
    {
        Information,
        Error,
        ClientConnect,
        ServerStart,
        TimeRemainingToWaitingForClientTimeout,
        TimeRemainingToStartServerTimeout,
        StartServerTimeout,
        StartWaitingForClientConnection,
        WaitingForClientTimeout,
        // Read by 005 (nothing here sends them).
        SetupSocket, ListeningTimeout, ListeningStart, NewClientConnected, TimeRemainingToTimeout, DisconnectRequest, CloseConnection, ErrorOccured
    }
}
