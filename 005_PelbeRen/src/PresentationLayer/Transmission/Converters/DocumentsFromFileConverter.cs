/*
 * Turns delimited text into documents, one row per line item, and merges rows that share a
 * document number. Each row fills both a Document and a Position by reflection from the column
 * mapping. AddPositionOnDocument carries the lines of the earlier document with the same number
 * into the new one and swaps it out of _existingDocuments, so that collection ends with one
 * document per number. Get then blocks while unnumbered documents are numbered and each document
 * is saved to the repository, with a prompt before an existing one is replaced.
 */
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using System.Reflection;
using System.Collections.ObjectModel;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    public class DocumentsFromFileConverter : BaseConverter
    {
        /// <summary>
        /// Maps property names (Value) to 1-based column positions (OrdinalNumber) in the incoming
        /// rows.
        /// </summary>
        private List<DataStructureParameter> _fieldsOrderIncomingFile;

        public int NotImported { get; private set; }

        /// <summary>
        /// Holds the current document for each number while parsing, and afterwards the set that
        /// gets numbered and saved.
        /// </summary>
        ObservableCollection<Document> _existingDocuments = new ObservableCollection<Document>();

        public DocumentsFromFileConverter(List<DataStructureParameter> orderInFile)
        {
            _fieldsOrderIncomingFile = orderInFile;
            this.Separator = GetSeparator((int)ParametersContainer.Instance.DocumentsDownloadSeparator.Value);
        }

        public ICollection<Document> Get(string file)
        {
            var documents = new List<Document>();

            var fileRows = SeparateRows(file);
            foreach (var fileRow in fileRows)
            {
                var document = GetDocumentFromRow(fileRow);
                if (document != null)
                {
                    documents.Add(document);
                }
                else
                {
                    // Empty rows also end up here, so a trailing blank line adds one to
                    // NotImported.
                    NotImported += 1;
                }
            }
            // Numbering has to come before the duplicate check, because the check finds stored
            // documents by Number. Wait blocks the caller until both steps, including any
            // confirmation dialogs, have finished.
            System.Threading.Tasks.Task.Run(async () =>
            {
                await SetDocumentNumberWhenNull();
                await CheckIfDocumentsWithThisNumberExistsOnDevice();
            }).Wait();
            // A row's document holds the lines of the earlier rows with its number, so only the
            // last one per number, the one kept in _existingDocuments, is returned.
            return documents.Where(d => _existingDocuments.Contains(d)).ToList();
        }

        private Document GetDocumentFromRow(string fileRow)
        {
            Document document = new Document();
            Position position = new Position();
            try
            {
                if (!string.IsNullOrEmpty(fileRow))
                {
                    string[] fieldsInRow = SeparateFieldsInRow(fileRow);
                    // The same fields fill both objects, so a property name present on Document
                    // and Position receives the same column value.
                    document = this.GetPropertiesFromFileRow(document, fieldsInRow);
                    position = this.GetPropertiesFromFileRow(position, fieldsInRow);
                    document = AddPositionOnDocument(document, position);
                }
                else
                {
                    document = null;
                }
            }
            catch (Exception ex)
            {
                document = null;
            }
            // Only rows that parsed get their barcodes merged and are registered in
            // _existingDocuments.
            if (document != null)
                document = SumPositionsWithTheSameBarcode(document);

            return document;
        }
        private Document SumPositionsWithTheSameBarcode(Document document)
        {
            // Groups lines by barcode and keeps one line per barcode, carrying the group's summed
            // QuantityToCompletion. For example, barcode A with quantities 2 and 3 becomes one
            // line with 5, taking its name and price from the first line. Only the five listed
            // properties are copied to the new lines.
            var positions = document.Positions
               .GroupBy(i => i.Barcode)
               .SelectMany(c => c.Select(newLine => new Position
               {
                   Name = newLine.Name,
                   Barcode = newLine.Barcode,
                   Price = newLine.Price,
                   QuantityToCompletion = c.Sum(q => q.QuantityToCompletion),
                   IsEnabled = true,
               })
               )
               .GroupBy(pos => pos.Barcode)
               .Select(x => x.FirstOrDefault())
               .ToList()
               ;
            document.Positions = positions;
            document.IsForCompletion = true;
            document.IsCompleted = false;
            // The type comes from TempSettings and the date is today's, so any date read from the
            // file is overwritten.
            document.DocumentTypes = PelbeRen.Configuration.TempSettings.AddedDocumentType;
            document.Date = DateTime.Now.Date.ToString("yyyyMMdd");
            // The previous document with this number was already removed in AddPositionOnDocument,
            // so this one replaces it.
            _existingDocuments.Add(document);

            return document;
        }

        /// <summary>
        /// Gives documents without a number one in the form counter/yyyyMMdd, starting at 1.
        /// Example: if "1/20240105" is already stored, the next free value is "2/20240105".
        /// Storing is left to the duplicate check, which would otherwise find the document itself.
        /// </summary>
        private async System.Threading.Tasks.Task SetDocumentNumberWhenNull()
        {
            int counter = 1;
            string data = DateTime.Now.Date.ToString("yyyyMMdd");
            string number = counter + "/" + data;
            DocumentRepository documentRepository = Xamarin.Forms.DependencyService.Get<DocumentRepository>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
            var totalDocuments = await documentRepository.GetAllAsync();
            // Rows with a null number all share null == null in AddPositionOnDocument and merge
            // into one document, so at most one document reaches this loop.
            foreach (Document doc in _existingDocuments.Where(x => x.Number == null))
            {
                doc.Number = number;
                while (totalDocuments.Select(x => x.Number).Contains(number))
                {
                    counter++;
                    number = counter + "/" + data;
                }
                doc.Number = number;
            }

        }

        /// <summary>
        /// When a stored document has the same number, the user is asked. Yes deletes the stored
        /// one and adds the new one; No leaves the stored one in place and does not save the new
        /// one, but Get still returns it.
        /// </summary>
        private async System.Threading.Tasks.Task CheckIfDocumentsWithThisNumberExistsOnDevice()
        {
            DocumentRepository documentRepository = Xamarin.Forms.DependencyService.Get<DocumentRepository>(Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
            var totalDocuments = await documentRepository.GetAllAsync();
            foreach (Document doc in _existingDocuments)
            {
                // Only the first stored match is deleted on replacement.
                Document exsitingDoc = totalDocuments.Where(d => d.Number == doc.Number).FirstOrDefault();
                if (exsitingDoc != null)
                {
                    var confirmConfig = new ConfirmConfig
                    {
                        Title = "Usunąć dokument?",
                        Message = string.Format("Na urządzeniu znajduje się już dokument o numerze {0}. Czy chcesz go nadpisać?", doc.Number),
                        OkText = "Tak",
                        CancelText = "Nie"
                    };

                    bool result = await UserDialogs.Instance.ConfirmAsync(confirmConfig);

                    if (result)
                    {
                        await documentRepository.DeleteItemAsync(exsitingDoc);
                        await documentRepository.AddItemAsync(doc);
                    }
                }
                else
                {
                    await documentRepository.AddItemAsync(doc);
                }

            }
            return;
        }
        private Document AddPositionOnDocument(Document document, Position position)
        {
            List<Document> totalDocuments = new List<Document>();


            // The loop walks a copy because it removes items from _existingDocuments, and removing
            // from a collection while enumerating it would throw.
            totalDocuments = _existingDocuments.ToList();
            if (totalDocuments.Count() == 0)
            {
                document.Positions.Add(position);
            }
            else
            {
                foreach (Document doc in totalDocuments)
                {
                    // Numbers are compared with ==, so two rows without a number also count as the
                    // same document.
                    if (doc.Number == document.Number)
                    {
                        foreach(Position pos in doc.Positions)
                        {
                            document.Positions.Add(pos);
                        }
                        _existingDocuments.Remove(doc);
                    }
                }
                // The new line is added once, after the lines of a held document with its number.
                document.Positions.Add(position);
            }
            totalDocuments.Clear();

            // This counts the lines before SumPositionsWithTheSameBarcode merges equal barcodes.
            document.PositionsNumber = document.Positions.Count;
            return document;
        }
        private bool CheckIfPropertyExistInFieldsOrder(PropertyInfo property)
        {
            return _fieldsOrderIncomingFile.Any(p => p.Value == property.Name);
        }

        private T GetPropertiesFromFileRow<T>(T type, string[] fieldsInRow)
        {
            var properties = typeof(T).GetProperties();
            foreach (PropertyInfo property in properties)
            {
                if (CheckIfPropertyExistInFieldsOrder(property))
                {
                    // OrdinalNumber is 1-based, so a mapping of 3 reads fieldsInRow[2].
                    var indexOfColumnWithValue = _fieldsOrderIncomingFile
                        .Where(p => p.Value == property.Name)
                        .FirstOrDefault().OrdinalNumber - 1;

                    if (CheckIfRowContainsSpecifiedIndex(fieldsInRow.ToList(), indexOfColumnWithValue))
                    {
                        string value = fieldsInRow[indexOfColumnWithValue];

                        // Commas become points and carriage returns are stripped, so "12,50\r"
                        // converts as 12.50.
                        if (CheckIfPropertyIsTypeofDecimal(property))
                        {
                            value = ReplaceCommaToPoint(value);
                            value = RemoveCarriageReturnSign(value);
                        }
                        // Only trailing whitespace is trimmed. A failed conversion throws, and
                        // GetDocumentFromRow turns that row into a null result.
                        object valueChangedType = Convert.ChangeType(value.TrimEnd(), property.PropertyType, GetCultureInfo());
                        property.SetValue(type, valueChangedType);
                    }
                }
            }
            return type;
        }
    }
}
