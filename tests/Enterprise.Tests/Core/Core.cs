using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.Licensing;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using Xunit;

namespace Enterprise.Tests.Core
{
    /// <summary>
    /// The app's core keeps its state in statics (settings, session, settings file path, console
    /// dialogs): these tests run one at a time, apart from the others.
    /// </summary>
    [CollectionDefinition("Core", DisableParallelization = true)]
    public class CoreCollection { }

    /// <summary>
    /// Starts the app's core as the host does: the Android platform part (Forms.Init), a database in
    /// a temp folder, device storage and settings file in temp folders, the services the code asks
    /// DependencyService for.
    /// </summary>
    public static class App
    {
        public static readonly string Dir = Directory.CreateTempSubdirectory("core").FullName;
        public static string Storage => Path.Combine(Dir, "storage");

        static App()
        {
            Environment.SetEnvironmentVariable("PELBEREN_STORAGE", Storage);
            Environment.SetEnvironmentVariable("PELBEREN_CONFIG", Path.Combine(Dir, "config"));
            Repository.TestDatabase.Init();
            Forms.Init(new Android.App.Activity(), null);
            DependencyService.Register<IDevice, TestDevice>();
            DependencyService.Register<ActivationCode>();
            DependencyService.Register<License>();
            DependencyService.Register<ProductRepository>();
            DependencyService.Register<ContractorRepository>();
            DependencyService.Register<DocumentRepository>();
        }

        /// <summary>Fresh default settings and session for a test.</summary>
        public static void Start()
        {
            ParametersContainer.Instance = new ParametersContainer();
            TempSettings.UserLoggedName = "";
            TempSettings.IsBlockedWork = false;
        }

        public class TestDevice : IDevice
        {
            public string GetIdentifier() => "SN-TEST-1";
        }
    }

    /// <summary>A server on 127.0.0.1 answering routes with given replies; keeps the bodies posted to it.</summary>
    public sealed class TestServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, (int Status, string Body)> Routes = new Dictionary<string, (int, string)>();
        public readonly List<(string Path, string Body)> Posted = new List<(string, string)>();
        public readonly int Port = Transmission.Link.FreePort();
        /// <summary>Milliseconds each reply waits, as a slow network would.</summary>
        public int Delay;

        public TestServer()
        {
            listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
            listener.Start();
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); } catch (Exception) { return; }
                    var path = context.Request.Url.AbsolutePath.TrimStart('/');
                    if (context.Request.HttpMethod == "POST")
                        lock (Posted) Posted.Add((path, new StreamReader(context.Request.InputStream).ReadToEnd()));
                    var (status, body) = Routes.TryGetValue(path, out var reply) ? reply : (404, "brak");
                    await Task.Delay(Delay);
                    context.Response.StatusCode = status;
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
        }

        public string Address => $"http://127.0.0.1:{Port}/";

        public void Dispose() => listener.Close();
    }
}
