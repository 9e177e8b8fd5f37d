/*
 * Wraps the generic base-class add, fetch and delete-all calls for Colors records, passing each a
 * fixed error message for its operation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Repository.Models;

namespace PelbeRen.Repository.Repositories
{
    public class ColorsRepository : BaseRepository
    {
        public async Task AddItemsAsync(List<Colors> colors)
        {
            var errorMsg = "Wystąpił błąd podczas dodawania definicji kolorów do bazy danych";
            await AddItems(colors, errorMsg);
        }

        public async Task<ICollection<Colors>> GetAllAsync()
        {
            var errorMsg = "Wystąpił błąd podczas pobierania definicji kolorów z bazy danych";
            return await GetAll<Colors>(errorMsg);
        }

        public async Task DeleteAllAsync()
        {
            var errorMsg = "Wystąpił błąd podczas usuwania definicji kolorów z bazy danych";
            // Calls the generic base overload with type argument Colors, not this parameterless
            // method, so there is no recursion.
            await DeleteAllAsync<Colors>(errorMsg);
        }
    }
}
