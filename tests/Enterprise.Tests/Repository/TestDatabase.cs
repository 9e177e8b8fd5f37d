using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Enterprise.Tests.Repository
{
    /// <summary>
    /// The app's database connection for the repositories in tests: a SQLite file in a temp
    /// folder, registered with DependencyService as the platform part does (DependencyService
    /// needs Device.PlatformServices, set here to a bare stand-in).
    /// </summary>
    public class TestDatabase : PelbeRen.Repository.ISQLiteAsyncConnection
    {
        public static string FilePath { get; set; } = Path.Combine(Directory.CreateTempSubdirectory("repo").FullName, "PelbeRenDB.db3");

        static TestDatabase()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<PelbeRen.Repository.ISQLiteAsyncConnection, TestDatabase>();
        }

        public static void Init()
        {
        }

        public SQLiteAsyncConnection GetConnection() => new SQLiteAsyncConnection(FilePath);

        class PlatformServices : IPlatformServices
        {
            public Assembly[] GetAssemblies() => new Assembly[0];
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public string RuntimePlatform => "Test";
            public void BeginInvokeOnMainThread(Action action) => action();
            public Ticker CreateTicker() => throw new NotSupportedException();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        }
    }
}
