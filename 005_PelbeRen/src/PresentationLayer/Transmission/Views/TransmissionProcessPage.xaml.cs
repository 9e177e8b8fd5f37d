/*
 * Hosts a transmission view model: the first time the page appears it starts the transmission, and
 * each time it disappears it disconnects. A delete handler asks the user to confirm, changes the
 * document's warehouse state when the view model allows it, deletes the document and returns to
 * the root page through the navigation passed in.
 */
using Acr.UserDialogs;
using PelbeRen.PresentationLayer.Documents.DeletingDocuments;
using PelbeRen.PresentationLayer.Transmission.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Transmission.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransmissionProcessPage : ContentPage
    {
        /// <summary>
        /// Set on first appearance, so later appearances neither start the transmission again nor
        /// call the base handler.
        /// </summary>
        private bool isOnAppearingPage;
        private DeleteDocumentViewModel _deleteDocument;
        private INavigation _navigation;

        private TransmissionViewModel _viewModel;

        public TransmissionProcessPage(INavigation navigation, TransmissionViewModel viewModel)
        {
            InitializeComponent();
            _navigation = navigation;
            _deleteDocument = new DeleteDocumentViewModel();
            isOnAppearingPage = false;
            BindingContext = _viewModel = viewModel;
            // The view model gets this page's own navigation, while the constructor's navigation
            // is kept for leaving after a delete.
            viewModel.Navigation = Navigation;
        }

        protected override void OnAppearing()
        {
            if(isOnAppearingPage==false)
            {
                isOnAppearingPage = true;
                base.OnAppearing();
                _viewModel.StartTransmission();
            }
        }

        protected override void OnDisappearing()
        {
            _viewModel.Disconnect();
            base.OnDisappearing();
        }

        async void DeleteDocumentCommand(object sender, EventArgs e)
        {
            var config = new ConfirmConfig()
            {
                Title = "Usunąć dokument?",
                Message = "Czy jesteś pewny, że chcesz usunąć dokument",
                OkText = "Tak",
                CancelText = "Nie"
            };

            var result = await UserDialogs.Instance.ConfirmAsync(config);

            // Cancelling leaves the document and the page unchanged.
            if (result == true)
            {
                if(_viewModel.CanModifyWarehouseState)
                {
                    await _deleteDocument.ChangeWarehouseState(_viewModel.DocumentId);
                }
                await _deleteDocument.DeleteDocument(_viewModel.DocumentId);
                await _navigation.PopToRootAsync();
            }
        }
    }
}
