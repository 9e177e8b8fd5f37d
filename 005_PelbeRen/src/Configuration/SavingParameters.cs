using Lorrerio.SettingsOrganizer;

namespace PelbeRen.Configuration
{
    /// <summary>
    /// Writes all settings to the settings file that the start-up LoadingParameters opened.
    /// </summary>
    public class SavingParameters
    {
        public void Execute()
        {
            SettingsSave.Do(ParametersContainer.Instance);
        }
    }
}
