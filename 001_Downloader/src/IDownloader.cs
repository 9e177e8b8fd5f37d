/*
 * Host contract that MainController drives: it subscribes to CloseRequest, swaps views with
 * ChangeView and calls WorkCompleted when work ends.
 */
using TransmissionFiles.Common;
using View = Downloader.Brain.View;

namespace Downloader
{
    public delegate void ActionWithoutParameters();

    public interface IDownloader
    {
        void WorkCompleted();
        event ActionWithoutParameters CloseRequest;
        View.IView ChangeView(Views view);
        void ErrorOccured(string message);
    }
}
