using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.BussinessLayer.Documents;
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xunit;

namespace Enterprise.Tests.Core
{
    /// <summary>GettingProduct: the server while it can be reached, else the local base priced for the document type.</summary>
    [Collection("Core")]
    public class ProductLookupTests
    {
        public ProductLookupTests() => App.Start();

        [Fact]
        public async Task ProductComesFromTheServerOrTheLocalBaseAtTheDocumentsPrice()
        {
            await new ProductRepository().AddItemsAsync(new List<Product> { new Product { Barcode = "5900000000059", Name = "Cukier lokalny", PriceZak = 2.10m, PriceSp = 3.50m } });
            using var server = new TestServer();
            server.Routes["novi/products/EAN/5900000000059"] = (200, "{\"NoviProducts\":[{\"Barcode\":\"5900000000059\",\"Name\":\"Cukier z serwera\",\"Price\":3.99}]}");
            ParametersContainer.Instance.PortNumber.Value = server.Port.ToString();

            var purchase = await new GettingProduct().GetByBarcode("5900000000059", docType: "PZ");
            Assert.Equal("Cukier lokalny", purchase.Name);
            Assert.Equal(2.10m, purchase.Price);
            Assert.Equal("cen zakupu", purchase.WhatPrices);
            var sale = await new GettingProduct().GetByBarcode("5900000000059", docType: "WZ.2");
            Assert.Equal(3.50m, sale.Price);
            Assert.Equal("cen sprzedaży", sale.WhatPrices);

            ParametersContainer.Instance.TransmissionThroughHttp.Value = true;
            Assert.Equal("Cukier z serwera", (await new GettingProduct().GetByBarcode("5900000000059")).Name);

            Environment.SetEnvironmentVariable("PELBEREN_OFFLINE", "1");
            try
            {
                Assert.Equal("Cukier lokalny", (await new GettingProduct().GetByBarcode("5900000000059")).Name);
                ParametersContainer.Instance.ChangeBetweenOnlineAndOffline.Value = false;
                Assert.Equal("Cukier z serwera", (await new GettingProduct().GetByBarcode("5900000000059")).Name);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PELBEREN_OFFLINE", null);
            }
        }
    }
}
