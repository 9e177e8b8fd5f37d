/*
 * A connection mode that is started with the main view and an observer for its messages.
 */
using Uploader.Brain.Controller;
using Uploader.Params;
using TransmissionFiles.Common.Interfaces;
using Uploader.Library.Brain;

namespace Uploader {
    interface IConnectionType {
        void Start( IUploader mainView, IWatchingObjectUploader observer );
    }
}
