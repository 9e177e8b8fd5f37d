/*
 * Sends one stored document, chosen by the id given to the constructor. StartTransmission first
 * writes that document to a file in the configured upload folder using the configured field
 * layout. Only then does it create the uploader controller with this view model as its view.
 * Notify maps the uploader's messages onto local handlers that set the status, log and progress.
 * After completion, the user chooses whether to delete the sent document, with an optional
 * warehouse stock adjustment first, or keep it marked as sent.
 */
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.DeletingDocuments;
using PelbeRen.PresentationLayer.Transmission.Controllers;
using PelbeRen.PresentationLayer.Transmission.Converters;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using DocumentRepository = PelbeRen.Repository.Repositories.DocumentRepository;
using UploadFileParameters = Uploader.Brain.UploadFileParameters;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    class DocumentsUploaderViewModel : UploaderViewModel, Uploader.Brain.View.Transmission.ITransmissionView
    {
        /// <summary>
        /// The repository id of the document being sent. It is read again after completion, so the
        /// same document is first exported and later deleted or marked.
        /// </summary>
        private int _id;
        private Documents.DeletingDocuments.DeleteDocumentViewModel _deleteDocument;
        public DocumentsUploaderViewModel(int id)
        {
            Title = "Wysyłanie dokumentów";
            _id = id;
            _deleteDocument = new DeleteDocumentViewModel();
        }

        /// <summary>
        /// Apart from ErrorOccured, every handler called here is declared in this class and takes
        /// precedence over same-named base members. The data is cast to the payload type of each
        /// message.
        /// </summary>
        public void Notify(Uploader.Brain.View.Transmission.TransmissionViewMessage message, object data)
        {
            switch (message)
            {
                case Uploader.Brain.View.Transmission.TransmissionViewMessage.Inform:
                {
                    Inform((string) data);
                    break;
                }
                case Uploader.Brain.View.Transmission.TransmissionViewMessage.ErrorOccured:
                {
                    ErrorOccured((string) data);
                    break;
                }
                case Uploader.Brain.View.Transmission.TransmissionViewMessage.RemoteSideDisconnected:
                {
                    RemoteSideDisconnected();
                    break;
                }
                case Uploader.Brain.View.Transmission.TransmissionViewMessage.TransmissionCompleted:
                {
                    TransmissionCompleted();
                    break;
                }
                case Uploader.Brain.View.Transmission.TransmissionViewMessage.FilePartSended:
                {
                    FilePartSended((double)data);
                    break;
                }
                case Uploader.Brain.View.Transmission.TransmissionViewMessage.TransmissionTimeout:
                {
                    TransmissionTimeout();
                    break;
                }
                case Uploader.Brain.View.Transmission.TransmissionViewMessage.DisplayFileInfo:
                {
                    DisplayFileInfo((UploadFileParameters) data);
                    break;
                }
            }
        }

        /// <summary>
        /// Declared with new, so it hides the base Inform only when called through this type, as
        /// Notify does. It replaces the log text and leaves the status unchanged.
        /// </summary>
        public new void Inform(string message)
        {
            TransmissionLog = message;
        }
        private void RemoteSideDisconnected()
        {
            TransmissionStatus = "Połączenie zerwane";
            TransmissionLog = $"Transmisja przerwana przez zdalnego hosta";
        }

        /// <summary>
        /// Because this method is async void, Notify returns at the first await, and the
        /// delete-or-keep dialog then runs on its own.
        /// </summary>
        private async void TransmissionCompleted()
        {
            TransmissionStatus = "Transmisja zakończona";
            TransmissionLog = "Transmisja zakończona";

            await WarningMessage();
        }

        private void FilePartSended(double perCentOfFile)
        {
            // The value is divided by 100 for ProgressPercent and logged with two decimals, so
            // 42.5 gives 0.425 and "42.50%".
            ProgressPercent = (decimal)(perCentOfFile / 100);

            TransmissionStatus = "Wysyłanie...";
            TransmissionLog = $"Wysłano: {perCentOfFile.ToString("0.00")}%";
        }

        private void TransmissionTimeout()
        {
            TransmissionStatus = "Timeout";
            TransmissionLog = "Czas oczekiwania na odpowiedź minął";
        }

        private void DisplayFileInfo(UploadFileParameters fileParameters)
        {
            string fileName = fileParameters.Name;
            long.TryParse(fileParameters.Size, out long fileSize);
        }

        public override async void StartTransmission()
        {
            // The file is written before the controller below starts sending it; a failed write
            // is reported instead of sending.
            try
            {
                await SaveDocumentsToFile();
            }
            catch (System.Exception ex)
            {
                this.IsBusy = false;
                ErrorOccured(ex.Message);
                return;
            }

            // Progress is reset and the connection status shown only once the file has been
            // written. The controller gets this view model as its view and is not stored.
            this.ProgressPercent = 0;

            this.IsBusy = true;
            this.IsDisplayed = true;

            this.TransmissionStatus = "Próba połączenia";
            this.TransmissionLog = $"Trwa próba nawiązania połączenia ...";

            var uploaderController = new UploaderController(this);
        }
        private async Task SaveDocumentsToFile()
        {
            // IsBusy stays set through the export. If GetDocument or Save throws,
            // StartTransmission clears it and reports the message.
            this.IsBusy = true;
            this.IsDisplayed = false;

            TransmissionStatus = "Konwersja dokumentów";
            TransmissionLog = $"Trwa konwersja dokumentów ...";

            Document document = await GetDocument(_id);
            
            string directionPath = ParametersContainer.Instance.UploadPath.Value.ToString();
            // DocumentsSendedData must hold a List<DataStructureParameter>, or the cast throws.
            List<DataStructureParameter> sendedData = (List<DataStructureParameter>) ParametersContainer.Instance.DocumentsSendedData.Value;

            SavingDocumentsToFile converter = new SavingDocumentsToFile(directionPath);
            await converter.Save(document,sendedData);
        }

        private async Task<Document> GetDocument(int id)
        {
            return await DependencyService.Get<DocumentRepository>().GetItemAsync(id);
        }
        private async Task WarningMessage()
        {
            // The document is loaded before the dialog so that the decline branch can mark it and
            // save it back.
            var document = await GetDocument(_id);

            bool response = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(config: new Acr.UserDialogs.ConfirmConfig
            {
                Title = "Usunąć wysłany dokument?",
                Message = "W przypadku kontynuacji wysłany dokument zostanie usunięty",
                OkText = "Tak",
                CancelText = "Nie"
            });

            if (response)
            {
                // The warehouse change runs before DeleteDocument, while the document with _id
                // still exists. ModifyWarehouseState must hold a bool, or the cast throws.
                if ((bool)(ParametersContainer.Instance.ModifyWarehouseState.Value))
                {
                    await _deleteDocument.ChangeWarehouseState(_id);
                }
                await _deleteDocument.DeleteDocument(_id);
            }
            else
            {
                // Declining keeps the document and only sets WasSended before saving it.
                document.WasSended = true;
                await DependencyService.Get<DocumentRepository>().UpdateItemAsync(document);
            }
        }
    }
}
