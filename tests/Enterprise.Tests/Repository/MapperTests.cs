using System.Collections.Generic;
using System.Linq;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Mappers;
using PelbeRen.Repository.Models;
using Xunit;

namespace Enterprise.Tests.Repository
{
    public class MapperTests
    {
        [Fact]
        public void ServerDocumentMapsToDocumentAndBack()
        {
            var noviDocument = new NoviDocument
            {
                Number = "ZK/7", DocType = DocumentTypes.ZK, ContentDocType = ContentDocumentType.Documents, WarehouseId = 2,
                NoviProducts = new List<Product>
                {
                    new Product { Id = 10, Barcode = "590", Name = "A", Quantity = 2.345m },
                    new Product { Id = 11, Barcode = "", Name = "B", Quantity = 1 },
                    new Product { Id = 12, Barcode = "591", Name = "C", Quantity = 0.004m },
                    new Product { Id = 13, Barcode = null, Name = "D", Quantity = 4 }
                }
            };

            var document = new DocumentMapper().NoviDocumentToDocument(noviDocument, false);

            Assert.True(document.IsForCompletion);
            Assert.False(document.WasSended);
            Assert.Equal(new[] { "590", "roboczy1", "roboczy2" }, document.Positions.Select(p => p.Barcode));
            Assert.Equal(2.35m, document.Positions[0].QuantityToCompletion);
            Assert.Equal(4, document.PositionsNumber);
            Assert.Equal(1, document.CompletedPositions);

            document.Positions[0].Quantity = 2;
            var back = new DocumentMapper().DocumentToNoviDocument(document);
            Assert.Equal(ContentDocumentType.PrzyjeciaNiezrealizowane, back.ContentDocType);
            Assert.Equal(DocumentTypes.ZK, back.DocType);
            Assert.Equal(new[] { 2m, 0m, 0m }, back.NoviProducts.Select(p => p.Quantity));

            document.IsCompleted = true;
            Assert.Equal(ContentDocumentType.Documents, new DocumentMapper().DocumentToNoviDocument(document).ContentDocType);
        }

        [Fact]
        public void ProductListRowMapsToProduct()
        {
            var product = new ProductMapper().PocoProductToProduct(new PocoProduct
            {
                Id = 5, Barcode = "590", Name1 = "Kawa ", Name2 = "ziarnista", Symbol1 = "KW", Symbol3 = "-1",
                WarehouseState = 1, WarehouseStateOryg = 7
            });

            Assert.Equal(5, product.Id);
            Assert.Equal("Kawa ziarnista", product.Name);
            Assert.Equal("KW-1", product.Symbol);
            Assert.Equal(7, product.WarehouseState);
        }
    }
}
