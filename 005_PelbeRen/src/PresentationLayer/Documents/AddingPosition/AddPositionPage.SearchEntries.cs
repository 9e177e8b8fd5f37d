/*
 * Sets up the add-position page and switches between its product search modes. The constructor
 * builds the view model from the document and page navigation, then hooks toolbar, tap and
 * signature-pad callbacks. Six focus handlers each pick one mode: barcode, product symbol or
 * product name. Each sets the three view model flags so exactly one is true and blanks all six
 * entry boxes, so a search always starts from empty text. A K handler and its NK twin share
 * identical bodies.
 */
using PelbeRen.UI.Controls;
using System;
using PelbeRen.Repository.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    public partial class AddPositionPage : ContentPage
    {
        public AddPositionPage(Document document)
        {
            InitializeComponent();
            _document = document;
            // The chained assignment makes the binding context and _viewModel the same instance,
            // and every focus handler below depends on that.
            BindingContext = _viewModel = new AddPositionPageViewModel(document, Navigation);
            // The view model and the pad's stroke completion on the last constructor line both
            // call the same signature save callback.
            _viewModel.SaveSign = onSignatueSaveCommand;
            WarehouseOrContractorToolbarItem.Command = new Command(() => getToWarehouse());
            lblMag2.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() => DisplayKeyboard())
            });
            // The pad is styled in code, not in markup, so these values override anything the
            // control sets by default.
            PadView.SignatureLineThickness = 4;
            PadView.BackgroundColor = Color.White;
            PadView.BackgroundImageSource = ImageSource.FromFile("kreska.png");
            PadView.StrokeColor = Color.Black;
            PadView.StrokeCompletedCommand = new Command(() => onSignatueSaveCommand());
        }
        /// <summary>
        /// IsNotFound is cleared only when switching modes. For example, a focus that moves name
        /// mode to barcode clears it, but refocusing while barcode mode is already active keeps the
        /// earlier not-found state visible.
        /// </summary>
        void EntryBarcodeK_Focused(object sender, FocusEventArgs e)
        {
            if (_viewModel.IsBarcode == false)
            {
                _viewModel.IsNotFound = false;
            }
            _viewModel.IsBarcode = true;
            _viewModel.IsProductSymbol = false;
            _viewModel.IsProductName = false;
            // All six entries are cleared, including the focused one, so no text from another mode
            // can carry over into the new search.
            EntryBarcodeK.Text = string.Empty;
            EntryBarcodeNK.Text = string.Empty;
            EntryProductSymbol.Text = string.Empty;
            EntryProductSymbolNK.Text = string.Empty;
            EntryProductName.Text = string.Empty;
            EntryProductNameNK.Text = string.Empty;
        }
        /// <summary>
        /// This handler selects name mode and follows the same reset rule as the barcode handler.
        /// </summary>
        void EntryProductNameK_Focused(object sender, FocusEventArgs e)
        {
            if (_viewModel.IsProductName == false)
            {
                _viewModel.IsNotFound = false;
            }
            _viewModel.IsBarcode = false;
            _viewModel.IsProductSymbol = false;
            _viewModel.IsProductName = true;
            EntryBarcodeK.Text = string.Empty;
            EntryBarcodeNK.Text = string.Empty;
            EntryProductSymbol.Text = string.Empty;
            EntryProductSymbolNK.Text = string.Empty;
            EntryProductName.Text = string.Empty;
            EntryProductNameNK.Text = string.Empty;
        }
        /// <summary>
        /// This handler selects symbol mode, and IsNotFound survives only if symbol mode was
        /// already active.
        /// </summary>
        void EntryProductSymbol_Focused(object sender, FocusEventArgs e)
        {
            if (_viewModel.IsProductSymbol == false)
            {
                _viewModel.IsNotFound = false;
            }
            _viewModel.IsBarcode = false;
            _viewModel.IsProductSymbol = true;
            _viewModel.IsProductName = false;
            EntryBarcodeK.Text = string.Empty;
            EntryBarcodeNK.Text = string.Empty;
            EntryProductSymbol.Text = string.Empty;
            EntryProductSymbolNK.Text = string.Empty;
            EntryProductName.Text = string.Empty;
            EntryProductNameNK.Text = string.Empty;
        }
        /// <summary>
        /// This handler is identical to EntryBarcodeK_Focused, so a change to one must be mirrored
        /// in the other.
        /// </summary>
        void EntryBarcodeNK_Focused(object sender, FocusEventArgs e)
        {
            if (_viewModel.IsBarcode == false)
            {
                _viewModel.IsNotFound = false;
            }
            _viewModel.IsBarcode = true;
            _viewModel.IsProductSymbol = false;
            _viewModel.IsProductName = false;
            EntryBarcodeK.Text = string.Empty;
            EntryBarcodeNK.Text = string.Empty;
            EntryProductSymbol.Text = string.Empty;
            EntryProductSymbolNK.Text = string.Empty;
            EntryProductName.Text = string.Empty;
            EntryProductNameNK.Text = string.Empty;
        }
        /// <summary>
        /// This handler mirrors EntryProductNameK_Focused and sets name mode with the same flag and
        /// text resets.
        /// </summary>
        void EntryProductNameNK_Focused(object sender, FocusEventArgs e)
        {
            if (_viewModel.IsProductName == false)
            {
                _viewModel.IsNotFound = false;
            }
            _viewModel.IsBarcode = false;
            _viewModel.IsProductSymbol = false;
            _viewModel.IsProductName = true;
            EntryBarcodeK.Text = string.Empty;
            EntryBarcodeNK.Text = string.Empty;
            EntryProductSymbol.Text = string.Empty;
            EntryProductSymbolNK.Text = string.Empty;
            EntryProductName.Text = string.Empty;
            EntryProductNameNK.Text = string.Empty;
        }
        /// <summary>
        /// This handler mirrors EntryProductSymbol_Focused, and the two must stay in step when the
        /// reset logic changes.
        /// </summary>
        void EntryProductSymbolNK_Focused(object sender, FocusEventArgs e)
        {
            if (_viewModel.IsProductSymbol == false)
            {
                _viewModel.IsNotFound = false;
            }
            _viewModel.IsBarcode = false;
            _viewModel.IsProductSymbol = true;
            _viewModel.IsProductName = false;
            EntryBarcodeK.Text = string.Empty;
            EntryBarcodeNK.Text = string.Empty;
            EntryProductSymbol.Text = string.Empty;
            EntryProductSymbolNK.Text = string.Empty;
            EntryProductName.Text = string.Empty;
            EntryProductNameNK.Text = string.Empty;
        }
    }
}
