/*
 * Returns contractors as PocoContractor lists, either from an HTTP service or from the local
 * database, chosen from ParametersContainer flags and connectivity. GetContractors is the only
 * public entry. The offline-contractors flag forces the database. Otherwise HTTP transmission uses
 * the service when connected or when online/offline switching is off, and falls back to the
 * database when not. The service path builds a URL and delegates to a view model. The database
 * path reshapes repository rows, splitting Name or Symbol around the first match of the filter
 * value and ordering by match position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Connectivity;
using PelbeRen.Repository.Repositories;
using PelbeRen.Repository.Models;
using Xamarin.Forms;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.Configuration;

namespace PelbeRen.BussinessLayer.Documents
{
    /// <summary>
    /// klasa pozwala pobrac kontrahentow w zaleznoci od ustawien kanalu komunikacji.
    /// Mozna pobrac za pomoca filtrow lub nie
    /// </summary>
    public class GettingContractors
    {
        /// <summary>
        /// Created once per instance and reused for every service call.
        /// </summary>
        private HttpContractorsViewModel _viewModel;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public GettingContractors()
        {
            _viewModel = new HttpContractorsViewModel();
        }

        /// <summary>
        /// Pobranie kontrahentow
        /// </summary>
        /// <param name="key">filtr np. Name, Symbol, Description</param>
        /// <param name="val">wartość do filtra</param>
        /// <param name="who">Kto</param>
        /// <param name="whoFiltr">filtr do "kogo" Aktualnie nie uzywany.</param>
        public async Task<List<PocoContractor>> GetContractors(string key = "", string val = "", string who = "", string whoFiltr = "")
        {

            // The offline flag wins over every transmission setting; each (bool) unboxing throws
            // if a parameter Value is null or not a boolean.
            if ((bool)ParametersContainer.Instance.IsContractorsOffline.Value)
            {
                return await GetContractorsFormDatabase(key, val, whoFiltr);
            }

            if ((bool)ParametersContainer.Instance.TransmissionThroughHttp.Value)
            {
                // With switching disabled the service is used even with no connection; with it
                // enabled, a lost connection falls back to the database.
                if (CrossConnectivity.Current.IsConnected || !(bool)ParametersContainer.Instance.ChangeBetweenOnlineAndOffline.Value)
                {
                    return await GetContractorsFormService(key, val, who);
                }
                else
                {
                    return await GetContractorsFormDatabase(key, val, whoFiltr);
                }
            }
            else
            {
                return await GetContractorsFormDatabase(key, val, whoFiltr);
            }
        }

        /// <summary>
        /// Get the contractors form service.
        /// </summary>
        /// <returns>The contractors form service.</returns>
        /// <param name="key">Key.</param>
        /// <param name="val">Value.</param>
        /// <param name="who">Who.</param>
        private async Task<List<PocoContractor>> GetContractorsFormService(string key, string val, string who = "")
        {            
            // "All" means no who segment; a who without a value sends the literal "null" so the
            // URL keeps its value slot.
            if (who == "All")
                who = "";
            if (who !="" && val == "")
                val = "null";
            
            string url;
            // E.g. key "Name", val "abc", who "x" gives "novi/contractors/Name/abc/x"; without
            // who, "novi/contractors/Name/abc". An empty key drops val and who from the URL.
            if (key != "")
                url = $"{"novi/contractors/"}{key}{"/"}{(who == "" ? val : val + "/" + who)}";
            else
                url = "novi/contractors";

            return await _viewModel.GetContractors(url, key, val);
        }

        /// <summary>
        /// Bierze  kontrahentow  z bazy danych
        /// </summary>
        /// <returns>The contractors form database.</returns>
        /// <param name="key">Filtr.</param>
        /// <param name="val">Wartosc do filtra.</param>
        /// <param name="who">Do "kogo" Aktualnie nie uzywane.</param>
        private async Task<List<PocoContractor>> GetContractorsFormDatabase(string key, string val, string who = "")
        {
            var repo = DependencyService.Get<ContractorRepository>();
            var contractors = await repo.GetItemsByPropertyAsync(key, val, who);
            var pocoContractors = new List<PocoContractor>();
            // A null or empty repository result yields an empty list.
            if (contractors!=null && contractors.Count > 0)
            {
                foreach (var contractor in contractors)
                {
                    // IsVisibleExtra is false only when Extra is exactly "0"; the other copied
                    // fields pass through unchanged.
                    PocoContractor ct = new PocoContractor()
                    {
                        ContractorIdInWarehouse = contractor.ContractorIdInWarehouse,
                        Address = contractor.Address,
                        NIP = contractor.NIP,
                        Extra = contractor.Extra,
                        IsVisibleExtra = contractor.Extra == "0" ? false : true,
                        PriceLevel = contractor.PriceLevel
                    };

                    if (val != "")
                    {
                        // The key is matched without regard to case, so "name" and "NAME" take the
                        // same branch.
                        switch (key.ToUpper())
                        {
                            case ("NAME"):
                                var leng = val.Length;
                                // idx is the 1-based position of the first case-insensitive match,
                                // or 0 if none. E.g. Name "Alpha Beta", val "beta": IndexOf gives
                                // 6, idx 7, so Name1 "Alpha ", Name2 "Beta", Name3 "". With no
                                // match Name1 is the whole name and Name2, Name3 are empty.
                                var idx = contractor.Name.ToUpper().IndexOf(val.ToUpper()); idx++;
                                ct.Name1 = idx != 0 ? contractor.Name.Substring(0, idx - 1) : contractor.Name;
                                ct.Name2 = idx == 0 ? "" : contractor.Name.Substring(idx - 1, leng);
                                ct.Name3 = idx == 0 ? "" : contractor.Name.Substring(leng + idx - 1);
                                ct.idx = idx;
                                break;
                            case ("SYMBOL"):
                                var le = val.Length;
                                // Same 1-based split as the NAME case, applied to Symbol into
                                // Symbol1 to Symbol3.
                                var id = contractor.Symbol.ToUpper().IndexOf(val.ToUpper()); id++;
                                ct.Symbol1 = id != 0 ? contractor.Symbol.Substring(0, id - 1) : contractor.Symbol;
                                ct.Symbol2 = id == 0 ? "" : contractor.Symbol.Substring(id - 1, le);
                                ct.Symbol3 = id == 0 ? "" : contractor.Symbol.Substring(le + id - 1);
                                ct.idx = id;
                                break;
                            // Any other key does no splitting and gives idx 0, like an empty val.
                            default:
                                ct.Name1 = contractor.Name;
                                ct.Name2 = "";
                                ct.Name3 = "";
                                ct.Symbol1 = contractor.Symbol;
                                ct.Symbol2 = "";
                                ct.Symbol3 = "";
                                ct.idx = 0;
                                break;
                        }
                    }
                    else
                    {
                        // An empty val leaves the full Name and Symbol in the first parts, empty
                        // second and third parts, and idx 0.
                        ct.Name1 = contractor.Name;
                        ct.Name2 = "";
                        ct.Name3 = "";
                        ct.Symbol1 = contractor.Symbol;
                        ct.Symbol2 = "";
                        ct.Symbol3 = "";
                        ct.idx = 0;
                    }
                    pocoContractors.Add(ct);
                }
                // Ascending idx puts non-matches (0) first, then matches by how early the value
                // occurs; OrderBy is stable, so ties keep repository order.
                return pocoContractors.OrderBy(p => p.idx).ToList();
            }
            // Reached only when there are no contractors, so this returns an empty list.
            return pocoContractors.ToList();
        }
    }
}
