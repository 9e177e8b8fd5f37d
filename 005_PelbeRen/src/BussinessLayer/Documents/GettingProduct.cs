/*
 * Finds products either through an HTTP view model or in the local product repository, and fetches
 * product images and batches from the service. GetByBarcode and GetProductsByProperty pick the
 * source from two configuration flags and the connectivity state. They then either build a service
 * address from document type, price list, warehouse and contractor, or query the database.
 * Database results get their price and price description from DocumentAdaptation according to the
 * document type, and property searches are ranked by where the search text appears.
 */
using System.Collections.Generic;
using System.Linq;
using PelbeRen.Repository.Models;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using System.Threading.Tasks;
using Plugin.Connectivity;
using PelbeRen.Configuration;

namespace PelbeRen.BussinessLayer.Documents
{
    public class GettingProduct
    {
        /// <summary>
        /// Created once per instance in the constructor; every service request of this class goes
        /// through it.
        /// </summary>
        HttpProductsViewModel _viewModel;
        public GettingProduct()
        {
            _viewModel = new HttpProductsViewModel();
        }
        public async Task<byte[]> GetProductImage(string barcode)
        {
            byte[] image = await _viewModel.GetImage(barcode);
            return image;
        }

        public async Task<NoviBatch> GetProductBatches(string prodId, string batchSignature)
        {
            NoviBatch batches = await _viewModel.GetProductBatch(prodId, batchSignature);
            return batches;
        }

        public async Task<Product> GetByBarcode(string barcode, int warehouseId = 0, string  docType = "NONE" ,
            string address = "novi/products/EAN/", string contractorStrId = "" ,string priceL = "")
        {
            // The service is used only when HTTP transmission is on and either the device is
            // connected or switching between online and offline is off; otherwise the local
            // database answers.
            if ((bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
            {
                if (CrossConnectivity.Current.IsConnected || !(bool)ParametersContainer.Instance.ChangeBetweenOnlineAndOffline.Value)
                {
                    // With a warehouse id of zero or less the given address, by default
                    // "novi/products/EAN/", is used unchanged; a positive id replaces it
                    // completely.
                    if (warehouseId > 0)
                    {
                        // Document type "NONE" becomes "NOVI" and the price list is dropped;
                        // otherwise a non-empty price list is appended, e.g. "FV" with "2" gives
                        // "FV.2", while an empty one keeps "FV".
                        string docTypePref = docType == "NONE" ? "NOVI" : string.IsNullOrEmpty(priceL) ? docType : string.Format("{0}.{1}", docType, priceL);
                        address = string.Format("{0}{1}{2}/", docTypePref, 
                            "/products/WAREHOUSE+EAN/", 
                            warehouseId);
                        // The contractor route is used only for a real document type with a
                        // contractor, e.g. "FV.2/products/WAREHOUSE+CONTRACTOR+EAN/3/K7/" for
                        // warehouse 3; the barcode is appended later.
                        if (docTypePref != "NOVI" && contractorStrId != "")
                            address = string.Format("{0}{1}{2}/{3}/", docTypePref, 
                                "/products/WAREHOUSE+CONTRACTOR+EAN/", 
                                warehouseId, contractorStrId);
                    }

                    Product product = await GetProductFromService(barcode, address);
                    return product;
                }
                else
                {
                    return await GetProductFromDatabase(barcode, docType);
                }
            }

            return await GetProductFromDatabase(barcode, docType);
        }

        /// <summary>
        /// Appends the value as the last path segment, so "novi/products/EAN/" and barcode "123"
        /// give "novi/products/EAN/123".
        /// </summary>
        async Task<Product> GetProductFromService(string val, string address)
        {
            address += val;
            Product product = await _viewModel.GetProduct(address);
            return product;
        }

        /// <summary>
        /// Receives the document type without a price-list suffix; a barcode with no record returns
        /// null and no prices are filled in.
        /// </summary>
        async Task<Product> GetProductFromDatabase(string barcode, string docType)
        {
            ProductRepository repository = DependencyService.Get<ProductRepository>();
            Product result = await repository.GetProductByBarcodeAsync(barcode);

            if (result != null)
            {
                result.Price = DocumentAdaptation.GetRightPrice(docType, result.PriceZak, result.PriceSp);
                result.WhatPrices = DocumentAdaptation.GetPriceDesc(docType);
                result.IsImage = false;
            }

            return result;
        }

        public async Task<List<Product>> GetProductsByProperty(string property, string value, int warehouseId = 0, 
            string docType = "NONE", string CstrID = "" ,string priceL = "")
        {
            // The price list is folded into the document type, e.g. "FV" and "2" become "FV.2",
            // and this combined value goes to both the service and the database path.
            if (docType.ToUpper() != "NONE" &&  !string.IsNullOrEmpty(priceL))
            {
                docType = string.Format("{0}.{1}", docType, priceL);
            }
            // Maps the property to a local search type by case-insensitive substring, so
            // "WarehouseAndName" gives "name" and anything unmatched, including
            // "WarehouseAndBarcode", gives "barcode".
            string typeOfSearch = property.ToUpper().Contains("SYMBOL") ? "symbol" : 
                                  property.ToUpper().Contains("NAME") ? "name" : 
                                  property.ToUpper().Contains("LOCATION") ? "location" : "barcode";
            List<Product> results = new List<Product>();

            if ((bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
            {
                if (CrossConnectivity.Current.IsConnected || !(bool)ParametersContainer.Instance.ChangeBetweenOnlineAndOffline.Value)
                {
                    // The service gets the original property, so it must equal one of the exact
                    // case labels in GetProductsFromServiceByProperty.
                    results = await GetProductsFromServiceByProperty(property, value, warehouseId, docType, CstrID);
                }
                else
                    return await GetProductsFromDatabaseByProperty(typeOfSearch, value, docType);
            }
            else
            {
                results = await GetProductsFromDatabaseByProperty(typeOfSearch, value, docType);
            }

            return results;
        }

        /// <summary>
        /// Loads matching products and, for name and symbol searches, stores in Idx the 1-based
        /// position of the search text, e.g. "ab" in "Cabbage" gives 2, then sorts ascending by Idx
        /// so earlier matches come first.
        /// </summary>
        async Task<List<Product>> GetProductsFromDatabaseByProperty(string property, string value, string docType)
        {
            ProductRepository repository = DependencyService.Get<ProductRepository>();
            List<Product> results = await repository.GetItemsByPropertyAsync(property, value);
            int ii = -1;

            // Items are only updated, never removed, so the backward walk through i - 1 gives the
            // same result as a forward one.
            for (int i = results.Count; i > 0; i--)
            {
                // Reset for every item so a match in the previous product cannot set this one's
                // Idx.
                ii = -1;
                switch (property)
                {
                    case "name":
                        if (results[i - 1].Name != null)
                            ii = results[i - 1].Name.ToUpper().IndexOf(value.ToUpper());
                        break;
                    case "symbol":
                        if (results[i - 1].Symbol != null)
                            ii = results[i - 1].Symbol.ToUpper().IndexOf(value.ToUpper());
                        break;
                    default:
                        break;
                }

                // Products without a match, and all barcode or location results, keep the Idx the
                // repository returned.
                if (ii >= 0)
                {
                    results[i - 1].Idx = ii + 1;
                }
                results[i - 1].Price = DocumentAdaptation.GetRightPrice(docType, results[i - 1].PriceZak, results[i - 1].PriceSp); 
                results[i - 1].WhatPrices = DocumentAdaptation.GetPriceDesc(docType);
            }

            // OrderBy is stable, so products with equal Idx keep their repository order.
            return results.OrderBy(p => p.Idx).ToList();
        }

        /// <summary>
        /// Plain barcode, name, location and symbol routes ignore warehouse, document type and
        /// contractor; warehouse routes use them, with "NONE" turned into "NOVI". An unknown
        /// property leaves the address empty, and it is still requested.
        /// </summary>
        async Task<List<Product>> GetProductsFromServiceByProperty(string property, string value, int warehouseId, string docType, string CstrID)
        {
            string httpAddress = "";
            string httpPart = "";
            string _docType = docType == "NONE" ? "NOVI" : docType;
            switch (property)
            {
                case "barcode":
                    httpAddress = string.Format("novi/products/FROMEAN/{0}", value);
                    break;
                case "name":
                    httpAddress = "novi/products/FROMNAME/" + value;
                    break;
                case "location":
                    httpAddress = "novi/products/LOCATION/" + value;
                    break;
                case "symbol":
                    httpAddress = "novi/products/SYMBOL/" + value;
                    break;
                case "WarehouseAndName":
                    httpPart = "/products/WAREHOUSE+FROMNAME/";
                    // E.g. "FV.2", warehouse 3 and "milk" give
                    // "FV.2/products/WAREHOUSE+FROMNAME/3/milk", without the trailing slash that
                    // GetByBarcode's routes have.
                    httpAddress = string.Format("{0}{1}{2}/{3}", _docType, httpPart,
                        warehouseId, value);
                    // The contractor variant applies only to a real document type with a non-empty
                    // contractor id, which goes between warehouse and value.
                    if (_docType != "NOVI" && CstrID != "")
                    {
                        httpPart = "/products/WAREHOUSE+CONTRACTOR+FROMNAME/";
                        httpAddress = string.Format("{0}{1}{2}/{3}/{4}", _docType, httpPart,
                            warehouseId, CstrID, value);
                    }
                    break;

                case "WarehouseAndSymbol":
                    httpPart = "/products/WAREHOUSE+SYMBOL/";
                    httpAddress = string.Format("{0}{1}{2}/{3}", _docType, httpPart,
                        warehouseId, value);
                    if (_docType != "NOVI" && CstrID != "")
                    {
                        httpPart = "/products/WAREHOUSE+CONTRACTOR+SYMBOL/";
                        httpAddress = string.Format("{0}{1}{2}/{3}/{4}", _docType, httpPart,
                            warehouseId, CstrID, value);
                    }
                    break;

                case "WarehouseAndBarcode":
                    httpPart = "/products/WAREHOUSE+FROMEAN/";
                    httpAddress = string.Format("{0}{1}{2}/{3}", _docType, httpPart,
                        warehouseId, value);
                    if (_docType != "NOVI" && CstrID != "")
                    {
                        httpPart = "/products/WAREHOUSE+CONTRACTOR+FROMEAN/";
                        httpAddress = string.Format("{0}{1}{2}/{3}/{4}", _docType, httpPart,
                            warehouseId, CstrID, value);
                    }
                    break;

                default:
                    break;
            }

            List<Product> results = await _viewModel.GetProducts(httpAddress);
            return results;
        }
    }
}
