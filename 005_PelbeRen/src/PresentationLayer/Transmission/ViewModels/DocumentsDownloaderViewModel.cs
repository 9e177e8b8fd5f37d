/*
 * Downloads documents without asking for confirmation first and feeds Notify messages into the
 * shared status and progress helpers. On TransmissionCompleted, it converts the downloaded file
 * into Document objects using the configured path and field layout. If the active profile matches
 * the one named in EditProductsPrice, every position price is divided by 100, copied into PriceSp
 * and written back through the position repository. The run ends with the imported and rejected
 * counts in the statistics panel.
 */
using Downloader.Brain.View;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.Controllers;
using PelbeRen.PresentationLayer.Transmission.Converters;
using PelbeRen.PresentationLayer.Transmission.Views;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    class DocumentsDownloaderViewModel : DownloaderViewModel, Downloader.Brain.View.ITransmissionView
    {
        public DocumentsDownloaderViewModel()
        {
            Title = "Pobieranie dokumentów";
        }

        /// <summary>
        /// Nothing stored is deleted up front, so the transmission starts at once with progress
        /// reset to zero.
        /// </summary>
        public override void StartTransmission()
        {
            this.ProgressPercent = 0;
            this.IsDisplayed = true;
            this.IsBusy = true;

            TransmissionStatus = "Próba połączenia";
            TransmissionLog = $"Trwa próba nawiązania połączenia ...";

            DownloaderController downloaderController = new DownloaderController(this);
        }

        /// <summary>
        /// Payloads are cast to the type each message carries, and a message with no case here is
        /// ignored.
        /// </summary>
        public void Notify(TransmissionViewMessage message, object data)
        {
            switch (message)
            {
                case TransmissionViewMessage.Inform:
                    {
                        Inform((string)data);
                        break;
                    }
                case TransmissionViewMessage.ErrorOccured:
                    {
                        ErrorOccured((string)data);
                        break;
                    }
                case TransmissionViewMessage.ClientDisconnected:
                    {
                        ClientDisconnected();
                        break;
                    }
                case TransmissionViewMessage.TransmissionCompleted:
                    {
                        TransmissionCompleted();
                        // ConvertDownloadedDocuments is synchronous, including the blocking
                        // position updates. Notify therefore does not return until conversion and
                        // price editing are done.
                        ConvertDownloadedDocuments();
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

        private void ConvertDownloadedDocuments()
        {
            this.IsBusy = true;
            this.IsDisplayed = false;

            TransmissionStatus = "Konwersja";
            TransmissionLog = $"Trwa konwersja pobranych dokumentów";

            int notImported = 0;
            var downloadedDocuments = GetDownloadedDocuments(ref notImported);

            // The converter has stored the documents; prices adjusted here are written back to
            // their stored positions.
            downloadedDocuments = EditProductsPrice(downloadedDocuments);

            TransmissionStatus = "Zakończono konwersję";
            TransmissionLog = "Zakończono konwersję dokumentów";

            this.IsBusy = false;
            this.ConversionStatisticsPanelVisible = true;

            // Both counts come from the converter's result. For example, 15 documents returned
            // with 2 rejected shows 15 and 2.
            this.ImportedRecords = downloadedDocuments.Count.ToString();
            this.NotImportedRecords = notImported.ToString();
        }

        private ICollection<Document> GetDownloadedDocuments(ref int notImported)
        {
            string directionPath = ParametersContainer.Instance.DownloadPath.Value.ToString();
            // DocumentsReceivedData must hold a List<DataStructureParameter>, or the cast throws.
            List<DataStructureParameter> receivedData = (List<DataStructureParameter>)ParametersContainer.Instance.DocumentsReceivedData.Value;

            GettingDocumentsFromFile gettingFromFile = new GettingDocumentsFromFile();

            var documents = gettingFromFile.Get(directionPath, receivedData);

            notImported = gettingFromFile.NotImported;
            return documents;
        }

        private ICollection<Document> EditProductsPrice(ICollection<Document> documents)
        {
            var profil = (int)ParametersContainer.Instance.Profile.Value;
            // The stored profile value is compared with the matching profile's Id minus one, so an
            // Id of 3 matches a stored value of 2.
            var profilMdk = PelbeRen.Configuration.Profiles.ProfilesList.FirstOrDefault(x => x.Name == "KC Firma").Id - 1;
            if (profil == profilMdk)
            {
                var positionRepository = DependencyService.Get<PositionRepository>(DependencyFetchTarget.GlobalInstance);
                // Each position update runs on the thread pool and is waited on, so positions are
                // saved one after another while the calling thread blocks. A failed update
                // surfaces as an AggregateException.
                foreach (var doc in documents)
                {
                    // The order of these two lines matters: the price is divided first, and
                    // PriceSp then copies the divided value. A price of 1200 leaves both fields at
                    // 12, while swapping the lines would copy 1200 into PriceSp.
                    doc.Positions.ForEach(x => x.Price = x.Price / 100);
                    doc.Positions.ForEach(x => x.PriceSp = x.Price);
                    // A document the user chose not to overwrite was never stored, so its
                    // positions have no row and the update changes nothing.
                    doc.Positions.ForEach(x => System.Threading.Tasks.Task.Run(async () => await positionRepository.UpdateItemAsync(x)).Wait());
                }
            }

            // The same collection is returned, with prices edited in place for the matching
            // profile and left unchanged otherwise.
            return documents;
        }
    }
}
