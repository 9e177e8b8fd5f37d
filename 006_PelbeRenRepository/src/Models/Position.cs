/*
 * One line of a Document, stored in the sqlite-net table Position and tied to its document through
 * DocumentId. DocumentMapper fills it from a Product when a document arrives, putting the
 * requested amount, rounded to two places, into QuantityToCompletion. Later it reads Quantity, the
 * amount counted, back into a Product. Every property setter passes its backing field and the new
 * value to SetProperty from BaseDataObject. Unlike Product, no property here is marked Ignore, so
 * Batches and IsProductBatch are stored as columns too.
 */
using PelbeRen.Repository.Mappers;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace PelbeRen.Repository.Models
{
    [Table("Position")]
    public class Position : BaseDataObject
    {
        #region Prywatne pola klasy
        private decimal _price;
        private decimal _newPrice;
        private decimal _priceZak;
        private decimal _priceSp;
        private decimal _priceLitr;
        private decimal _vat;
        private decimal _quantity;
        private decimal _quantityTimes;

        /// <summary>
        /// Ilosc do uzupełnienia.
        /// </summary>
        private decimal _quantityToCompletion;

        /// <summary>
        /// Flaga informujaca czy dany rekord jest do wyswietlenia na liscie.
        /// </summary>
        private bool _isEnabled;

        private bool isPriceVisible;
        private int productId;
        private decimal _quantityMin;
        private decimal _quantityMax;
        private string serialCode;
        private string location;
        private string comment;
        private string batches;
        private bool isProductBatch;
        /// <summary>
        /// Barcode, Name, Jm, Symbol, Description and Additives start as empty strings, while
        /// serialCode, location, comment and batches start as null. Code reading a fresh Position
        /// must allow for both.
        /// </summary>
        private string _barcode = string.Empty;
        private string _name = string.Empty;
        private string _jm = string.Empty;
        private string _symbol = string.Empty;
        private string description = string.Empty;
        private string additives = string.Empty;

        #endregion

        public Position()
        {
        }

        #region Zewnętrzne klucze
        /// <summary>
        /// The SQLiteNetExtensions ForeignKey attribute marks DocumentId as holding the key of the
        /// owning Document, for relationship loading.
        /// </summary>
        [ForeignKey(typeof(Document))]
        public int DocumentId { get; set; }
        #endregion

        #region Publiczne wlasciwosci klasy

        /// <summary>
        /// From DocumentMapper this is never empty: a missing source barcode is replaced with a
        /// placeholder such as roboczy1.
        /// </summary>
        public string Barcode
        {
            get { return _barcode; }
            set { SetProperty(ref _barcode, value); }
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

        public decimal Vat
        {
            get { return _vat; }
            set { SetProperty(ref _vat, value); }
        }

        /// <summary>
        /// Separate from QuantityToCompletion; DocumentToNoviDocument sends only this value back,
        /// as Product.Quantity.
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

        /// <summary>
        /// For positions built by NoviDocumentToDocument this is always above zero, since products
        /// that round to zero or less are not made into positions.
        /// </summary>
        public decimal QuantityToCompletion
        {
            get { return _quantityToCompletion; }
            set { SetProperty(ref _quantityToCompletion, value); }
        }

        /// <summary>
        /// NoviDocumentToDocument sets this to true for every position it creates.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        public bool IsPriceVisible
        {
            get { return isPriceVisible; }
            set { SetProperty(ref isPriceVisible, value); }
        }

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        /// <summary>
        /// Copied from Product.Id on the way in; the reverse mapping does not set it on the
        /// Product.
        /// </summary>
        public int ProductId
        {
            get { return productId; }
            set { SetProperty(ref productId, value); }
        }

        public string Jm
        {
            get { return _jm; }
            set { SetProperty(ref _jm, value); }
        }

        public string Symbol
        {
            get { return _symbol; }
            set { SetProperty(ref _symbol, value); }
        }

        public decimal QuantityMin
        {
            get { return _quantityMin; }
            set { SetProperty(ref _quantityMin, value); }
        }

        public decimal QuantityMax
        {
            get { return _quantityMax; }
            set { SetProperty(ref _quantityMax, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetProperty(ref description, value); }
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
        /// Stored here as a plain string column, and handed to Product.Batches by the reverse
        /// mapping.
        /// </summary>
        public string Batches
        {
            get => batches;
            set => SetProperty(ref batches, value);
        }

        public bool IsProductBatch
        {
            get { return isProductBatch; }
            set { SetProperty(ref isProductBatch, value); }
        }
        #endregion
    }
}
