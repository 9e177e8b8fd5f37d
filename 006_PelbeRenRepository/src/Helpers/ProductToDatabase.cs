using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;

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
        public async void Add(Product product, ProductRepository rep)
        {
            await rep.AddItemAsync(product);
        }
    }
}
