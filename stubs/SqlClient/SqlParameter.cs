// Stand-in for System.Data.SqlClient.SqlParameter and SqlParameterCollection. The SqlDbType is not kept:
// the PostgreSQL function's declared types decide.
using System.Collections.Generic;

namespace System.Data.SqlClient
{
    public class SqlParameter
    {
        public SqlParameter()
        {
        }

        public SqlParameter(string parameterName, SqlDbType dbType)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        // Output text longer than Size is cut, as SqlClient does.
        public int Size { get; set; }
        public object Value { get; set; }
    }

    public class SqlParameterCollection : List<SqlParameter>
    {
        public SqlParameter AddWithValue(string parameterName, object value)
        {
            SqlParameter p = new SqlParameter { ParameterName = parameterName, Value = value };
            Add(p);
            return p;
        }
    }
}
