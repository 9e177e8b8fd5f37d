/*
 * Shared base for the HTTP transmission screens. It builds a full URL from a route plus the
 * configured server name and port, and wraps the HttpClientService GET and send calls. Its helpers
 * write status text, progress and final counts into the bindable properties of
 * TransmissionViewModel. StartTransmission shows the busy state, FilePartReceived and
 * FilePartSended report data moving, and TransmissionCompleted hides the busy state and shows the
 * statistics panel.
 */
using System.Threading.Tasks;
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.HTTPComunication.Services;
using PelbeRen.PresentationLayer.Transmission.ViewModels;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    public class HttpBaseViewModel : TransmissionViewModel
    {
        /// <summary>
        /// Server name and port are read from ParametersContainer on every call, so a settings
        /// change applies to the next request; both values must be strings or the casts throw. The
        /// route is appended after a slash, so it is passed without a leading one.
        /// </summary>
        protected string GettingAddress(string route)
        {
            ServerName = (string)ParametersContainer.Instance.ServerName.Value;
            PortNumber = (string)ParametersContainer.Instance.PortNumber.Value;
            return $"http://{ServerName}:{PortNumber}/{route}";
        }
        protected async Task<T> GettHttpResult<T>(string route)
        {
            return await HttpClientService.GetAsync<T>(GettingAddress(route));
        }
        protected async Task<NoviSerwisResponse> SendItems<T>(T items, string route)
        {
            return await HttpClientService.SendAsync(new System.Uri(GettingAddress(route)), items);
        }

        protected void FilePartReceived()
        {
            // Progress goes back to zero so a batch loop can add its step fractions from a clean
            // start.
            ProgressPercent = decimal.Zero;
            TransmissionStatus = "Odbieranie...";
            TransmissionLog = "Dodawanie danych do bazy";
        }
        protected void FilePartSended()
        {      
            TransmissionStatus = "Wysyłanie...";
            TransmissionLog = "Wysyłanie danych z kolektora";
        }
        protected void TransmissionCompleted(int imported, int notImported)
        {
            IsBusy = false;
            IsDisplayed = false;
            ConversionStatisticsPanelVisible = true;
            TransmissionStatus = "Transmisja zakończona";
            TransmissionLog = "Transmisja zakończona";
            ImportedRecords = imported.ToString();
            NotImportedRecords = notImported.ToString();
        }
        public override void Disconnect()
        {
        }
        /// <summary>
        /// Returns true only when the user chooses the OK button.
        /// </summary>
        protected async Task<bool> WarningMessage(string title, string message)
        {
            return await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Title = title,
                Message = message,
                OkText = "Tak",
                CancelText = "Nie"
            });
        }
        public override void StartTransmission()
        {            
            ProgressPercent = decimal.Zero;
            IsBusy = true;
            IsDisplayed = true;
            TransmissionStatus = "Próba połączenia";
            TransmissionLog = "Trwa próba nawiązania połączenia ...";
        }
    }
}
