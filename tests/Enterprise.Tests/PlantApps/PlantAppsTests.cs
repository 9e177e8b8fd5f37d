using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Loader;
using Privovio.CommonLib;
using Privovio.Model;
using Xunit;

namespace Enterprise.Tests.PlantApps
{
    // PostgreSQL with stubs/SqlClient/plantapps.sql loaded. .ci/run starts it and sets PLANTAPPS_CONNECTION;
    // a local run without the variable starts its own through stubs/SqlClient/start-postgres.sh.
    public class PlantAppsDatabase : IDisposable
    {
        readonly string script, dataDir;

        public PlantAppsDatabase()
        {
            ConnectionString = Environment.GetEnvironmentVariable("PLANTAPPS_CONNECTION");
            if (!string.IsNullOrEmpty(ConnectionString))
                return;
            if (Environment.GetEnvironmentVariable("CI") == "true")
                throw new InvalidOperationException("PLANTAPPS_CONNECTION is not set: .ci/run must start PostgreSQL (stubs/SqlClient/start-postgres.sh).");
            DirectoryInfo root = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "Enterprise.sln")))
                root = root.Parent;
            script = Path.Combine(root.FullName, "stubs/SqlClient/start-postgres.sh");
            dataDir = Directory.CreateTempSubdirectory("plantapps-pg").FullName;
            ConnectionString = Run("bash", script, dataDir);
        }

        public string ConnectionString { get; }

        public void Dispose()
        {
            if (dataDir == null)
                return;
            Run("bash", script, "stop", dataDir);
            Directory.Delete(dataDir, true);
        }

        internal static string Run(string file, params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo(file) { RedirectStandardOutput = true };
            foreach (string a in args)
                psi.ArgumentList.Add(a);
            using Process p = Process.Start(psi);
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            Assert.True(p.ExitCode == 0, $"{file} {string.Join(" ", args)} exited with {p.ExitCode}: {output}");
            return output.Trim();
        }
    }

    // One class, as VelleVo keeps one static instance and connection: its tests must not run in parallel.
    // Each test starts the plug-in the way examples/PlantAppsHost does.
    public class VelleVoTests : IClassFixture<PlantAppsDatabase>
    {
        readonly IPlantAppsPlugin plugin = PlantAppsHost.Program.Load("PlantApps");

        public VelleVoTests(PlantAppsDatabase db)
        {
            plugin.Initialize(new ConfigSettings { ConnectionString = db.ConnectionString });
        }

        static void AssertAnswer(PlantAppsResponse r, string code, string message)
        {
            Assert.False(r.IsError, r.Message);
            Assert.Equal(code, r.ResponseCode);
            Assert.Equal(message, r.Message);
        }

        [Fact]
        public void Initialize_WithReachableDatabase_IsInitializedAndAnswers()
        {
            Assert.Equal(PluginStateEnum.Initialized, plugin.PluginState);
            Assert.False(plugin.GetAccept("E100", "").IsError);
        }

        /// <summary>
        /// A load context of its own for the plug-in and its database client, as a new host process has:
        /// the plug-in's static connection starts empty. The host's types (Privovio.CommonLib) stay shared.
        /// </summary>
        sealed class NewHostProcess : AssemblyLoadContext
        {
            protected override Assembly Load(AssemblyName name) => name.Name == "Privovio.VelleVo" || name.Name == "System.Data.SqlClient"
                ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }

        [Fact]
        public void GetAccept_WithUnreachableDatabase_AnswersBrakDostepu()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int closedPort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            IPlantAppsPlugin unreachable;
            using (new NewHostProcess().EnterContextualReflection())
                unreachable = PlantAppsHost.Program.Load("PlantApps");

            unreachable.Initialize(new ConfigSettings { ConnectionString = $"Host=127.0.0.1;Port={closedPort};Database=plantapps;Username=postgres" });

            Assert.Equal(PluginStateEnum.Initialized, unreachable.PluginState);
            PlantAppsResponse r = unreachable.GetAccept("E100", "");
            Assert.True(r.IsError);
            Assert.Equal("Brak dostępu do bazy danych PlantApps.", r.Message);
        }

        [Fact]
        public void GetAccept_EntryCodeOnly_AnswersWhatTheDatabaseComputes()
        {
            AssertAnswer(plugin.GetAccept("E100", ""), "0", "Kod wejścia E100 przyjęty: Linia 1, wejście surowca");
            AssertAnswer(plugin.GetAccept("X1", ""), "1", "Nieznany kod wejścia X1");
            // The message is cut to the 255 characters VelleVo asks for.
            Assert.Equal(255, plugin.GetAccept("E900", "").Message.Length);
        }

        [Fact]
        public void GetAccept_WithEventCode_AnswersWhatTheDatabaseComputes()
        {
            AssertAnswer(plugin.GetAccept("E200", "T7"), "0", "Kod zdarzenia T7 przyjęty dla E200: Tambor 7");
            AssertAnswer(plugin.GetAccept("E100", "T7"), "2", "Kod zdarzenia T7 nie należy do kodu wejścia E100");
            AssertAnswer(plugin.GetAccept("X1", "T7"), "1", "Nieznany kod wejścia X1");
        }

        [Fact]
        public void GetAccept_ProcedureError_ComesBackAsIsError()
        {
            // A null tambor takes the event-code path, and a null value is not supplied: the call fails.
            PlantAppsResponse r = plugin.GetAccept("E200", null);
            Assert.True(r.IsError);
            Assert.Contains("spLocal_VIX_Entry_Code_Event_Code_Validation", r.Message, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void Finalize_SetsTheState()
        {
            plugin.Finalize();
            Assert.Equal(PluginStateEnum.Finalized, plugin.PluginState);
        }
    }
}
