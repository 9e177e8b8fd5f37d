/*
 * Downloads the contractor list from the HTTP service and either maps it into display records with
 * the searched text split out, or replaces the local contractor table with it. ReceiveContractors
 * runs after the user confirms in StartTransmission. It clears the repository, writes the items in
 * batches of 500 while advancing the progress bar, stamps the download date into the parameters
 * and finishes through TransmissionCompleted. GetContractors is the lookup path: it fetches from a
 * route chosen by the caller and maps the result without touching the database.
 */
using Acr.UserDialogs;
using PelbeRen.Configuration;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    public class HttpContractorsViewModel : HttpBaseViewModel
    {
        private List<Contractor> contractorsWithStep { get; set; }

        public HttpContractorsViewModel()
        {
            Title = "Pobieranie listy kontrahentów";
        }

        /// <summary>
        /// address is a route that GettingAddress turns into a full URL; key picks which field is
        /// split around the searched text val.
        /// </summary>
        public async Task<List<PocoContractor>> GetContractors(string address, string key, string val)
        {
            var noviContractors = await GetContractorsFromService(address);
            return MapNoviContractorsToPocoContractors(noviContractors, key, val);
        }
        private async Task<NoviContractors> GetContractorsFromService(string  address)
        {
            return await GettHttpResult<NoviContractors>(address);
        }
        /// <summary>
        /// Returns an empty list when the response is null, has no items or is flagged as an error.
        /// </summary>
        private List<PocoContractor> MapNoviContractorsToPocoContractors(NoviContractors c, string key, string val)
        {
            var contractors = new List<PocoContractor>();
            if (c != null && c.NoviContractorItems != null && c.isError == false)
            {
                // The literal text NULL, in any letter case, stands for an empty search value, so
                // num becomes zero.
                if (val.ToUpper() == "NULL")
                    val = "";
                int num = val.Length;
                
                foreach (var item in c.NoviContractorItems)
                {
                    // Extra is shown for any value other than the string 0, including null.
                    var pocoContractor = new PocoContractor()
                    {                        
                        Address = item.Address,
                        NIP = item.NIP,
                        ContractorIdInWarehouse = item.ContractorIdInWarehouse,
                        Extra = item.Extra,
                        IsVisibleExtra = item.Extra != "0",
                        PriceLevel = item.PriceLevel
                    };
                    
                    // Idx is read as the 1-based start of the match in the field. For Name ABCDEF,
                    // Idx 3 and val CD, Name1 is AB, Name2 is CD and Name3 is EF. With Idx 0 the
                    // whole field goes into the first part.
                    if (key == "NAME")
                    {
                        pocoContractor.Name1 = item.Idx == 0 ? item.Name
                                : item.Name.Substring(0, item.Idx - 1);
                        pocoContractor.Name2 = item.Idx == 0 ? ""
                                : item.Name.Substring(item.Idx - 1, num);
                        pocoContractor.Name3 = item.Idx == 0 ? ""
                                : item.Name.Substring(num + item.Idx - 1);
                    }
                    else
                    {
                        // A field that key does not select is kept whole in its first part.
                        pocoContractor.Name1 = item.Name;
                        pocoContractor.Name2 = "";
                        pocoContractor.Name3 = "";
                    }

                    if (key == "SYMBOL")
                    {
                        pocoContractor.Symbol1 = item.Idx == 0 ? item.Symbol
                                : item.Symbol.Substring(0, item.Idx - 1);
                        pocoContractor.Symbol2 = item.Idx == 0 ? ""
                                : item.Symbol.Substring(item.Idx - 1, num);
                        pocoContractor.Symbol3 = item.Idx == 0 ? ""
                                : item.Symbol.Substring(num + item.Idx - 1);
                    }
                    else
                    {
                        pocoContractor.Symbol1 = item.Symbol;
                        pocoContractor.Symbol2 = "";
                        pocoContractor.Symbol3 = "";
                    }

                    contractors.Add(pocoContractor);
                }               
            }
            return contractors;
        }

        private async Task ReceiveContractors()
        {
            int imported = 0;
            int notImported = 0;
            string route = "novi/contractors";
            var noviContractors = await GetContractorsFromService(route);            
            // The local table is cleared only once the service has returned a usable, non-error
            // list; otherwise completion is reported with zero counts.
            if (noviContractors == null || noviContractors.isError != false || noviContractors.NoviContractorItems == null)
            { TransmissionCompleted(imported,notImported); return; }

            var repository = DependencyService.Get<ContractorRepository>(DependencyFetchTarget.GlobalInstance);
            // Existing contractors are deleted before the new ones are stored, so the table holds
            // only this download.
            await repository.DeleteAllAsync();
            FilePartReceived();
            ParametersContainer.Instance.DownloadContractorsInfo.Value = $"Pobrano {DateTime.Now.ToShortDateString()}";
            // Failures while saving parameters are ignored, so they never stop the import.
            try { new SavingParameters().Execute(); } catch { }
            try
            {
                imported = noviContractors.NoviContractorItems.Count;
                ProgressPercent = decimal.Zero;
                ProgressText = "";
                int positionsCountInProgrss = 0;

                // Computes the number of 500-item batches, rounded up. For 1,234 items the
                // quotient is 2.468, so steps goes from 2 to 3, and each step adds a third to
                // ProgressPercent.
                decimal rest = (decimal)noviContractors.NoviContractorItems.Count / 500;
                int steps = noviContractors.NoviContractorItems.Count / 500;

                if (rest > steps)                
                    steps = steps + 1;
                decimal percentInStep = decimal.One / steps;
                for (int i = 0; i < steps; i++)
                {
                    positionsCountInProgrss += 500;
                    // Shows the running multiple of 500 and, on the last batch, the exact total:
                    // 500, 1000, then 1234.
                    ProgressText = steps != (i + 1) ? positionsCountInProgrss.ToString() : ProgressText = imported.ToString();
                    ProgressText = string.Format("{0} pozycji", ProgressText);
                    ProgressPercent = ProgressPercent + percentInStep;
                    // Service items are stored directly as Contractor rows, 500 per AddItemsAsync
                    // call.
                    contractorsWithStep = new List<Contractor>(
                            noviContractors.NoviContractorItems.Skip(i * 500).Take(500)
                        );
                    await repository.AddItemsAsync(contractorsWithStep);             
                }
            }
            catch
            {
                // Any exception while batching or saving marks the whole list as not imported.
                // With an empty list, the division by zero steps also ends here.
                notImported = noviContractors.NoviContractorItems.Count;
            }
            TransmissionCompleted(imported,notImported);
        }
        public override async void StartTransmission()
        {
            // Because this method is async void, the dialog and download run after the caller
            // returns. Declining pops the page through Navigation, which the caller must have set.
            if (await WarningMessage("Usunąć bazę kontrahentów?",
                $"W przypadku kontynuacji obecna baza kontrahentów zostanie usunięta"))
            {
                IsBusy = true;
                IsDisplayed = true;
                TransmissionStatus = "Próba połączenia";
                TransmissionLog = "Trwa próba nawiązania połączenia ...";
                await ReceiveContractors();
            }
            else
                await Navigation.PopAsync();
        }
    }
}
