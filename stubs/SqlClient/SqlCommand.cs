// Stand-in for System.Data.SqlClient.SqlCommand: a stored-procedure call becomes a call of the PostgreSQL
// function of that name, with the input parameters by name (without '@'); the function's result row (its
// OUT parameters) fills the Output parameters of the same names.
using System.Collections.Generic;
using Npgsql;

namespace System.Data.SqlClient
{
    public class SqlCommand : IDisposable
    {
        public SqlConnection Connection { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public string CommandText { get; set; }
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public object ExecuteScalar()
        {
            if (CommandType != CommandType.StoredProcedure)
                throw new NotSupportedException("Only stored-procedure calls are handed to PostgreSQL.");
            using NpgsqlCommand cmd = new NpgsqlCommand { Connection = Connection.Pg };
            List<string> args = new List<string>();
            foreach (SqlParameter p in Parameters)
            {
                // A null value means the parameter is not supplied, as in SqlClient (DBNull.Value sends NULL).
                if (p.Direction == ParameterDirection.Output || p.Value == null)
                    continue;
                string name = p.ParameterName.TrimStart('@');
                args.Add(name + " => @" + name);
                cmd.Parameters.AddWithValue(name, p.Value);
            }
            cmd.CommandText = "SELECT * FROM " + CommandText + "(" + string.Join(", ", args) + ")";
            using NpgsqlDataReader r = cmd.ExecuteReader();
            bool row = r.Read();
            foreach (SqlParameter p in Parameters)
            {
                if (p.Direction == ParameterDirection.Input)
                    continue;
                int i = r.GetOrdinal(p.ParameterName.TrimStart('@'));
                object v = row && !r.IsDBNull(i) ? r.GetValue(i) : DBNull.Value;
                p.Value = v is string s && p.Size > 0 && s.Length > p.Size ? s.Substring(0, p.Size) : v;
            }
            // The row is the procedure's Output parameters, not a result set: no scalar, as SqlClient
            // answers for a procedure that selects nothing.
            return null;
        }

        public void Dispose()
        {
        }
    }
}
