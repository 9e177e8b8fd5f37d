/*
 * Code-behind for a page that adds product positions to a document. On appearing it clears the
 * barcode entries, loads warehouses into the view model, reloads the document and, for some
 * document types, shows a signature pad whose background is a PNG named after the document number.
 * Searching, opening products, changing the target warehouse and saving remarks are passed to
 * _viewModel, while the page handles entry focus and the signature file. Remarks (Uwagi) are saved
 * through UpdateDocumentUwagi when they differ from UwagiArch, on leaving, on searching and on
 * pressing back.
 */
using System;
using System.IO;
using PelbeRen.PresentationLayer.Documents.DocumentsList;
using PelbeRen.Repository.Models;
using SignaturePad.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Documents.AddingPosition
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPositionPage : ContentPage
    {
        private AddPositionPageViewModel _viewModel;
        private bool isChangePriceType;

        /// <summary>
        /// True only while OnAppearing runs; Picker_SelectedIndexChanged returns early while it is
        /// set, so selection changes raised during page setup do not start a warehouse update.
        /// </summary>
        private bool onAppearing = false;

        Document _document;

        protected override async void OnAppearing()
        {
            onAppearing = true;

            base.OnAppearing();

            _viewModel.IsSignButtonSave = false;
            
            MagazynDoPiker.IsVisible = false;

            EntryBarcodeK.Text = string.Empty;
            EntryBarcodeNK.Text = string.Empty;

            var magWymagane = PelbeRen.Configuration.ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.Description;
            _viewModel.Magazyny = new PocoWarehouses().GetPocoWarehouses(PelbeRen.Configuration.TempSettings.Warehouses, magWymagane);

            await _viewModel.ReLoadDocument();

            await System.Threading.Tasks.Task.Delay(100);

            // Only these eight document types get the signature pad; every other type hides it.
            if (_document.DocumentTypes == Data.Enums.DocumentTypes.PwO || _document.DocumentTypes == Data.Enums.DocumentTypes.PO || _document.DocumentTypes == Data.Enums.DocumentTypes.PZwO || _document.DocumentTypes == Data.Enums.DocumentTypes.PZ || _document.DocumentTypes == Data.Enums.DocumentTypes.RWwO || _document.DocumentTypes == Data.Enums.DocumentTypes.FVwO || _document.DocumentTypes == Data.Enums.DocumentTypes.WM || _document.DocumentTypes == Data.Enums.DocumentTypes.MM)
            {
                _viewModel.IsSignPad = true;

                // The file name is the document number with '/' replaced by '-', e.g. "PZ/12/5"
                // becomes "PZ-12-5.png" in the pictures folder, the same naming
                // onSignatueSaveCommand writes, so a saved signature reappears as the pad
                // background.
                var pathToNewFolder = Path.Combine(System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.DoNotVerify), _document.Number.Replace('/', '-') + ".png");
                ImageSource imgSource = ImageSource.FromFile(pathToNewFolder);
                PadView.BackgroundImage = imgSource;
                _viewModel.ContrName = _document.ContrName;
            }
            else
            {
                _viewModel.IsSignPad = false;
            }

            // Focus moves to an entry only when the view model is not in its not-found state.
            if (!_viewModel.IsNotFound)
            {
                DisplayKeyboard();
            }

            onAppearing = false;
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();

            // Comparing with the archived copy means unchanged remarks cause no update call.
            if (_viewModel.UwagiArch != _viewModel.Uwagi)
            {
                await _viewModel.UpdateDocumentUwagi(false);
            }

        }

        void getToWarehouse()
        {
            MagazynDoPiker.Focus();
        }

        /// <summary>
        /// CanDisplayKeyboard picks between the keyboard entries (K) and the no-keyboard entries
        /// (NK); within each set barcode wins over name, and name over symbol; with no flag set
        /// nothing is focused.
        /// </summary>
        public void DisplayKeyboard()
        {
            if (_viewModel.CanDisplayKeyboard)
            {
                if (_viewModel.IsBarcode)
                {
                    EntryBarcodeK.Focus();
                }
                else if (_viewModel.IsProductName)
                {
                    EntryProductName.Focus();
                }
                else if (_viewModel.IsProductSymbol)
                {
                    EntryProductSymbol.Focus();
                }
            }
            else
            {
                if (_viewModel.IsBarcode)
                {
                    EntryBarcodeNK.Focus();
                }
                else if (_viewModel.IsProductName)
                {
                    EntryProductNameNK.Focus();
                }
                else if (_viewModel.IsProductSymbol)
                {
                    EntryProductSymbolNK.Focus();
                }
            }

        }

        async void OnSearchClick(object sender, EventArgs e)
        {
            // The IsBusy guard stops a second search from starting while one is running; the flag
            // is cleared at the end.
            if (_viewModel.IsBusy)
                return;

            _viewModel.IsBusy = true;
            _viewModel.IsNotFound = false;

            if (_viewModel.UwagiArch != _viewModel.Uwagi)
            {
                await _viewModel.UpdateDocumentUwagi(false);
            }

            // Barcode is the default; symbol is checked last, so it wins when both the name and
            // symbol flags are true.
            var searchProp = "barcode";

            if (_viewModel.IsProductName)
            {
                searchProp = "name";
            }

            if (_viewModel.IsProductSymbol)
            {
                searchProp = "symbol";
            }

            var etra = await _viewModel.SearchProducts(searchProp);
            // Focus returns to an entry when a barcode search returns false or nothing is found,
            // so the next code can be entered straight away.
            if ((etra == false && searchProp == "barcode") || _viewModel.IsNotFound)
            {
                DisplayKeyboard();
            }


            _viewModel.IsBusy = false;
        }

        async void onSignatueSaveCommand()
        {
            if (_viewModel.IsBusy)
                return;

            // A null stream ends the method without writing a file.
            Stream image = await PadView.GetImageStreamAsync(SignatureImageFormat.Png, true, true);
            
            if (image == null)
                return;

            var pathToNewFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.DoNotVerify);
            if (!Directory.Exists(pathToNewFolder))
            {
                Directory.CreateDirectory(pathToNewFolder);
            }

            // The stream is rewound to position 0 before its full Length (cast to int) is read
            // into the byte array.
            BinaryReader br = new BinaryReader(image) { BaseStream = { Position = 0 } };
            var bytes = br.ReadBytes((int)image.Length);
            
            File.WriteAllBytes(Path.Combine(pathToNewFolder, _viewModel.DocNumber.Replace('/', '-') + ".png"), bytes);


            // The save button stays hidden until SignatureChanged reports a new stroke.
            _viewModel.IsSignButtonSave = false;
            _viewModel.IsBusy = false;
        }

        void SignatureChanged(object sender, System.EventArgs e)
        {
            _viewModel.IsSignButtonSave = true;

        }

        protected override bool OnBackButtonPressed()
        {
            // The remarks update runs on a background task that is not awaited, so navigation goes
            // on without waiting for it.
            if (_viewModel.UwagiArch != _viewModel.Uwagi)
            {
                System.Threading.Tasks.Task.Run(async () =>
                {
                    await _viewModel.UpdateDocumentUwagi(false);
                });
            }

            // IsReturning chooses between a plain pop and ReturnToSelectedPage with
            // DocumentsListView.
            if (!_viewModel.IsReturning)
            {
                _viewModel.ReturnToSelectedPage(typeof(DocumentsListView), Navigation);
            }
            else
            {
                Navigation.PopAsync();
            }

            // Back is handled here; the navigation page must not pop once more.
            return true;
        }

        void Picker_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (onAppearing)
                return;

            var picker = sender as Picker;

            if (picker.SelectedItem == null)
                return;

            var selectedMagazyn = picker.SelectedItem as PocoWarehouses;

            // The picked item is matched to Magazyny by Name; with no match nothing is updated.
            var magazyn = _viewModel.Magazyny.Find(m => m.Name == selectedMagazyn.Name);

            if (magazyn == null)
                return;

            picker.SelectedItem = "";

            // The warehouse update runs on a background task that is not awaited, so the handler
            // returns at once.
            System.Threading.Tasks.Task.Run(async () =>
            {
                await _viewModel.UpdateDocumentWarehouseTo(magazyn.Number, magazyn.Name);
            });
        }

        void DodajButton_OnClicked(object sender, EventArgs e)
        {
            // Only a button whose BindingContext is a Product opens a product; the returned task
            // is discarded.
            if (((Button)sender).BindingContext is Product product)
                _ = _viewModel.OpenProduct(product);
        }

        void onSignClicked(object sender, EventArgs e)
        {
            // The signature is saved only when the pad is shown for this document type.
            if (_viewModel.IsSignPad)
                onSignatueSaveCommand();
        }

        /// <summary>The field typed into chooses the kind of search (barcode, index, name).</summary>
        void CustomEntry_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty new text, as when OnAppearing clears the barcode entries, leaves the search
            // mode unchanged.
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;
            // At most one flag becomes true; typing in any other entry, such as the NK ones,
            // clears all three, and OnSearchClick then falls back to a barcode search.
            _viewModel.IsBarcode = sender == EntryBarcodeK;
            _viewModel.IsProductSymbol = sender == EntryProductSymbol;
            _viewModel.IsProductName = sender == EntryProductName;
        }

        void Button_OnClicked(object sender, EventArgs e)
        {
            _viewModel.EditUwagi();
        }
    }
}
