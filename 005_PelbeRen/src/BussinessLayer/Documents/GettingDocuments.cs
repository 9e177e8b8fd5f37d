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
    /// Getting documents: a list and one document from the server (HTTP), a document from the device's database.
    /// </summary>
    public class GettingDocuments
    {
        private HttpReceivedDocumentViewModel _viewModel = new HttpReceivedDocumentViewModel();

        /// <summary>
        /// Documents from the server by criterion (SearchDocumentsTypeEnum) and value, in warehouse warehouseId (0 = any).
        /// The server's error is kept in TempSettings.LastGetDocumentsError.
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
        /// One document from the server; show: "SHOW" or "SHOWIC" (an incomplete document). No answer gives null.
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
