/*
 * Starts a download as soon as the controller is constructed. It reads connection settings through
 * GettingDownloaderParameters, then hands itself and those settings to RunDownloader.Do. If the
 * settings cannot be built, it shows an error alert and pops the current page instead. As the
 * IDownloader passed to Do, it answers every ChangeView call with the view model it was given.
 */
using Downloader;
using Downloader.Brain.View;
using Downloader.Library.Brain;
using PelbeRen.PresentationLayer.Transmission.Parameters;
using PelbeRen.PresentationLayer.Transmission.ViewModels;
using TransmissionFiles.Common;
using Acr.UserDialogs;

namespace PelbeRen.PresentationLayer.Transmission.Controllers
{
    internal class DownloaderController : IDownloader
    {
        public event ActionWithoutParameters CloseRequest;

        public DownloaderViewModel _transmissionViewModel;

        public DownloaderController(DownloaderViewModel transmissionViewModel)
        {
            // Must be assigned before RunDownloader runs, because the failure branch navigates
            // through this view model.
            this._transmissionViewModel = transmissionViewModel;

            var downloaderParameters = new GettingDownloaderParameters().Get();

            this.RunDownloader(downloaderParameters);
        }

        private void RunDownloader(IDownloaderParameters downloaderParameters)
        {
            // Null is what GettingDownloaderParameters returns when any setting fails to read or
            // parse.
            if (downloaderParameters is null)
            {
                UserDialogs.Instance.Alert(new AlertConfig
                {
                    Title = "Błąd",
                    Message = "Podano nieprawidłowy adres IP i/lub numer portu",
                    OkText = "Ok"
                });

                _transmissionViewModel.Navigation.PopAsync();
            }
            else
            {
                var runDownloader = new RunDownloader();

                runDownloader.Do(this, downloaderParameters);
            }
        }

        /// <summary>
        /// The requested view is ignored, and the same view model is returned every time.
        /// </summary>
        public IView ChangeView(TransmissionFiles.Common.Views view)
        {
            return _transmissionViewModel;
        }

        public void WorkCompleted()
        {

        }

        public void ErrorOccured(string message)
        {

        }
    }
}
