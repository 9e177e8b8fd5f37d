/*
 * Loads the configuration file into the shared ParametersContainer instance; any failure is
 * swallowed, so the instance keeps whatever value it already had.
 */
using Lorrerio.SettingsOrganizer;

namespace PelbeRen.Configuration
{
    class LoadingParameters
    {
        public void Execute()
        {
            try
            {
                    ParametersContainer.Instance = SettingsLoad.Get<ParametersContainer>(new ConfigurationFileName().Get());
            } catch
            {
            
            }
        }
    }
}
