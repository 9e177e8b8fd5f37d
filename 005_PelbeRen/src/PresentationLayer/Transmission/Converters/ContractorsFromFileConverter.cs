using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    /// <summary>
    /// Builds contractors from delimited text. Each configured field maps a Contractor property
    /// name to a 1-based column number.
    /// </summary>
    class ContractorsFromFileConverter : BaseConverter
    {
        private List<DataStructureParameter> _fieldsOrderIncomingFile;

        public int NotImported { get; private set; }

     

        public ContractorsFromFileConverter(List<DataStructureParameter> orderInFile)
        {
            _fieldsOrderIncomingFile = orderInFile;
            Separator = GetSeparator((int)ParametersContainer.Instance.ContractorDownloadSeparator.Value);
        }

        public ICollection<Contractor> Get(string file)
        {
            var result = new List<Contractor>();
            var rows = SeparateRows(file);
            foreach (var item in rows)
            {
                var obj = GetContractorFromRow(item);
                if (obj != null)
                {
                    result.Add(obj);
                }
                else
                {
                    // A row that fails conversion is counted and skipped, so one bad row does not
                    // stop the import.
                    NotImported++;
                }
            }
            
            return result;
        }

        private Contractor GetContractorFromRow(string fileRow)
        {
            var result = new Contractor();
            try
            {
                var fieldsInRow = SeparateFieldsInRow(fileRow);

                var properties = typeof(Contractor).GetProperties();

                for (int i = 0; i < properties.Length; i++)
                {
                    var property = properties[i];
                    if (CheckIfPropertyExistInFieldsOrder(property) == false)
                        continue;

                    // OrdinalNumber is 1-based, so column 1 maps to index 0.
                    var index = _fieldsOrderIncomingFile.Where(p => p.Value == property.Name).FirstOrDefault().OrdinalNumber - 1;

                    // A row with fewer columns than configured leaves that property unset instead
                    // of rejecting the row.
                    if (CheckIfRowContainsSpecifiedIndex(fieldsInRow.ToList(), index) == false)
                        continue;

                    var value = fieldsInRow[index];

                    value = value.Trim();
                    if (CheckIfPropertyIsTypeofDecimal(property))
                    {
                        // Decimal values accept a comma or a point as separator, and the invariant
                        // culture with "." then parses both the same way.
                        value = ReplaceCommaToPoint(value);
                        value = RemoveCarriageReturnSign(value);
                    }

                    // A value that cannot be converted to the property type throws, and the catch
                    // then drops the whole row.
                    object item = Convert.ChangeType(value, property.PropertyType, GetCultureInfo());
                    property.SetValue(result, item);
                }
            }
            catch (Exception)
            {
                result = null;
            }

            return result;
        }


        private bool CheckIfPropertyExistInFieldsOrder(PropertyInfo property)
        {
            return _fieldsOrderIncomingFile.Any(p => p.Value == property.Name);
        } 
    }
}
