/*
 * NoviWarehouse pairs a string Id with a Name; NoviWarehouses lists them beside isError and Error
 * fields.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class NoviWarehouse
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class NoviWarehouses
    {
        public bool isError { get; set; }
        public string Error { get; set; }
        public List<NoviWarehouse> NoviWarehouseItems { get; set; }
    }
}
