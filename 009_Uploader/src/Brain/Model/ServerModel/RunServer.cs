/*
 * Starts a server on its own thread so the caller returns at once.
 */
using TransmissionFiles.Common.Interfaces;

namespace Uploader.Brain.Model.ServerModel
{
    class RunServer
    {
        public RunServer(IWatchingObjectUploader observer, Server server)
        {
            System.Threading.Thread startingThread = new System.Threading.Thread(()=> ServerStart(observer, server));
            startingThread.Start();
        }

        private void ServerStart(IWatchingObjectUploader observer, Server server)
        {
            // The observer is added before Start so it receives the first status messages.
            server.AddObserver(observer);
            server.Start();
        }
    }
}
