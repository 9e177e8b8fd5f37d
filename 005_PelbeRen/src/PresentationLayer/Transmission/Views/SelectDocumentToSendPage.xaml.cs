/*
 * Shows a list of documents and, when one is tapped, pushes a TransmissionProcessPage for that
 * document's Id. Each appearance reloads the documents and rereads the transmission setting, which
 * picks either the HTTP sender or the uploader view model.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DocumentModel = PelbeRen.Repository.Models.Document;
using PelbeRen.PresentationLayer.Transmission.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;

namespace PelbeRen.PresentationLayer.Transmission.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectDocumentToSendPage : ContentPage
    {
        private SelectDocumentToSendViewModel _viewModel;

        #region Fields
        private bool _isBusy;
        private bool _transmissionType;
        #endregion

        public SelectDocumentToSendPage()
        {
            InitializeComponent();
            _isBusy = false;
            // The same view model is kept in a field so OnAppearing can reload its documents.
            BindingContext = _viewModel = new SelectDocumentToSendViewModel();
        }

        public async void OnDocumentSelected(object sender, EventArgs e)
        {
            // Repeated taps are ignored until the awaited push finishes and the flag is cleared.
            if (_isBusy)
            {
                return;
            }
            _isBusy = true;

            // The sender must be the ListView, and its selected item must be a Document.
            DocumentModel tappedDocument = (DocumentModel)((ListView)sender).SelectedItem;
            if (_transmissionType)
            {
                await Navigation.PushAsync(new TransmissionProcessPage(Navigation, new HttpSendDocumentsViewModel(Navigation, tappedDocument.Id)));
            }
            else
            {
                await Navigation.PushAsync(new TransmissionProcessPage(Navigation, new DocumentsUploaderViewModel(tappedDocument.Id)));
            }

            _isBusy = false;
        }

        protected override void OnAppearing()
        {
            _viewModel.LoadDocuments();
            // This is read on every appearance, so a changed setting applies the next time the
            // page shows. The cast throws if Value is not a bool.
            _transmissionType = (bool)ParametersContainer.Instance.TransmissionThroughHttp.Value;
            base.OnAppearing();
        }
    }
}
