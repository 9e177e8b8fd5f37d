/*
 * Converts between NoviDocument, whose items are a flat list of Product, and the app's Document,
 * whose items are Position objects. NoviDocumentToDocument builds a Document for completion. It
 * copies the header, turns each product with a positive rounded quantity into a Position, and
 * counts the rest as already completed. DocumentToNoviDocument goes the other way: it turns each
 * Position back into a Product carrying the counted Quantity and chooses the content type to
 * report. The class keeps no state, so the two methods can be called in any order.
 */
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using PelbeRen.Data.Enums;

namespace PelbeRen.Repository.Mappers
{
    /// <summary>
    /// Klasa zawierajaca metody umozliwijace mapowanie danych z obiektu
    /// NoviDocument na Dokument aplikacji i odwrotnie.
    /// </summary>
    public class DocumentMapper
    {
        /// <summary>
        /// Zamiana obiektu typu NoviDocument na Document.
        /// </summary>
        /// <param name="noviDocument">Obiekt do zamiany.</param>
        /// <returns>Obiekt typu Document.</returns>
        public Document NoviDocumentToDocument(NoviDocument noviDocument,bool showContr )
        {
            List<Position> positions = new List<Position>();

            Document document = new Document();

            document.Number = noviDocument.Number;
            document.Date = noviDocument.Date;
            document.DocumentTypes = noviDocument.DocType;
            document.ContrName = noviDocument.ContractorName;
            document.ContrId = noviDocument.ContractorId;
            document.ContractorNIP = noviDocument.ContractorNIP;
            document.ShopNumber = noviDocument.ShopNumber;
            // A null or empty DocInfo becomes an empty string, so the Document never gets null
            // here.
            document.DocInfo = string.IsNullOrEmpty(noviDocument.DocInfo) ? "" : noviDocument.DocInfo;
            // Every document produced by this method is marked for completion, whatever the source
            // document's IsForCompletion holds.
            document.IsForCompletion = true;
            document.AllowIncomplete = noviDocument.AllowIncomplete;
            document.ContentType = noviDocument.ContentDocType;
            document.WarehouseId = noviDocument.WarehouseId;
            document.WhatPrices = noviDocument.WhatPrices;
            // This is a provisional count taken from ProductsCount. When NoviProducts is not null
            // it is replaced below by the list's real size, skipped products included.
            document.PositionsNumber = noviDocument.ProductsCount;
            document.isError = noviDocument.isError;
            document.Error = noviDocument.Error;
            // WasSended takes the caller's showContr flag, not a value from the source document.
            document.WasSended = showContr;

            int productCnt = 0;
            // Placeholder barcode numbering starts at 1 and advances only when a product lacks a
            // barcode.
            int cnt = 1;
            Position position;

            if (noviDocument.NoviProducts != null)
            {
                foreach (Product product in noviDocument.NoviProducts)
                {
                    position = new Position();

                    position.ProductId = product.Id;
                    // A null or empty barcode gets a placeholder: for barcodes "123", "" and null,
                    // the second and third products become roboczy1 and roboczy2. The counter
                    // moves before the quantity check, so a product skipped later still uses up a
                    // number.
                    position.Barcode = string.IsNullOrEmpty(product.Barcode)
                        ? $"roboczy{cnt++}"
                        : product.Barcode;
                    position.Name = product.Name;
                    position.Symbol = product.Symbol;
                    position.Description = product.Description;
                    position.Price = product.Price;
                    position.PriceSp = product.PriceSp;
                    position.PriceLitr = product.PriceLitr;
                    position.PriceZak = product.PriceZak;
                    position.Jm = product.Jm;
                    position.NewPrice = product.NewPrice;
                    position.Vat = product.Vat;
                    position.IsEnabled = true;
                    position.Additives = product.Additives;
                    position.SerialCode = product.SerialCode;
                    position.Location = product.Location;
                    position.Comment = product.Comment;
                    // Rounded to two places with midpoints going away from zero: 1.005 becomes
                    // 1.01 and 0.004 becomes 0.00.
                    position.QuantityToCompletion = Math.Round(product.Quantity, 2, MidpointRounding.AwayFromZero);
                    position.IsProductBatch = product.IsProductBatch;

                    // A rounded quantity of zero or less leaves the product out of Positions but
                    // counts it in CompletedPositions. With quantities 2, 0 and 0.004, one
                    // Position is kept, PositionsNumber becomes 3 and CompletedPositions becomes
                    // 2.
                    if (position.QuantityToCompletion <= decimal.Zero)
                    {
                        productCnt++;
                        continue;
                    }
                    positions.Add(position);
                }
                document.Positions = positions;
                document.PositionsNumber = noviDocument.NoviProducts.Count;
                document.CompletedPositions = productCnt;
            }

            // When NoviProducts is null, Positions and CompletedPositions are not assigned here,
            // and PositionsNumber keeps ProductsCount.
            return document;
        }

        /// <summary>
        /// Zamiana obiektu typu Document na NoviDocument.
        /// </summary>
        /// <param name="document">Obiekt do zamiany.</param>
        /// <returns>Obiekt typu NoviDocument.</returns>
        public NoviDocument DocumentToNoviDocument(Document document)
        {
            List<Product> products = new List<Product>();
            // document.Positions must not be null, since the foreach below would throw on it.
            List<Position> positions = document.Positions;

            NoviDocument noviDocument = new NoviDocument();

            noviDocument.Number = document.Number;
            noviDocument.Date = document.Date;
            noviDocument.DocType = document.DocumentTypes;
            // Any content type other than PrzyjeciaITransferyMiedzymagazynowe is reported as
            // PrzyjeciaNiezrealizowane while IsCompleted is false. Completed documents keep their
            // own type, and PrzyjeciaITransferyMiedzymagazynowe is always kept.
            noviDocument.ContentDocType = (document.ContentType != ContentDocumentType.PrzyjeciaITransferyMiedzymagazynowe &&
                document.IsCompleted == false) 
                ? ContentDocumentType.PrzyjeciaNiezrealizowane 
                : document.ContentType;
            noviDocument.WarehouseId = document.WarehouseId;
            noviDocument.WhatPrices = document.WhatPrices;
            noviDocument.ContractorNIP = document.ContractorNIP;
            noviDocument.ShopNumber = document.ShopNumber;
            noviDocument.DocInfo = document.DocInfo;
            noviDocument.ContractorId = document.ContrId;
            noviDocument.ContractorName = document.ContrName;
            noviDocument.Deliverer = document.Deliverer;
            noviDocument.Uwagi = document.Uwagi;
            noviDocument.AllowIncomplete = document.AllowIncomplete;

            foreach (Position position in positions)
            {
                Product product = new Product();

                // The counted Quantity is sent back, not QuantityToCompletion. ProductId is not
                // copied, so the Product's Id stays 0.
                product.Quantity = position.Quantity;
                product.Price = position.Price;
                product.PriceZak = position.PriceZak;
                product.PriceSp = position.PriceSp;
                product.PriceLitr = position.PriceLitr;
                product.NewPrice = position.NewPrice;
                product.Barcode = position.Barcode;
                product.Name = position.Name;
                product.Jm = position.Jm;
                product.Vat = position.Vat;
                product.Symbol = position.Symbol;
                product.Description = position.Description;
                product.Location = position.Location;
                product.Comment = position.Comment;
                product.SerialCode = position.SerialCode;
                // Batches is carried over, but Product marks it Ignore, so it is not stored if
                // this Product is saved to SQLite.
                product.Batches = position.Batches;

                products.Add(product);
            }
            noviDocument.NoviProducts = products;

            return noviDocument;
        }
    }
}
