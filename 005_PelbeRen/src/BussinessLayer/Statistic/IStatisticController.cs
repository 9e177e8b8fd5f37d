/*
 * Declares a count of documents for a given DocumentTypes value, offered as both an awaitable and
 * a blocking call.
 */
using PelbeRen.Data.Enums;
using System.Threading.Tasks;

namespace PelbeRen.BussinessLayer.Statistic
{
    public interface IStatisticController
    {
        Task<int> GetDocumentQuantityByTypeAsync(DocumentTypes documentTypes);
        int DocumentQuantity(DocumentTypes documentTypes);
    }
}
