/*
 * Product data operations, each delegating to a generic BaseRepository helper for the Product type
 * and handing it a fixed Polish message for that operation. Only the barcode lookup skips the
 * helpers and queries the connection directly.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Repository.Models;
using Xamarin.Forms;

namespace PelbeRen.Repository.Repositories
{
    public class ProductRepository : BaseRepository
    {
        public async Task AddItemAsync(Product product)
        {
            const string errorMessage = "Wystąpił błąd podczas dodawania produktu do bazy danych";

            await AddItem(product, errorMessage);
        }
        

        public async Task AddItemsAsync(List<Product> products)
        {
            const string errorMessage = "Wystąpił błąd podczas dodawania produktów do bazy danych";

            await AddItems(products, errorMessage);
        }

        public async Task UpdateItemAsync(Product product)
        {
            const string errorMessage = "Wystąpił błąd podczas aktualizacji produktu w bazie danych";

            await UpdateItem(product, errorMessage);
        }

        public async Task DeleteItemAsync(Product product)
        {
            const string errorMessage = "Wystąpił błąd podczas usuwania produktu z bazy danych";

            await DeleteItem(product, errorMessage);
        }

        public async Task DeleteAllAsync()
        {
            const string errorMessage = "Wystąpił błąd podczas usuwania produktu z bazy danych";

            await DeleteAll<Product>(errorMessage);
        }

        /// <summary>
        /// The id goes unchanged to the generic GetItem helper, together with the message for a
        /// product that is not found.
        /// </summary>
        public async Task<Product> GetItemAsync(int id)
        {
            const string errorMessage = "Nie znaleziono produktu";

            return await GetItem<Product>(id, errorMessage);
        }

        public async Task<ICollection<Product>> GetItemsAsync()
        {
            const string errorMessage = "Brak produktów w bazie danych";

            // The trailing false is forwarded unchanged to GetItems, whereas GetAllAsync below
            // calls the separate GetAll helper with no such flag.
            return await GetItems<Product>(errorMessage, false);
        }

        public async Task<ICollection<Product>> GetAllAsync()
        {
            const string errorMessage = "Brak produktów w bazie danych";

            return await GetAll<Product>(errorMessage);
        }

        public async Task<List<Product>> GetItemsByPropertyAsync(string property, string value)
        {
            // The property name and value are forwarded as strings along with the literal
            // "Product" and an empty last argument, and no message is supplied.
            return await GetItemsByProperty<Product>(property, "Product", value, "");
        }

        public async Task<Product> GetProductByBarcodeAsync(string barcode)
        {
            // InitializeAsync is awaited before _connection is used, because this lookup works on
            // the connection directly instead of through a base helper.
            await InitializeAsync();
            
            // Unlike the other lookups, this passes no Polish message, so a missing barcode is not
            // turned into a user message here. FindAsync returns null when no row matches.
            return await _connection.FindAsync<Product>(x => x.Barcode == barcode);
        }
    }
}
