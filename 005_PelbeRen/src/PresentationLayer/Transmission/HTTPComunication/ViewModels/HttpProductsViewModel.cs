/*
 * HttpProductsViewModel fetches product data from the "novi" HTTP service through the base
 * GettHttpResult. Public helpers return single products, product lists, images and batches without
 * touching local storage. StartTransmission first asks the user to confirm. The private
 * GetProducts then downloads the full list, or only the selected warehouse's list, empties the
 * local ProductRepository and stores the download in chunks of 500 while updating progress. When
 * the service reports an error, TempSettings.ProductWithAscii is set; both the list and
 * single-product helpers still return any products that came back.
 */
using PelbeRen.Configuration;
using PelbeRen.Data;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    public class HttpProductsViewModel : HttpBaseViewModel
    {

        INavigation _navigation;
        /// <summary>
        /// Holds only the current chunk of up to 500 products during GetProducts; it is replaced on
        /// every loop pass.
        /// </summary>
        private List<Product> productsWithStep { get; set; }
        public HttpProductsViewModel() { }
        public HttpProductsViewModel(INavigation navigation)
        {
            Title = "Pobieranie towarów";
            _navigation = navigation;
        }

        private async Task<NoviProduct> GetProductsFromService(string address)
        {
            var result = await GettHttpResult<NoviProduct>(address);
            return result;
        }

        public async Task<byte[]> GetImage(string barcode)
        {
            var result = await GettHttpResult<byte[]>($"novi/image/{barcode}");
            return result;
        }

        public async Task<NoviBatch> GetProductBatch(string prodId, string batchSignature)
        {
            // Only an exact empty string selects the ProductBatchAttr route. A null signature is
            // not equal to "" and so goes into the ProductBatch path.
            var address = batchSignature != "" ? $"novi/ProductBatch/{prodId}/{batchSignature}" : $"novi/ProductBatchAttr/{prodId}";

            var result = await GettHttpResult<NoviBatch>(address);
            return result;
        }

        public async Task<Product> GetProduct(string address)
        {
            var result = await GetProductsFromService(address);
            if (result == null)
                return null;
            // The error flag does not stop the lookup, so a response with both an error and
            // products still yields the first product.
            if (result.isError)
            {
                TempSettings.ProductWithAscii = true;
            }
            if (result.NoviProducts == null)
                return null;
            return result.NoviProducts.FirstOrDefault();
        }


        public async Task<List<Product>> GetProducts(string address)
        {
            var result = await GetProductsFromService(address);
            if (result == null)
                return null;

            if (result.isError)
            {
                TempSettings.ProductWithAscii = true;
            }
            return result.NoviProducts;
        }


        async Task GetProducts()
        {
            int imported = 0, notImported = 0,warehouseFromParams = 0;
            string warehouseStr = "";
            var isCurrentWarehouseInOperations = (bool)ParametersContainer.Instance.IsCurrentWarehouseInOperations.Value;
          
            if (isCurrentWarehouseInOperations)
            {
                // Picks the pairs whose Value equals the SelectWarehose configuration's
                // Description. A key of 0 from the first match is treated below as no warehouse
                // chosen.
                var warehousesfromParams = ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.PairsList.Where(x => x.Value == ParametersContainer.Instance.SelectWarehose.ParameterViewConfiguration.Description);
                warehouseFromParams = warehousesfromParams.FirstOrDefault().Key;
                warehouseStr = warehousesfromParams.FirstOrDefault().Value;
                if (warehouseFromParams == 0)
                {
                    await WarninigMessage("Brak wybranego magazynu. Pobierz magazyny i ustaw domyślny.", "Uwaga");
                    TransmissionCompleted(imported, notImported);
                    return;
                }
            }

            // With warehouse mode on, the request becomes "novi/products/WAREHOUSE/<key>";
            // otherwise all products are requested.
            var result = isCurrentWarehouseInOperations ? await GetProductsFromService($"{"novi/products/WAREHOUSE/"}{warehouseFromParams}") : await GetProductsFromService("novi/products");
      
            // On any failure the method returns before DeleteAllAsync, so the existing local
            // product base is left intact.
            if (result == null || result.isError || result.NoviProducts == null)
            { 
                TransmissionCompleted(imported, notImported);
                return;
            }
            ProductRepository repository = DependencyService.Get<ProductRepository>();
            // The old base is removed before any insert. If a later chunk fails, chunks already
            // added stay saved, yet the catch reports the whole count as not imported.
            await repository.DeleteAllAsync();

            FilePartReceived();
            ParametersContainer.Instance.DownloadProductsInfo.Value = $"Pobrano {DateTime.Now.ToShortDateString()} z magazynu: {(isCurrentWarehouseInOperations? warehouseStr:"wszystkie")}";

            // A failure while saving parameters is swallowed so that it cannot stop the import
            // that follows.
            try
            {
                var saveParameters = new SavingParameters();
                saveParameters.Execute();
            }
            catch
            {

            }


            try
            {
                imported = result.NoviProducts.Count;
                ProgressPercent = 0;
                ProgressText = "";
                int positionsCountInProgrss = 0;
                // Rounds the chunk count up. For 1200 products, modulo is 2.4 and steps is 2;
                // because 2.4 > 2, steps becomes 3 and each step adds 1/3 to the progress. With an
                // empty list, steps stays 0 and the decimal division throws, so the catch runs.
                decimal modulo = (decimal)result.NoviProducts.Count() / (decimal)500;
                int steps = result.NoviProducts.Count() / 500;
                steps = modulo > steps ? steps + 1 : steps;
                decimal percentInStep = (decimal)1 / (decimal)(steps);
                for (int i = 0; i < steps; i++)
                {
                    positionsCountInProgrss += 500;

                    // Intermediate steps show the running multiple of 500, and the last step shows
                    // the exact total. For 1200 products this reads 500, 1000, 1200.
                    ProgressText = steps == i + 1 ? ProgressText = imported.ToString() : positionsCountInProgrss.ToString();

                    ProgressText = $"{ProgressText} pozycji";
                    ProgressPercent += percentInStep;
                    productsWithStep = new List<Product>(result.NoviProducts.Skip(i * 500).Take(500));
                    foreach (var item in productsWithStep)
                    {
                        // Products without Infor text get their Info object serialised into it as
                        // JSON, and IsJsonInInfor marks that form.
                        if (string.IsNullOrEmpty(item.Infor))
                        {
                            item.Infor = JsonConvert.SerializeObject(item.Info);
                            item.IsJsonInInfor = true;
                        }
                    }
                    await repository.AddItemsAsync(productsWithStep);
                }
            }
            catch (Exception)
            {
                notImported = result.NoviProducts.Count;
            }

            TransmissionCompleted(imported, notImported);
        }


        public async Task SendProducts(NoviProduct products)
        {
            var result = await SendItems(products, "novi/products");
        }


        public override async void StartTransmission()
        {
            // Declining the prompt leaves the product base untouched and pops the page instead.
            var result = await WarningMessage("Usunąć bazę towarową?", "W przypadku kontynuacji obecna baza towarowa zostanie usunięta");

            if (result)
            {
                ProgressPercent = 0;
                IsBusy = true;
                IsDisplayed = true;
                TransmissionStatus = "Próba połączenia";
                TransmissionLog = "Trwa próba nawiązania połączenia ...";
                await GetProducts();
            }
            else
            {
                await Navigation.PopAsync();
            }
        }

    }
}
