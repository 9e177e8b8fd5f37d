using PelbeRen.Data.Enums;
using System.Collections.Generic;

namespace PelbeRen.Repository.Models
{
    /// <summary>
    /// Klasa przechowujaca dane dokumentu pozyskiwanego z serwisu.
    /// </summary>
    public class NoviDocument
    {
        /// <summary>
        /// Identyfikator kontrachenta.
        /// </summary>
        public string ContractorId { get; set; }

        /// <summary>
        /// Numer dokumentu.
        /// </summary>
        public string Number { get; set; }

        /// <summary>
        /// Data dokumentu.
        /// </summary>
        public string Date { get; set; }

        /// <summary>
        /// Rodzaj dokumentu.
        /// </summary>
        public DocumentTypes DocType { get; set; }

        /// <summary>
        /// Lista produktow przechowywanych w dokumencie.
        /// </summary>
        public List<Product> NoviProducts { get; set; }

        /// <summary>
        /// Copied to Document.ContrName and back.
        /// </summary>
        public string ContractorName { get; set; }

        /// <summary>
        /// Not read by DocumentMapper; the mapped Document is always set for completion.
        /// </summary>
        public bool IsForCompletion { get; set; }

        public bool isError { get; set; }

        public string Error { get; set; }

        /// <summary>
        /// Overwritten by the list length when NoviProducts is present.
        /// </summary>
        public int ProductsCount { get; set; }

        public bool IsDocUpdateInWarehouse { get; set; }

        public bool AllowIncomplete { get; set; }

        public int WarehouseId { get; set; }

        public string WhatPrices { get; set; }

        /// <summary>
        /// On the way back, replaced by PrzyjeciaNiezrealizowane when the document is not
        /// completed, unless it is PrzyjeciaITransferyMiedzymagazynowe.
        /// </summary>
        public ContentDocumentType ContentDocType { get; set; }

        public string ContractorNIP { get; set; }

        public string Deliverer { get; set; }

        public string Uwagi { get; set; }

        public string ShopNumber { get; set; }

        public string DocInfo { get; set; }
    }
}
