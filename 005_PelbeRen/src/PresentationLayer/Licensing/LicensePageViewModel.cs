/*
 * Backs the license screen. The parameterless constructor loads the program name, app version,
 * device identifier, license type and stored activation and customization codes, then fills
 * Modules from TempSettings.Modules. The confirm methods write edited codes back into
 * ParametersContainer.Instance and persist them with SavingParameters. Entering a recognised
 * modules code saves a settings row, adds the module to TempSettings.Modules and runs
 * ModulesRefreshCommand to rebuild the list. ParametersContainer.Instance and TempSettings are the
 * shared state between this model and the rest of the program.
 */
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.Licensing;
using PelbeRen.PresentationLayer.ViewModels;
using System;
using Xamarin.Forms;
using System.Windows.Input;
using Acr.UserDialogs;
using System.Threading.Tasks;
using System.Security.Cryptography;
using System.Collections.Generic;
using PelbeRen.Repository.Repositories;
using PelbeRen.Repository.Models;

namespace PelbeRen.PresentationLayer.Licensing
{
    /// <summary>
    /// One row for the module template, whose two labels bind to Key and Info.
    /// </summary>
    public class LModules
    {
        public string Key { get; set; }

        public string Info { get; set; }
    }
    
    public class LicensePageViewModel : BaseViewModel
    {
        private bool isHideCode = false;
        private string _programName;
        private string _programVersion;
        private string _deviceSerialNumber;
        private string _licenseType;
        private string _activationCode;
        private List<LModules> modules;
        private bool _canDisplayKeyboard;
        private string _customizationCode;
        /// <summary>
        /// Resolved from DependencyService on every access rather than stored once.
        /// </summary>
        private License _license => DependencyService.Get<License>();
        private string modulesCode;
        public Command GoToConfirmCommand { get; set; }
        public INavigation Navigation { get; set; }

        public Command ModulesRefreshCommand { get; set; }

        /// <summary>
        /// Customization codes this version accepts. An empty code is also accepted and clears the
        /// customization.
        /// </summary>
        public List<string> CustomizationList = new List<string>()
        {
            "123","657008","681447","7120202129","8711658146","calteza"
        };

        public LicensePageViewModel()
        {
            ProgramName = "PelbeRen";
            ProgramVersion = GetVersion();
            DeviceSerialNumber = GetSerialNUmber();
            LicenseType = GetLicenseType();
            ActivationCode = GetActivationCode();
            CustomizationCode = GetCustomizationCode();
            // Rebuilds the list from TempSettings.Modules. A new list goes through the Modules
            // setter, then gets filled, one row per module name.
            ModulesRefreshCommand = new Command(async () =>
            {
                Modules = new List<LModules>();
                foreach (string item in TempSettings.Modules)
                {
                    Modules.Add(new LModules
                    {
                        Key = "test", Info = item
                    });
                }
                await Task.Delay(0);
            });
            Modules = new List<LModules>();
            foreach(string item in TempSettings.Modules)
            {
                Modules.Add(new LModules
                {
                    Key = "test",
                    Info = item
                });
            }

           
        }


        /// <summary>
        /// Sets only Navigation; the program, license and module properties keep their defaults.
        /// </summary>
        public LicensePageViewModel(INavigation navigation)
        {
            Navigation = navigation;

        }

        /// <summary>
        /// The code is saved and LicenseType re-read before the demo check, so the warning reflects
        /// the newly entered code. No dialog appears when the license is not demo.
        /// </summary>
        public async Task ExecuteGoToConfirmActivationCodeCommand()
        {
            ConfirmActivationCode();
            if (CheckIfProgramIsInDemoMode())
               await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
               {
                    Title = "Ostrzeżenie!",
                     Message = "Kod aktywacyjny niepoprawy. Program będzie działał w trybie demonstracyjnym.",
                      OkText = "Ok",
                       CancelText = null
               });

        }
        public async Task ExecuteGoToConfirmCustomizationCodeCommand()
        {
            // Null and whitespace-only input both become "", which the next check treats as
            // clearing. For example, "  " becomes "" and is saved through
            // ConfirmCustomizationCode.
            if (string.IsNullOrEmpty(CustomizationCode))
            {
                CustomizationCode = "";
            }
            if (string.IsNullOrWhiteSpace(CustomizationCode))
            {
                CustomizationCode = "";
            }
            // A non-empty code outside CustomizationList, such as "999", shows a warning and
            // resets the field, and nothing is saved.
            if (CustomizationCode != "" && !CustomizationList.Contains(CustomizationCode)) 
            {
                await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
                {
                    Title = "Ostrzeżenie!",
                    Message = "W obecnej wersji PelbeRen nie ma takiej kastomizacji.",
                    OkText = "Ok",
                    CancelText = null
                });
                CustomizationCode = "";
                
            }
            else
            {
                ConfirmCustomizationCode();
            }
        }
        public async Task ExecuteGoToConfirmModulesCodeCommand()
        {
            if(string.IsNullOrEmpty(ModulesCode))
            {
                ModulesCode = "";
            }
            if(string.IsNullOrWhiteSpace(ModulesCode))
            {
                ModulesCode = "";
            }
            // "12357" is the only recognised code. If that module is already in
            // TempSettings.Modules, nothing is saved and no dialog appears.
            if(ModulesCode == "12357")
            {
                if(!TempSettings.Modules.Contains("ERPOptima Partie beta"))
                {
                    // The row is persisted first. Then the in-memory module list is updated and
                    // the view list rebuilt from it.
                    await DependencyService.Get<SettingsRepository>().AddItemsAsync(new List<PelbeRen.Repository.Models.Settings>
                    {
                        {new PelbeRen.Repository.Models.Settings{ Property = "Module", Value1 = "12357", Value2 = "ERPOptima Partie beta", Value3 = ""} }
                    });
                    TempSettings.Modules.Add("ERPOptima Partie beta");
                    ModulesRefreshCommand.Execute(null);
                }
            }
            else
            {
                // Any other code, including an empty one, shows this warning and clears the entry.
                await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
                {
                    Title = "Uwaga!",
                    Message = $"Nie rozpoznano modułu o kodzie: {ModulesCode}",
                    OkText = "Ok",
                    CancelText = null
                });
                ModulesCode = "";
            }
        }
        internal string GetActivationCode()
        {
            // Returns the stored parameter value as text for the entry field.
            return ParametersContainer.Instance.ActivationCode.Value.ToString();
        }
        internal string GetCustomizationCode()
        {
            return ParametersContainer.Instance.CustomizationCode.Value.ToString();
        }

        private string GetSerialNUmber()
        {
            return DependencyService.Get<IDevice>().GetIdentifier();
        }
        internal string GetLicenseType()
        {
            return _license.GetLicenseType();
        }
        private string GetVersion()
        {
            return DependencyService.Get<IAppVersionProvider>().AppVersion;
        }
        public bool IsHideCode
        {
            get { return isHideCode; }
            set { SetProperty(ref isHideCode, value); }
        }
        public string ProgramName
        {
            get { return _programName; }
            set { SetProperty(ref _programName, value); }
        }
        public string ProgramVersion
        {
            get { return _programVersion; }
            set { SetProperty(ref _programVersion, value); }
        }
        public string DeviceSerialNumber
        {
            get { return _deviceSerialNumber; }
            set { SetProperty(ref _deviceSerialNumber, value); }
        }
        public string LicenseType
        {
            get { return this._licenseType; }
            set { SetProperty(ref _licenseType, value); }
        }
        public string ActivationCode
        {
            get
            {
                // Reading the code sets IsHideCode when the current value is "44.44" or "44,44".
                IsHideCode = _activationCode == "44.44" || _activationCode == "44,44";
                return _activationCode;
            }
            // The setter tests the old value before SetProperty stores the new one. IsHideCode
            // catches up with the new value on the next read of the getter.
            set { IsHideCode = _activationCode == "44.44" || _activationCode == "44,44"; SetProperty(ref _activationCode, value); }
        }

        public List<LModules> Modules
        {
            get => modules;
            set
            {
                SetProperty(ref modules, value);
            }
        }

        public bool CanDisplayKeyboard
        {
            get { return _canDisplayKeyboard; }
            set { SetProperty(ref _canDisplayKeyboard, value); }
        }

        public string CustomizationCode
        {
            get { return _customizationCode; }
            set { SetProperty(ref _customizationCode, value); }
        }

        public string ModulesCode { get => modulesCode; set { SetProperty(ref modulesCode, value); } }

        public void ConfirmActivationCode()
        {
            // The value is stored, then saved, then the license type re-read, so the displayed
            // type follows the state after the save.
            ParametersContainer.Instance.ActivationCode.Value = ActivationCode;
            new SavingParameters().Execute();
            LicenseType = GetLicenseType();
        }
        public void ConfirmCustomizationCode()
        {
            ParametersContainer.Instance.CustomizationCode.Value = CustomizationCode;
            // Copied into TempSettings as well, so the in-memory setting matches the saved
            // parameter without a reload.
            TempSettings.CustomizationCode = CustomizationCode;
            new SavingParameters().Execute(); 
        }
        public bool CheckIfProgramIsInDemoMode()
        {
            // Asks the License service directly, so it reflects the current license rather than
            // the LicenseType text.
            return _license.IsDemo();
        }
    }
}
