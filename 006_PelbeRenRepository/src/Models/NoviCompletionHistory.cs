/*
 * List of completion history entries, each a Date, Number and Status held as strings; there are no
 * isError or Error fields here.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class NoviCompletionHistory
    {
        public List<NoviCompletionHistoryItem> CompletionHistoryItems { get; set; }
    }

    public class NoviCompletionHistoryItem
    {
        public string Date { get; set; }
        public string Number { get; set; }
        public string Status { get; set; }
    }
}
