using PelbeRen.Repository.Helpers;
using PelbeRen.Repository.Models;
using System;
using System.Threading.Tasks;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    public class HttpDefaultPrinterViewModel : HttpBaseViewModel
    {
        /// <summary>
        /// The route is passed by the caller and used as given.
        /// </summary>
        public async Task<string> GetDefaultPrinterName(string address) =>
            await GettHttpResult<string>(address);

        /// <summary>
        /// Metoda służąca do przesyłania towaru, do wydruku EAN na domyślnej drukarce akrualnego raportu.       
        /// </summary>
        /// <param name="product">Towar służący do wydruku EAN, przesyłana do serwisu HTT, w celu wygenerowania zadania wydruku.</param>
        public async Task SendProduct(Product product)=>
            await SendItems<Product>(product, $"novi/defaultprinter/PRODUCT");
        /// <summary>
        /// Metoda służąca do przesyłania towaru, do wydruku EAN na domyślnej drukarce akrualnego raportu.       
        /// </summary>
        /// <param name="amout">Ilość służąca do określania liczby wydruków EAN, przesyłana do serwisu HTT, w celu wygenerowania zadania wydruku.</param>
        public async Task SendProductAmount(int amout) =>
            await SendItems<int>(amout, $"novi/defaultprinter/AMOUNT");
    }
}
