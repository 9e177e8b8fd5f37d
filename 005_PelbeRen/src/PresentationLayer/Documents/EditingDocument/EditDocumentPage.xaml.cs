/*
 * Lets the user edit a document's positions. The constructor wraps the document in a view model
 * used as the binding context, positions reload each time the page appears, and selecting a list
 * row opens a position editor.
 */
using System;
using PelbeRen.Repository.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Documents.EditingDocument
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditDocumentPage : ContentPage
    {
        private Document _document;
        private EditDocumentViewModel _viewModel;
        bool _isBusy;

        public EditDocumentPage(Document document)
        {
            InitializeComponent();

            _document = document;
            BindingContext = _viewModel = new EditDocumentViewModel(document);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, including when this page shows again after a pushed page
            // is popped.
            _viewModel.LoadPositions();
        }

        public void OnPositionSelected(object sender, EventArgs e)
        {
            if (_isBusy)
                return;

            _isBusy = true;
            // The sender is the ListView raising the selection event.
            Position item = (Position)((ListView)sender).SelectedItem;

            // The edited document goes along with the chosen position.
            Navigation.PushAsync(new PelbeRen.PresentationLayer.Documents.EditingPosition.EditPositionPage(item, _document, false));

            _isBusy = false;
        }
    }
}
