using System;
using System.Linq;
using System.Threading.Tasks;
using BussinessLayer.Sounds;
using NoviVelvet.Droid.Device;
using PelbeRen.Configuration;
using PelbeRen.Licensing;
using PelbeRen.PresentationLayer.MainMenu;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace PelbeRen
{
    /// <summary>
    /// The app: loads the settings, registers the services and repositories, opens the main menu;
    /// at start it loads from the database the settings the pages save (label, modules, contractor groups, colours).
    /// The device's services (IDevice, IAppVersionProvider, IIpAddressManager, ICloseApp) are registered by the Droid part.
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();

            new LoadingParameters().Execute();

            DependencyService.Register<DocumentRepository>();
            DependencyService.Register<PositionRepository>();
            DependencyService.Register<ProductRepository>();
            DependencyService.Register<ContractorRepository>();
            DependencyService.Register<SettingsRepository>();
            DependencyService.Register<ColorsRepository>();
            DependencyService.Register<ISoundService, SoundService>();
            DependencyService.Register<IConstantParametersService, ConstantParametersService>();
            DependencyService.Register<License>();
            DependencyService.Register<ActivationCode>();
            DependencyService.Register<HttpWarehousesViewModel>();

            MainPage = new NavigationPage(new MainMenuPage()) { BarBackgroundColor = Color.FromHex("#FF9800") };
        }

        protected override async void OnStart()
        {
            // The device's licence (a new device runs its trial) is worked out at start.
            DependencyService.Get<License>().GetLicenseType();
            await LoadSettings();
        }

        /// <summary>
        /// Loads the settings rows the pages save: the label ("Label"), modules ("Module"),
        /// contractor groups ("ContractorType", "ContractorTypeFirstIdx", "ShowContractorTypeOffline") and colours.
        /// </summary>
        async Task LoadSettings()
        {
            foreach (var row in await DependencyService.Get<SettingsRepository>().GetAllAsync())
            {
                switch (row.Property)
                {
                    case "Label":
                        TempSettings.LabelName = row.Value1;
                        TempSettings.LabelCode = row.Value2;
                        TempSettings.LabelType = row.Value3;
                        break;
                    case "Module":
                        if (!TempSettings.Modules.Contains(row.Value2))
                            TempSettings.Modules.Add(row.Value2);
                        break;
                    case "ContractorType":
                        TempSettings.ContractorsType.Add(Tuple.Create(row.Value1, row.Value2, row.Value3));
                        break;
                    case "ContractorTypeFirstIdx":
                        TempSettings.contractorTypeGetFirstIdx = int.Parse(row.Value1);
                        break;
                    case "ShowContractorTypeOffline":
                        TempSettings.isShowContractorsGroupOfline = row.Value1 == "1";
                        break;
                }
            }
            var colors = await DependencyService.Get<ColorsRepository>().GetAllAsync();
            if (colors.Count > 0)
                TempSettings.ColorSettings = colors.ToList();
        }
    }
}
