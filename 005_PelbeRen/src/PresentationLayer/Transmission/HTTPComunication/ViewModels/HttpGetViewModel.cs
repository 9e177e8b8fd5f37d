/*
 * Queries the HTTP service for the available document types and for barcode information
 * dictionaries, returning the results as typed values.
 */
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    public class HttpGetViewModel : HttpBaseViewModel
    {
        private async Task<List<string>> GetDocumentTypesFromService(string address) =>
            await GettHttpResult<List<string>>(address);

        private async Task<Dictionary<string,string>> GetInfoFromService(string address) =>
             await GettHttpResult<Dictionary<string, string>>(address);

        /// <summary>
        /// Returns an empty list when the service gives nothing. Each name must match a
        /// DocumentTypes member exactly, or Enum.Parse throws.
        /// </summary>
        public async Task<List<DocumentTypes>> GetDocumentTypes()
        {
            var documentTypesList = new List<DocumentTypes>();
            var response = await GetDocumentTypesFromService($"novi/documenttypes");
            if (response == null)
                return documentTypesList;

            foreach (var item in response)
                documentTypesList.Add((DocumentTypes)Enum.Parse(typeof(DocumentTypes), item));
            return documentTypesList;
        }
        /// <summary>
        /// Both info queries put the barcode into the route path as given; the delivery history
        /// query also adds the contractor id.
        /// </summary>
        public async Task<Dictionary<string, string>> GetInfo(string barcode)=>
            await GetInfoFromService($"novi/Info/ZD/{barcode}");
        public async Task<Dictionary<string, string>> GetHistDostaw(string barcode, string contractorId) =>
            await GetInfoFromService($"novi/Info/HIST/{barcode}/{contractorId}");
    }   
}
