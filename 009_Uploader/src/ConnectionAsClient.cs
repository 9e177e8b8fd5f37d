/*
 * Starts the client-side connection: it switches the main window to the client view, builds the
 * controller around that view, and registers the caller's observer before Start so the observer
 * hears whatever Start reports.
 */
using Uploader.Brain.Controller;
using Uploader.Library.Brain;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    internal class ConnectionAsClient : IConnectionType
    {
        public void Start(IUploader mainView, IWatchingObjectUploader observer)
        {
            ConnectionAsClientController controller = new ConnectionAsClientController((Uploader.Brain.View.ConnectionAsClient.IConnectionAsClientView)mainView.ChangeView(Views.ConnectionAsClient));
            controller.AddObserver(observer);
            controller.Start();
        }
    }
}
