/*
 * Controller that MainController can start, stop and send Update messages to.
 */
using TransmissionFiles.Common.Interfaces;

namespace Uploader.Brain.Controller {
    interface IController : IWatchingObjectUploader {
        void Start();
        void Stop();
    }
}
