/*
 * Builds and saves a new document of the type passed to the constructor, then opens the next page
 * in the creation flow. The constructor reads configuration parameters to decide whether one
 * location and one comment apply to the whole document. The create command asks GetDocument for a
 * document; GetDocument runs CanCreateDocument, which writes any failure text to Error. On success
 * the command fills in DocInfo, date, warehouse and, for some types, a fixed contractor name,
 * saves through DocumentRepository, and pushes either the contractor page or the position page.
 * Number starts empty, so creation fails validation until SetDocumentNumber or the view fills it.
 */
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Contractors;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;


namespace PelbeRen.PresentationLayer.Documents.CreatingDocumentt
{
    public class CreateDocumentViewModel : BaseViewModel
    {
        AddDocumentService _addDocumentService;
        private DocumentTypes _documentType;

        public Command OnCreateClickCommand { get; set; }
        public INavigation Navigation { get; set; }

        public CreateDocumentViewModel(INavigation navigation, DocumentTypes documentType)
        {
            _documentType = documentType;
            Navigation = navigation;
            _addDocumentService = new AddDocumentService();

            // The lambda awaits the create method so that its IsBusy guard covers the whole save
            // and navigation.
            OnCreateClickCommand = new Command(async () => await ExecuteOnCreateClickCommand());

            // Only these six types read the shared location and comment parameters; for every
            // other type both flags stay false, so validation and DocInfo ignore Location and
            // Comment.
            if (documentType == DocumentTypes.Inventory
              || documentType == DocumentTypes.Receipt || documentType == DocumentTypes.Order
              || documentType == DocumentTypes.LostSales || documentType == DocumentTypes.Disposal
              || documentType == DocumentTypes.LocationTransfer)
            {
                // Both the apply-to-all parameter and the matching visibility parameter must be
                // true; each Value is cast straight to bool.
                IsOneLocationInDoc = (bool)ParametersContainer.Instance.IsOneLocationAllBatch.Value && (bool)ParametersContainer.Instance.IsLocationVisible.Value ? true : false;
                IsOneCommentInDoc = (bool)ParametersContainer.Instance.IsOneCommentAllBatch.Value && (bool)ParametersContainer.Instance.IsCommentVisible.Value ? true : false;
            }
        }
        GetDocumentsCountByDate getDocumentsCountByDate = new GetDocumentsCountByDate();
        private bool _isTurned;
        private string _number = string.Empty;
        public string Number
        {
            get { return _number; }
            set { SetProperty(ref _number, value); }
        }
        private string _documentNumber = string.Empty;
        public string DocumentNumber
        {
            get { return _documentNumber; }
            set { SetProperty(ref _documentNumber, value); }
        }
        private string _error = string.Empty;
        public string Error
        {
            get { return _error; }
            set { SetProperty(ref _error, value); }
        }



        public async Task ExecuteOnCreateClickCommand()
        {
            // While a previous run is still in progress, further taps return at once.
            if (IsBusy)
                return;
            IsBusy = true;

            Document document = await GetDocument();
            if (document == null)
            {
                // A null document means validation failed, and Error already holds the message
                // that is shown.
                await WarninigMessage(Error, "Błąd");
            }
            else
            {
                document.IsForCompletion = false;
                // DocInfo is always two parts joined by a bar: with Location "A1" and Comment "x"
                // it becomes "Location=A1|Comment=x", and with neither flag set it is just "|".
                string location = IsOneLocationInDoc ? $"Location={Location}" : "";
                string comment = IsOneCommentInDoc ? $"Comment={Comment}" : "";
                document.DocInfo = $"{location}|{comment}";

                document.DocumentTypes = _documentType;
                if (_documentType == DocumentTypes.Disposal || _documentType == DocumentTypes.TransferWarehouse
                    || _documentType == DocumentTypes.Reservation || _documentType == DocumentTypes.LocationTransfer
                    || _documentType == DocumentTypes.InternalConsumption
                    )
                {
                    // For these types this fixed text replaces the placeholder contractor name set
                    // in GetDocument.
                    document.ContrName = "magazyn docelowy - brak";
                }

                // The date is stored as eight digits: year, month, day.
                document.Date = DateTime.Now.Date.ToString("yyyyMMdd") ?? "";
                // The warehouse id is found by matching the selected warehouse's description
                // against the values of its pairs list and taking the key of the first match.
                var element = ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.PairsList.Where
                    (x => x.Value == ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.Description);
                document.WarehouseId = element.FirstOrDefault().Key;
                // The flag is cleared on every save and set again only on the branch that skips
                // the contractor page.
                TempSettings.AddPositionPageByContractorPage = false;
                await DependencyService.Get<DocumentRepository>().AddItemAsync(document);
                // These seven types go straight to adding positions; all others choose a
                // contractor first.
                if (document.DocumentTypes != DocumentTypes.Charge
                    && document.DocumentTypes != DocumentTypes.Manufacturing
                    && document.DocumentTypes != DocumentTypes.Disposal
                    && document.DocumentTypes != DocumentTypes.TransferWarehouse
                    && document.DocumentTypes != DocumentTypes.Reservation
                    && document.DocumentTypes != DocumentTypes.Order
                     && document.DocumentTypes != DocumentTypes.LostSales
                    )
                {
                    await Navigation.PushAsync(new ChooseContractorPage(document));
                }
                else
                {
                    TempSettings.AddPositionPageByContractorPage = true;
                    await Navigation.PushAsync(new AddPositionPage(document));
                }
            }
            IsBusy = false;
        }

        public string PageTitle(DocumentTypes documentTypes)
        {
            // The title is simply the enum member's name.
            return documentTypes.ToString();
        }
        public async Task SetDocumentNumber()
        {
            // Today's date as six digits (year, month, day) is handed to the service, which
            // returns the number to use.
            string date = DateTime.Now.Date.ToString("yyMMdd");
            Number = await getDocumentsCountByDate.SetDocumentNumberByDate(date);
        }
        public async Task<Document> GetDocument()
        {
            Document document = null;

            if (await CanCreateDocument())
            {
                // The contractor name starts as a placeholder, which is kept unless a later step
                // replaces it.
                document = new Document { Number = Number, ContrName = "Pominięto kontahenta !" };
            }

            return document;
        }
        private async Task<bool> CanCreateDocument()
        {
            // Error is cleared first, so a message left from an earlier attempt is not shown after
            // a success.
            Error = string.Empty;

            bool isControlPassed = true;

            // The duplicate query runs before any other check, even when Number is empty, but its
            // result is used only in the last check.
            bool isDocumentWithSameNumberExists = await _addDocumentService.IsDocumentWithThisNumberExists(Number);

            // Checks run in a fixed order: number, location, comment, duplicate. The first three
            // return on the first failure, so Error holds one message.
            if (Number.Length == 0)
            {
                Error = "Nie podano numeru dokumentu";
                return false;
            }

            if (isOneLocationInDoc)
            {
                // IsNullOrWhiteSpace alone also covers null and empty, so a value of only spaces
                // is rejected too.
                if (string.IsNullOrEmpty(Location) || string.IsNullOrWhiteSpace(Location))
                {
                    Error = "Wymagane wprowadzenie lokalizacji dla tego dokumentu.";
                    return false;
                }
            }

            if (isOneCommentInDoc)
            {
                if (string.IsNullOrEmpty(Comment) || string.IsNullOrWhiteSpace(Comment))
                {
                    Error = "Wymagane wprowadzenie opisu dla tego dokumentu.";
                    return false;
                }
            }

            // A duplicate number blocks creation only when the configuration forbids duplicates.
            if (CanCreateDocumentWithTheSameNumber == false)
            {
                if (isDocumentWithSameNumberExists)
                {
                    Error = "Dokument o tym numerze już istnieje";
                    isControlPassed = false;
                }
            }

            return isControlPassed;
        }

        public bool IsTurned
        {
            get => _isTurned; set => SetProperty(ref _isTurned, value);
        }
        /// <summary>
        /// The value is read from the parameters once, when the view model is created.
        /// </summary>
        private bool _canCreateDocumentWithTheSameNumber = (bool)ParametersContainer.Instance.CanAddDocumentsWithTheSameNumber.Value;
        public bool CanCreateDocumentWithTheSameNumber
        {
            get { return _canCreateDocumentWithTheSameNumber; }
            set { SetProperty(ref _canCreateDocumentWithTheSameNumber, value); }
        }

        private string location;

        public string Location
        {
            get { return location; }
            set { SetProperty(ref location, value); }
        }

        private string comment;

        public string Comment
        {
            get { return comment; }
            set { SetProperty(ref comment, value); }
        }

        private bool isOneLocationInDoc;

        public bool IsOneLocationInDoc
        {
            get { return isOneLocationInDoc; }
            set { SetProperty(ref isOneLocationInDoc, value); }
        }

        private bool isOneCommentInDoc;

        public bool IsOneCommentInDoc
        {
            get { return isOneCommentInDoc; }
            set { SetProperty(ref isOneCommentInDoc, value); }
        }
    }
}
