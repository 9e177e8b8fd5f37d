using System;
using System.IO;

namespace Privovio.CommonLib
{
    public static class Logger
    {
        // Appends time-stamped lines to Privovio.log beside the program (an absolute path, whatever the
        // working folder). Called inside catch blocks, so it never throws.
        public static class DefaultLogger
        {
            static readonly string path = Path.Combine(AppContext.BaseDirectory, "Privovio.log");
            static readonly object fileLock = new object();

            public static void Log(string message)
            {
                try
                {
                    lock (fileLock)
                        File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + message + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
