/*
 * Main window contract: it swaps stage views, shows errors, is told when work completes, and
 * raises CloseRequest.
 */
using Uploader.Brain.View;
using TransmissionFiles.Common;

namespace Uploader.Library.Brain {
    public delegate void ActionWithoutParameters();

    public interface IUploader {
        void WorkCompleted();
        event ActionWithoutParameters CloseRequest;
        IView ChangeView( Views view );
        void ErrorOccured( string message );
    }
}
