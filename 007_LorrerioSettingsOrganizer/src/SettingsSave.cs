/*
 * Writes settings to the path set by the last SettingsLoad.Get call.
 */
using Lorrerio.SettingsOrganizer.FileOperation;

namespace Lorrerio.SettingsOrganizer
{
    public class SettingsSave
    {
        public static void Do<T>(T settings) where T : new()
        {
            Export.ToXml(settings);
        }
    }
}
