/*
 * Runs the share-and-download mode in the same way as the client mode. The main view switches to
 * the two-direction screen, a TwoDirectionConnectionController is built around that view, the
 * observer is attached, and the controller is started.
 */
using Downloader.Brain.Controller;
using Downloader.Brain.View.TwoDirectionConnection;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Connection
{
    /// <summary>
    /// Class to share and download files
    /// </summary>
    class ConnectionTwoDirection : IConnectionType
    {
        #region IConnectionType member

        public void Start(IDownloader mainView, IWatchingObjectDownloader observer)
        {
            TwoDirectionConnectionController _twoDirectionConnectionController = new TwoDirectionConnectionController((ITwoDirectionConnectionView)mainView.ChangeView(Views.TwoDirectionConnection));
            _twoDirectionConnectionController.AddObserver(observer);
            _twoDirectionConnectionController.Start();
        }

        #endregion

    }
}
