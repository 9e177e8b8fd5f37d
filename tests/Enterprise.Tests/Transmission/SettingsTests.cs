using System;
using System.IO;
using Lorrerio.SettingsOrganizer;
using Xunit;

namespace Enterprise.Tests.Transmission
{
    public class TestSettings
    {
        public string Printer = "brak";
        public int Copies = 1;
    }

    /// <summary>
    /// SettingsLoad writes under ApplicationData/Lorrerio/&lt;program&gt;: each test uses its own
    /// program name and removes what it made.
    /// </summary>
    public class SettingsTests
    {
        static void WithProgram(Action<string, string> test)
        {
            string name = "enterprise-tests-" + Guid.NewGuid().ToString("N");
            string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lorrerio");
            string dir = Path.Combine(root, name);
            bool rootWasThere = Directory.Exists(root);
            try { test(name, Path.Combine(dir, ".config")); }
            finally
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
                // Only an empty folder this test made goes; another program's file keeps it.
                try { if (!rootWasThere) Directory.Delete(root); } catch (IOException) { }
            }
        }

        [Fact]
        public void SavedValuesComeBackOnTheNextLoad()
        {
            WithProgram((name, file) =>
            {
                TestSettings settings = SettingsLoad.Get<TestSettings>(name);
                Assert.Equal("brak", settings.Printer);
                Assert.True(File.Exists(file));
                settings.Printer = "Zebra";
                settings.Copies = 3;
                SettingsSave.Do(settings);
                TestSettings loaded = SettingsLoad.Get<TestSettings>(name);
                Assert.Equal("Zebra", loaded.Printer);
                Assert.Equal(3, loaded.Copies);
            });
        }

        [Fact]
        public void MalformedFileGivesDefaults()
        {
            WithProgram((name, file) =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "<TestSettings><Copies>trzy");
                TestSettings loaded = SettingsLoad.Get<TestSettings>(name);
                Assert.Equal("brak", loaded.Printer);
                Assert.Equal(1, loaded.Copies);
            });
        }
    }
}
