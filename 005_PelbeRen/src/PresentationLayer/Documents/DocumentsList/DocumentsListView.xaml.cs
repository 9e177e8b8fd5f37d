/*
 * Code-behind for a Xamarin.Forms page that lists documents through a DocumentsListViewModel bound
 * as its context. On appearing, the page reloads the documents and resets shared TempSettings
 * flags. The add and select handlers check restriction strings held in TempSettings before opening
 * DocumentTypePage or AddPositionPage for the chosen document.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Diagnostics;
using PelbeRen.PresentationLayer.Documents.ChoosingDocumentType;
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.Repository.Models;

namespace PelbeRen.PresentationLayer.Documents.DocumentsList
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DocumentsListView : ContentPage
	{
        private DocumentsListViewModel _viewModel;
        /// <summary>
        /// Checked first in OnDocumentSelected so that a selection arriving while the flag is set
        /// is ignored.
        /// </summary>
        private bool _isBusy;

        public DocumentsListView ()
		{
			InitializeComponent ();
            _isBusy = false;
            BindingContext = _viewModel = new DocumentsListViewModel(Navigation);
        }

        protected override void OnAppearing()
        {
            // The reload and flag resets run only while the view model's IsBusy is true. IsBusy is
            // cleared at the end of this block, so a later appearance skips the block unless
            // IsBusy is set true again.
            if (_viewModel.IsBusy)
            {
                base.OnAppearing();
                _viewModel.IsVisiblee = !TempSettings.IsBlockedWork;
                TempSettings.GetLoginPopup(false);
                TempSettings.DocumentTabPage = 1;
                TempSettings.AddDocumentTypeInTransmissionPage = false;
                _viewModel.LoadDocuments();
                Debug.WriteLine($"Documents count: {_viewModel.Documents.Count}");
                _viewModel.IsBusy = false;
                _viewModel.IsBusyValueChanger();
            }
        }

        public async void OnAddPosition(object sender, EventArgs e)
        {
            if (TempSettings.UserRestriction.Contains("DokumentyTworzenie"))
            {
                UserDialogs.Instance.Alert(new AlertConfig
                {
                    Title = "Odmowa",
                    Message = "Brak uprawnień."
                });
            }
            else if (TempSettings.NoviLic == NoviLicense.DEMO && _viewModel.Documents.Count >= 2)
            {
                // A demo license allows at most two documents, so once two are loaded the Count >=
                // 2 check shows this warning instead of opening DocumentTypePage.
                await _viewModel.WarninigMessage("W wersji demonstracyjnej można stworzyć maksymalnie 2 dokumenty", "Uwaga");
            }
            else
            {
                await Navigation.PushAsync(new DocumentTypePage());
            }
        }

        public void OnDocumentSelected(object sender, EventArgs e)
        {
            if (_isBusy) return;

            Document doc = (Document)((ListView)sender).SelectedItem;
            // The restriction key is "Bez" followed by the document type's text, giving each
            // document type its own denial key.
            string name = "Bez" + doc.DocumentTypes.ToString();

            // Access is denied if either the per-type key or the general "DokumentyEdycja" key
            // appears in the user list or the device list.
            if (TempSettings.UserRestriction.Contains(name)
                || TempSettings.DeviceRestriction.Contains(name) || TempSettings.UserRestriction.Contains("DokumentyEdycja") || TempSettings.DeviceRestriction.Contains("DokumentyEdycja"))
            {
                UserDialogs.Instance.Alert("Brak uprawnień", "Odmowa");
                return;
            }

            _isBusy = true;
            TempSettings.AddPositionPageByContractorPage = false;
            Navigation.PushAsync(new AddPositionPage(doc));
            _isBusy = false;
        }
	}
}
