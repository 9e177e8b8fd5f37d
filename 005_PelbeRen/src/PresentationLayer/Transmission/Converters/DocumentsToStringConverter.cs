/*
 * Serialises one document into delimited text with one row per position. Each row lists the mapped
 * columns in OrdinalNumber order, taking a value from the Document when the name is one of its
 * properties and from the Position otherwise. A value whose mapping has a numeric Length is cut or
 * space-padded to that width. Rows are joined with CRLF, and the separator comes from the upload
 * setting.
 */
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    public class DocumentsToStringConverter : BaseConverter
    {
        private List<DataStructureParameter> _orderInFile;

        public DocumentsToStringConverter(List<DataStructureParameter> orderInFile)
        {
            _orderInFile = orderInFile;
            this.Separator = GetSeparator((int)ParametersContainer.Instance.DocumentsUploadSeparator.Value);
        }

        /// <summary>
        /// Each row is preceded by CRLF and the leading one is removed afterwards, so two positions
        /// give "row1\r\nrow2" and no positions give an empty string. Nothing is awaited, so this
        /// completes synchronously.
        /// </summary>
        public async System.Threading.Tasks.Task<string> Execute(Document document)
        {
            var text = string.Empty;
            foreach (Position position in document.Positions)
            {
                text += GetNewRowSign();
                text += AppendNewDocumentData(position, document);
            }
            text = RemoveFirstNewRowSign(text);
            return text;
        }
        private string AppendNewDocumentData(Position position, Document document)
        {
            var newDocumentRow = string.Empty;

            // Columns with OrdinalNumber 0 or below are skipped. A name that matches neither type
            // adds nothing, not even a separator.
            foreach (DataStructureParameter item in _orderInFile.Where(p => p.OrdinalNumber > 0).OrderBy(p => p.OrdinalNumber))
            {
                // Document is checked first, so a name that exists on both types takes the
                // document's value.
                if (this.CheckIfObjectContainsPropertyByName<Document>(item.Value))
                {
                    newDocumentRow += GetValue<Document>(document, item);
                    newDocumentRow += this.Separator;
                }
                else if (this.CheckIfObjectContainsPropertyByName<Position>(item.Value))
                {
                    newDocumentRow += GetValue<Position>(position, item);
                    newDocumentRow += this.Separator;
                }
            }
            newDocumentRow = RemoveLastSeparator(newDocumentRow);

            return newDocumentRow;
        }
        private string GetValue<T>(object obj, DataStructureParameter item)
        {
            var valueAsString = GetPropertyValue<T>(obj, item.Value);
            var requiredQuantityOfSigns = 0;
            if (CheckIfValueShouldHaveSpecificLength(item, out requiredQuantityOfSigns))
            {
                valueAsString = ConvertValueToRequiredSignQuantity(valueAsString, requiredQuantityOfSigns);
            }
            return valueAsString;
        }
        private string ConvertValueToRequiredSignQuantity(string value, int reqiuredFieldLength)
        {
            // With length 5, "ABCDEFG" becomes "ABCDE" and "AB" becomes "AB" followed by three
            // spaces.
            if (value.Length > reqiuredFieldLength)
            {
                value = value.Substring(0, reqiuredFieldLength);
            }
            else if (value.Length < reqiuredFieldLength)
            {
                int difference = reqiuredFieldLength - value.Length;
                value += new string(' ', difference);
            }
            return value;
        }
        private bool CheckIfValueShouldHaveSpecificLength(DataStructureParameter dataStructureParameter, out int lengthAsInt)
        {
            bool result = false;
            // An empty or non-numeric Length leaves the value at its natural width.
            if (int.TryParse(dataStructureParameter.Length, out lengthAsInt))
            {
                result = true;
            }
            return result;
        }
        private bool CheckIfObjectContainsPropertyByName<T>(string propertyName)
        {
            return typeof(T).GetProperties().Any(p => p.Name == propertyName);
        }
        private string GetPropertyValue<T>(object obj, string propertyName)
        {
            var propertyInfo = GetPropertyByName<T>(propertyName);
            return GetValueAsString(obj, propertyInfo);
        }
        private PropertyInfo GetPropertyByName<T>(string propertyName)
        {
            return typeof(T).GetProperties().Where(p => p.Name == propertyName).FirstOrDefault();
        }
        private string GetValueAsString(object obj, PropertyInfo property)
        {
            var valueAsStringObj = property.GetValue(obj);
            if (valueAsStringObj == null)
            {
                // A null property value is written as an empty field.
                valueAsStringObj = string.Empty;
            }
            return valueAsStringObj.ToString();
        }
        private string RemoveLastSeparator(string documentContent)
        {
            // Every value is followed by a separator, so the last occurrence is the trailing one.
            // A row with no columns stays empty.
            var indexOfLastSign = documentContent.LastIndexOf(this.Separator);
            if (indexOfLastSign > -1)
            {
                documentContent = documentContent.Remove(indexOfLastSign);
            }
            return documentContent;
        }
        private string RemoveFirstNewRowSign(string fileContent)
        {
            if (fileContent.StartsWith(GetNewRowSign()))
            {
                fileContent = fileContent.Remove(0, GetNewRowSign().Length);
            }
            return fileContent;
        }
        private string GetNewRowSign()
        {
            return "\r\n";
        }
    }
}
