/*
 * Converts one document to delimited text and writes it to the path given at construction; the
 * file is created or overwritten.
 */
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    public class SavingDocumentsToFile
    {
        string _pathToSave;

        public SavingDocumentsToFile(string pathToSave)
        {
            this._pathToSave = pathToSave;
        }

        public async Task Save(Document document, ICollection<DataStructureParameter> orderInFile)
        {
            var documentContent = await new DocumentsToStringConverter(orderInFile.ToList()).Execute(document);

            using (System.IO.StreamWriter outputFile = new StreamWriter(_pathToSave))
            {
                // Splitting on '\n' leaves '\r' at the end of every line but the last, so "a\r\nb"
                // is written as "a\r" and "b", each followed by WriteLine's line ending.
                string[] lines = documentContent.Split('\n');
                foreach (string line in lines)
                {
                    outputFile.WriteLine(line);
                }
            }
        }
    }
}
