/*
 * Plain, unstored record of one delivery, with date, document number, contractor, price and
 * quantity all held as strings.
 */
namespace PelbeRen.Repository.Models
{
    public class DeliveryHistory
    {
        public string Date { get; set; }
        public string DocumentNr { get; set; }
        public string ContractorName { get; set; }
        public bool IsContrahentVisible { get; set; }
        public string Price { get; set; }
        public string Quantity { get; set; }

    }
}
