/*
 * Starts an upload as soon as the controller is constructed. It reads settings through
 * GettingUploaderParameters and passes itself and those settings to RunUploader.Do. When the
 * settings cannot be built, it alerts the user and pushes a new TransmissionMainPage rather than
 * popping back. As the IUploader given to Do, it returns its own view model from ChangeView
 * regardless of the requested view.
 */
using Acr.UserDialogs;
using PelbeRen.PresentationLayer.Transmission.Parameters;
using PelbeRen.PresentationLayer.Transmission.ViewModels;
using PelbeRen.PresentationLayer.Transmission.Views;
using TransmissionFiles.Common;
using Uploader.Brain.View;
using Uploader.Library.Brain;
using Uploader.Params;

namespace PelbeRen.PresentationLayer.Transmission.Controllers
{
    internal class UploaderController : IUploader
    {
        public event ActionWithoutParameters CloseRequest;

        public UploaderViewModel _uploaderViewModel;

        public UploaderController(UploaderViewModel uploaderViewModel)
        {
            // Set first, since RunUploader's failure branch uses this view model's Navigation.
            this._uploaderViewModel = uploaderViewModel;

            IUploaderParameters uploaderParameters = new GettingUploaderParameters().Get();

            this.RunUploader(uploaderParameters);
        }

        private void RunUploader(IUploaderParameters uploaderParameters)
        {
            // A null here comes from GettingUploaderParameters catching a read or parse error in
            // the port, server name or upload path.
            if (uploaderParameters is null)
            {
                UserDialogs.Instance.Alert(new AlertConfig
                {
                    Title = "Błąd",
                    Message = "Podano nieprawidłowy adres IP i/lub numer portu",
                    OkText = "Ok"
                });

                _uploaderViewModel.Navigation.PushAsync(new TransmissionMainPage());
            }
            else
            {
                var runUploader = new RunUploader();

                runUploader.Do(this, uploaderParameters);
            }
        }

        /// <summary>
        /// Every view request resolves to the one view model, whatever value is passed.
        /// </summary>
        public IView ChangeView(TransmissionFiles.Common.Views view)
        {
            return _uploaderViewModel;
        }

        public void ErrorOccured(string message)
        {

        }

        public void WorkCompleted()
        {

        }
    }
}
