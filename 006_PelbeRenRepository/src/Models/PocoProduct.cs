/*
 * Flat product record whose data arrives split or doubled: the name and the symbol in three parts
 * each, two stock values and four location fields. ProductMapper.PocoProductToProduct turns it
 * into a Product, joining the parts and keeping WarehouseStateOryg rather than WarehouseState.
 * That mapper does not read Location1 to Location3, IsPriceVisible or IsLocation. Info is a list
 * of Detail notes, passed through unchanged.
 */
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    public class PocoProduct
    {
        public int Id { get; set; }

        public string Name1 { get; set; }

        public string Name2 { get; set; }

        /// <summary>
        /// Last of the three name parts; the mapper appends it directly after Name2 with no space.
        /// </summary>
        public string Name3 { get; set; }
             
        public string Jm { get; set; }

        public string Barcode { get; set; }

        public bool IsAdditionalBarcode { get; set; }

        public decimal WarehouseState { get; set; }

        /// <summary>
        /// This value, not WarehouseState, becomes Product.WarehouseState in the mapper.
        /// </summary>
        public decimal WarehouseStateOryg { get; set; }

        public string WhatPrices { get; set; }

        public decimal Vat { get; set; }

        public decimal Price { get; set; }

        public decimal PriceZak { get; set; }

        public decimal PriceSp { get; set; }

        public decimal PriceLitr { get; set; }

        public decimal NewPrice { get; set; }

        public string Description { get; set; }

        public string Symbol1 { get; set; }

        public string Symbol2 { get; set; }

        public string Symbol3 { get; set; }

        public string Location1 { get; set; }

        public string Location2 { get; set; }

        public string Location3 { get; set; }

        public decimal Quantity { get; set; }

        public decimal QuantityTimes { get; set; }

        public string Additives { get; set; }

        public string SerialCode { get; set; }

        public string Location { get; set; }

        public string Comment { get; set; }

        public bool IsImage { get; set; }

        public bool IsPriceVisible { get; set; }

        public bool IsLocation { get; set; }

        public string Infor { get; set; }

        public bool IsJsonInInfor { get; set; }

        public bool IsProductBatch { get; set; }

        public List<Detail> Info { get; set; }
    }
}
