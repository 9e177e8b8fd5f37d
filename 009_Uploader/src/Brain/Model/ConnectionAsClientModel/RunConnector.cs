/*
 * Runs a Connector on a new thread. The constructor starts the thread and returns at once, and the
 * thread registers the observer before calling Connect, so every message reaches the observer on
 * that thread.
 */
using System.Threading;

using TransmissionFiles.Common.Interfaces;

namespace Uploader.Brain.Model.ConnectionAsClientModel {
    public class RunConnector {
        public RunConnector( Connector connector, IWatchingObjectUploader observer ) {
            Thread thread = new Thread( () => ConnectClient( connector, observer ) );
            thread.Start();
        }

        private void ConnectClient( Connector connector, IWatchingObjectUploader observer ) {
            connector.AddObserver( observer );
            connector.Connect();
        }
    }
}
