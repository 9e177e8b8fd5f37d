/*
 * Saves a product by resolving the product repository from the Xamarin.Forms DependencyService on
 * each call and passing the product to its AddItemAsync.
 */
using System;
using System.Threading.Tasks;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Documents
{
    class AddProductToDatabase
    {
        public async Task Add(Product product)
        {
            ProductRepository _productRepository = DependencyService.Get<ProductRepository>();     
            await _productRepository.AddItemAsync(product);
        }
    }
}
