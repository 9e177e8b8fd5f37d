/*
 * States a transmission reader can report: not yet known, reading, or disconnected.
 */
namespace Downloader.Brain.Model.Transmission
{
    public enum ReaderStatus
    {
        Unknown,
        Reading,
        Disconnect
    }
}
