/*
 * A document-type picker page whose selection handling depends on the shared
 * TempSettings.AddDocumentTypeInTransmissionPage flag. When the flag is set, the chosen type goes
 * into TempSettings.AddedDocumentType and a new TransmissionMainViewModel runs its download
 * command; otherwise the page's own view model handles the choice.
 */
using PelbeRen.Data.Enums;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.ViewModels;
using PelbeRen.PresentationLayer.Transmission.Views;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Documents.ChoosingDocumentType
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentTypePage : ContentPage
    {
        private DocumentTypeViewModel _viewModel;
        public DocumentTypePage()
        {
            InitializeComponent();
            // One instance serves as both the binding source and the handlers' target, so they
            // share state.
            BindingContext = _viewModel = new DocumentTypeViewModel(this.Navigation);
        }

        private async void DocumentTypesList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Items must be KeyValuePair<int, string>, and the Key is a DocumentTypes value.
            KeyValuePair<int, string> item = (KeyValuePair<int, string>)e.SelectedItem;
            if (TempSettings.AddDocumentTypeInTransmissionPage)
            {
                TransmissionMainViewModel transmissionMainViewModel = new TransmissionMainViewModel(this.Navigation);
                // Stored before the command executes.
                TempSettings.AddedDocumentType = (DocumentTypes)item.Key;
                transmissionMainViewModel.DownloadDocumentsCommand.Execute(null);
            }
            else
            {
                await _viewModel.SelectDocumentType(item);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This is the same flag the selection handler checks.
            if (TempSettings.AddDocumentTypeInTransmissionPage)
            {

                // The list's setter has dropped key 5 already; this removal finds nothing and does
                // not fail.
                _viewModel.DocumentsTypeList.Remove(5);
            }
        }
    }
}
