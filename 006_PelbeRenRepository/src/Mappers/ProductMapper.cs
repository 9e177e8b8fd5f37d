/*
 * Turns a PocoProduct into a Product by copying fields one to one, with a few differences. Name
 * and Symbol are each joined from three parts, and WarehouseState is taken from
 * WarehouseStateOryg. Location comes from Location, not from Location1 to Location3, and
 * IsPriceVisible and IsLocation are not read.
 */
using PelbeRen.Repository.Models;

namespace PelbeRen.Repository.Mappers
{
    /// <summary>
    /// Klasa odpowiedzialna za mapowanie danych z klasy PocoProduct na klase Product.
    /// </summary>
    public class ProductMapper
    {
        /// <summary>
        /// Zamiana wartosci z klasy PocoProduct na Product.
        /// </summary>
        /// <param name="pocoProduct">Obiekt do zamiany.</param>
        /// <returns>Obiekt Product.</returns>
        public Product PocoProductToProduct(PocoProduct pocoProduct)
        {
            // Parts are joined with no separator, and a null part adds nothing: Name1 "Milk ",
            // Name2 "UHT" and Name3 null give "Milk UHT". With all three null the result is an
            // empty string, not null. A null pocoProduct throws on the first property read.
            return new Product
            {
                Id = pocoProduct.Id,
                Name = $"{pocoProduct.Name1}{pocoProduct.Name2}{ pocoProduct.Name3}",
                Symbol = $"{pocoProduct.Symbol1}{pocoProduct.Symbol2}{ pocoProduct.Symbol3}",
                Barcode = pocoProduct.Barcode,
                Description = pocoProduct.Description,
                Jm = pocoProduct.Jm,
                NewPrice = pocoProduct.NewPrice,
                Price = pocoProduct.Price,
                PriceZak = pocoProduct.PriceZak,
                PriceSp = pocoProduct.PriceSp,
                PriceLitr = pocoProduct.PriceLitr,
                Quantity = pocoProduct.Quantity,
                QuantityTimes = pocoProduct.QuantityTimes,
                Vat = pocoProduct.Vat,
                WhatPrices = pocoProduct.WhatPrices,
                WarehouseState = pocoProduct.WarehouseStateOryg,
                IsAdditionalBarcode = pocoProduct.IsAdditionalBarcode,
                Additives = pocoProduct.Additives,
                SerialCode = pocoProduct.SerialCode,
                Location = pocoProduct.Location,
                Comment = pocoProduct.Comment,
                IsJsonInInfor = pocoProduct.IsJsonInInfor,
                IsImage = pocoProduct.IsImage,
                IsProductBatch = pocoProduct.IsProductBatch,
                Infor = pocoProduct.Infor,
                Info = pocoProduct.Info
            };
        }
    }
}
