/*
 * Provides asynchronous add, update, delete, clear and lookup operations for Position records by
 * forwarding each call to the inherited generic BaseRepository helpers, passing each helper a
 * Polish error message for that operation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Repository.Models;

namespace PelbeRen.Repository.Repositories
{
    public class PositionRepository : BaseRepository
    {
        public async Task AddItemAsync(Position position)
        {
            await AddItem(position, "Wystąpił błąd podczas dodawania pozycji do bazy danych");
        }

        public async Task UpdateItemAsync(Position position)
        {
            await UpdateItem(position, "Wystąpił błąd podczas aktualizacji pozycji w bazie danych");
        }

        public async Task DeleteItemAsync(Position position)
        {
            await DeleteItem(position, "Wystąpił błąd podczas usuwania pozycji z bazy danych");
        }

        public async Task DeleteAllAsync()
        {
            await DeleteAll<Position>("Wystąpił błąd podczas usuwania pozycji z bazy danych");
        }

        /// <summary>
        /// The message here reports that a position was not found, rather than a general database
        /// error like the other methods use.
        /// </summary>
        public async Task<Position> GetItemAsync(int id)
        {
            return await GetItem<Position>(id, "Nie znaleziono pozycji");
        }

        public async Task<ICollection<Position>> GetItemsAsync()
        {
            // Unlike GetAllAsync, this calls GetItems and passes an extra false argument.
            return await GetItems<Position>("Wystąpił błąd podczas pobierania pozycji z bazy danych", false);
        }

        public async Task<ICollection<Position>> GetAllAsync()
        {
            return await GetAll<Position>("Wystąpił błąd podczas pobierania pozycji z bazy danych");
        }
    }
}
