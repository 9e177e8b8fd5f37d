/*
 * Holds the one settings path shared by import and export; SetFileName must run before Create or
 * any read or write, because each of them uses Name.
 */
using System;
using System.IO;

namespace Lorrerio.SettingsOrganizer
{
    static class SettingsFile
    {
        internal static string Name { get; private set; }

        internal static void Create()
        {
            string dirName = Path.GetDirectoryName(Name);

            if (!Directory.Exists(dirName))
            {
                Directory.CreateDirectory(dirName);
            }

            // An existing file is cut to zero bytes; the empty using block closes the handle at
            // once so the file can be written next.
            using (File.Create(Name))
            {
            }

        }

        internal static void SetFileName(string programName)
        {
            // The last segment becomes the file itself, so the path is
            // ApplicationData\Lorrerio\<trimmed programName>\.config.
            Name = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lorrerio", programName.Trim(), ".config");
        }
    }
}
