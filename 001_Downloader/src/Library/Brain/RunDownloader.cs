/*
 * Entry point for one download. Do creates an error informer with itself as observer, copies the
 * caller's parameters into the static settings, then builds and starts the procedures in order,
 * the initializer before the main controller. Errors reported through the informer stop every
 * procedure and reach the IDownloader's ErrorOccured. Any exception escaping Do reaches it too,
 * prefixed with the unhandled-exception text.
 */
using System;
using TransmissionFiles.Common;

namespace Downloader.Library.Brain
{
    public class RunDownloader : IWatchingObjectDownloader
    {
        IDownloaderProcedure[] downloaderProcedure;

        IDownloader _downloader;
        ErrorInformer _errorInformer;

        public void Do(IDownloader downloader, IDownloaderParameters downloaderParameters)
        {
            try
            {
                _errorInformer = new ErrorInformer();
                _errorInformer.AddObserver(this);
                _downloader = downloader;
                SetParameters(downloaderParameters);
                RunDownloading();
            }
            catch (Exception e)
            {
                // The whole exception text, stack trace included, is appended to the message.
                ErrorOccured(TransmissionFiles.Common.Messages.OCCURED_UNHANDLED_EXCEPTION + e.ToString());
            }
        }

        void SetParameters(IDownloaderParameters downloaderParameters)
        {
            new SetParameters().Execute(downloaderParameters);
        }

        public void Update(DownloaderMessage message, object objectData)
        {
            if (message == DownloaderMessage.ErrorInformer)
            {
                StopDownloaderProcedure();
                ErrorOccured((string)objectData);
            }
        }

        void RunDownloading()
        {
            CreateDownloaderProcedure();
            RunDownloaderProcedure();
        }

        void CreateDownloaderProcedure()
        {
            downloaderProcedure = new IDownloaderProcedure[]{
                new DownloaderInitializer(_errorInformer),
                new Downloader.Brain.Controller.MainController(_downloader)
            };
        }

        void RunDownloaderProcedure()
        {
            // An error reported during one Start stops every procedure, including those not yet
            // started, and the loop then goes on to Start the remaining ones.
            foreach (IDownloaderProcedure procedure in downloaderProcedure)
                procedure.Start();
        }

        void StopDownloaderProcedure()
        {
            if(downloaderProcedure != null)
                foreach (IDownloaderProcedure procedure in downloaderProcedure)
                    procedure.Stop();
        }

        public void ErrorOccured(string message)
        {
            _downloader.ErrorOccured(message);
        }
    }
}
