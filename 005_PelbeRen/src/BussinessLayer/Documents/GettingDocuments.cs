using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.PresentationLayer.Documents.GetDocuments;
using PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Documents
{
    /// <summary>
    /// Pobieranie dokumentów: lista i jeden dokument z serwera (HTTP), dokument z bazy urządzenia.
    /// </summary>
    public class GettingDocuments
    {
        private HttpReceivedDocumentViewModel _viewModel = new HttpReceivedDocumentViewModel();

        /// <summary>
        /// Dokumenty z serwera wg kryterium (SearchDocumentsTypeEnum) i wartości, w magazynie warehouseId (0 = każdy).
        /// Błąd serwera zostaje w TempSettings.LastGetDocumentsError.
        /// </summary>
        public async Task<List<Document>> GetDocuments(int searchIndex, string text, int warehouseId)
        {
            string key;
            switch ((SearchDocumentsTypeEnum)searchIndex)
            {
                case SearchDocumentsTypeEnum.Date: key = "DATE"; break;
                case SearchDocumentsTypeEnum.CorporateOrClientName: key = "CONTRACTOR"; break;
                case SearchDocumentsTypeEnum.Number: key = "ORIGINALNUMBER"; break;
                default: key = "NUMBER"; break;
            }
            return await _viewModel.GetDocuments($"novi/documents/{key}/{warehouseId}/{text}");
        }

        /// <summary>
        /// Jeden dokument z serwera; show: "SHOW" albo "SHOWIC" (dokument niekompletny). Brak odpowiedzi daje null.
        /// </summary>
        public async Task<Document> GetDocument(string number, int id, int warehouseId, string show, string typ)
        {
            var document = await _viewModel.GetDocument($"novi/documents/{show}/{warehouseId}/{number}");
            return document.Number == null && !document.isError ? null : document;
        }

        public async Task<Document> GetDocumentFromDatabase(int id)
        {
            return await DependencyService.Get<DocumentRepository>().GetItemAsync(id);
        }
    }
}
