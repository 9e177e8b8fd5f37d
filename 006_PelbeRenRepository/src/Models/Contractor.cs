/*
 * Contractor is the row kept in the SQLite "Contractor" table, with its Id from BaseDataObject and
 * every property setter going through the inherited SetProperty. NoviContractors bundles a list of
 * such contractors with an error flag and message, so one object can carry either a result or a
 * failure.
 */
using SQLite;
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    [Table("Contractor")]
    public class Contractor : BaseDataObject
    {
        /// <summary>
        /// Name, NIP, symbol, address, extra and price level start as empty strings, so a new
        /// Contractor has non-null text there; contractorIdInWarehouse has no initializer and
        /// starts as null.
        /// </summary>
        private string _name = string.Empty;
        private string _nip = string.Empty;
        private string _symbol = string.Empty;
        private string _address = string.Empty;
        private string extra = string.Empty;
        private string contractorIdInWarehouse;
        private int idx;
        private bool isFiltrIdx1;
        private bool isFiltrIdx2;
        private bool isFiltrIdx3;
        private bool isFiltrIdx4;
        private string priceLevel = string.Empty;

        public Contractor()
        {
        }

        public string ContractorIdInWarehouse { get => contractorIdInWarehouse; set => SetProperty(ref contractorIdInWarehouse, value); }
        public int Idx { get => idx; set => SetProperty(ref idx, value); }
        public string Name { get => _name; set => SetProperty(ref _name, value); }
        public string NIP { get => _nip; set => SetProperty(ref _nip, value); }  
        public string Symbol { get => _symbol; set => SetProperty(ref _symbol, value); }
        public string Address { get => _address; set => SetProperty(ref _address, value); }
        public string Extra { get => extra; set => SetProperty(ref extra, value); }
        public bool IsFiltrIdx1 { get => isFiltrIdx1; set => SetProperty(ref isFiltrIdx1, value); }
        public bool IsFiltrIdx2 { get => isFiltrIdx2; set => SetProperty(ref isFiltrIdx2, value); }
        public bool IsFiltrIdx3 { get => isFiltrIdx3; set => SetProperty(ref isFiltrIdx3, value); }
        public bool IsFiltrIdx4 { get => isFiltrIdx4; set => SetProperty(ref isFiltrIdx4, value); }
        public string PriceLevel { get => priceLevel; set => SetProperty(ref priceLevel, value); }
    }

    /// <summary>
    /// Not a table, just a plain holder; its list stays null until assigned.
    /// </summary>
    public class NoviContractors
    {
        public bool isError { get; set; }
        public string Error { get; set; }
        public List<Contractor> NoviContractorItems { get; set; }
    }


}
