/*
 * Contract with one method that supplies a sqlite-net SQLiteAsyncConnection.
 */
namespace PelbeRen.Repository
{
    public interface ISQLiteAsyncConnection
    {
        SQLite.SQLiteAsyncConnection GetConnection();
    }
}
