/*
 * Code-behind of a page for picking a contractor for a document. The constructors build a
 * ChooseContractorPageViewModel over the document, start loading contractors and hand the view
 * model a ChangeSearching callback that highlights the active search field's cancel button. For
 * some document types, symbol search is selected at the start. OnAppearing, guarded by _isRunning,
 * may start a background loop that shows or hides the soft keyboard as a settings flag changes. In
 * demo mode it also replaces the stored contractors with demo ones. OnDisappearing sets
 * _endEverything, which ends that loop.
 */
using System;
using System.Threading.Tasks;
using PelbeRen.BussinessLayer.Documents;
using Lorrerio.SettingsOrganizer.Models;
using PelbeRen.Common.Enums;
using PelbeRen.Configuration;
using PelbeRen.Data.Managers;
using PelbeRen.PresentationLayer.CloseConnectionMenu;
using PelbeRen.PresentationLayer.Documents.AddingPosition;
using PelbeRen.PresentationLayer.Master;
using PelbeRen.PresentationLayer.Settings;
using PelbeRen.PresentationLayer.Transmission;
using PelbeRen.PresentationLayer.Transmission.ServerSettingsPage;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.Repository.Repositories;

namespace PelbeRen.PresentationLayer.Contractors
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChooseContractorPage
    {
        private ChooseContractorPageViewModel _viewModel;
        private Document _document;
        private IServerConnectionManager _serverConnectionManager;
        /// <summary>
        /// While set, OnAppearing returns at once; it is set just before IsBusyValueChanger is
        /// called.
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// Ends the keyboard polling loop; only OnDisappearing sets it.
        /// </summary>
        private bool _endEverything = false;

        /// <summary>
        /// Read once per page; the keyboard loop checks its isShowKeyboard flag on every pass.
        /// </summary>
        private TempSettings _tempSettings;

        public ChooseContractorPage(Document document)
        {
            InitializeComponent();

            _tempSettings = TempSettings.Read();
            
            _serverConnectionManager = DependencyService.Get<IServerConnectionManager>();
            _document = document;
            BindingContext = _viewModel = new ChooseContractorPageViewModel(document, Navigation);
            // The returned task is not awaited, so the constructor finishes before the contractors
            // arrive.
            _viewModel.LoadContractors();
            // Must be set before any search command runs, because those commands call it directly.
            _viewModel.ChangeSearching = new Action(ChangeSearching);
            // Going back leads to the taking-order page unless positions are being added from the
            // position list.
            PreviousPage = TempSettings.TerminalSettings.IsAddingPositionFromPositionList == false ? PageName.TakingOrderPage : PageName.ChooseActionDocumentPage;
            // Symbol search starts selected for YTZ, IYTZ, WYD and RWB documents; otherwise the
            // view model's default of name search stays.
            if (_document.DocumentTypes == DocumentType.YTZ || _document.DocumentTypes == DocumentType.IYTZ || _document.DocumentTypes == DocumentType.WYD || _document.DocumentTypes == DocumentType.RWB)
            {
                _viewModel.SearchBy = ChooseContractorPageViewModel.SearchByContractor.SearchBySymbol;
                _viewModel.IsSearchByName = false;
                _viewModel.IsSearchBySymbol = true;
            }
        }

        public ChooseContractorPage(Document document, bool directToTransmission)
        {
            InitializeComponent();

            _tempSettings = TempSettings.Read();
            
            _serverConnectionManager = DependencyService.Get<IServerConnectionManager>();
            _document = document;
            BindingContext = _viewModel = new ChooseContractorPageViewModel(document, Navigation);
            _viewModel.LoadContractors();
            _viewModel.ChangeSearching = new Action(ChangeSearching);
            PreviousPage = TempSettings.TerminalSettings.IsAddingPositionFromPositionList == false ? PageName.TakingOrderPage : PageName.ChooseActionDocumentPage;
            // Unlike the other constructor, only YTZ and IYTZ switch to symbol search here.
            if (_document.DocumentTypes == DocumentType.YTZ || _document.DocumentTypes == DocumentType.IYTZ)
            {
                _viewModel.SearchBy = ChooseContractorPageViewModel.SearchByContractor.SearchBySymbol;
                _viewModel.IsSearchByName = false;
                _viewModel.IsSearchBySymbol = true;
            }

            DirectToTransmission = directToTransmission;
        }

        private void ChangeSearching()
        {
            // Only the active field's cancel button is enabled and fully opaque; the other two are
            // disabled and drawn at half opacity. The default branch changes nothing.
            switch (_viewModel.SearchBy)
            {
                case ChooseContractorPageViewModel.SearchByContractor.SearchByName:
                    SearchByNameCancel.IsEnabled = true;
                    SearchBySymbolCancel.IsEnabled = false;
                    SearchByNipCancel.IsEnabled = false;

                    SearchByNameCancel.Opacity = 1;
                    SearchBySymbolCancel.Opacity = 0.5f;
                    SearchByNipCancel.Opacity = 0.5f;
                    break;
                case ChooseContractorPageViewModel.SearchByContractor.SearchBySymbol:
                    SearchByNameCancel.IsEnabled = false;
                    SearchBySymbolCancel.IsEnabled = true;
                    SearchByNipCancel.IsEnabled = false;

                    SearchByNameCancel.Opacity = 0.5f;
                    SearchBySymbolCancel.Opacity = 1;
                    SearchByNipCancel.Opacity = 0.5f;
                    break;
                case ChooseContractorPageViewModel.SearchByContractor.SearchByNip:
                    SearchByNameCancel.IsEnabled = false;
                    SearchBySymbolCancel.IsEnabled = false;
                    SearchByNipCancel.IsEnabled = true;

                    SearchByNameCancel.Opacity = 0.5f;
                    SearchBySymbolCancel.Opacity = 0.5f;
                    SearchByNipCancel.Opacity = 1;
                    break;
                default:
                    break;
            }
        }

        public async Task CheckKeyboardVisibility()
        {
            // Acts as a shown flag: 0 means the keyboard was not shown by this loop, above 0 means
            // it was.
            int count = 0;
            while (_endEverything == false)
            {
                // Shows the keyboard once per rise of the flag, and not while contractor groups
                // are offered. Example: flag true and no groups shows it and sets count to 1;
                // later passes skip until the flag drops, which hides it and resets count to 0.
                if (_tempSettings.isShowKeyboard && count == 0)
                {
                    if (_viewModel.IsContractorTypes == false)
                    {
                        Xamarin.Forms.DependencyService.Get<IKeyboardHelper>().ShowKeyboard();
                        count++;
                    }
                }

                if (_tempSettings.isShowKeyboard == false && count > 0)
                {
                    Xamarin.Forms.DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                    count = 0;
                }
                // Polls twice a second until _endEverything is set; the loop can end up to 500 ms
                // after the page disappears.
                await Task.Delay(500);
            }
        }

        protected override void OnAppearing()
        {
            if (_isRunning)
            {
                return;
            }
            _isRunning = true;
            IsBusyValueChanger();
            base.OnAppearing();

            // The loop starts only if the keyboard flag is already set when the page appears.
            if (_tempSettings.isShowKeyboard && _viewModel.IsContractorTypes == false)
            {
                // Run on a pool thread so the polling loop does not hold up OnAppearing.
                Task.Run(async () =>
                {
                    await CheckKeyboardVisibility();
                });
            }

            if (TempSettings.TerminalSettings.IsDemoMode)
            {
                var demoDataCreatingManager = Xamarin.Forms.DependencyService.Get<DemoDataCreatingManager>();
                // Existing contractors are removed first, so demo data replaces rather than adds
                // to them.
                demoDataCreatingManager.RemoveAllContractors();
                // WYD and IWYD documents get the in-stock demo set; every other type gets the
                // general set.
                if (_document.DocumentTypes == DocumentType.WYD || _document.DocumentTypes == DocumentType.IWYD)
                {
                    demoDataCreatingManager.CreateDemoContractorsInStock();
                }
                else
                {
                    demoDataCreatingManager.CreateDemoContractors();
                }
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Ends the keyboard loop after its current delay.
            _endEverything = true;
        }
    }
}
