using System.Collections.Generic;

namespace Novi.Model
{
    /// <summary>
    /// A document line or a new item sent by the service (006's Models/Product.cs has the same shape).
    /// </summary>
    public class Product
    {
        public string Symbol { get; set; }
        public string Name { get; set; }
        public string Barcode { get; set; }
        public string Jm { get; set; }
        public decimal Price { get; set; }
        public decimal PriceZak { get; set; }
        public decimal Quantity { get; set; }
    }

    /// <summary>
    /// A document sent by the service (006's Models/NoviDocument.cs has the same shape).
    /// </summary>
    public class NoviDocument
    {
        public string ContractorId { get; set; }
        public string Number { get; set; }
        public DocumentTypes DocType { get; set; }
        public ContentDocumentType ContentDocType { get; set; }
        public int WarehouseId { get; set; }
        public string Uwagi { get; set; }
        public List<Product> NoviProducts { get; set; } = new List<Product>();
    }

    /// <summary>
    /// Document types of both module versions: 002 names NONE..WKA, 003 names FA..AIP; the same
    /// name may stand for another ERP type in each (e.g. FZ).
    /// </summary>
    public enum DocumentTypes
    {
        NONE, FZ, FZK, INT, WZ, WZW, RWP, RO, NZ, PK, PK5, WKA,
        FA, PARAGON, PAR, PZ, PZK, RWPier, MMPier, ZW, ZAMOWIENIE, AIP
    }

    /// <summary>
    /// Content of a document; AIP (002) and Mieszane (003) ask for partial completion.
    /// </summary>
    public enum ContentDocumentType
    {
        None, AIP, Mieszane
    }
}
