using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using Xamarin.Forms;

namespace Enterprise.Tests.Management
{
    /// <summary>
    /// The server stand-in (stubs/Server, as built with the solution) on 127.0.0.1 and a free port, over a
    /// copy of its sample data in a temp folder; the app's settings point at it.
    /// </summary>
    public sealed class ServerRun : IDisposable
    {
        public readonly string Data = Directory.CreateTempSubdirectory("srv").FullName;
        public readonly int Port = Transmission.Link.FreePort();
        readonly Process process;

        public ServerRun(Action<string> prepare = null)
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Enterprise.sln")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            foreach (var file in Directory.GetFiles(Path.Combine(root, "stubs/Server/data")))
                File.Copy(file, Path.Combine(Data, Path.GetFileName(file)));
            prepare?.Invoke(Data);
            var dll = Directory.GetFiles(Path.Combine(root, "stubs/Server/bin"), "Server.dll", SearchOption.AllDirectories)
                .OrderByDescending(File.GetLastWriteTimeUtc).First();
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            foreach (var arg in new[] { dll, "--urls", $"http://127.0.0.1:{Port}", "--data", Data })
                info.ArgumentList.Add(arg);
            process = Process.Start(info);
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            using var client = new HttpClient();
            Wait.Until(() => { try { return client.GetAsync($"http://127.0.0.1:{Port}/novi/user").Result.IsSuccessStatusCode; } catch (Exception) { return false; } });
            ParametersContainer.Instance.ServerName.Value = "127.0.0.1";
            ParametersContainer.Instance.PortNumber.Value = Port.ToString();
        }

        public string Read(string name) => File.ReadAllText(Path.Combine(Data, name + ".json"));

        /// <summary>A section page with a settings page pushed on it, as the app has when a save pops back.</summary>
        public static INavigation Pushed()
        {
            var nav = new NavigationPage(new ContentPage());
            nav.PushAsync(new ContentPage()).Wait();
            return nav.Navigation;
        }

        /// <summary>The switch of a list row, toggled as the operator does (its binding changes the row).</summary>
        public static Xamarin.Forms.Switch Toggle(object row, string property)
        {
            var sw = new Xamarin.Forms.Switch { BindingContext = row };
            sw.SetBinding(Xamarin.Forms.Switch.IsToggledProperty, property);
            sw.IsToggled = !sw.IsToggled;
            return sw;
        }

        public void Dispose()
        {
            try { process.Kill(); } catch (Exception) { }
            process.Dispose();
        }
    }
}
