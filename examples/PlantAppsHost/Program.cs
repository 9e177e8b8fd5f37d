// Host example for the plant-database plug-in, doing the host's part only: finds the plug-in class by its
// PluginName, takes Instance, starts it with the connection string, asks GetAccept for each code given
// (ENTRY for an entry code only, ENTRY:EVENT with an event code), prints each response and stops it.
using System;
using System.Linq;
using System.Reflection;
using Privovio.CommonLib;
using Privovio.Model;

namespace PlantAppsHost
{
    public static class Program
    {
        public static IPlantAppsPlugin Load(string pluginName)
        {
            Type type = Assembly.Load("Privovio.VelleVo").GetTypes()
                .First(t => t.GetCustomAttribute<PluginNameAttribute>()?.Name == pluginName);
            return (IPlantAppsPlugin)type.GetProperty("Instance").GetValue(null);
        }

        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("PlantAppsHost CONNECTION_STRING [ENTRY | ENTRY:EVENT]...");
                return;
            }
            IPlantAppsPlugin plugin = Load("PlantApps");
            plugin.Initialize(new ConfigSettings { ConnectionString = args[0] });
            Console.WriteLine("PluginState: " + plugin.PluginState);
            foreach (string code in args.Skip(1))
            {
                string[] c = code.Split(':', 2);
                PlantAppsResponse r = plugin.GetAccept(c[0], c.Length > 1 ? c[1] : "");
                Console.WriteLine($"{code}: IsError={r.IsError} ResponseCode={r.ResponseCode} Message={r.Message}");
            }
            plugin.Finalize();
            Console.WriteLine("PluginState: " + plugin.PluginState);
        }
    }
}
