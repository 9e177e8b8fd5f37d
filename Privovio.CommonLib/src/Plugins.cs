using System;
using Privovio.Model;

namespace Privovio.CommonLib
{
    // The name a host looks a plug-in class up by.
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginNameAttribute : Attribute
    {
        public PluginNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    // Life cycle of a plug-in: Constructed -> Initialized -> Finalized.
    public enum PluginStateEnum
    {
        Constructed,
        Initialized,
        Finalized
    }

    // What every plug-in offers its host: start, stop and state.
    public interface IBasePlugin
    {
        PluginStateEnum PluginState { get; }
        void Initialize(ConfigSettings config);
        void Finalize();
    }

    // The plant-database plug-in: asks whether an entry code (and an event code, the tambor) is accepted.
    public interface IPlantAppsPlugin : IBasePlugin
    {
        PlantAppsResponse GetAccept(string entryCode, string tambor);
    }

    // The settings the host passes to Initialize.
    public class ConfigSettings
    {
        public string PublicNumber { get; set; }
        public string ConnectionString { get; set; }
    }
}
