/*
 * Loads a program's settings, first creating the file and writing a default T to it when none
 * exists, then always reading it back.
 */
using Lorrerio.SettingsOrganizer.FileOperation;
using System.IO;

namespace Lorrerio.SettingsOrganizer
{
    public class SettingsLoad
    {
        public static T Get<T>(string programName) where T : new()
        {
            try
            {
                SettingsFile.SetFileName(programName);

                if(!File.Exists(SettingsFile.Name))
                {
                    T defsyst = new T();
                    SettingsFile.Create();
                    Export.ToXml(defsyst);
                }

                return Import.FromXml<T>();
            }
            catch
            {
                // Failures in path setup, directory creation or the first write also fall back to
                // a default T.
                return new T();
            }
        }
    }
}
