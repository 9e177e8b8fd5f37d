/*
 * Starts a Server on its own new thread, which attaches the observer and then calls Start, so the
 * constructor returns at once.
 */
using System.Threading;
using TransmissionFiles.Common;

namespace Downloader.Brain.Model.ServerModel
{
    class RunServer
    {
        public RunServer(Server server, IWatchingObjectDownloader observer)
        {
            Thread serverThread = new Thread(()=>ServerStart(server,observer));
            serverThread.Start();
        }

        private void ServerStart(Server server, IWatchingObjectDownloader observer)
        {
            server.AddObserver(observer);
            server.Start();
        }
    }
}
