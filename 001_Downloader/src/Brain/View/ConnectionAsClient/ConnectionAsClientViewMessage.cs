/*
 * Messages for the connecting view. ConnectionAsClientController sends the first five, with
 * string, null or int data.
 */
namespace Downloader.Brain.View.ConnectionAsClient
{
    public enum ConnectionAsClientViewMessage
    {
        Information,
        Error,
        ClientConnect,
        ConnectingToServerTimeout,
        TimeRemainingToTimeout,
        // Read by 005 (nothing here sends them).
        CompletionReceived, ServerConnected, ServerDisconnected, ServerNotFound, ConnectingToServer
    }
}
