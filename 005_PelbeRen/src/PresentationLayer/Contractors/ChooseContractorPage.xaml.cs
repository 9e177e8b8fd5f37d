/*
 * Code-behind for a page where the user picks a contractor for an existing document, or skips
 * ahead to adding positions. The page keeps only the document id and leaves searching, loading and
 * attaching the contractor to its view model, which is also its binding context. Tapping a list
 * row copies that row into a new Contractor and hands it to the view model, while the search
 * button reloads the list. The other button sets a shared flag and opens the add-position page;
 * while that flag is set, each later appearance of this page pops to the navigation root. The view
 * model calls back into the page to focus and clear the search entry for the current search mode.
 */
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PelbeRen.PresentationLayer.Contractors
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ChooseContractorPage : ContentPage
	{
		
		#region Private Fields
		ChooseContractorPageViewModel _viewModel;
        /// <summary>
        /// Only the id is kept, so Button_Clicked fetches the document again from the repository.
        /// </summary>
        int _documentId;

        /// <summary>
        /// Set while a selection is being awaited, so further SelectedItem events in that time are
        /// ignored.
        /// </summary>
        bool _isBusy;
        /// <summary>
        /// Guards OnSearchClick the same way, so a second tap during a load does nothing.
        /// </summary>
        bool _isClicked;
        #endregion
		#region Constructors

		public ChooseContractorPage(Document document)
		{
			InitializeComponent();

            _documentId = document.Id;

            _isBusy = false;
            _isClicked = false;

            this.BindingContext =
			_viewModel = new ChooseContractorPageViewModel(document, Navigation);

            // The view model invokes this callback to have the page focus and clear the entry that
            // matches SearchBy.
            _viewModel.ChangeSearching = () => { setFocus(); };
		}

        async void OnContractorSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (_isBusy)
                return;

            _isBusy = true;

            // The list items are PocoContractor objects, and the three name and symbol parts are
            // joined with no separator; Name1 "Ab", Name2 "Cd" and a null Name3 give "AbCd".
            var pocoContractor = (PocoContractor)((ListView)sender).SelectedItem;
            var contractor = new Contractor
            {
                Name = pocoContractor.Name1 + pocoContractor.Name2 + pocoContractor.Name3,
                Symbol = pocoContractor.Symbol1 + pocoContractor.Symbol2 + pocoContractor.Symbol3,
                Address = pocoContractor.Address,
                NIP = pocoContractor.NIP,
                Extra = pocoContractor.Extra,
                ContractorIdInWarehouse = pocoContractor.ContractorIdInWarehouse,
                PriceLevel = pocoContractor.PriceLevel
            };


            await _viewModel.AddContractorToDocument(_documentId, contractor);

            // This is reset only when AddContractorToDocument completes; if it throws, _isBusy
            // stays true and later selections are ignored.
            _isBusy = false;
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            // Because this is set before navigating, OnAppearing pops to the root when this page
            // shows again.
            TempSettings.AddPositionPageByContractorPage = true;
            
            // The document is read by id through the DependencyService-registered repository
            // rather than taken from the constructor argument.
            var document = await Xamarin.Forms.DependencyService
                                            .Get<DocumentRepository>()
                                            .GetItemAsync(_documentId);
                await Navigation.PushAsync(new AddPositionPage(document));
         }

        async void OnSearchClick(object sender, EventArgs e)
        {
            if (_isClicked)
                return;

            _isClicked = true;

            // All three modes call the same LoadContractors, and any other SearchBy value skips
            // the load.
            switch (_viewModel.SearchBy)
            {
                case ChooseContractorPageViewModel.SearchByContractor.SearchByName:
                    await _viewModel.LoadContractors();
                    break;
                case ChooseContractorPageViewModel.SearchByContractor.SearchBySymbol:
                    await _viewModel.LoadContractors();
                    break;
                case ChooseContractorPageViewModel.SearchByContractor.SearchByNip:
                    await _viewModel.LoadContractors();
                    break;
                default:
                    break;
            }


            _isClicked = false;
        }

        protected async override void OnAppearing()
        {
            // The flag is read here but not cleared, so every appearance pops to the root while it
            // stays set.
            if (TempSettings.AddPositionPageByContractorPage)
            {
                await Navigation.PopToRootAsync();
            }

            base.OnAppearing();

            // The list reloads on every appearance, including right after popping to the root.
            await _viewModel.LoadContractors();
        }
        #endregion
        #region Private Methods

        void setFocus()
        {
            // For each mode, CanDisplayKeyboard chooses between the plain entry and its NK
            // counterpart; the chosen entry gets focus and then has its text cleared.
            switch (_viewModel.SearchBy)
            {
                case ChooseContractorPageViewModel.SearchByContractor.SearchByName:
                    if (_viewModel.CanDisplayKeyboard)
                    {
                        EntrySearchByName.Focus();
                        EntrySearchByName.Text = string.Empty;
                    }
                    else
                    {
                        EntrySearchByNameNK.Focus();
                        EntrySearchByNameNK.Text = string.Empty;
                    }
                    break;
                case ChooseContractorPageViewModel.SearchByContractor.SearchBySymbol:
                    if (_viewModel.CanDisplayKeyboard)
                    {
                        EntrySearchBySymbol.Focus();
                        EntrySearchBySymbol.Text = string.Empty;
                    }
                    else
                    {
                        EntrySearchBySymbolNK.Focus();
                        EntrySearchBySymbolNK.Text = string.Empty;
                    }
                    break;
                case ChooseContractorPageViewModel.SearchByContractor.SearchByNip:
                    if (_viewModel.CanDisplayKeyboard)
                    {
                        EntrySearchByNip.Focus();
                        EntrySearchByNip.Text = string.Empty;
                    }
                    else
                    {
                        EntrySearchByNipNK.Focus();
                        EntrySearchByNipNK.Text = string.Empty;
                    }
                    break;
                default:
                    break;
            }

        }

        #endregion
    }
}
