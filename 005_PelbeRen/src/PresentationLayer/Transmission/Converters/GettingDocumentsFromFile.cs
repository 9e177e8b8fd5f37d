/*
 * Reads a document file in the Windows-1250 code page and passes the text to
 * DocumentsFromFileConverter, which also numbers and saves the documents. If the file is missing,
 * the result is an empty list and NotImported is left unchanged.
 */
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    class GettingDocumentsFromFile
    {
        public int NotImported { get; set; }
        public ICollection<Document> Get(string fileWithProductsPath, List<DataStructureParameter> orderInFile)
        {
            ICollection<Document> documents = new List<Document>();

            if (File.Exists(fileWithProductsPath))
            {
                string text = File.ReadAllText(fileWithProductsPath, Encoding.GetEncoding("Windows-1250"));
                DocumentsFromFileConverter converter = new DocumentsFromFileConverter(orderInFile);
                // The cast holds because the converter builds its result with ToList.
                documents = (List<Document>)converter.Get(text);
                NotImported = converter.NotImported;
            }
            return documents;
        }
    }
}
