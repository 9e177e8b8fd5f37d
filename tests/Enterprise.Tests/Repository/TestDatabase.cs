using System.IO;
using SQLite;
using Xamarin.Forms;

namespace Enterprise.Tests.Repository
{
    /// <summary>
    /// The app's database connection for the repositories in tests: a SQLite file in a temp
    /// folder, registered with DependencyService as the platform part does (DependencyService
    /// needs Device.PlatformServices, which the Android stand-in's Forms.Init sets, as on the device).
    /// </summary>
    public class TestDatabase : PelbeRen.Repository.ISQLiteAsyncConnection
    {
        public static string FilePath { get; set; } = Path.Combine(Directory.CreateTempSubdirectory("repo").FullName, "PelbeRenDB.db3");

        static TestDatabase()
        {
            Forms.Init(new Android.App.Activity(), null);
            DependencyService.Register<PelbeRen.Repository.ISQLiteAsyncConnection, TestDatabase>();
        }

        public static void Init()
        {
        }

        public SQLiteAsyncConnection GetConnection() => new SQLiteAsyncConnection(FilePath);
    }
}
