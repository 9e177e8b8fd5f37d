/*
 * HttpWarehousesViewModel downloads the warehouse list from "novi/warehouses" and converts it into
 * id/name pairs for selection. It returns null when no response arrives.
 */
using PelbeRen.Data;
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    public class HttpWarehousesViewModel : HttpBaseViewModel
    {
        public async Task<List<CustomKeyValuePair<int, string>>> GetWarehouses()
        {
            var result = await GettHttpResult<NoviWarehouses>("novi/warehouses");
            if (result != null)
            {
                return WarehouseList(result.NoviWarehouseItems);
            }
            return null;
        }

     
        List<CustomKeyValuePair<int, string>> WarehouseList(List<NoviWarehouse> warehouses)
        {
            var result = new List<CustomKeyValuePair<int, string>>();
            foreach (var item in warehouses)
            {
                // Int32.Parse throws on an Id that is not numeric, and a null NoviWarehouseItems
                // list throws in the foreach. Either exception propagates to the caller of
                // GetWarehouses.
                result.Add(new CustomKeyValuePair<int, string>(Int32.Parse(item.Id), item.Name));
            }
            return result;
        }
    }
}
