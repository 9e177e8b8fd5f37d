/*
 * Reads a contractor file as text, without naming an encoding, and hands it to
 * ContractorsFromFileConverter with the column order. If the file is missing, the result is an
 * empty list and NotImported keeps its previous value.
 */
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using System.Collections.Generic;
using System.IO;
namespace PelbeRen.PresentationLayer.Transmission.Converters
{
    class GettingContractorsFromFile
    {
        public int NotImported { get; set; }
        public ICollection<Contractor> Get(string fileWithProductsPath, List<DataStructureParameter> orderInFile)
        {
            ICollection<Contractor> contractors = new List<Contractor>();

            if (File.Exists(fileWithProductsPath))
            {
                var text = File.ReadAllText(fileWithProductsPath);
                ContractorsFromFileConverter converter = new ContractorsFromFileConverter(orderInFile);
                contractors = converter.Get(text);
                NotImported = converter.NotImported;
            }
            return contractors;
        }
    }
}
