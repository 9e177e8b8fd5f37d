using System;
using System.Threading.Tasks;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using System.Linq;

namespace PelbeRen.BussinessLayer.Documents
{
    public class AddDocumentService
    {
        /// <summary>
        /// Sprawdza czy jest juz taki dokument w bazie danych
        /// </summary>
        /// <returns>True jesli instniej, false jak nie istnieje.</returns>
        public async Task<bool> IsDocumentWithThisNumberExists(string number)
        {
            var result = false;
            var repository = DependencyService.Get<DocumentRepository>();
            // Loads every document and filters them in memory.
            var documents = await repository.GetItemsAsync();
            var existingDocument = documents.Where(n => n.Number == number).Count();

            if (existingDocument > 0)
            {
                result = true;
            }
            return result;
        }
    }
}
