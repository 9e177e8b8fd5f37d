/*
 * Fetches the completion history for one number from the route
 * novi/CompletionHistory/hist/{number}; the number goes into the path as given.
 */
using System.Threading.Tasks;
using PelbeRen.Data.Enums;
using PelbeRen.Repository.Models;

namespace PelbeRen.PresentationLayer.Transmission.HTTPComunication.ViewModels
{
    public class HttpCommandVM : HttpBaseViewModel
    {
        public async Task<NoviCompletionHistory> GetCompletionHistory(string number)
        {
            return await GettHttpResult<NoviCompletionHistory>($"novi/CompletionHistory/{"hist"}/{number}");
        }
    }
}
