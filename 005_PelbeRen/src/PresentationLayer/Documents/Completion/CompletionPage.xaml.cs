/*
 * Shows a document's positions so the user can complete the document by scanning barcodes. The
 * constructor builds a view model that gets the document and this page's Navigation. Each
 * appearance reloads positions, loads history only while the view model's flag is set, clears the
 * search text and focuses the scan entry. Tapping a position opens its editing page.
 */
using PelbeRen.UI.Controls;
using Plugin.Connectivity;
using PelbeRen.Repository;
using PelbeRen.PresentationLayer.Documents.EditingPosition;
using PelbeRen.Repository.Models;
using System;
using Acr.UserDialogs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Position = PelbeRen.Repository.Models.Position;

namespace PelbeRen.PresentationLayer.Documents.Completion
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletionPage : CarouselPage
    {
        CompletionViewModel _viewModel;
        public CompletionPage(Document document)
        {
            InitializeComponent();

            BindingContext = _viewModel = new CompletionViewModel(document, Navigation);
            // Set here so the first OnAppearing also loads history.
            _viewModel.IsInitializeVM_orSend = true;
            _viewModel.DocumentTitle = string.Format("dokumentu {0}: {1}", 
                                                     document.DocumentTypes, 
                                                     document.Number);

            // Lets the view model refocus the scan entry without a reference to the control.
            _viewModel.SetFocus = () => { setFocus(); };
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            await _viewModel.LoadPositions();

            if (_viewModel.IsInitializeVM_orSend)
            {
                await _viewModel.LoadHistory();
            }
            // Cleared before focusing so the next scan starts from an empty entry.
            _viewModel.SearchedBarcode = String.Empty;
            EntrySearchByScanBarcodeNK.Focus();
            _viewModel.Timer();
        }

        public async void OnSearchClick(object sender, EventArgs e)
        {
            await _viewModel.ExecuteOnSearchClickCommand();
        }

        async void PositionsList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // IsBusy blocks a second tap from pushing another edit page before the first push
            // finishes.
            if(_viewModel.IsBusy)
            {
                return;
            }
            _viewModel.IsBusy = true;

            var position = (Position)((ListView)sender).SelectedItem;
            _viewModel.Position = position;

            await Navigation.PushAsync(new EditPositionPage(_viewModel.Position, _viewModel._document, true)); 

            _viewModel.IsBusy = false;
        }

        void setFocus()
        {
            EntrySearchByScanBarcodeNK.Focus();
        }
    }
}
