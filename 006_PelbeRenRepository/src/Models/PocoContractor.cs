/*
 * Flat contractor record with the name and the symbol each split into three parts, an
 * IsVisibleExtra flag, and isError and Error carried on the same object rather than in a wrapper.
 */
namespace PelbeRen.Repository.Models
{
    public class PocoContractor
    {
        public string ContractorIdInWarehouse { get; set; }
        public int idx { get; set; }
        public string Name1 { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Symbol1 { get; set; }
        public string Symbol2 { get; set; }
        public string Symbol3 { get; set; }
        public string NIP { get; set; }
        public string Address { get; set; }
        public string Extra { get; set; }
        public bool IsVisibleExtra { get; set; }
        public bool isError { get; set; }
        public string Error { get; set; }
        public string PriceLevel { get; set; }
    }

}
