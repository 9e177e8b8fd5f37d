/*
 * Starts the server-side connection by switching to the server view and wrapping it in a
 * ConnectionAsServerController. The observer is subscribed before Start, which at once reports
 * ControllerCreated.
 */
using Uploader.Library.Brain;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    internal class ConnectionAsServer:IConnectionType
    {
        public void Start(IUploader mainView, IWatchingObjectUploader observer)
        {
            ConnectionAsServerController controller = new ConnectionAsServerController((IConnectionAsServerView)mainView.ChangeView(Views.ConnectionAsServer));
            controller.AddObserver(observer);
            controller.Start();
        }
    }
}
