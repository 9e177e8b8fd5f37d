using System;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Enterprise.Tests")]

namespace PelbeRen.Configuration
{
    /// <summary>
    /// The program name the settings file is kept under (ApplicationData/Lorrerio/&lt;name&gt;/.config).
    /// The setting PELBEREN_CONFIG may name another one, or a folder path to keep the file in.
    /// </summary>
    public class ConfigurationFileName
    {
        public string Get()
        {
            var name = Environment.GetEnvironmentVariable("PELBEREN_CONFIG");
            return string.IsNullOrWhiteSpace(name) ? "PelbeRen" : name;
        }
    }
}
