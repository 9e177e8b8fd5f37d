/*
 * Shows a list of documents and opens the chosen one on its own page. The page makes one view
 * model and uses it as its binding source. The first appearance reads global settings into it and
 * loads the documents. Selecting a row checks the user and device restriction lists before pushing
 * the document page, and a busy flag stops a second push while one is under way.
 */
using System;
using PelbeRen.PresentationLayer.Completion.ViewModels;
using PelbeRen.Repository.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelbeRen.PresentationLayer.Completion.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompletionListPage : ContentPage
    {
        private CompletionListViewModel _viewModel;
        private bool _isBusy;

        public CompletionListPage()
        {
            InitializeComponent();

            BindingContext = _viewModel = new CompletionListViewModel();
            _isBusy = false;
        }

        /// <summary>
        /// The setup runs only while IsLoading is true and clears it at once, so later appearances,
        /// such as returning from a document page, keep the list as it is.
        /// </summary>
        protected override void OnAppearing()
        {
            if (_viewModel.IsLoading)
            {
                base.OnAppearing();
                _viewModel.IsVisiblee = !PelbeRen.Configuration.TempSettings.IsBlockedWork;
                PelbeRen.Configuration.TempSettings.GetLoginPopup(false);
                PelbeRen.Configuration.TempSettings.DocumentTabPage = 2;
                _viewModel.IsLoading = false;
                _viewModel.IsBusyValueChanger();
                _viewModel.CanDisplayKeyboard = (bool)PelbeRen.Configuration.ParametersContainer.Instance.CanDisplayKeyboard.Value;
                _viewModel.LoadDocuments();
            }

        }

        public async void OnDocumentSelected(object sender, EventArgs e)
        {
            // Taps that arrive while a push is still awaited are ignored, so one document page is
            // opened at a time.
            if (_isBusy)
            {
                return;
            }

            Document modelSelected = (Document)(((ListView)sender).SelectedItem);
            // A null selection, as when the selection is cleared, leads nowhere.
            if (modelSelected == null)
            {
                return;
            }

            // For example, a type that prints as "X" is checked as "BezX".
            string DocumentType = string.Format("Bez{0}", modelSelected.DocumentTypes.ToString());

            // A match in either the user's or the device's list, for the general key or the type
            // key, blocks opening.
            if (PelbeRen.Configuration.TempSettings.UserRestriction.Contains("KompletacjaKompletuj")
                || PelbeRen.Configuration.TempSettings.DeviceRestriction.Contains("KompletacjaKompletuj")
                || PelbeRen.Configuration.TempSettings.UserRestriction.Contains(DocumentType)
                || PelbeRen.Configuration.TempSettings.DeviceRestriction.Contains(DocumentType))
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert(new Acr.UserDialogs.AlertConfig()
                {
                    Title = "Odmowa",
                    Message = "Brak uprawnień."
                });
            }
            else
            {
                _isBusy = true;
                await Navigation.PushAsync(new Documents.Completion.CompletionPage(modelSelected));
                _isBusy = false;
            }
        }
    }
}
