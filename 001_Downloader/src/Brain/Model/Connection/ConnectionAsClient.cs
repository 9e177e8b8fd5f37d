/*
 * Runs the client mode: switches the main view to the client screen, wraps that view in a
 * ConnectionAsClientController, attaches the given observer and then starts the controller.
 */
using Downloader.Brain.Controller;
using Downloader.Brain.View.ConnectionAsClient;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Connection
{
    /// <summary>
    /// Class to download file from one server
    /// </summary>
    class ConnectionAsClient : IConnectionType
    {
        #region IConnectionType member

        public void Start(IDownloader mainView, IWatchingObjectDownloader observer)
        {
            // The view returned by ChangeView is cast here, which throws InvalidCastException if
            // it does not implement IConnectionAsClientView.
            ConnectionAsClientController _connectionAsClientController = new ConnectionAsClientController((IConnectionAsClientView)mainView.ChangeView(Views.ConnectionAsClient));
            _connectionAsClientController.AddObserver(observer);
            _connectionAsClientController.Start();
        }

        #endregion

    }
}
