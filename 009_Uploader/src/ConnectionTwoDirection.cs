/*
 * Starts a two-direction connection by switching to its view and handing it to a new
 * TwoDirectionConnectionController that reports to the given observer.
 */
using Uploader.Brain.Controller;
using Uploader.Library.Brain;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;

namespace Uploader
{
    internal class ConnectionTwoDirection : IConnectionType
    {
        public void Start(IUploader mainView, IWatchingObjectUploader observer)
        {
            // ChangeView's result is cast to the two-direction view interface; a view of any other
            // type throws InvalidCastException here.
            TwoDirectionConnectionController controller = new TwoDirectionConnectionController((Uploader.Brain.View.TwoDirectionConnection.ITwoDirectionConnectionView)mainView.ChangeView(Views.TwoDirectionConnection));
            controller.AddObserver(observer);
            controller.Start();
        }
    }
}
