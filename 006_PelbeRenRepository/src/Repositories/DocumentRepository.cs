/*
 * Wraps the inherited BaseRepository helpers for the Document type, giving callers async add,
 * update, delete and query methods. Each public method builds a Polish message string and hands
 * it, with its own arguments, to the matching base helper, then returns that helper's result. Any
 * exception is rethrown unchanged. Deletion is the only place with its own logic: a single
 * document is removed only after its positions, and a full wipe clears documents before positions.
 * The class adds no fields of its own.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using SQLite;
using PelbeRen.Repository.Models;

namespace PelbeRen.Repository.Repositories
{
    /// <summary>
    /// Most methods here are thin async wrappers. Apart from the base helper each one calls, the
    /// message text it passes is what sets them apart.
    /// </summary>
    public class DocumentRepository : BaseRepository
    {
        #region AddItem
        public async Task AddItemAsync(Document document)
        {
            try
            {
                var message = "Wystąpił błąd podczas dodawania dokumentu do bazy danych";
                await AddItem(document, message);
            }
            catch (Exception ex)
            {
                // The bare throw rethrows with the original stack trace, so callers see the base
                // helper's exception as if there were no try block.
                throw;
            }
        }
        #endregion

        #region AddItems
        public async Task AddItemsAsync(List<Document> documents)
        {
            try
            {
                var message = "Wystąpił błąd podczas dodawania dokumentów do bazy danych";
                await AddItems(documents, message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region UpdateItem
        public async Task UpdateItemAsync(Document document)
        {
            try
            {
                var message = "Wystąpił błąd podczas aktualizacji danych dokumentu w bazie danych";
                await UpdateItem(document, message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region DeleteItem
        public async Task DeleteItemAsync(Document document)
        {
            try
            {
                var message = "Wystąpił błąd podczas usuwania dokumentu z bazy danych";

                // Positions are removed one at a time before the document itself. A null Positions
                // collection throws before any delete runs, and an empty one means only the
                // document is removed.
                foreach (var position in document.Positions)
               {
                    // If one position delete throws, the loop stops and the remaining positions
                    // and the document are not deleted by this method. Positions already deleted
                    // are not restored here.
                    await DeleteItem(position, message);
                }

                await DeleteItem(document, message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region DeleteAll
        public async Task DeleteAllAsync()
        {
            try
            {
                var message = "Wystąpił błąd podczas usuwania dokumentów z bazy danych";

                // Documents are cleared before positions, so a failure in this call skips the
                // second one and leaves every position untouched.
                await DeleteAll<Document>(message);
                await DeleteAll<Position>(message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region GetItem
        public async Task<Document> GetItemAsync(int id)
        {
            try
            {
                var message = "Wystąpił błąd podczas pobierania dokumentu z bazy danych";
                return await GetItem<Document>(id, message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region GetItems
        public async Task<ICollection<Document>> GetItemsAsync()
        {
            try
            {
                var message = "Wystąpił błąd podczas pobierania dokumentów z bazy danych";
                // The false argument is passed straight through to the base GetItems; this method
                // does nothing else with it.
                return await GetItems<Document>(message, false);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region GetAll
        public async Task<ICollection<Document>> GetAllAsync()
        {
            try
            {
                var message = "Wystąpił błąd podczas pobierania dokumentów z bazy danych";
                return await GetAll<Document>(message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region GetDocumentForCompletion
        public async Task<ICollection<Document>> GetDocumentForCompletionAsync()
        {
            try
            {
                var message = "Wystąpił błąd podczas pobierania dokumentów z bazy danych";
                return await GetDocumentsForCompletion(message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region GetDocuments
        public async Task<ICollection<Document>> GetDocuments()
        {
            try
            {
                var message = "Wystąpił błąd podczas pobierania dokumentów z bazy danych";
                // This method takes no parameters, so a call with one string argument can only
                // bind to an inherited GetDocuments overload, not back to this method. That is why
                // it does not recurse.
                return await GetDocuments(message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region GetItemsByProperty
        public async Task<List<Document>> GetItemsByPropertyAsync(string property, string value)
        {
            try
            {
                // nameType is fixed to Document and passed alongside the caller's property name
                // and value. Neither caller input is checked in this method.
                const string nameType = "Document";
                const string message = "";

                return await GetItemsByProperty<Document>(property, nameType, value, message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion

        #region GetItemByProperty
        public async Task<Document> GetDocumentByProperty(string property, string value)
        {
            try
            {
                const string nameType = "Document";
                // Same lookup as GetItemsByPropertyAsync but through the single-item helper, and
                // it passes a non-empty message where the list version passes none.
                const string message = "Nie znaleziono dokumentu";

                return await GetItemByProperty<Document>(property, nameType, value, message);
            }
            catch (Exception ex)
            {
                throw;
            }
        }
        #endregion
    }
}
