/*
 * Abstract base for screens that receive files over a connection. It implements the client, server
 * and two-direction view interfaces so a DownloaderController can report to it. StartTransmission
 * asks for confirmation, clears the product table, stamps the deletion time into the parameters
 * and then creates the controller with this object as its view. Only two-direction messages change
 * the display; client and server messages are accepted and ignored. Subclasses call the protected
 * helpers from their own notifications, and Disconnect signals the connection side through
 * DisconnectRequest.
 */
using Acr.UserDialogs;
using Downloader.Brain;
using Downloader.Brain.View;
using Downloader.Brain.View.ConnectionAsClient;
using Downloader.Brain.View.ConnectionAsServer;
using Downloader.Brain.View.TwoDirectionConnection;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.Controllers;
using PelbeRen.PresentationLayer.Transmission.Views;
using PelbeRen.Repository.Repositories;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    public abstract class DownloaderViewModel : TransmissionViewModel,  IConnectionAsClientView, 
        IConnectionAsServerView, ITwoDirectionConnectionView
    {
        /// <summary>
        /// Disconnect raises this event with a null sender and null arguments.
        /// </summary>
        public event EventHandler DisconnectRequest;

        /// <summary>
        /// data must match the message: an int of seconds for TimeRemainingToTimeout and a string
        /// for ErrorOccured, or the casts throw. Other messages are ignored.
        /// </summary>
        public void Notify(TwoDirectionConnectionViewMessage message, object data)
        {
            switch (message)
            {
                case TwoDirectionConnectionViewMessage.ClientConnected: ClientConnected(); break;
                case TwoDirectionConnectionViewMessage.ConnectingTimeout: ConnectingTimeout(); break;
                case TwoDirectionConnectionViewMessage.TimeRemainingToTimeout: TimeRemainingToTimeout((int)data); break;
                case TwoDirectionConnectionViewMessage.ErrorOccured: ErrorOccured((string)data); break;
            }      
        }
        public void Notify(ConnectionAsClientViewMessage message, object data)
        {
            switch (message)
            {
                case ConnectionAsClientViewMessage.CompletionReceived: break;
                case ConnectionAsClientViewMessage.ServerConnected: break;
                case ConnectionAsClientViewMessage.ServerDisconnected: break;
                case ConnectionAsClientViewMessage.ServerNotFound: break;
                case ConnectionAsClientViewMessage.ConnectingToServer: break;

            }
        }
        public void Notify(ConnectionAsServerViewMessage message, object data)
        {    
            switch (message)
            {
                case ConnectionAsServerViewMessage.SetupSocket: break;
                case ConnectionAsServerViewMessage.ListeningTimeout: break;
                case ConnectionAsServerViewMessage.ListeningStart: break;
                case ConnectionAsServerViewMessage.NewClientConnected: break;
                case ConnectionAsServerViewMessage.TimeRemainingToTimeout: break;
                case ConnectionAsServerViewMessage.DisconnectRequest: break;
                case ConnectionAsServerViewMessage.CloseConnection: break;
                case ConnectionAsServerViewMessage.ErrorOccured: break;
            }
        }

        public override async void StartTransmission()
        {
            // If the user declines, the product table is left untouched and the screen returns to
            // TransmissionMainPage.
            if (await WarningMessage())
            {
                ProgressPercent = decimal.Zero;
                IsBusy = true;
                IsDisplayed = true;
                TransmissionStatus = "Próba połączenia";
                TransmissionLog = "Trwa próba nawiązania połączenia ...";
                var repo = DependencyService.Get<ProductRepository>(DependencyFetchTarget.GlobalInstance);
                // Existing products are removed before the connection starts; the subclass adds
                // the new ones once the file arrives.
                await repo.DeleteAllAsync();
                DateTime download = DateTime.Now;
                // Records the date and time the table was cleared so the settings show it.
                ParametersContainer.Instance.DownloadProductsInfo.Value = $"Usunięto:{download.ToShortDateString()} {download.ToShortTimeString()}";
                new SavingParameters().Execute(); 
                // The controller gets this object as its view and reports back through the Notify
                // overloads.
                new DownloaderController(this);
            }
            else
                ReturnToSelectedPage(typeof(TransmissionMainPage), Navigation);
        }
        private void ClientConnected()
        {
            IsBusy = false;
            TransmissionStatus = "Połączono";
            TransmissionLog = "Ustanowiono połączenie";
        }
        protected void ErrorOccured(string errorMessage)
        {
            TransmissionStatus = "Wystąpił błąd!";
            TransmissionLog = errorMessage;
        }
        [System.Diagnostics.DebuggerStepThrough]
        private void TimeRemainingToTimeout(int time)
        {
            TransmissionLog = "Pozostały czas oczekiwania na połączenie: ";
            // For example, 15 gives 15sek., shown beside the fixed log text.
            TimeToTimeout = time + "sek.";
        }
        private void ConnectingTimeout()
        {
            TransmissionStatus = "Timeout";
            TransmissionLog = "Próba połączenia w określonym czasie nie powiodła się";
        }
        public override void Disconnect()
        {
            DisconnectRequest?.Invoke(null, null);           
        }
        public void Inform(string message)
        {
            TransmissionLog = message;            
        }
        protected void ClientDisconnected()
        {
            TransmissionStatus = "Klient rozłączony";
            TransmissionLog = "Transmisja przerwana przez klienta";
        }
        /// <summary>
        /// Takes a percent from 0 to 100 and stores a fraction: 42.5 sets ProgressPercent to 0.425
        /// and logs 42.50%.
        /// </summary>
        protected void FilePartReceived(double perCentOfFile)
        {
            ProgressPercent = (decimal)(perCentOfFile  / 100);
            TransmissionStatus = "Odbieranie...";
            TransmissionLog = "Otrzymano: " + perCentOfFile.ToString("0.00") + "%";
        }
        protected void TransmissionTimeout()
        {
            TransmissionStatus = "Timeout";
            TransmissionLog = "Timeout";
        }
        protected void DisplayFileInfo(DownloadedFileParameters fileParameters)
        {
            var name = fileParameters.Name;
            var size = fileParameters.Size;
        }
        protected void TransmissionCompleted()
        {
            TransmissionStatus = "Transmisja zakończona";
            TransmissionLog = "Transmisja zakończona";
        }
        /// <summary>
        /// Returns true only when the user confirms deleting the product base.
        /// </summary>
        protected async Task<bool> WarningMessage()
        {
            return await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
            {
                Title = "Usunąć bazę towarową?",
                Message = $"W przypadku kontynuacji obecna baza towarowa zostanie usunięta",
                OkText = "Tak",
                CancelText = "Nie"
            });
        }
    }
}
