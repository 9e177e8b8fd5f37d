/*
 * Deletes a stored document through the DocumentRepository resolved from the Xamarin.Forms
 * DependencyService, looked up either by numeric id or by its "number" property. Each delete first
 * fetches the document and then passes that object to DeleteItemAsync. Any exception from the
 * lookup or the delete is caught and shown to the user as a warning dialog, so callers never see
 * it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Configuration;
using PelbeRen.Data.Enums;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;
using Document = PelbeRen.Repository.Models.Document;
using Position = PelbeRen.Repository.Models.Position;

namespace PelbeRen.PresentationLayer.Documents.DeletingDocuments
{
    public class DeleteDocumentViewModel : BaseViewModel
    {
        #region Public
        internal async Task ChangeWarehouseState(int documentId)
        {
        }

        private async Task DoModifyWarehouseState(List<Position> positions, string number)
        {
        }


        /// <summary>
        /// Lookup and delete share one try block, so a failed lookup raises the same general
        /// deletion warning as a failed delete.
        /// </summary>
        internal async Task DeleteDocument(int documentId)
        {
            try
            {
                var repository = Xamarin.Forms.DependencyService.Get<DocumentRepository>();

                var document = await repository.GetItemAsync(documentId);

                await repository.DeleteItemAsync(document);
            }
            catch (Exception)
            {
                await WarninigMessage("Wystąpił błąd podczas usuwania dokumentów", "Błąd");
            }
        }

        internal async Task DeleteDocumentByNumber(string number)
        {
            try
            {
                var repository = Xamarin.Forms.DependencyService.Get<DocumentRepository>();

                // Finds the document by matching the "number" column against the given text,
                // unlike DeleteDocument, which uses the key.
                var document = await repository.GetDocumentByProperty("number", number);

                await repository.DeleteItemAsync(document);
            }
            catch (Exception)
            {
                await WarninigMessage("Wystąpił błąd podczas usuwania dokumentu", "Błąd");
            }
        }

        #endregion
    }
}
