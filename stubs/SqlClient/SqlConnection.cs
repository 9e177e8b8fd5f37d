// Stand-in for System.Data.SqlClient.SqlConnection: an Npgsql connection to PostgreSQL. The connection
// string goes to Npgsql as it is (Host/Server, Port, Database, Username/User Id, Password).
using Npgsql;

namespace System.Data.SqlClient
{
    public class SqlConnection
    {
        internal readonly NpgsqlConnection Pg;

        public SqlConnection(string connectionString)
        {
            Pg = new NpgsqlConnection(connectionString);
        }

        public ConnectionState State => Pg.State;

        public void Open() => Pg.Open();
    }
}
