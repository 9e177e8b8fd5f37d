/*
 * Runs Connector.Connect on a new thread, subscribing the observer first from that same thread.
 * Every message the Connector sends therefore reaches the observer on that thread. The thread is
 * neither kept nor joined.
 */
using System.Threading;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.ConnectionAsClientModel
{
    public class RunConnector
    {
        public RunConnector(Connector connector, IWatchingObjectDownloader observer)
        {
            Thread threadWaitingForConnection = new Thread(() => ConnectClient(connector, observer));
            threadWaitingForConnection.Start();
        }

        private void ConnectClient(Connector connector, IWatchingObjectDownloader observer)
        {
            connector.AddObserver(observer);
            connector.Connect();
        }
    }
}
