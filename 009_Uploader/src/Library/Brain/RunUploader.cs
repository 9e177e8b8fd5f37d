/*
 * Entry point that applies the given parameters and then runs two procedures in order, an
 * Initializer and the MainController, reporting failures to the given IUploader. It subscribes
 * itself to an ErrorInformer before anything else, so a Fatal message raised during initialization
 * stops the procedures and reaches the uploader through Update.
 */
using System;
using TransmissionFiles.Common;
using TransmissionFiles.Common.Interfaces;
using Uploader.Params;

namespace Uploader.Library.Brain
{
    public class RunUploader : IWatchingObjectUploader
    {
        IUploaderProcedure[] uploaderProcedure;
        IUploader _uploader;
        ErrorInformer _errorInformer;

        public void Do(IUploader uploader, IUploaderParameters uploaderParameters)
        {
            try
            {
                _errorInformer = new ErrorInformer();
                _errorInformer.AddObserver(this);
                _uploader = uploader;
                SetParameters(uploaderParameters);
                RunUploading();
            }
            catch (Exception ex)
            {
                // Any exception from setup or from the procedures' Start calls is passed to the
                // uploader with its full text, not rethrown.
                ErrorOccured(Messages.OCCURED_UNHANDLED_EXCEPTION + ex.ToString());
            }
        }

        private void SetParameters(IUploaderParameters uploaderParameters)
        {
            Uploader.Params.SetParameters setParameters;
            setParameters = new Uploader.Params.SetParameters();
            setParameters.Execute(uploaderParameters);
        }

        public void Update(UploaderMessage message, object objectData)
        {
            // Only Fatal messages matter here, and their data must be a string, since it is cast
            // directly.
            if (message == UploaderMessage.Fatal)
            {
                StopDownloaderProcedure();
                ErrorOccured((string)objectData);
            }
        }

        private void RunUploading()
        {
            CreateDownloaderProcedure();
            RunDownloaderProcedure();
        }

        private void CreateDownloaderProcedure()
        {
            uploaderProcedure = new IUploaderProcedure[] { new Uploader.Initialization.Initializer(_errorInformer), new Uploader.Brain.Controller.MainController(_uploader) };
        }

        private void RunDownloaderProcedure()
        {
            foreach (IUploaderProcedure pi in uploaderProcedure)
                pi.Start();
        }

        private void StopDownloaderProcedure()
        {
            // A Fatal arriving before the procedure array exists only forwards the message.
            if (uploaderProcedure != null)
            {
                foreach (IUploaderProcedure pi in uploaderProcedure)
                    pi.Stop();
            }
        }

        public void ErrorOccured(string message)
        {
            _uploader.ErrorOccured(message);
        }
    }
}
