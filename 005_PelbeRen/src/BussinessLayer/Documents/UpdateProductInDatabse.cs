/*
 * Saves a changed product to the local database through a ProductRepository from the Xamarin.Forms
 * DependencyService, which is asked again on every access to the property.
 */
using PelbeRen.Repository.Repositories;
using PelbeRen.Repository.Models;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Documents
{
    class UpdateProductInDatabse
    {
        ProductRepository repository
        {
            get { return DependencyService.Get<ProductRepository>(); }
        }

        public async Task Update(Product product)
        {
            await repository.UpdateItemAsync(product);
        }
    }
}
