/*
 * Code-behind for a page that corrects a document position's quantity or price, or records a
 * completed quantity, with batch selection. The constructor builds an EditPositionViewModel and
 * gives it callbacks for focusing entries, focusing the batch search box and writing a batch
 * string back into the document's matching position. When the position already has batches, the
 * first batch's fourth field seeds the view model and starts a simulated batch scan instead of
 * focusing an entry. Event handlers forward taps and scans to the view model, and OnDisappearing
 * writes the quantity and the completion state back to the position.
 */
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using NoviVelvet.Droid.Device;
using Xamarin.Essentials;
using Xamarin.Forms;
using Position = PelbeRen.Repository.Models.Position;
using Document = PelbeRen.Repository.Models.Document;

namespace PelbeRen.PresentationLayer.Documents.EditingPosition
{
    public partial class EditPositionPage : ContentPage
    {
        private EditPositionViewModel _viewModel;
        private Position _position;
        private Document _document;
        /// <summary>
        /// Blocks a second OnAdd while one is still awaited; OnAppearing also clears it.
        /// </summary>
        private bool _isBusy = false;
        /// <summary>
        /// Set for ChangePriceType documents; DisplayKeyboard then focuses a price entry instead of
        /// a quantity entry.
        /// </summary>
        private bool isChangePriceType;
        /// <summary>
        /// Set when a batch scan is simulated, so OnAppearing leaves focus on the search box
        /// instead of calling DisplayKeyboard.
        /// </summary>
        bool nieDisplayKeyboard;

        public EditPositionPage(Position position, Document document, bool isCompletion)
        {
            InitializeComponent();

            Title = document.DocumentTypes == DocumentTypes.ChangePriceType? "Korekta ceny pozycji" : "Korekta pozycji";
            if (isCompletion)
            {
                Title = "Kompletuj pozycję";
            }
            isChangePriceType = document.DocumentTypes == DocumentTypes.ChangePriceType ? true : false;

            _position = position;
            _document = document;

            BindingContext = _viewModel = new EditPositionViewModel(_position, _document, Navigation, isCompletion);
            EntryQuantity.Text = string.Empty;
            EntryQuantityNK.Text = string.Empty;
            EntryPrice.Text = string.Empty;
            EntryPriceNK.Text = string.Empty;
            LabelCompletionOrQuantity.Text = isCompletion
                ? "Kompletowana ilość:"
                : "Korekta ilość:";
            // The view model calls these delegates to move focus or update the document, while the
            // page keeps the controls and the document.
            _viewModel.SetQuantityFocus = () => DisplayKeyboard();
            _viewModel.SetBatchSearchFocus = () => SzukajTextFocus();

            _viewModel.UpdatePositionInDocument = (d) => UpdateBatch(d);

            nieDisplayKeyboard = false;

            // Pozycja edytowana ma już wypełnione pole Batches
            if(!String.IsNullOrEmpty(position.Batches))
            {
                // For example, Batches "A;2;x;7|B;..." gives the parts "A", "2", "x", "7" for the
                // first batch, so the column number is "7" and BatchDef is "A".
                string nrKolumnyWOptimie = "";

                // Batches ma format "partia 1; waga 2; iso 3; nrKolumnyWOptimie4|partia 5; waga 6; iso 7 |..."
                String[] partie = position.Batches.Split('|');
                if (partie.Count() > 0)
                {
                    // Bierzemy pierwsza partie.
                    String[] szedzialyPartii = partie[0].Split(';');
                    if (szedzialyPartii.Count() > 3)
                    {
                        // Bierzemy pole z numerem kolumny bazy width Optimie.
                        nrKolumnyWOptimie = szedzialyPartii[3];
                    }

                    if (nrKolumnyWOptimie != "")
                    {
                        _viewModel.BatchDefNrDlaOptima = nrKolumnyWOptimie;
                        _viewModel.BatchDef = szedzialyPartii[0];
                        nieDisplayKeyboard = true;

                        // Symulujemy skan partii z edytowanej pozycji
                        Task.Run(async () => await _viewModel.ExecuteOnBatchClick(nrKolumnyWOptimie + ";" + _document.WarehouseId));

                        SzukajText.Focus();
                    }

                }
            }
        }

        /// <summary>
        /// Runs on each appearance and also from OnKeyboardClick; clearing IsQuantityAccepted means
        /// a later OnDisappearing copies the view model's quantity back unless acceptance happens
        /// first.
        /// </summary>
        protected override void OnAppearing()
        {
            _viewModel.IsQuantityAccepted = false;

            base.OnAppearing();

            if (!nieDisplayKeyboard)
            {
                DisplayKeyboard();
            }

            _isBusy = false;
        }
        async void OnAddClick(object sender, EventArgs e)
        {
            if (_isBusy)
            {
                return;
            }

            _isBusy = true;
            await _viewModel.OnAdd();
            _isBusy = false;
        }

        /// <summary>
        /// Calling OnAppearing after the toggle refocuses an entry that matches the new visibility.
        /// </summary>
        void OnKeyboardClick(object sender, EventArgs e)
        {
            _viewModel.IsEntryAndKeyboardVisible = !_viewModel.IsEntryAndKeyboardVisible;
            OnAppearing();
        }

        private void SzukajTextFocus()
        {
            SzukajText.Focus();
        }

        public void DisplayKeyboard()
        {
            // The keyboard setting picks between the two entry sets, Entry and EntryNK; the
            // document type picks price or quantity within the set.
            if ((bool)ParametersContainer.Instance.CanDisplayKeyboard.Value)
            {
                if (isChangePriceType)
                {
                    EntryPrice.Focus();
                }
                else
                    EntryQuantity.Focus();
            }
            else
            {
                if (isChangePriceType)
                {
                    EntryPriceNK.Focus();
                }
                else
                    EntryQuantityNK.Focus();
            }
        }

        public void OnBatchClick(object sender, EventArgs e)
        {
            Task.Run(async () => await _viewModel.ExecuteOnBatchClick(""));
        }

        public async void OnBatchItemSelected(object sender, EventArgs e)
        {
            var item = (Batch)((ListView)sender).SelectedItem;
            // The list index of the tapped batch becomes BatchDefNrDlaOptima and the first part of
            // the scan string; the handler continues only for index 1 or higher.
            int ii = _viewModel.ProductBatches.FindIndex(i => i.Val1 == item.Val1);
            if (ii < 1)
            {
                return;
            }

            _viewModel.BatchDef = item.Val1;
            _viewModel.BatchDefNrDlaOptima = ii.ToString();

            await _viewModel.ExecuteOnBatchClick(ii + ";" + _document.WarehouseId);
        }

        public async void OnCorrectBachQuantityItemSelected(object sender, ItemTappedEventArgs e)
        {
            var item = (Batch)((ListView)sender).SelectedItem;
            int ii = _viewModel.ProductBatches.FindIndex(i => i.Val1 == item.Val1);
            if (ii < 1)
            {
                return;
            }
            // Same lookup as OnBatchItemSelected, but refreshes with false instead of running a
            // scan.
            await _viewModel.RefreshBatchs(ii, false);
            SzukajText.Text = "";
        }
        
        async void OnAddBatchItemQuantity(object sender, EventArgs e)
        {
            await _viewModel.RefreshAllBatchs();
            await _viewModel.RefreshBatchs2();
            SzukajText.Text = "";
        }

        public async void ProductBatchesScrollToFoundItem(object sender, EventArgs e)
        {
            // Matches the scanned text against Val1 of each batch; an index below 1 plays a sound,
            // shows an alert and puts focus back in the search box for the next scan.
            int ii = _viewModel.ProductBatches.FindIndex(i => i.Val1 == _viewModel.SearchBatchScan);
            if (ii < 1)
            {
                await DependencyService.Get<ISoundService>().PlayBrak();
                UserDialogs.Instance.Alert(new AlertConfig()
                {
                    Title = "Nie znaleziono",
                    Message = "Brak zeskanowanej partii " + _viewModel.SearchBatchScan
                });
                SzukajText.Text = "";
                SzukajText.Focus();
                return;
            }

            // Scrolling is done only when the list holds more than 5 batches.
            if (_viewModel.ProductBatches.Count > 5)
            {
                var dodane = _viewModel.ProductBatches[ii];
                ProductBatchesList.ScrollTo(dodane, ScrollToPosition.MakeVisible, true);
            }
            SzukajText.Text = "";
            // Refreshes with true, unlike the tap handler, which passes false.
            await _viewModel.RefreshBatchs(ii, true);
        }


        private void UpdateBatch(string d)
        {
            // Finds the position by Id in the document's collection; if none matches, the batch
            // string is dropped.
            Position position = _document.Positions.ToList().Find(i => i.Id == _position.Id);

            if (position != null)
            {
                position.Batches = d;
            }
        }

        protected override void OnDisappearing()
        {
            // Copies the view model's quantity onto the page's position when the quantity was not
            // accepted after the last OnAppearing.
            if (!_viewModel.IsQuantityAccepted)
            {
                _position.Quantity = _viewModel._position.Quantity;
            }

            if (_viewModel.ToCompletion)
            {
                // For example, quantity 3 against 5 to complete leaves the position enabled, while
                // 5 against 5 disables it.
                _viewModel.EditedPosition.IsEnabled = _viewModel.EditedPosition.Quantity != _viewModel.EditedPosition.QuantityToCompletion;
            }

            base.OnDisappearing();
        }

    }
}
