using System.Threading.Tasks;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Documents
{
    /// <summary>
    /// Pobieranie dokumentów; tu dokument z bazy urządzenia (listę i dokument z serwera dokłada
    /// część wyszukiwania dokumentów).
    /// </summary>
    public class GettingDocuments
    {
        public async Task<Document> GetDocumentFromDatabase(int id)
        {
            return await DependencyService.Get<DocumentRepository>().GetItemAsync(id);
        }
    }
}
