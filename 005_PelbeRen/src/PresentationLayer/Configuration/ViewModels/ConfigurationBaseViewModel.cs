/*
 * Base view model for configuration screens. It exposes the shared parameter container and a save
 * command. Saving runs SavingParameters, then checks whether the HTTP transmission flag differs
 * from the value cached in TempSettings. IsBusy drops repeat taps while a save is in progress.
 * Subclasses override ExecuteSaveParametersCommand to write their own data first and then await
 * this base version.
 */
using System;
using System.Threading.Tasks;
using System.Diagnostics;
using Xamarin.Forms;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Configuration;
using ConfigurationParameters = PelbeRen.Configuration;

namespace PelbeRen.PresentationLayer.Configuration.ViewModels
{
    public class ConfigurationBaseViewModel : BaseViewModel
    {
        public ParametersContainer ParametersContainer
        {
            get => ConfigurationParameters.ParametersContainer.Instance;
        }

        public Command SaveParametersCommand { get; set; }
        public ConfigurationBaseViewModel()
        {
            SaveParametersCommand = new Command(async () => await ExecuteSaveParametersCommand());
        }

        protected virtual async Task ExecuteSaveParametersCommand()
        {
            if (IsBusy)
                return;

            IsBusy = true;

            try
            {
                SavingParameters savingParameters = new SavingParameters();
                savingParameters.Execute();

                // Registration runs only when the flag changes from off to on. For example, cached
                // false and parameter true sets the cache to true and registers. Cached true and
                // parameter true does nothing.
                if (TempSettings.HttpSettingsState != (bool)ConfigurationParameters.ParametersContainer.Instance.TransmissionThroughHttp.Value)
                {
                    TempSettings.HttpSettingsState = (bool)ConfigurationParameters.ParametersContainer.Instance.TransmissionThroughHttp.Value;

                    if (TempSettings.HttpSettingsState)
                    {
                        TempSettings.SNDeviceRegister();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex);
                await WarninigMessage("Unable to load items", "Błąd");
            }
            finally
            {
                // Cleared in finally, so a failed save still lets the command run again.
                IsBusy = false;
            }
        }
    }
}
