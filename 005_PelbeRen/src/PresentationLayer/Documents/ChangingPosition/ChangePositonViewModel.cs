/*
 * Finds the position with the given id inside the document loaded by `documentId`, copies the
 * edited fields onto it, and saves it through the position repository. Enabled state is copied
 * only when the call marks completion. The private lookup loads a single position by id straight
 * from the repository.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelbeRen.PresentationLayer.ViewModels;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.PresentationLayer.Documents.ChangingPosition
{
    public class ChangePositonViewModel : BaseViewModel
    {
        internal async Task ChangePosition(Position position, int documentId, bool isCompletion = false)
        {
            try
            {
                var document = await DependencyService.Get<DocumentRepository>().GetItemAsync(documentId);
                // `FirstOrDefault` gives null when no stored position has the same id, and the
                // assignments below would then throw a NullReferenceException.
                Position pos = document.Positions.Where(p => p.Id == position.Id).FirstOrDefault();

                pos.Quantity = position.Quantity;
                pos.NewPrice = position.NewPrice;
                pos.SerialCode = position.SerialCode;
                pos.Location = position.Location;
                pos.Comment = position.Comment;
                pos.Batches = position.Batches;

                // Outside completion the stored `IsEnabled` is kept, so ordinary edits never
                // enable or disable a position.
                if (isCompletion)
                    pos.IsEnabled = position.IsEnabled;

                await DependencyService.Get<PositionRepository>().UpdateItemAsync(pos);
            }
            catch (Exception)
            {
                throw;
            }
        }

        private async Task<Position> GetPosition(Position position)
        {
            return await DependencyService.Get<PositionRepository>().GetItemAsync(position.Id);
        }
    }
}
