using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using System.Threading.Tasks;

namespace PelbeRen.Repository.Helpers
{
    /// <summary>
    /// Klasa zawierajaca metody umozliwijace dodanie produktu do bazy sqlite.
    /// </summary>
    public class ProductToDatabase
    {
        /// <summary>
        /// Metoda umozliwiajaca dodanie produktu do bazy sqlite.
        /// </summary>
        /// <param name="product">Dodawany produkt.</param>
        /// <param name="rep">Repozytorium produktow.</param>
        public async Task Add(Product product, ProductRepository rep)
        {
            await rep.AddItemAsync(product);
        }
    }
}
