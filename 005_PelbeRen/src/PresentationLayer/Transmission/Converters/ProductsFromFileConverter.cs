/*
 * Parses delimited product rows into Product objects by reflection, using the column mapping and
 * the product download separator. Rows without a separator are skipped silently. A row whose
 * conversion fails is dropped and counted in NotImported. Each kept product has its Price copied
 * into PriceSp and PriceZak.
 */
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    public class ProductsFromFileConverter : BaseConverter
    {
        private List<DataStructureParameter> _fieldsOrderIncomingFile;

        public int NotImported { get; private set; }

        public ProductsFromFileConverter(List<DataStructureParameter> orderInFile)
        {

            _fieldsOrderIncomingFile = orderInFile;
            this.Separator = GetSeparator((int)ParametersContainer.Instance.ProductsDownloadSeparator.Value);
        }

        public ICollection<Product> Get(string file)
        {
            var products = new List<Product>();

            var fileRows = SeparateRows(file);
            foreach (var fileRow in fileRows)
            {
                // Blank rows and rows without a separator are neither parsed nor counted in
                // NotImported.
                if (fileRow.Contains(Separator))
                {
                    var product = GetProductFromRow(fileRow);
                    if (product != null)
                    {
                        // This runs after parsing, so it overwrites any values mapped from columns
                        // named PriceSp or PriceZak.
                        product.PriceSp = product.Price;
                        product.PriceZak = product.Price;
                        products.Add(product);
                    }
                    else
                    {
                        NotImported += 1;
                    }
                }
            }

            return products;
        }

        private Product GetProductFromRow(string fileRow)
        {
            Product product = new Product();
            try
            {
                var fieldsInRow = SeparateFieldsInRow(fileRow);

                var properties = typeof(Product).GetProperties();
                foreach (PropertyInfo property in properties)
                {
                    if (CheckIfPropertyExistInFieldsOrder(property))
                    {
                        // OrdinalNumber is 1-based, so the column index is one less.
                        var indexOfColumnWithValue = _fieldsOrderIncomingFile
                            .Where(p => p.Value == property.Name)
                            .FirstOrDefault().OrdinalNumber - 1;

                        if (CheckIfRowContainsSpecifiedIndex(fieldsInRow.ToList(), indexOfColumnWithValue))
                        {
                            string value = fieldsInRow[indexOfColumnWithValue];
                            // The value is trimmed on both sides, unlike the document parser,
                            // which trims only the end.
                            value = value.Trim();
                            if (CheckIfPropertyIsTypeofDecimal(property))
                            {
                                value = ReplaceCommaToPoint(value);
                                value = RemoveCarriageReturnSign(value);
                            }
                            // An empty decimal field becomes 0 instead of failing the conversion
                            // and losing the whole row.
                            if (property.PropertyType == typeof(decimal) && string.IsNullOrEmpty(value))
                            {
                                object valueChangedType = decimal.Zero;
                                property.SetValue(product, valueChangedType);
                            }
                            else
                            {
                                object valueChangedType = Convert.ChangeType(value, property.PropertyType, GetCultureInfo());
                                property.SetValue(product, valueChangedType);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception discards the whole product, not just the field that failed.
                product = null;
            }
            return product;
        }

        private bool CheckIfPropertyExistInFieldsOrder(PropertyInfo property)
        {
            return _fieldsOrderIncomingFile.Any(p => p.Value == property.Name);
        }
    }
}
