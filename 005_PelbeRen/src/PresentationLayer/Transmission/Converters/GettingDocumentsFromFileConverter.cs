/*
 * Same flow as GettingDocumentsFromFile, but File.ReadAllText uses its default encoding detection
 * instead of Windows-1250. A missing file gives an empty list and leaves NotImported unchanged.
 */
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using System.Collections.Generic;
using System.IO;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    class GettingDocumentsFromFileConverter
    {
        public int NotImported { get; set; }
        public ICollection<Document> Get(string fileWithDocumentsPath, List<DataStructureParameter> orderInFile)
        {
            ICollection<Document> documents = new List<Document>();

            if (File.Exists(fileWithDocumentsPath))
            {
                var text = File.ReadAllText(fileWithDocumentsPath);
                DocumentsFromFileConverter converter = new DocumentsFromFileConverter(orderInFile);
                documents = (List<Document>)converter.Get(text);
                NotImported = converter.NotImported;
            }

            return documents;
        }
    }
}
