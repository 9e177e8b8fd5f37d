using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;

using SQLite;
using Xamarin.Forms;
using XamarinForms.SQLite.Droid.SQLite;

[assembly: Dependency(typeof(SQLite_Android))]

namespace XamarinForms.SQLite.Droid.SQLite
{
    public class SQLite_Android : PelbeRen.Repository.ISQLiteAsyncConnection
    {
        public SQLite_Android() { }

        public SQLiteAsyncConnection GetConnection()
        {
            try
            {
                var sqliteFilename = "PelbeRenDB.db3";
                string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolderOption.Create);
                var path = Path.Combine(documentsPath, sqliteFilename);

                if (!System.IO.Directory.Exists(documentsPath))
                {
                    System.IO.Directory.CreateDirectory(documentsPath);
                }

                // In sqlite-net, the true argument stores DateTime values as ticks.
                SQLiteAsyncConnection a = new SQLiteAsyncConnection(path, true);
                  a.ExecuteScalarAsync<int>("PRAGMA journal_mode=WAL");
                a.ExecuteAsync("PRAGMA temp_store=MEMORY");
                a.ExecuteAsync("PRAGMA synchronous=OFF");
                return a;
            }
            catch (Exception ex)
            {

                // The alert runs on a task that is not awaited, so null is returned without
                // waiting for the user to dismiss the dialog.
                var t = Task.Run(async () =>
                {
                    await UserDialogs.Instance.AlertAsync(new AlertConfig()
                    {
                        Title = "Błąd",
                        Message = string.Format("Błąd SQL.{0}", (ex.Message != null ? ex.Message : "")),
                        OkText = "OK"
                    });
                });
                return null;
            }
        }

    }
}
