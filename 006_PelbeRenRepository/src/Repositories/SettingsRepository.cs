using PelbeRen.Repository.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.Repository.Repositories
{
    /// <summary>
    /// Repository for the Settings table; every call goes through the shared helpers of
    /// BaseRepository.
    /// </summary>
    public class SettingsRepository : BaseRepository
    {
        public async Task AddItemsAsync(List<Settings> s)
        {
            // The Polish text is the message passed on if the insert fails.
            string message = "Wystąpił błąd podczas dodawania parametrów do bazy danych";

            await AddItems(s, message);
        }

        public async Task<ICollection<Settings>> GetAllAsync()
        {
            string onErrorMessage = "Wystąpił błąd podczas pobierania parametrów z bazy danych";
            return await GetAll<Settings>(onErrorMessage);
        }
        
        /// <summary>
        /// Looks up the Settings rows with Property "Printer" and Value1 v ("BT" or "TCP"); any
        /// other v, the empty default too, ends in an error alert and an empty list.
        /// </summary>
        public async Task<List<Settings>> GetAsync(string v = "")
        {
            return await GetItemsByProperty<Settings>("Printer", "Settings", v, "");
        }

        public async Task DeleteAllAsync()
        {
            string onErrorMessage = "Wystąpił błąd podczas usuwania parametrów z bazy danych";
            await DeleteAllAsync<Settings>(onErrorMessage);
        }

        /// <summary>
        /// Deletes Settings rows whose property in the given model matches the value, and returns
        /// the Settings result of that call.
        /// </summary>
        public async Task<Settings> DeleteItems(string model, string property, string value, string query = "")
        {
            return await DeleteItemsByProperty<Settings>(model, property, value, query);
        }
    }
}
