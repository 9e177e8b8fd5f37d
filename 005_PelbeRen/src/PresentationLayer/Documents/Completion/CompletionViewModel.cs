/*
 * Drives a completion screen where the user scans barcodes or locations against a document's
 * positions and raises each count toward the position's required quantity. Scans enter through
 * ExecuteOnSearchClickCommand, which finds a matching entry in Positions via IfExistOnDocument. It
 * then either adds a configured default quantity and persists it, or opens a position editor, and
 * afterwards reloads the document and rebuilds Positions with LoadPositions. _document is shared
 * by every method and is replaced with a fresh repository copy after each counted scan.
 * SendDocument runs a fixed chain of permission, content and configuration checks before opening
 * the HTTP transmission page.
 */
using Acr.UserDialogs;
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Documents.EditingPosition;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.PresentationLayer.Transmission.Views;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using NoviVelvet.Droid.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.Completion
{
    public class CompletionViewModel : BaseViewModel
    {
        /// <summary>
        /// The document being completed; after each counted scan it is replaced by the copy re-read
        /// from DocumentRepository, so other code should not hold on to an older reference.
        /// </summary>
        public Document _document;
        /// <summary>
        /// Set to true just before the transmission page is pushed and reset to false by
        /// LoadHistory, so it records whether the last action here was a send.
        /// </summary>
        public bool IsInitializeVM_orSend;

        /// <summary>
        /// The scan modes in cycling order; the string values are compared literally in
        /// LoadPositions, IfExistOnDocument and the not-found sound switch, so they must match
        /// exactly.
        /// </summary>
        private List<string> scanTypes;
        private string _documentTitle;
        private string _number;
        private string _numberHist;
        private string _searchedBarcode;
        private Position _position;
        private bool _showSendButton;
        private bool _completed;
        private string _scanType;
        private List<NoviCompletionHistoryItem> _completionHistory;
        private System.Timers.Timer _timer = new System.Timers.Timer();

        public Command OnSearchClickCommand { get; set; }
        public Command DeleteDocumentCommand { get; set; }
        public Command SendDocumentCommand { get; set; }
        public Command RefreshListCommand { get; set; }
        public Command GoToEditDelivererCommand { get; set; }
        public Command ChangeScanTypeCommand { get; set; }
        /// <summary>
        /// Assigned by the view; the scan, mode-change and timer paths invoke it without a null
        /// check, so it must be set before any of them runs.
        /// </summary>
        public Action SetFocus { get; set; }

        public ObservableRangeCollection<Position> Positions { get; set; }

        public INavigation Navigation { get; set; }

        public CompletionViewModel(Document document, INavigation navigation)
        {
            Title = "Kompletacja";
            Navigation = navigation;
            _document = document;


            Number = document.Number;
            NumberHist = " historia kompletacji: " + Number;

            DeleteDocumentCommand = new Command(async () => await ExecuteDeleteDocumentCommand());
            GoToEditDelivererCommand = new Command(async () => await ExecuteEditDelivererCommandAsync());
            SendDocumentCommand = new Command(async () => await ExecuteSendDocumentCommand());

            Positions = new ObservableRangeCollection<Position>();

            // The view starts in barcode mode, the first entry.
            scanTypes = new List<string> { "Kod kreskowy:", "Lokalizacja:" };
            ScanType = scanTypes[0];

            ChangeScanTypeCommand = new Command(async () =>
            {
                // Cycles to the next mode and wraps from the last to the first. With two entries
                // it alternates; if ScanType were not in the list, FindIndex gives -1 and the
                // increment lands on index 0.
                int nextIndex = scanTypes.FindIndex(i => i == ScanType);
                if (nextIndex == scanTypes.Count - 1)
                {
                    nextIndex = 0;
                }
                else
                {
                    nextIndex++;
                }
                ScanType = scanTypes[nextIndex];

                // Positions are re-sorted because the ordering depends on the scan mode. The 300
                // ms sleep blocks the current thread before focus is restored.
                await LoadPositions();
                Thread.Sleep(300);
                SetFocus.Invoke();
            });
        }

        internal async Task LoadHistory()
        {
            // Loading history marks that the last action was not a send.
            IsInitializeVM_orSend = false;
            // Starts from an empty list so that a null response or a response without items still
            // leaves CompletionHistory non-null.
            CompletionHistory = new List<NoviCompletionHistoryItem>();

            HttpCommandVM httpCommand = new HttpCommandVM();
            // The request runs on a thread-pool task, and reading Result below blocks until it
            // finishes.
            var getCompletionHistory = Task.Run(async () => await httpCommand.GetCompletionHistory(Number));

            if (getCompletionHistory.Result != null)
                if (getCompletionHistory.Result.CompletionHistoryItems != null)
                    CompletionHistory = getCompletionHistory.Result.CompletionHistoryItems;
        }

        internal async Task LoadPositions()
        {
            // Rebuilds the displayed collection from _document.Positions, so it must be called
            // again after _document is replaced.
            Positions.Clear();
            List<Position> positions = _document.Positions;
            // In location mode, positions are sorted ascending by Additives, the same field
            // IfExistOnDocument matches locations against. Otherwise they are sorted by remaining
            // quantity, largest first: a position needing 10 with 3 done (7 left) is listed before
            // one needing 5 with 5 done (0 left).
            if (ScanType == "Lokalizacja:")
                Positions.AddRange(positions.OrderBy(l => l.Additives));
            else
                Positions.AddRange(positions.OrderByDescending(q => q.QuantityToCompletion - q.Quantity));
            Completed = _document.IsCompleted;
        }

        async Task ExecuteSendDocumentCommand()
        {
            await SendDocument();
        }

        async Task SendDocument()
        {
            // The guards run in order and each one returns early: user restriction, nothing
            // counted, repeat send, incomplete document, demo licence, HTTP transmission disabled.
            if (TempSettings.UserRestriction.Contains("KompletacjaWyslij"))
            {
                await WarninigMessage("Brak uprawnień.", "Uwaga");
                return;
            }

            // At least one position must have a positive counted quantity.
            if (!_document.Positions.Any(p => p.Quantity > 0))
            {
                UserDialogs.Instance.Alert("Żadnej pozycji nie skompletowano.", "Odmowa");
                return;
            }

            if (_document.WasSended)
            {
                // A repeat send asks for confirmation only when the RefreshCompletionDocument
                // parameter is false; when it is true, the document is resent without asking.
                if (!(bool)ParametersContainer.Instance.RefreshCompletionDocument.Value)
                {
                    if (!await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                    {
                        Title = "Uwaga !",
                        Message = $"Wysłano już tą kompletację. Ponowna wysyłka może źle rozliczyć dokument główny. Czy wykonać ?",
                        OkText = "Tak",
                        CancelText = "Nie"
                    }))
                        return;
                }
            }

            if (!_document.IsCompleted)
            {
                // An incomplete document can be sent only if AllowIncomplete is set and the user
                // confirms; otherwise it is refused.
                if (_document.AllowIncomplete)
                {
                    if (!await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                    {
                        Title = "Dokument nieskompletowany !",
                        Message = $"Czy na pewno chcesz wysłać dokument nieskompletowany?",
                        OkText = "Tak",
                        CancelText = "Nie"
                    }))
                        return;
                }
                else
                {
                    await WarninigMessage($"Dokument nieskompletowany.", "Uwaga");
                    return;
                }
            }

            if (TempSettings.NoviLic == NoviLicense.DEMO)
            {
                await WarninigMessage("Ograniczenia dla wersji demonstracyjnej: Brak uprawnień.", "Uwaga");
                return;
            }

            if (!(bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
            {
                await WarninigMessage("Pracujesz OffLine. Włącz transmisję Http.", "Uwaga");
                return;
            }

            // The logged user name is appended in parentheses to Uwagi on a freshly read
            // repository copy, not on _document. Each send appends it again.
            if (TempSettings.UserLoggedName != "")
            {
                var documentRepository = DependencyService.Get<DocumentRepository>();
                var document = await documentRepository.GetItemAsync(_document.Id);
                document.Uwagi += $"({TempSettings.UserLoggedName})";

                await documentRepository.UpdateItemAsync(document);
            }

            // WasSended is set only on the in-memory _document here; it is not saved to the
            // repository in this method.
            _document.WasSended = true;

            IsInitializeVM_orSend = true;
            await Navigation.PushAsync(
                new TransmissionProcessPage(Navigation, new HttpSendDocumentsViewModel(Navigation, _document.Id)));
        }

        /// <summary>
        /// Searches the displayed Positions, not _document.Positions, so LoadPositions must already
        /// have filled it. On a match, Position is set and the loop stops at the first hit; when
        /// nothing matches, Position keeps its previous value.
        /// </summary>
        bool IfExistOnDocument()
        {
            bool ifExist = false;
            string CodeType = "KK";
            // "L" selects location matching and "KK" selects barcode matching.
            if (ScanType == "Lokalizacja:") CodeType = "L";

            foreach (Position pp in Positions)
            {
                if (CodeType == "L")
                {
                    if (SearchedBarcode == pp.Additives)
                    {
                        Position = pp;
                        ifExist = true;
                    }
                }
                else
                {
                    // A barcode containing ", *" marks a position with several codes. Those codes
                    // are read from Description split on '|', and the scanned value must equal one
                    // part exactly.
                    if (pp.Barcode.Contains(", *"))
                    {
                        foreach (string s in pp.Description.Split('|'))
                        {
                            if (SearchedBarcode == s)
                            {
                                Position = pp;
                                ifExist = true;
                            }
                        }
                    }
                    else
                    {
                        if (SearchedBarcode == pp.Barcode)
                        {
                            Position = pp;
                            ifExist = true;
                        }
                    }
                }
                if (ifExist) break;
            }

            return ifExist;
        }

        internal async Task ExecuteOnSearchClickCommand()
        {
            // An empty scan does nothing.
            if (SearchedBarcode.Length > 0)
            {
                if (IfExistOnDocument())
                {
                    if ((bool)ParametersContainer.Instance.CanDisplayDefaulQuantityOfProduct.Value)
                    {
                        // The default quantity is parsed from the parameter's string form.
                        decimal defQ = decimal.Parse(ParametersContainer.Instance.DefaulQuantityOfProduct.Value.ToString());
                        // Because Position reads _position, the initializer copies the found
                        // entry's fields, and afterwards both names refer to this copy. The entry
                        // in Positions is left untouched; the copy is what gets saved.
                        _position = new Position { Barcode = Position.Barcode, DocumentId = Position.DocumentId, Id = Position.Id, IsEnabled = Position.IsEnabled, Jm = Position.Jm, Name = Position.Name, NewPrice = Position.NewPrice, Price = Position.Price, PriceSp = Position.PriceSp, PriceLitr = Position.PriceLitr, PriceZak = Position.PriceZak, Quantity = Position.Quantity, QuantityTimes = Position.QuantityTimes, QuantityToCompletion = Position.QuantityToCompletion, Symbol = Position.Symbol, Vat = Position.Vat, Additives = Position.Additives, SerialCode = Position.SerialCode, Location = Position.Location, Comment = Position.Comment, Description = Position.Description, IsPriceVisible = Position.IsPriceVisible, QuantityMax = Position.QuantityMax, QuantityMin = Position.QuantityMin };

                        // Refuses any scan that would push the count past the required quantity.
                        // For example, with 10 required, 9 done and a default of 2, the result is
                        // 10 - 9 - 2 = -1, so the scan is rejected with an error sound.
                        if (_position.QuantityToCompletion - _position.Quantity - defQ < 0)
                        {
                            await DependencyService.Get<ISoundService>().PlayBlad();
                            string info = "Ta pozycja jest już skompletowana. Próba przekroczenia ilości potrzebnej do komletacji pozycji.";
                            await WarninigMessage(info, "Uwaga");
                            SetFocus.Invoke();
                            return;
                        }

                        _position.Quantity += defQ;
                        // A position becomes disabled exactly when its count equals the required
                        // quantity.
                        _position.IsEnabled = _position.Quantity != _position.QuantityToCompletion;
                        Position.Quantity = _position.Quantity;
                        Position.NewPrice = _position.NewPrice;
                        Position.IsEnabled = _position.IsEnabled;
                        PositionRepository prosRepos = DependencyService.Get<PositionRepository>();
                        await prosRepos.UpdateItemAsync(Position);

                        bool isPlayDodano = true;

                        // Reaching the required quantity exactly counts the position as complete
                        // and replaces the generic "added" sound with a completion sound. When the
                        // completed count equals PositionsNumber, the whole document is marked
                        // completed and its content type is changed before saving.
                        if (_position.Quantity == _position.QuantityToCompletion)
                        {
                            isPlayDodano = false;
                            _document.CompletedPositions += 1;

                            if (_document.CompletedPositions == _document.PositionsNumber)
                            {
                                _document.IsCompleted = true;
                                _document.ContentType = ContentDocumentType.CompleteFollowingPosition;
                                await DependencyService.Get<DocumentRepository>().UpdateItemAsync(_document);
                                await DependencyService.Get<ISoundService>().PlayDokumentSkompletowany();
                            }
                            else
                            {
                                await DependencyService.Get<DocumentRepository>().UpdateItemAsync(_document);
                                await DependencyService.Get<ISoundService>().PlayPozycjaSkompletowana();
                            }
                        }

                        if (isPlayDodano)
                        {
                            await DependencyService.Get<ISoundService>().PlayDodano();
                        }

                        // The document is re-read so that LoadPositions works from the saved
                        // state, including the position just updated.
                        var doc = await DependencyService.Get<DocumentRepository>().GetItemAsync(_document.Id);
                        _document = doc;
                        await LoadPositions();
                        SetFocus.Invoke();
                    }
                    else
                        await Navigation.PushAsync(new EditPositionPage(Position, _document, true));
                }
                else
                {
                    // The not-found sound depends on the scan mode; the branches compare against
                    // the same literals as scanTypes.
                    switch (ScanType)
                    {
                        case "Kod kreskowy:": await DependencyService.Get<ISoundService>().PlayProduktBrakDanych(); break;
                        case "Lokalizacja:": await DependencyService.Get<ISoundService>().PlayLokalizacjaBrakDanych(); break;
                    }
                    SetFocus.Invoke();
                }
            }
        }

        async Task ExecuteDeleteDocumentCommand()
        {
            // The document is deleted and the page is closed only if the user confirms.
            if (await Message("Czy jesteś pewny, że chcesz usunąć dokument", "Usunąć dokument?"))
            {
                await DeleteCurrentDocument();

                await Navigation.PopAsync();
            }
        }

        internal async Task DeleteCurrentDocument()
        {
            await new DeleteDocument().DeleteById(_document.Id);
        }

        /// <summary>
        /// Returns true when the user picks "Tak" and false for "Nie".
        /// </summary>
        async Task<bool> Message(string message, string title)
        {
            var answer = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Title = title,
                Message = message,
                OkText = "Tak",
                CancelText = "Nie"
            });
            return answer;
        }

        /// <summary>
        /// Schedules a single focus call after 800 ms. The handler stops the timer on its first
        /// tick, so it does not repeat. Each call adds another Elapsed subscription.
        /// </summary>
        public void Timer()
        {
            _timer.Interval = 800;
            _timer.Elapsed += ChangeIsBusyValueEvent;
            _timer.Enabled = true;
        }

        private void ChangeIsBusyValueEvent(object sender, ElapsedEventArgs e)
        {
            // Stopping the timer first makes it one-shot. The handler runs on a timer thread, not
            // the UI thread.
            _timer.Stop();

            SetFocus.Invoke();
        }

        #region Samples of ViewModel used into View

        public string DocumentTitle
        {
            get => _documentTitle;
            set => SetProperty(ref _documentTitle, value);
        }

        public string Number
        {
            get => _number;
            set => SetProperty(ref _number, value);
        }

        public string NumberHist
        {
            get => _numberHist;
            set => SetProperty(ref _numberHist, value);
        }

        public string SearchedBarcode
        {
            get => _searchedBarcode;
            set => SetProperty(ref _searchedBarcode, value);
        }

        public Position Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }

        public bool ShowCompletionButton
        {
            // ShowCompletionButton is backed by _showSendButton.
            get => _showSendButton;
            set => SetProperty(ref _showSendButton, value);
        }

        public bool Completed
        {
            get => _completed;
            set => SetProperty(ref _completed, value);
        }

        public string ScanType
        {
            get => _scanType;
            set => SetProperty(ref _scanType, value);
        }

        public List<NoviCompletionHistoryItem> CompletionHistory
        {
            get => _completionHistory;
            set => SetProperty(ref _completionHistory, value);
        }
        #endregion

        #region Implementing of editing a deliverer.

        /// <summary>
        /// Created just for editing deliverer into existing document in document table.
        /// Document is changing here.
        /// </summary>
        /// <returns></returns>
        async Task ExecuteEditDelivererCommandAsync()
        {
            // The prompt is not awaited, so this returns as soon as the dialog is shown.
            await EditDeliverer();
        }

        async Task EditDeliverer()
        {
            UserDialogs.Instance.Prompt(new PromptConfig()
            {
                Title = "Edytuj dostawcę",
                Message = "Imię, nazwisko / nazwa dostawcy",
                OkText = "Tak",
                CancelText = "Anuluj",
                IsCancellable = true,
                Placeholder = _document.Deliverer,
                OnAction = async args =>
                {
                    // A null or empty entry, including cancelling, leaves the deliverer unchanged.
                    // Otherwise the new name is saved to the repository immediately.
                    if (!string.IsNullOrEmpty(args.Text))
                    {
                        _document.Deliverer = args.Text;
                        await DependencyService.Get<DocumentRepository>().UpdateItemAsync(_document);
                    }
                }
            });
        }

        #endregion
    }
}
