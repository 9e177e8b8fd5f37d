/*
 * Turns a downloaded product file into database rows once the transfer ends. Notify routes
 * transmission messages to the inherited display helpers; on TransmissionCompleted it runs
 * ConvertDownloadedProducts. That method parses the file with GettingProductsFromFile, using the
 * configured path and data layout. It then adds the products in batches of 200 while updating
 * ProgressPercent and the TempSettings progress text. The base StartTransmission has already
 * cleared the table, so this step only adds rows.
 */
using Downloader.Brain;
using Downloader.Brain.View;
using PelbeRen.Configuration;
using PelbeRen.PresentationLayer.Transmission.Converters;
using PelbeRen.Repository.Helpers;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.ViewModels
{
    internal class ProductsDownloaderViewModel : DownloaderViewModel, ITransmissionView
    {
        private List<Product> productsWithStep { get; set; }

        /// <summary>
        /// Navigation is later used to return to the main page when the user declines.
        /// </summary>
        public ProductsDownloaderViewModel(INavigation navigation)
        {
            Title = "Pobieranie towarów";
            Navigation = navigation;
        }       
        /// <summary>
        /// Each message expects its own data type: a string for Inform and ErrorOccured, a double
        /// percent for FilePartReceived and DownloadedFileParameters for DisplayFileInfo.
        /// </summary>
        public void Notify(TransmissionViewMessage message, object data)
        {
            switch (message)
            {
                case TransmissionViewMessage.Inform: Inform((string)data); break;
                case TransmissionViewMessage.ErrorOccured: ErrorOccured((string)data); break;
                case TransmissionViewMessage.ClientDisconnected: ClientDisconnected(); break;
                case TransmissionViewMessage.TransmissionCompleted:
                    TransmissionCompleted();
                    // Conversion runs synchronously inside this notification, after the completion
                    // status is shown.
                    ConvertDownloadedProducts();                    
                    break;
                case TransmissionViewMessage.FilePartReceived: FilePartReceived((double)data); break;
                case TransmissionViewMessage.TransmissionTimeout: TransmissionTimeout(); break;
                case TransmissionViewMessage.DisplayFileInfo: DisplayFileInfo((DownloadedFileParameters)data); break;
            }
        }
        private void ConvertDownloadedProducts()
        {
            // This flag stays set for the whole conversion and is cleared at the end, alongside
            // the PercentDownloadProductsfromPT text.
            TempSettings.IsDownloadProductsfromPT = true;
            IsBusy = true;
            IsDisplayed = false;
            int notImported = 0;
            bool toSave = false;
            TransmissionStatus = "Konwersja";
            TransmissionLog = "Trwa konwersja pobranych produktów";          

            var products = GetDownloadedProducts(ref notImported);
            int importedRecords = products.Count;                        

            // Computes batches of 200, rounded up, with a minimum of one. 450 products give 3
            // steps of a third each; an empty file gives one step whose empty batch is skipped.
            decimal rest = (decimal)products.Count / 200;
            int steps = products.Count / 200;
            if (rest > (decimal)steps)
                steps = steps + 1;
            if (steps == 0)
                steps = 1;
            decimal percentInStep = decimal.One / steps;

            TransmissionStatus = "Zapis do SQL";
            TransmissionLog = "Trwa zapis pobranych produktów";
            int positionsCountInProgrss = 0;
            ProgressPercent = decimal.Zero;
            ProgressText = "";
            ProductRepository repository = DependencyService.Get<ProductRepository>(DependencyFetchTarget.GlobalInstance);
            for (int i = 0; i < steps; i++)
            {
                positionsCountInProgrss += 200;
                // Shows the running multiple of 200, and the exact total on the last step: 200,
                // 400, then 450.
                ProgressText = steps != (i + 1) ? positionsCountInProgrss.ToString() : ProgressText = importedRecords.ToString();
                ProgressText = string.Format("{0} pozycji", ProgressText);
                ProgressPercent = ProgressPercent + percentInStep;
                // Capped at 99 so the text never reads 100 percent while the flag is still set.
                // Three thirds sum to just under 1, which times 100 also lands on the cap.
                decimal percentInStepToProgessBar = (ProgressPercent * 100);
                if (percentInStepToProgessBar > 99)
                    percentInStepToProgessBar = 99;
                TempSettings.PercentDownloadProductsfromPT = string.Format("Trwa zapis do sql.({0}%)", percentInStepToProgessBar.ToString("N2"));
                productsWithStep = new List<Product>(products.Skip(i * 200).Take(200));
                if (productsWithStep.Count > 0)
                {
                    toSave = true;
                    // Each batch is written on a worker task, and this thread blocks until it
                    // finishes or 20 seconds pass.
                    Task.Run(async () =>
                    {
                        await repository.AddItemsAsync(productsWithStep);
                    }).Wait(20000);
                }
            }

            try
            {
                // The download date is stamped only when at least one batch was written; saving
                // errors are swallowed.
                if (toSave)
                {
                    DateTime download = DateTime.Now;
                    ParametersContainer.Instance.DownloadProductsInfo.Value = $"Pobrano: {download.ToShortDateString()} {download.ToShortTimeString()}";
                    new SavingParameters().Execute();
                }   
            }
            catch { }
            // Blocks for 3 seconds before clearing the flag and showing the statistics.
            Thread.Sleep(3000);
            TempSettings.IsDownloadProductsfromPT = false;
            TransmissionStatus = "Zakończono proces";
            TransmissionLog = "Zakończono zapisywanie produktów";
            ConversionStatisticsPanelVisible = true;
            IsBusy = false;
            // The imported count is the number of parsed products; records the converter rejected
            // are reported separately.
            ImportedRecords = products.Count.ToString();
            NotImportedRecords = notImported.ToString();             
        }        
        /// <summary>
        /// Returns the parsed products and passes the converter's rejected count out through
        /// notImported. DownloadPath must be non-null and ProductsReceivedData must be a List of
        /// DataStructureParameter.
        /// </summary>
        private ICollection<Product> GetDownloadedProducts(ref int notImported)
        {
            string path = ParametersContainer.Instance.DownloadPath.Value.ToString();
            var structuredData = (List<DataStructureParameter>)ParametersContainer.Instance.ProductsReceivedData.Value;
            var converter = new GettingProductsFromFile();
            var products = converter.Get(path, structuredData);
            notImported = converter.NotImported;
            return products;
        }
        private async void SaveToDatabase(ICollection<Product> products)
        {
            var repository = DependencyService.Get<ProductRepository>(DependencyFetchTarget.GlobalInstance);
            if (repository != null && products != null && products.Count > 0)
            {
                await repository.DeleteAllAsync();
                Thread.Sleep(1000);

                var productDatabase = new ProductToDatabase();
                int savedCount = 0;
                foreach (var p in products)
                {
                    try
                    {
                        await productDatabase.Add(p, repository);
                        savedCount++;
                    }
                    catch { }
                }
            }
        }
        private ICollection<Product> EditProductsPrice(ICollection<Product> products)
        {
            if ((int)ParametersContainer.Instance.Profile.Value ==
                (Profiles.ProfilesList.FirstOrDefault(x => x.Name == "KC Firma").Id - 1))
            {
                foreach (var product in products)
                {
                    product.Price = product.Price / 100;
                    product.PriceSp = product.Price;
                }
            }
            return products;
        }
    }
}
