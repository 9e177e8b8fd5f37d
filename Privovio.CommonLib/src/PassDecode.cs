using System;

namespace Privovio.CommonLib
{
    // Turns the stored connection settings into a usable SQL connection string. The decoding scheme
    // (keyed by the public number) is not in the sources, so the connection string passes through unchanged.
    public class PassDecode : IDisposable
    {
        public string GetSqlConnString(string publicNumber, string connectionString)
        {
            return connectionString;
        }

        public void Dispose()
        {
        }
    }
}
