using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Novi.CommonLib
{
    /// <summary>
    /// Progress shared by the whole process: the service shows CauseInfo2 ("pozycja k / n").
    /// </summary>
    public static class DocumentService
    {
        public static string CauseInfo2 { get; set; }
    }

    /// <summary>
    /// The service's own database. Its store is kept in this process (POCOScenario), so it is
    /// always reachable.
    /// </summary>
    public static class NoviSerwisDBContext
    {
        public static bool IsConnectionAvail { get; } = true;
    }

    public class CompletionHistoryRow
    {
        public DateTime Date { get; set; }
        public string Number { get; set; }
        public string Status { get; set; }
        public string Mode { get; set; }
    }

    /// <summary>
    /// The service's store of document completion history, kept in memory for the process.
    /// </summary>
    public class POCOScenario : IDisposable
    {
        static readonly List<CompletionHistoryRow> history = new List<CompletionHistoryRow>();

        /// <summary>Rows written for a document number, oldest first.</summary>
        public static CompletionHistoryRow[] GetDocumentsCompletionHistory(string number)
        {
            lock (history) return history.Where(h => h.Number == number).ToArray();
        }

        public void AddDocumentsCompletionHistory(string number, string status, string mode, string info1, string info2)
        {
            lock (history) history.Add(new CompletionHistoryRow { Date = DateTime.Now, Number = number, Status = status, Mode = mode });
        }

        public void Dispose() { }
    }
}

namespace Novi.CommonLib.Logger
{
    /// <summary>
    /// Appends time-stamped lines to Novi.log beside the program (an absolute path: Zaloguj changes
    /// the working directory). Thread-safe; never throws, as it is called inside catch blocks.
    /// </summary>
    public static class DefaultLogger
    {
        static readonly object sync = new object();
        static readonly string logFile = Path.Combine(AppContext.BaseDirectory, "Novi.log");

        public static void Log(string message)
        {
            lock (sync)
            {
                try
                {
                    File.AppendAllText(logFile, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}{Environment.NewLine}");
                }
                catch
                {
                }
            }
        }
    }
}
