/*
 * Messages that TwoDirectionConnectionController sends its view. ClientConnected and ErrorOccured
 * have the same values as ClientConnect and Error.
 */
namespace Downloader.Brain.View.TwoDirectionConnection
{
    public enum TwoDirectionConnectionViewMessage
    {
        ClientConnect,
        ConnectingTimeout,
        TimeRemainingToTimeout,
        Error,
        ClientConnected = ClientConnect, ErrorOccured = Error // the names 005 reads
    }
}
