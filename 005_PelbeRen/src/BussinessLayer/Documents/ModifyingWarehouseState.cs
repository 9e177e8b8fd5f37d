/*
 * Offers a warehouse-state step for a document position that returns the given quantity unchanged,
 * without reading the document or position.
 */
using PelbeRen.Repository.Models;
using PelbeRen.PresentationLayer.ViewModels;
using System.Threading.Tasks;

namespace PelbeRen.BussinessLayer.Documents
{
    public class ModifyingWarehouseState : BaseViewModel
    {
        internal async Task<decimal> ModifyWarehouseState(Document document, Position position, decimal quantity)
        {
            return quantity;
        }
    }
}
