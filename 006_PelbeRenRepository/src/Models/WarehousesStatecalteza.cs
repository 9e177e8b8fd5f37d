/*
 * Stock figures for one named warehouse, all held as strings rather than numbers, plus the
 * ShowMinMaxState and IsKastomizacja flags; no logic or table mapping.
 */
namespace PelbeRen.Repository.Models
{
    public class WarehousesStatecalteza
    {
        public string NameWarehouse { get; set; }

        public string QuantityState { get; set; }

        public string MinState { get; set; }

        public string MaxState { get; set; }

        public bool ShowMinMaxState { get; set; }

        public string Day7Quantity { get; set; }

        public string Evg1DayQuantity { get; set; }

        public bool IsKastomizacja { get; set; }
    }
}
