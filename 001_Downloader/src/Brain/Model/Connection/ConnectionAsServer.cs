using Downloader.Brain.View.ConnectionAsServer;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.Connection
{
    /// <summary>
    /// Class to share file with other servers. On request 
    /// sends file to other servers.
    /// </summary>
    class ConnectionAsServer : IConnectionType
    {
        #region IConnectionType member

        public void Start(IDownloader mainView, IWatchingObjectDownloader observer)
        {
            // The observer is added before Start so it receives the controller's first messages.
            ConnectionAsServerController _connectionAsServerController = new ConnectionAsServerController((IConnectionAsServerView)mainView.ChangeView(Views.ConnectionAsServer));
            _connectionAsServerController.AddObserver(observer);
            _connectionAsServerController.Start();
        }

        #endregion

    }
}
