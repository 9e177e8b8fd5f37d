/*
 * Envelope of isError, Error and a NoviDocumentItems list, which is null until assigned.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class NoviDocuments
    {
        public bool isError { get; set; }
        public string Error { get; set; }
        public List<NoviDocument> NoviDocumentItems { get; set; }
    }
}
