/*
 * Builds a tabbed settings screen whose tab pages are created once in the constructor and rebuilt
 * into Children each time the page appears. OnAppearing does nothing while the view model reports
 * busy. Otherwise it clears the tabs, marks the view model busy, refills the tabs through
 * AddingChildren, which filters some of them by the user's restriction list, and then broadcasts a
 * "Configuration" message.
 */
using System;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Colors;
using PelbeRen.PresentationLayer.Configuration.ViewModels;
using PelbeRen.PresentationLayer.Diagnostic.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PelbeRen.PresentationLayer.Printers;
using PelbeRen.PresentationLayer.Configuration.Views.DataReceivedSended;
using PelbeRen.PresentationLayer.Licensing;

namespace PelbeRen.PresentationLayer.Configuration.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfigurationMainPage : TabbedPage
    {
        /// <summary>
        /// Created after InitializeComponent and set as BindingContext. OnAppearing checks its
        /// IsBusy flag before anything else.
        /// </summary>
        private ConfigurationMainViewModel _viewModel;

        /// <summary>
        /// Tab pages are kept in fields so each rebuild of Children reuses the same instances.
        /// </summary>
        private ConfigurationBasePage documentsPage;
        private ConfigurationBasePage transmissionPage;
        private PrintersPage printersPage;
        private LabelsPage labelsPage;
        private ColorSettingsPage colorsPage;
        private DiagnosticPage diagnosticPage;
        private LicensePage LicensePage;
        private DataConfigurationPage dataConfigurationPage;

   
        public ConfigurationMainPage()
        {

            documentsPage = new ConfigurationBasePage(new ConfigurationViewModel(ConfigurationViews.Documents,"Ustawienia"));
            transmissionPage = new ConfigurationBasePage(new ConfigurationViewModel(ConfigurationViews.Transmission,"Transmisja"));
            printersPage = new PrintersPage();
            labelsPage = new LabelsPage();
            colorsPage = new ColorSettingsPage();
            diagnosticPage = new DiagnosticPage();
            LicensePage = new LicensePage();
            dataConfigurationPage = new DataConfigurationPage();

            
            InitializeComponent();
	 BindingContext = _viewModel = new ConfigurationMainViewModel();
           
        }

        protected override void OnAppearing()
        {
            // While busy, the method returns before base.OnAppearing, so the tabs are not cleared
            // or rebuilt on a repeated appearance.
            if (_viewModel.IsBusy)
            {
                return;
            }
            base.OnAppearing();
            try
            {
                // Clearing first stops AddingChildren from adding the same page instances a second
                // time.
                Children.Clear();
            }
            catch
            {
           
            }
            // The whole tabbed page is disabled while TempSettings.IsBlockedWork is true.
            IsEnabled = !TempSettings.IsBlockedWork;
            TempSettings.GetLoginPopup(false);
            _viewModel.IsBusy = true;
            _viewModel.IsBusyValueChanger();
            try
            {
                CurrentPage = documentsPage;
            }
            catch
            {
            }
            AddingChildren();
            _viewModel.CheckIfPassworWasSet();
		
	        // Subscribers to "Configuration" receive this page after the tabs are rebuilt.
	        MessagingCenter.Send<ConfigurationMainPage>(this,"Configuration");
        }


        public void AddingChildren()
        {
            try
            {
                
                // A tab is skipped when its key is in TempSettings.UserRestriction. The printers,
                // labels, colors and diagnostic tabs have no such check. Because the catch
                // swallows exceptions, a failure keeps only the tabs added before it.
                if (!TempSettings.UserRestriction.Contains("UstawieniaUstawienia"))
                    Children.Add(documentsPage);
                
                if (!TempSettings.UserRestriction.Contains("UstawieniaTransmisja"))
                    Children.Add(transmissionPage);
                if (!TempSettings.UserRestriction.Contains("UstawieniaMagazyn"))
                    Children.Add(dataConfigurationPage);
                Children.Add(printersPage);
                Children.Add(labelsPage);
                if (!TempSettings.UserRestriction.Contains("UstawieniaLicencja"))
                    Children.Add(LicensePage);
                Children.Add(colorsPage);
                Children.Add(diagnosticPage);
               

            }
            catch
            {
            }
        }
    }
}
