/*
 * Creates a document of the type passed in by binding this page to a CreateDocumentViewModel built
 * from the page's Navigation and that type, and passing the create click and the number toggle on
 * to it. Each time the page appears, it may pop to the root when the
 * AddPositionPageByContractorPage flag from TempSettings is set. It then focuses either the single
 * location field or the single comment field, picking the keyboard or no-keyboard entry from
 * CanDisplayKeyboard. Back presses also go through the view model.
 */
using System;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.Documents.DocumentsList;
using PelbeRen.PresentationLayer.Documents.CreatingDocumentt;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static PelbeRen.Configuration.TempSettings;

namespace PelbeRen.PresentationLayer.Documents.CreatingDocument
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateDocumentPage : ContentPage
    {
        CreateDocumentViewModel _viewModel;
        DocumentTypes _documentType;

        public CreateDocumentPage(DocumentTypes documentType)
        {
            InitializeComponent();

            _documentType = documentType;

            // The field and BindingContext point to the same instance, so XAML bindings and the
            // handlers below work on shared state.
            BindingContext = _viewModel = new CreateDocumentViewModel(Navigation, _documentType);

            Title = "Tworzenie " + _viewModel.PageTitle(_documentType);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // PopToRootAsync is not awaited, so the focus logic below still runs on this page.
            if (AddPositionPageByContractorPage)
            {
                Navigation.PopToRootAsync();  //Lepszy efekt przy powrocie do strony DocumentsList
            }

            //Oznacza czy w dokumencie przewidziano jedno pole Lokalizacja
            if (_viewModel.IsOneLocationInDoc)
            {
                if (_viewModel.CanDisplayKeyboard)
                {
                    EntryLocationK.Focus();
                }
                else
                {
                    EntryLocationNK.Focus();
                }
            }
            //Oznacza czy w dokumencie przewidziano jedno pole Opis
            else if (_viewModel.IsOneCommentInDoc)
            {
                if (_viewModel.CanDisplayKeyboard)
                {
                    EntryCommentK.Focus();
                }
                else
                {
                    EntryCommentNK.Focus();
                }
            }

            // This is set on every appearance, so a later AutoNumeration call takes the
            // SetDocumentNumber branch unless IsTurned has been set false in between.
            _viewModel.IsTurned = true;
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model handles the return to the documents list; the navigation page must not
            // pop once more.
            _viewModel.ReturnToSelectedPage(typeof(DocumentsListView), Navigation);

            return true;
        }

        public async void OnCreateClick(object sender, EventArgs e)
        {
            await _viewModel.ExecuteOnCreateClickCommand();
        }

        async void AutoNumeration(object sender, EventArgs e)
        {
            if (_viewModel.IsTurned)
            {
                await _viewModel.SetDocumentNumber();
            }
            else
            {
                EntryNumber.Text = string.Empty;
                if (_viewModel.CanDisplayKeyboard)
                {
                    EntryNumber.Focus();
                }
                else
                {
                    EntryNumberNK.Focus();
                }
            }
        }

        /// <summary>
        /// Focus only moves to the comment field when the document has a single comment field;
        /// otherwise Enter does nothing here.
        /// </summary>
        void OnEnter(object sender, EventArgs e)
        {
            if (_viewModel.IsOneCommentInDoc)
            {
                if (_viewModel.CanDisplayKeyboard)
                {
                    EntryCommentK.Focus();
                }
                else
                {
                    EntryCommentNK.Focus();
                }
            }
        }
    }
}
