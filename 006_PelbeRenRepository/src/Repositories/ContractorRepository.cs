/*
 * Exposes contractor storage operations by forwarding each call to a generic BaseRepository
 * method, with Contractor as the type argument and a fixed Polish error message per operation.
 * Nothing is stored here: each method awaits the base call and hands back its result, so how
 * empty, missing or failing data is handled depends on BaseRepository.
 */
using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.Repository.Repositories
{
    public class ContractorRepository : BaseRepository
    {
        #region Public Region Methods

        public async Task AddItemAsync(Contractor contractor)
        {
            await AddItem(contractor, "Wystąpił błąd podczas dodawania kontrahenta do bazy danych");
        }

        public async Task AddItemsAsync(List<Contractor> contractors)
        {
            await AddItems(contractors, "Wystąpił błąd podczas dodawania kontrahentów do bazy danych");
        }

        public async Task UpdateItemAsync(Contractor contractor)
        {
            await UpdateItem(contractor, "Wystąpił błąd podczas aktualizacji danych kontrahenta w bazie danych");
        }

        public async Task DeleteItemAsync(Contractor contractor)
        {
            await DeleteItem(contractor, "Wystąpił błąd podczas usuwania kontrahenta z bazy danych");
        }

        public async Task DeleteAllAsync()
        {
            await DeleteAll<Contractor>("Wystąpił błąd podczas usuwania kontrahentów z bazy danych");
        }

        public async Task<Contractor> GetItemAsync(int id)
        {
            // Unlike the other calls, this one passes a not-found message rather than a
            // database-error message.
            return await GetItem<Contractor>(id, "Nie znaleziono kontrahenta");
        }

        public async Task<ICollection<Contractor>> GetItemsAsync()
        {
            // The only difference from GetAllAsync here is the call to GetItems with its flag set
            // to false.
            return await GetItems<Contractor>("Wystąpił błąd podczas pobierania kontrahentów z bazy danych", false);
        }

        public async Task<ICollection<Contractor>> GetAllAsync()
        {
            return await GetAll<Contractor>("Wystąpił błąd podczas pobierania kontrahentów z bazy danych");
        }

        public async Task<List<Contractor>> GetItemsByPropertyAsync(string property, string value, string who)
        {
            // The entity name is hard-coded as "Contractor" beside the type argument, so renaming
            // the model means updating both.
            return await GetItemsByProperty<Contractor>(property, "Contractor", value, who);
        }

        #endregion
    }
}
