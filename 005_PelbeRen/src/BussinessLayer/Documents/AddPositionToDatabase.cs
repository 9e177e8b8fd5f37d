/*
 * Appends a position to a stored document: loads it by id, adds the position, sets its position
 * count and passes the document back to the repository's AddItemAsync.
 */
using System;
using System.Threading.Tasks;
using PelbeRen.Repository.Models;
using PelbeRen.Repository.Repositories;
using Xamarin.Forms;

namespace PelbeRen.BussinessLayer.Documents
{
    class AddPositionToDatabase
    {
        DocumentRepository _documentRepository => DependencyService.Get<DocumentRepository>();

        public async Task Add(Position position, int documentId)
        {             
            var document = await _documentRepository.GetItemAsync(documentId);
            document.Positions.Add(position);
            // Taken from the list after the append, so the stored count matches the positions.
            document.PositionsNumber = document.Positions.Count;

            await _documentRepository.AddItemAsync(document);            
        }
    }
}
