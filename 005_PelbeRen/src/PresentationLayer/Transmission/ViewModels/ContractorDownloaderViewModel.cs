/*
 * Runs a contractor download. After the user confirms that the stored contractors will be
 * replaced, it starts a downloader controller with itself as the view. It then turns the messages
 * passed to Notify into status, log and progress updates through the base class helpers. When
 * TransmissionCompleted arrives, it reads the downloaded file into Contractor objects using the
 * configured download path and field layout. It then deletes every stored contractor, adds the new
 * ones one by one and shows the imported and rejected counts.
 */
using Downloader.Brain.View;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.Controllers;
using PelbeRen.PresentationLayer.Transmission.Views;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Xamarin.Forms;
using PelbeRen.PresentationLayer.Transmission.Converters;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    class ContractorDownloaderViewModel: DownloaderViewModel , Downloader.Brain.View.ITransmissionView
    {
        public ContractorDownloaderViewModel()
        {
            Title = "Pobieranie listy kontrahentów";
        }

        /// <summary>
        /// Each message carries its own payload type, so data is cast to a string, a double or the
        /// downloaded file parameters. A payload of any other type throws InvalidCastException, and
        /// a message with no case here is ignored.
        /// </summary>
        public void Notify(TransmissionViewMessage message, object data)
        {
            switch (message)
            {
                case TransmissionViewMessage.Inform:
                {
                    Inform((string) data);
                    break;
                }
                case TransmissionViewMessage.ErrorOccured:
                {
                    ErrorOccured((string) data);
                    break;
                }
                case TransmissionViewMessage.ClientDisconnected:
                {
                    ClientDisconnected();
                    break;
                }
                case TransmissionViewMessage.TransmissionCompleted:
                {
                    // Conversion starts only after the base completion handler has run.
                    // ConvertDownloadedContractors is async void, so the file is read
                    // synchronously here, but Notify returns as soon as the database work starts
                    // awaiting.
                    TransmissionCompleted();
                    ConvertDownloadedContractors();
                    break;
                }
                case TransmissionViewMessage.FilePartReceived:
                {
                    FilePartReceived((double)data);
                    break;
                }
                case TransmissionViewMessage.TransmissionTimeout:
                {
                    TransmissionTimeout();
                    break;
                }
                case TransmissionViewMessage.DisplayFileInfo:
                {
                    DisplayFileInfo((Downloader.Brain.DownloadedFileParameters)data);
                    break;
                }
            }
        }

        private async void ConvertDownloadedContractors()
        {
            this.IsBusy = true;
            this.IsDisplayed = false;

            TransmissionStatus = "Konwersja";
            TransmissionLog = $"Trwa konwersja pobranych kontrahentów";

            int notImported = 0;
            var contractors = GetDownloadedContractors(ref notImported);

            // The statistics below are shown only after the rows are written; a failure is reported
            // through the error status instead of the statistics.
            try
            {
                await SaveToDatabase(contractors);
            }
            catch (System.Exception ex)
            {
                this.IsBusy = false;
                ErrorOccured(ex.Message);
                return;
            }

            TransmissionStatus = "Zakończono konwersję";
            TransmissionLog = "Zakończono konwersję kontraherntów";

            this.ConversionStatisticsPanelVisible = true;

            this.IsBusy = false;

            // ImportedRecords is the number of contractors the converter returned, not a recount
            // of the table. For example, 120 returned with 3 rejected shows 120 and 3.
            this.ImportedRecords = contractors.Count.ToString();
            this.NotImportedRecords = notImported.ToString();
        }

        /// <summary>
        /// Every stored contractor is deleted before any is added, so on success the table holds
        /// exactly the downloaded list. The adds run one at a time, and if one throws, only the
        /// contractors added before it remain.
        /// </summary>
        private async Task SaveToDatabase(ICollection<Contractor> contractors)
        {
            var repository = DependencyService.Get<ContractorRepository>();

            await repository.DeleteAllAsync();

            foreach (var c in contractors)
            {
                await repository.AddItemAsync(c);
            }
        }

        /// <summary>
        /// ContractorReceivedData must hold a List&lt;DataStructureParameter&gt;, or the cast
        /// throws. NotImported is read only after Get has returned.
        /// </summary>
        private ICollection<Contractor> GetDownloadedContractors(ref int notImported)
        {
            string directionPath = ParametersContainer.Instance.DownloadPath.Value.ToString();
            List<DataStructureParameter> receivedData = (List<DataStructureParameter>) ParametersContainer.Instance.ContractorReceivedData.Value;

            GettingContractorsFromFile gettingFromFile = new GettingContractorsFromFile();

            var contractors = gettingFromFile.Get(directionPath, receivedData);

            notImported = gettingFromFile.NotImported;
            return contractors;
        }

        public override async void StartTransmission()
        {
            // Declining the dialog returns to TransmissionMainPage without connecting, so the
            // stored contractors stay untouched.
            bool start = await WarningMessage();

            if (start)
            {
                this.ProgressPercent = 0;

                this.IsBusy = true;
                this.IsDisplayed = true;

                this.TransmissionStatus = "Próba połączenia";
                this.TransmissionLog = $"Trwa próba nawiązania połączenia ...";

                // The controller gets this view model as its view and is not kept in a field.
                DownloaderController downloaderController = new DownloaderController(this);
            }
            else
            {
                ReturnToSelectedPage(typeof(TransmissionMainPage),Navigation);
            }
        }

        /// <summary>
        /// Yields true only when the user taps the OK button; cancelling yields false.
        /// </summary>
        protected async Task<bool> WarningMessage()
        {
            return await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(config: new Acr.UserDialogs.ConfirmConfig
            {
                Title = "Usunąć bazę kontrahentów?",
                Message = "W przypadku kontynuacji obecna baza kontrahentów zostanie usunięta",
                OkText = "Tak",
                CancelText = "Nie"
            });
        }
    }
}
