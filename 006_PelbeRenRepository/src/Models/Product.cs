/*
 * A product as stored in the sqlite-net table Product and as carried inside
 * NoviDocument.NoviProducts. ProductMapper builds it from PocoProduct, DocumentMapper turns it
 * into a Position and back, and ProductToDatabase passes it to ProductRepository.AddItemAsync.
 * Each setter hands its backing field and the new value to SetProperty from BaseDataObject.
 * Batches, IsProductBatch, IsImage and Info are marked Ignore, so sqlite-net creates no column for
 * them, and a Product read back from the table holds their defaults.
 */
using SQLite;
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    [Table("Product")]
    public class Product : BaseDataObject
    {
        #region Private Fields

        /// <summary>
        /// Source product id; DocumentMapper copies it into Position.ProductId, but the reverse
        /// mapping leaves it at 0.
        /// </summary>
        private int id;

        private int idx;

        /// <summary>
        /// String fields have no initial value, so they stay null until set. DocumentMapper turns a
        /// null or empty Barcode into a placeholder.
        /// </summary>
        private string _name;

        private string _jm;

        private string _barcode;

        private bool isAdditionalBarcode;

        private decimal _warehouseState;

        private string whatPrices;

        private decimal _vat;

        private decimal _price;

        private decimal _newPrice;

        private decimal _priceZak;

        private decimal _priceSp;

        private decimal _priceLitr;

        private string _description;

        private string _symbol;

        private decimal _quantity;

        private decimal _quantityTimes;

        private string additives;

        private string serialCode;

        private string location;

        private string comment;

        private string infor;

        /// <summary>
        /// Backing field for IsJsonInInfor, whose property name differs from the field name.
        /// </summary>
        private bool isJson;

        private string batches;

        private bool isProductBatch;

        private bool isImage;

        private List<Detail> info;

        #endregion

        public Product()
        {
        }

        #region Public Properties

        public int Id
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }

        public int Idx
        {
            get { return idx; }
            set { SetProperty(ref idx, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string Jm
        {
            get { return _jm; }
            set { SetProperty(ref _jm, value); }
        }

        public string Barcode
        {
            get { return _barcode; }
            set { SetProperty(ref _barcode, value); }
        }

        public bool IsAdditionalBarcode
        {
            get { return isAdditionalBarcode; }
            set { SetProperty(ref isAdditionalBarcode, value); }
        }

        /// <summary>
        /// ProductMapper fills this from PocoProduct.WarehouseStateOryg, not from
        /// PocoProduct.WarehouseState.
        /// </summary>
        public decimal WarehouseState
        {
            get { return _warehouseState; }
            set { SetProperty(ref _warehouseState, value); }
        }

        public string WhatPrices
        {
            get { return whatPrices; }
            set { SetProperty(ref whatPrices, value); }
        }

        public decimal Vat
        {
            get { return _vat; }
            set { SetProperty(ref _vat, value); }
        }

        public decimal Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public decimal NewPrice
        {
            get { return _newPrice; }
            set { SetProperty(ref _newPrice, value); }
        }

        public decimal PriceZak
        {
            get { return _priceZak; }
            set { SetProperty(ref _priceZak, value); }
        }

        public decimal PriceSp
        {
            get { return _priceSp; }
            set { SetProperty(ref _priceSp, value); }
        }

        public decimal PriceLitr
        {
            get { return _priceLitr; }
            set { SetProperty(ref _priceLitr, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public string Symbol
        {
            get { return _symbol; }
            set { SetProperty(ref _symbol, value); }
        }

        /// <summary>
        /// On the way into a Position this is rounded to two places as QuantityToCompletion. A
        /// value of 0.004 rounds to 0, so that product is counted as completed instead. On the way
        /// back it holds Position.Quantity.
        /// </summary>
        public decimal Quantity
        {
            get { return _quantity; }
            set { SetProperty(ref _quantity, value); }
        }

        public decimal QuantityTimes
        {
            get { return _quantityTimes; }
            set { SetProperty(ref _quantityTimes, value); }
        }

        public string Additives
        {
            get { return additives; }
            set { SetProperty(ref additives, value); }
        }

        public string SerialCode
        {
            get { return serialCode; }
            set { SetProperty(ref serialCode, value); }
        }

        public string Location
        {
            get { return location; }
            set { SetProperty(ref location, value); }
        }

        public string Comment
        {
            get { return comment; }
            set { SetProperty(ref comment, value); }
        }

        /// <summary>
        /// Infor is a plain string and IsJsonInInfor a separate flag, both set from PocoProduct;
        /// nothing in this class parses Infor.
        /// </summary>
        public string Infor
        {
            get { return infor; }
            set { SetProperty(ref infor, value); }
        }

        public bool IsJsonInInfor
        {
            get { return isJson; }
            set { SetProperty(ref isJson, value); }
        }

        /// <summary>
        /// Batches lives in memory only; DocumentToNoviDocument copies it from Position.Batches.
        /// </summary>
        [Ignore]
        public string Batches
        {
            get { return batches; }
            set { SetProperty(ref batches, value); }
        }

        [Ignore]
        public bool IsProductBatch
        {
            get { return isProductBatch; }
            set { SetProperty(ref isProductBatch, value); }
        }

        [Ignore]
        public bool IsImage
        {
            get { return isImage; }
            set { SetProperty(ref isImage, value); }
        }

        /// <summary>
        /// Info, a list of Detail objects, is copied from PocoProduct and never stored in the
        /// table.
        /// </summary>
        [Ignore]
        public List<Detail> Info
        {
            get { return info; }
            set { SetProperty(ref info, value); }
        }

        #endregion
    }
}
