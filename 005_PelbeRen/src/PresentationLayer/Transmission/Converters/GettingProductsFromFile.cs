/*
 * Reads a product file in Windows-1250 and converts it with ProductsFromFileConverter, copying its
 * count of failed rows. If the file is missing, the result is an empty list and NotImported is
 * left unchanged.
 */
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    class GettingProductsFromFile
    {
        public int NotImported { get; set; }
        public ICollection<Product> Get(string fileWithProductsPath, List<DataStructureParameter> orderInFile)
        {
            ICollection<Product> products = new List<Product>();
            if (File.Exists(fileWithProductsPath))
            {
                var text = File.ReadAllText(fileWithProductsPath, Encoding.GetEncoding("Windows-1250"));
                ProductsFromFileConverter converter = new ProductsFromFileConverter(orderInFile);
                products = (List<Product>)converter.Get(text);
                NotImported = converter.NotImported;
            }
            return products;
        }
    }
}
