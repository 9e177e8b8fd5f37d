/*
 * Contract for a way of connecting, started with the host and with the observer that receives its
 * results.
 */
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Connection
{
    interface IConnectionType
    {
        void Start(IDownloader mainView, IWatchingObjectDownloader observer);
    }
}
