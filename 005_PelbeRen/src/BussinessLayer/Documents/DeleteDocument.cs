/*
 * Deletes a document by id: fetches the stored item from the document repository resolved through
 * DependencyService, then hands that fetched object to DeleteItemAsync.
 */
using System;
using System.Threading.Tasks;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Documents
{
    class DeleteDocument
    {
        public async Task DeleteById(int documentId)
        {
            var documentRepository = DependencyService.Get<DocumentRepository>();
            var document = await documentRepository.GetItemAsync(documentId);

            await documentRepository.DeleteItemAsync(document);
        }
    }
}
